/*
 * Previews where an electrode, its fixture bodies, extension rod and EDM head end up after the
 * discharge retract move, and warns when any of them hits the steel bodies.
 * SideDistanceIsInterfere is the entry point. The first call copies the bodies from the origin to
 * Data's offset point and makes the copies translucent. Later calls move the same copies from the
 * last offset (CurPoint) to the new one, and turning the preview off deletes them. Each placement
 * reruns the steel interference check and stores the outcome in Data.IsEDMDirectionInterfere.
 */
using PelvaLio.Properties;
using GalnoZo;
using GalnoZo.Config;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using ValvaNia.Base;
using ValvaNia.Utils;
using NXOpen.UF;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 电极回退方向数据预览
    /// </summary>
    public class ElectrodeEDMDirectionPreview
    {
        /// <summary>
        /// 回退方向
        /// </summary>
        ElectrodeRetreatDirectionData Data;

        /// <summary>
        /// 临时电极几何对像
        /// </summary>
        public List<Tag> TmpEleBlocks
        {
            get { return _TmpEleBlocks; }
            // The list is replaced, and the existing copies deleted, only when no list is held yet
            // or the new list has a tag missing from the current one. A list whose tags are all
            // already held, such as a subset, leaves both the list and the copies unchanged.
            set
            {
                bool _Eq = true;
                foreach (var item in value)
                {
                    if (_TmpEleBlocks == null || !_TmpEleBlocks.Contains(item))
                    {
                        _Eq = false;
                    }
                }
                if (_TmpEleBlocks == null || !_Eq)
                {
                    _TmpEleBlocks = value;
                    //删除旧数据the tag
                    DelTmpEleBlocks();
                }
            }
        }
        private List<Tag> _TmpEleBlocks;

        /// <summary>
        /// Offset where the copies currently sit. MoveTag moves them from here to the new offset,
        /// so this must be updated after every copy or move.
        /// </summary>
        double[] CurPoint;

        //夹具更新展示
        public ElectrodeFixtureGraphic FixtureGraphic
        {
            get { return _FixtureGraphic; }
        }
        ElectrodeFixtureGraphic _FixtureGraphic;

        //添加复制的副本
        List<Tag> CopyEleBlocks = new List<Tag>();
        UFSession ufs = UFSession.GetUFSession();

        public ElectrodeEDMDirectionPreview(ElectrodeRetreatDirectionData data)
        {
            Data = data;
            _FixtureGraphic = new ElectrodeFixtureGraphic(Data.BaseLength, Data.BaseWidth, Data.FixtureData, Data.EleLayer);
        }

        /// <summary>
        /// 侧面距离是否干涉
        /// </summary>
        public bool SideDistanceIsInterfere()
        {
            // A retract distance under 0.1 skips the preview and leaves any existing copies where
            // they are.
            if (Data.ProcessingRetractDistance < 0.1)
            {
                return false;
            }

            if (!Data.IsPreviewDischargeRetractDirection)
                DelTmpEleBlocks();
            else if (CopyEleBlocks.Count == 0)
                CpoyNewTag();
            else
                MoveTag();
            // The result only says that a preview step ran. Whether it interferes is left in
            // Data.IsEDMDirectionInterfere.
            return true;
        }



        /// <summary>
        /// 显示/隐藏夹具
        /// </summary>
        /// <param name="IsDwg"></param>
        public void DwgFixtureBlock(bool IsDwg)
        {
            FixtureGraphic.DwgClampingBlock(IsDwg, Data.FixtureCentetPoint);
            // Interference warnings are raised only when the fixture is being shown, with one
            // message for each group that hits steel.
            if (!IsDwg) return;

            if (Data.FixtureData.GetFixtureBodyTags().Any(IsInterfereSteel))
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Warning, ToolsRes.The_fixture_interferes);

            if (IsInterfereSteel(Data.FixtureData.LongPoleTag))
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Warning, ToolsRes.The_extension_rod_interferes);

            if (IsInterfereSteel(Data.FixtureData.EDMHeadTag))
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Warning, ToolsRes.EDM_spindle_has_interference);
        }

        /// <summary>
        /// 复制1个新的副本
        /// </summary>
        private bool CpoyNewTag()
        {
            try
            {
                var offset = Data.GetOffsetPoint();
                if (offset == null)
                {
                    return false;
                }
                var copyBodys = TmpEleBlocks;
                if (copyBodys == null || copyBodys.Count == 0)
                {
                    return false;
                }
                var bodiesToCopy = new List<Tag>();
                bodiesToCopy.AddRange(copyBodys);
                bodiesToCopy.AddRange(Data.FixtureData.GetFixtureBodyTags());
                if (Data.FixtureData.LongPoleTag != Tag.Null) bodiesToCopy.Add(Data.FixtureData.LongPoleTag);
                if (Data.FixtureData.EDMHeadTag != Tag.Null) bodiesToCopy.Add(Data.FixtureData.EDMHeadTag);
                // Copies start from the origin, so the first transform places them exactly at the
                // offset point.
                CurPoint = new double[3];
                var bodys = BodyTools.MoveBodytags(bodiesToCopy, CurPoint, offset, 0, TransformObject.TransTypeEnum.copy);
                if (bodys != null)
                {
                    CopyEleBlocks.AddRange(bodys);
                    foreach (var item in bodys)
                    {
                        int tran = 0;
                        ufs.Obj.AskTranslucency(item, out tran);
                        // Only bodies more opaque than 50 are raised to 70, so bodies that are
                        // already translucent keep their own setting.
                        if (tran < 50)
                        {
                            ufs.Obj.SetTranslucency(item, 70);
                        }
                    }
                }
                CurPoint = offset;
                if (CopyEleBlocks.Count == 0)
                {
                    return false;
                }
                CheckCopyBodys();
            }
            catch (Exception)
            {
                // Any failure discards the copies made so far, so the next call starts over with a
                // fresh copy.
                DelTmpEleBlocks();
            }
            return false;
        }

        /// <summary>
        /// 移动副本，返回是否移动成功
        /// </summary>
        private bool MoveTag()
        {
            try
            {
                var offset = Data.GetOffsetPoint();
                if (offset == null)
                {
                    // Without an offset the copies are removed. CopyEleBlocks is then empty, so
                    // the next SideDistanceIsInterfere call copies again rather than moving.
                    DelTmpEleBlocks();
                    return false;
                }
                BodyTools.MoveBodytags(CopyEleBlocks, CurPoint, offset, 0, TransformObject.TransTypeEnum.move);
                CurPoint = offset;
                CheckCopyBodys();

            }
            catch (Exception)
            {
                DelTmpEleBlocks();
            }
            return true;
        }

        /// <summary>
        /// 检查副本
        /// </summary>
        private void CheckCopyBodys()
        {
            bool result = false;
            // The flag is overwritten for each body checked, and the loop stops at the first hit.
            // It therefore ends true if any copy interferes and false if none does. With no
            // copies, the flag keeps its previous value.
            foreach (var copyBody in CopyEleBlocks)
            {
                result = IsInterfereSteel(copyBody);

                Data.IsEDMDirectionInterfere = result;
                if (result)
                {
                    break;
                }
            }

            if (result)
            {
                // 电极 + 电极固定座放电方向干涉
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Warning, ToolsRes.Electrode_retraction_distance_interference);
            }
        }

        /// <summary>
        /// 和钢件干涉
        /// </summary>
        /// <param name="eleBody"></param>
        /// <returns></returns>
        bool IsInterfereSteel(Tag eleBody)
        {
            // Returns true on the first steel body that interferes. A null tag, or an exception
            // from the check, counts as no interference.
            try
            {
                if (eleBody == Tag.Null) return false;
                foreach (var item in Data.SteelBodyTags)
                {
                    if (BodyTools.BodyCheckInterference(item, eleBody))
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {

            }
            return false;
        }

        /// <summary>
        /// 删除临时电极对象
        /// </summary>
        public void DelTmpEleBlocks()
        {
            // Each delete is tried on its own, so one failed deletion does not keep the rest from
            // being removed. The list is cleared in every case.
            foreach (var item in CopyEleBlocks)
            {
                try
                {
                    ufs.Obj.DeleteObject(item);
                }
                catch (Exception)
                {

                }
            }
            CopyEleBlocks.Clear();
        }
    }
}
