/*
 * Takes a snapshot of the display part at construction and puts it back later: the WCS origin and
 * orientation, the work layer, the modeling work view's matrix, origin and scale, the status of
 * each other layer from 1 to 256, and the blank state of the recorded bodies and components.
 * Callers can fill OpenLayers, CloseLayers and ForceCloseLayer between the snapshot and the
 * restore to override the recorded layer statuses. ToOrigianlState runs the full restore through
 * UnHideLayers, which calls ToOrigianLayer and then re-blanks or unblanks each recorded object
 * whose state has changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;

namespace ValvaNia.Utils
{
    /// <summary>
    /// 原始状态工具类
    /// </summary>
    public class OriginalPartStaus
    {
        /// <summary>
        /// Set only when the work view was a ModelingView at construction; otherwise they keep
        /// their default values.
        /// </summary>
        private Matrix3x3 OriginalViewM3;
        private Point3d OriginalViewPoint3;
        private double OriginalViewScale;
        private Part DisplayPart { get; set; }
        private Point3d OriginalP3 { get; set; }
        private Matrix3x3 OriginalM3 { get; set; }
        private int WorkLayer { get; set; }
        /// <summary>
        /// Layers that ToOrigianLayer leaves with status 2 instead of their recorded status.
        /// UnHideLayers clears both lists after each restore.
        /// </summary>
        public List<int> OpenLayers { get; set; }
        public List<int> CloseLayers { get; set; }
        /// <summary>
        /// Any value above 0 names a layer that ToOrigianLayer finally makes inactive, moving the
        /// work layer away from it first if needed.
        /// </summary>
        public int ForceCloseLayer { get; set; }

        /// <summary>
        /// 图层对应的状态<图层,状态>
        /// </summary>
        private Dictionary<int, int> LayerStatus = new Dictionary<int, int>();

        /// <summary>
        /// 对象对应的隐藏状态<对象,undo后隐藏状态>
        /// </summary>
        private Dictionary<NXObject, int> oriiginalObject { get; set; } = new Dictionary<NXObject, int>();


        /// <summary>
        /// The same UF session serves both the layer status reads during the snapshot and every
        /// later status and blank change.
        /// </summary>
        private UFSession ufs = UFSession.GetUFSession();

        /// <summary>
        /// The snapshot is taken right away, so the instance reflects the display part that is
        /// current at construction time.
        /// </summary>
        public OriginalPartStaus()
        {
            OpenLayers = new List<int>();
            CloseLayers = new List<int>();
            Initrial();
        }

        /// <summary>
        /// 初始化当前显示部件的部分信息的内容
        /// </summary>
        private void Initrial()
        {
            DisplayPart = Session.GetSession().Parts.Display;
            OriginalP3 = DisplayPart.WCS.CoordinateSystem.Origin;
            OriginalM3 = DisplayPart.WCS.CoordinateSystem.Orientation.Element;
            WorkLayer = DisplayPart.Layers.WorkLayer;
            if (DisplayPart.Views.WorkView is ModelingView)
            {
                ModelingView workView = DisplayPart.ModelingViews.WorkView;
                OriginalViewM3 = workView.Matrix;
                OriginalViewPoint3 = workView.Origin;
                OriginalViewScale = workView.Scale;
            }
            //获得workLayer以外的所有图层
            for (int i = 1; i <= 256; i++)
            {
                // The work layer is left out of LayerStatus and restored on its own, so the
                // restore loop never sets a status on it.
                if (i == WorkLayer) continue;
                int status = 0;
                ufs.Layer.AskStatus(i, out status);
                LayerStatus.Add(i, status);
            }
            //获得所有component的可见性
            if (DisplayPart.ComponentAssembly.RootComponent != null)
            {
                // Only components returned by the root component's GetChildren are recorded. The
                // dictionary key is the component object, so RemoveObj and UnHideLayers match it
                // by reference.
                foreach (Component c in DisplayPart.ComponentAssembly.RootComponent.GetChildren())
                {
                    if (c.IsSuppressed)
                        continue;
                    // Suppressed components and components with a null Prototype get no entry, so
                    // their blank state is never restored.
                    if (c.Prototype == null)
                        continue;
                    int status = 0;
                    if (c.IsBlanked)
                    {
                        status = 1;
                    }
                    oriiginalObject.Add(c, status);
                }
            }
            //获得所有body的可见性
            foreach (var body in DisplayPart.Bodies.ToArray())
            {
                // Bodies are stored like components: 1 for blanked, 0 for shown, matching the
                // value passed to SetBlankStatus on restore.
                int status = 0;
                if (body.IsBlanked)
                {
                    status = 1;
                }
                oriiginalObject.Add(body, status);
            }
        }

        /// <summary>
        /// 部件恢复
        /// </summary>
        public void ToOrigianlState()
        {
            // Display is switched back before the WCS and layers are restored, because the WCS
            // call acts on the session's current work part.
            PubTools.SetDisPlay(DisplayPart);
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(OriginalP3, OriginalM3);
            UnHideLayers();//恢复原来图层情况
        }

        /// <summary>
        /// Applies the stored view values only when the current work view is a modeling view; the
        /// WCS and layers are not touched.
        /// </summary>
        public void ToOrigianWorkView()
        {
            if (DisplayPart.Views.WorkView is ModelingView)
            {
                ModelingView workView = DisplayPart.ModelingViews.WorkView;
                workView?.SetRotationTranslationScale(OriginalViewM3, OriginalViewPoint3, OriginalViewScale);
            }
        }

        /// <summary>
        /// Drops the object from the restore set, so UnHideLayers no longer reads it or changes its
        /// blank state.
        /// </summary>
        public void RemoveObj(NXObject nxobj)
        {
            oriiginalObject.Remove(nxobj);
        }

        /// <summary>
        /// 根据序列的内容，恢复Layer的状态
        /// </summary>
        public void ToOrigianLayer()
        {
            // The original work layer is set again first, because LayerStatus has no entry for it.
            if (DisplayPart.Layers.WorkLayer != WorkLayer)
            {
                ufs.Layer.SetStatus(WorkLayer, UFConstants.UF_LAYER_WORK_LAYER);
            }
            //先关闭未来关闭的图层
            foreach (int i in CloseLayers)
            {
                if (i == WorkLayer) continue;
                // This writes into LayerStatus itself, so the override stays for later restores
                // even after the lists are cleared. A layer found in both lists ends with the
                // OpenLayers value, because that loop runs second.
                LayerStatus[i] = 4;
            }
            foreach (int i in OpenLayers)
            {
                if (i == WorkLayer) continue;
                LayerStatus[i] = 2;//必须selectable否则后期要解除隐藏的物体需要选出来
            }
            // Writes all 255 recorded or overridden layer statuses, not only the ones that
            // changed.
            foreach (var item in LayerStatus)
            {
                ufs.Layer.SetStatus(item.Key, item.Value);
            }
            if (ForceCloseLayer > 0)
            {
                int closeLayer = ForceCloseLayer;
                if (DisplayPart.Layers.WorkLayer == closeLayer)
                {
                    // Picks the first listed open layer in 1 to 256 that is not the layer being
                    // closed; FirstOrDefault returns 0 when none exists.
                    var firstopenlayer = OpenLayers.FirstOrDefault(l => l != closeLayer && l > 0 && l <= 256);
                    if (firstopenlayer == 0)
                    {
                        // Example: with ForceCloseLayer 1 and no usable open layer, layer 2
                        // becomes the work layer and then layer 1 is made inactive.
                        firstopenlayer = closeLayer > 1 ? 1 : 2;
                    }
                    ufs.Layer.SetStatus(firstopenlayer, UFConstants.UF_LAYER_WORK_LAYER);
                }
                ufs.Layer.SetStatus(closeLayer, UFConstants.UF_LAYER_INACTIVE_LAYER);
            }
        }

        /// <summary>
        /// 隐藏其他图层并打开指定图层
        /// </summary>
        /// <param name="openLayers">要打开的图层数组（非隐藏）</param>
        public void HideOtherLayer(int[] openLayers)
        {
            // A null or empty array changes nothing.
            if (openLayers == null || openLayers.Length == 0)
            {
                return;
            }

            // 将第一个要打开的图层设为工作层（确保其可见）
            ufs.Layer.SetStatus(openLayers[0], UFConstants.UF_LAYER_WORK_LAYER);

            // 隐藏除openLayers外的所有图层（1-256）
            for (int layer = 1; layer <= 256; layer++)
            {
                // Layers in the array other than the first keep whatever status they had. Since
                // the first entry is already the work layer, every layer set inactive here is a
                // non-work layer.
                if (!openLayers.Contains(layer))
                {
                    ufs.Layer.SetStatus(layer, UFConstants.UF_LAYER_INACTIVE_LAYER);
                }
            }
        }

        /// <summary>
        /// 恢复所有被隐藏的图层和对象
        /// </summary>
        public void UnHideLayers()
        {
            // Layers are restored before objects, and objects on layers now closed still have
            // their blank state set.
            ToOrigianLayer();
            foreach (var item in oriiginalObject)
            {
                int status = 0;
                // If reading the body throws, the entry is skipped and nothing is changed for that
                // object.
                if (item.Key is Body)
                {
                    try
                    {
                        Body body = (item.Key as Body);
                        bool ic = body.IsConvergentBody;
                        if (body.IsBlanked) { status = 1; }
                    }
                    catch { continue; }

                }
                else if (item.Key is Component)
                {
                    Component c = (item.Key as Component);
                    if (c.IsBlanked)
                    {
                        status = 1;
                    }
                }
                // SetBlankStatus is called only when the current state differs from the recorded
                // one. Objects that are neither Body nor Component are read as 0.
                if (item.Value == status) continue;
                ufs.Obj.SetBlankStatus(item.Key.Tag, item.Value);
            }
            // The override lists are cleared, but the values already written into LayerStatus stay
            // for the next restore.
            CloseLayers.Clear();
            OpenLayers.Clear();
        }
    }
}
