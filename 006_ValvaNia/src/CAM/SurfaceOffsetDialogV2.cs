/*
 * Offsets the faces picked in an NX dialog along +Z and feeds the results into an existing CAM
 * operation. Main looks the operation up by the name in the item data and shows the dialog.
 * initialize_cb binds the face selector and the distance block, and dialogShown_cb loads the
 * default distance from configuration. For each selected face, apply_cb extracts a sheet body,
 * moves it by the distance, strips its parameters, and records its body and faces in lists.
 * SurfaceSet then reads those lists to build a new workpiece group from the electrode-layer bodies
 * plus the offset bodies, moves the operation into that group, and resets the operation's part and
 * cut-area geometry.
 */
using PelvaLio.Properties;
using GalnoZo.CAM;
using ValvaNia.Base;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.Features;
using NXOpen.GeometricUtilities;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UpdateOption = NXOpen.SmartObject.UpdateOption;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 曲面偏置对话框
    /// </summary>
    public class SurfaceOffsetDialogV2 : DialogBase, IDisposable
    {
        #region 私有字段

        /// <summary>
        /// Both blocks stay null until initialize_cb finds them by the names "face_select0" and
        /// "double0" in the dialog layout.
        /// </summary>
        private FaceCollector face_select0;
        private DoubleBlock double0;

        // 记录添加的面和体
        private List<Face> addedFaces = new List<Face>();
        /// <summary>
        /// Each extracted body is appended here, and each of its faces goes to addedFaces.
        /// SurfaceSet later reads these lists as extra part geometry and extra cut-area faces.
        /// </summary>
        private List<Body> addedBodies = new List<Body>();

        // 当前工作零件
        private Part workPart = Session.GetSession().Parts.Work; // 当前工作零件

        // 平移值
        private double offsetValue = 0.0;
        #endregion
        #region 资源属性

        /// <summary>
        /// 获取对话框的DLX资源
        /// </summary>
        protected override byte[] DlxResource => Resources.SurfaceOffsetDialog;

        /// <summary>
        /// 获取对话框的标签资源
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeProgramRes.ResourceManager;

        #endregion

        #region 核心属性
        /// <summary>
        /// 获取或设置操作项数据（包含偏置参数和面选择）
        /// </summary>
        public OperationItemData ItemData { get; set; }
        /// <summary>
        /// 获取或设置操作对象（通过名称查找）
        /// </summary>
        public Operation Operation { get; set; }

        #endregion
        /// <summary>
        /// 对话框入口方法
        /// </summary>
        /// <param name="itemData">操作项数据</param>
        public static void Main(OperationItemData itemData)
        {
            // Any exception from the lookup or the display is shown through
            // ShowCallbackErrorSafely and does not leave the entry point.
            try
            {
                // The using block disposes the dialog once Show returns.
                using (var dlg = new SurfaceOffsetDialogV2())
                {
                    dlg.ItemData = itemData;
                    // FindObject resolves the operation by name. Operation must be set before Show
                    // because apply_cb reads its subtype and SurfaceSet moves it into a group.
                    dlg.Operation = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection
                        .FindObject(itemData.OperationName);
                    dlg.Show();
                }
            }
            catch (Exception ex)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
            }
        }

        #region Callback Methods

        /// <summary>
        /// 应用按钮回调方法
        /// </summary>
        /// <returns>
        /// 1：平移值为0
        /// 0：没有选择面或执行完成
        /// -1：工序类型不支持
        /// </returns>
        public override int apply_cb()
        {
            // The value is read straight from the block, so the result does not depend on
            // update_cb having run. A zero distance returns 1 before any geometry is created.
            offsetValue = double0.Value;
            if (offsetValue == 0) 
                return 1;
            
            // Only Face objects are kept. An empty selection, or one with no faces, returns 0 and
            // leaves the part unchanged.
            var selectObj = face_select0.GetSelectedObjects();
            if (selectObj == null || selectObj.Length == 0)
                return 0;
            var selectFaces = selectObj.OfType<Face>().ToArray();
            if (selectFaces.Length == 0)
                return 0;                
            foreach (var face in selectFaces)
            {
                // 1. 提取原始面（作为曲面片体）
                var builderExtract = workPart.Features.CreateExtractFaceBuilder(null);
                // These settings make the extract a non-associative copy fixed at the current
                // timestamp. The original face stays visible, and its inner loops are kept.
                builderExtract.Type = ExtractFaceBuilder.ExtractType.Face;
                builderExtract.Associative = false;
                builderExtract.FixAtCurrentTimestamp = true;
                builderExtract.HideOriginal = false;
                builderExtract.DeleteHoles = false;
                builderExtract.ObjectToExtract.Add(face); // 添加要提取的原始面

                // The returned feature is used twice below: as the source of the move rule and to
                // look up the resulting body.
                NXObject extractFeature = builderExtract.Commit(); // 执行提取操作
                builderExtract.Destroy();
                // 2. 将提取的曲面体沿Z轴方向进行平移
                AdmMoveFaceBuilder builderFaceMove = workPart.Features.CreateAdmMoveFaceBuilder(null);
                // The distance is passed as an expression string. For example, 2.5 becomes "2.5"
                // and moves the faces 2.5 units along the vector; a negative value moves them the
                // opposite way.
                builderFaceMove.Motion.Option = ModlMotion.Options.Distance;
                builderFaceMove.Motion.DistanceValue.RightHandSide = offsetValue.ToString();

                // 创建z轴方向矢量
                Point3d referencePoint = new Point3d(0, 0, 0);
                // The vector (0,0,1) at the origin fixes the motion to +Z, whatever the normal of
                // the selected face.
                Vector3d zDirection = new Vector3d(0, 0, 1);
                Direction direction = workPart.Directions.CreateDirection( // 创建方向
                    referencePoint,
                    zDirection,
                    UpdateOption.WithinModeling
                );
                builderFaceMove.Motion.DistanceVector = direction; // 平移
                NXOpen.Features.Feature feature = extractFeature as NXOpen.Features.Feature;
                // The face-feature rule selects every face the extract feature produced, so the
                // whole extracted sheet moves together.
                var faceRule = workPart.ScRuleFactory.CreateRuleFaceFeature(new NXOpen.Features.Feature[] { feature });
                builderFaceMove.FaceToMove.FaceCollector.ReplaceRules(new SelectionIntentRule[] { faceRule }, false);
                builderFaceMove.Commit();
                builderFaceMove.Destroy();
                // 3. 对偏置的面去除参数
                RemoveParametersBuilder removeParametersBuilder = workPart.Features.CreateRemoveParametersBuilder();
                Tag extractFeatureTag = extractFeature.Tag;
                Tag bodyTag = Tag.Null;
                UFSession ufSession = UFSession.GetUFSession();
                // AskFeatBody returns the body that holds the extract feature's output. Its tag is
                // needed for the layer change and for removing parameters.
                ufSession.Modl.AskFeatBody(extractFeatureTag, out bodyTag);

                Body body = NXObjectManager.Get(bodyTag) as Body;
                // The body is placed on layer 252.
                UFSession.GetUFSession().Obj.SetLayer(bodyTag, 252);

                // 加入容器中，便于后面放到工件几何组
                addedBodies.Add(body);
                Face[] faces = null;
                if (body != null)
                {
                    // Removing parameters strips the feature history from the body. Its faces are
                    // read only after this commit, so addedFaces holds the faces of the final
                    // body.
                    removeParametersBuilder.Objects.Add(body);
                    removeParametersBuilder.Commit();
                    faces = body.GetFaces();
                    addedFaces.AddRange(faces.ToList());
                }
                // The builder is destroyed whether or not the body tag resolved to a Body.
                removeParametersBuilder.Destroy();
            }
            // The operation's NX subtype selects which builder to create. Every branch passes the
            // same two selectors, so SurfaceSet stays generic over the builder type.
            UFSession.GetUFSession().Obj.AskTypeAndSubtype(Operation.Tag, out _, out int subType);
            if (subType == 261) //.面铣削
            {
                // Face_Milling 面铣削
                FaceMillingBuilder faceMill = workPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(Operation);
                SurfaceSet(faceMill, item => item.PartGeometry, item => item.CutAreaGeometry);                
            }
            // 深度轮廓铣
            else if (subType == 263)
            {
                ZLevelMillingBuilder planarMill = workPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(Operation);         
                SurfaceSet(planarMill, item => item.PartGeometry, item => item.CutAreaGeometry);                
            }
            // 曲面轮廓铣
            else if (subType == 210)
            {
                SurfaceContourBuilder planarMill = workPart.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(Operation);
                SurfaceSet(planarMill, item => item.PartGeometry, item => item.CutAreaGeometry);
            }
            else if (subType == 110)
            {
                // Planar_Milling 平面铣
                PlanarMillingBuilder planarMill = workPart.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(Operation);                 
                SurfaceSet(planarMill, item => item.PartGeometry, item => item.CutAreaGeometry);              
            }
            
            else if (subType == 260) //型腔铣
            {
                // Cavity_Milling 型腔铣
                CavityMillingBuilder cavityMill = workPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(Operation); 
                SurfaceSet(cavityMill, item => item.PartGeometry, item => item.CutAreaGeometry);              
            }         
            
            else
            {
                // For an unsupported subtype, the message shows the operation name and the subtype
                // number, and the method returns -1. By this point the offset bodies from the loop
                // above already exist in the part.
                DialogBase.theUI.NXMessageBox.Show(ElectrodeProgramRes.ParameterError, NXMessageBox.DialogType.Error, $"工序 {Operation?.Name} 不支持曲面偏置，NX 子类型：{subType}。");
                return -1;
            }            
            return 0;
        }

        /// <summary>
        /// 为曲面偏置创建工件几何组，并把工序、部件几何和切削区域几何绑定到该组。
        /// </summary>
        /// <typeparam name="TBuilder">NX 工序建造器类型，如 <see cref="Operation"/> 的具体 Builder。</typeparam>
        /// <param name="builder">NX 通过 CAMOperationCollection 创建的 Builder。</param>
        /// <param name="partGeometrySelector">曲面偏置后的部件几何选择器。</param>
        /// <param name="cutAreaGeometrySelector">曲面偏置后的切削区域几何选择器。</param>
        /// <remarks>
        /// 该方法会读取电极编程的 CAM 参数，清空工件几何组中默认的部件几何，
        /// 只把当前电极层上的电极体及本次添加的偏置体作为输入，并将工序移动到
        /// 新建的工件几何组。最后提交工序并调用 <see cref="Builder.Destroy"/> 释放 NX Builder。
        /// </remarks>
        /// <exception cref="InvalidOperationException">NX Builder 或必需的 CAM 几何对象不可用时抛出。</exception>
        private void SurfaceSet<TBuilder>(
            TBuilder builder,
            Func<TBuilder, Geometry> partGeometrySelector,
            Func<TBuilder, Geometry> cutAreaGeometrySelector)
            where TBuilder : Builder
        {
            // A null builder stops the method before the try block, so the finally that calls
            // Destroy is never reached.
            if (builder == null)
            {
                throw new InvalidOperationException("NX 工序 Builder 创建失败。");
            }

            try
            {
                // A null selector yields null geometry. In that case the method throws before any
                // CAM group is created or changed.
                var partGeometry = partGeometrySelector?.Invoke(builder);
                var cutAreaGeometry = cutAreaGeometrySelector?.Invoke(builder);
                if (partGeometry == null || cutAreaGeometry == null)
                {
                    throw new InvalidOperationException("工序的部件几何或切削区域对象无效。");
                }

                // The singleton supplies both the electrode-layer bodies and the electrode ID that
                // is used to name the new group.
                var instance = ElectrodeProgramV2.Instance;

                // 部件几何 = 电极层上的电极体 + 新增偏置后的曲面体
                instance.RefreshElectrodeLayerBodies();
                // RefreshElectrodeLayerBodies runs first so that this array reflects the current
                // layer contents.
                Body[] bodiesOnElectrodeLayer = instance.bodiesOnElectrodeLayer;
                Body[] newAddedBodies = addedBodies.ToArray();
                // The array holds the layer bodies first, then the offset bodies. The same array
                // feeds both the group's part geometry and the operation's part geometry.
                var bodies = bodiesOnElectrodeLayer.Concat(newAddedBodies).ToArray();

                FeatureGeometry workpiece;
                CAMSetup cAMSetup = Session.GetSession().Parts.Work.CAMSetup;
                // The new workpiece group is created under the group found by the name "MCS".
                OrientGeometry mcs = (OrientGeometry)cAMSetup.CAMGroupCollection.FindObject("MCS");
                int index = 1;
                // 创建工件几何组
                while (true)
                {
                    // Ids are probed upward from 1. For example, with ID "E1", if "E1-W-1" exists,
                    // index becomes 2 and "E1-W-2" is tried next.
                    string id = $"{instance.electrodeAttribute.Electorde_ID}-W-{index}";
                    try
                    {
                        workpiece = (FeatureGeometry)cAMSetup.CAMGroupCollection.FindObject(id);
                        index++;
                    }
                    catch (Exception ex)
                    {
                        // FindObject throws when no group has the name, so the catch marks the
                        // first free id. The group is created there with that explicit name, and
                        // the loop ends.
                        workpiece = (FeatureGeometry)cAMSetup.CAMGroupCollection.CreateGeometry(
                            mcs,
                            "LanrelorCamV1",
                            "WORKPIECE",
                            NCGroupCollection.UseDefaultName.False,
                            id);
                        break;
                    }
                }

                // 添加几何组到组
                MillGeomBuilder millGeomBuilder = cAMSetup.CAMGroupCollection.CreateMillGeomBuilder((CAMObject)workpiece);
                // The six auto-block offsets of the blank are copied from the default electrode
                // program template in configuration.
                millGeomBuilder.BlankGeometry.AutoBlockOffsetNegativeX = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.XM_Minus;
                millGeomBuilder.BlankGeometry.AutoBlockOffsetNegativeY = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.YM_Minus;
                millGeomBuilder.BlankGeometry.AutoBlockOffsetNegativeZ = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.ZM_Minus;
                millGeomBuilder.BlankGeometry.AutoBlockOffsetPositiveX = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.XM_Plus;
                millGeomBuilder.BlankGeometry.AutoBlockOffsetPositiveY = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.YM_Plus;
                millGeomBuilder.BlankGeometry.AutoBlockOffsetPositiveZ = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.ZM_Plus;

                // The part geometry is initialized before its list is read and emptied.
                millGeomBuilder.PartGeometry.InitializeData(false);

                var geometryList = millGeomBuilder.PartGeometry.GeometryList;
                // 清空默认的几何
                while (geometryList.Length > 0)
                {
                    // Erasing index 0 repeatedly with NoDelete removes every entry from the list
                    // without deleting the objects they point to.
                    geometryList.Erase(0, ObjectList.DeleteOption.NoDelete);
                }

                // 创建新的部件几何规则
                var rule = Session.GetSession().Parts.Work.ScRuleFactory.CreateRuleBodyDumb(bodies, true);
                // The rule above includes the offset bodies. Its true argument is the
                // include-sheet-bodies flag of CreateRuleBodyDumb, which the extracted faces need
                // because they are sheet bodies.
                var rules = new SelectionIntentRule[] { rule };

                // 输入部件几何
                var partGeoSet = millGeomBuilder.PartGeometry.CreateGeometrySet();
                // The new set is appended to the list before its collector gets the rule. The
                // group builder is then committed and destroyed.
                geometryList.Append(partGeoSet);
                var scCollector = partGeoSet.ScCollector;
                scCollector.ReplaceRules(rules, false);
                millGeomBuilder.Commit();
                millGeomBuilder.Destroy();

                // 将工序移动到工件几何组
                CAMObject[] movedObjects = new CAMObject[1];
                movedObjects[0] = Operation;
                // In the geometry view, the operation is placed under the new workpiece group,
                // after any existing members.
                workPart.CAMSetup.MoveObjects(
                   CAMSetup.View.Geometry, 
                   movedObjects,
                   workpiece, 
                   CAMSetup.Paste.After);

                // 工序部件几何 = 制件几何体
                var Rule = workPart.ScRuleFactory.CreateRuleBodyDumb(bodies, true);   // 选择制件几何
                var bodyRules = new SelectionIntentRule[1];
                bodyRules[0] = Rule;
                // The operation's own part geometry is cleared and rebuilt from the same bodies,
                // so the operation and its new parent group reference identical geometry.
                partGeometry.GeometryList.Clear();
                var GeoSet = partGeometry.CreateGeometrySet();
                GeoSet.ScCollector.ReplaceRules(bodyRules, false);
                partGeometry.GeometryList.Append(GeoSet);
                // 指定选择策略时，把偏置出来的面加入切削区域
                if (ItemData.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.布尔union ||
                    ItemData.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.布尔Subtract ||
                    ItemData.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.布尔union_face ||
                    ItemData.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.布尔Subtract_face ||
                    ItemData.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.布尔union_Face_IgnoreHole ||
                    ItemData.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.布尔Subtract_Face_IgnoreHole ||
                    ItemData.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.简易 || ItemData.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.方与体)
                {
                    // Only the strategies listed above get the offset faces added. For every other
                    // strategy the cut area is left as it was.
                    GeometrySetList scLists = cutAreaGeometry.GeometryList;

                    // The faces from all sets are gathered, and the merged rule replaces the rules
                    // of the first set only. For example, sets of 3 and 2 faces plus 4 offset
                    // faces give the first set a rule listing 9 faces.
                    GeometrySet scList = scLists.FindItem(0);
                    List<Face> facesList = new List<Face>();
                    int setCount = scLists.Length;
                    for (int i = 0; i < setCount; i++)
                    {
                        GeometrySet geometrySet = scLists.FindItem(i);
                        var setItems = geometrySet.GetItems();
                        foreach (var item in setItems)
                        {
                            var face = item as Face;
                            facesList.Add(face);
                        }

                    }
                    // The offset faces are appended after the existing faces.
                    facesList.AddRange(addedFaces);
                    var scRuleFace = Session.GetSession().Parts.Work.ScRuleFactory.CreateRuleFaceDumb(facesList.ToArray());

                    scList.ScCollector.ReplaceRules(new SelectionIntentRule[] { scRuleFace }, false);

                }
                // The operation builder is committed only after the group, the move and the
                // geometry changes are in place.
                builder.Commit();
            }
            finally
            {
                try
                {
                    // Destroy runs on both success and exception. If Destroy itself fails, the
                    // failure is only written to debug output, so it cannot replace an exception
                    // already propagating.
                    builder.Destroy();
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("销毁曲面偏置工序 Builder 失败: " + ex.Message + ex.StackTrace);
                }
            }
        }
        public override int Cancel_cb()
        {                  
           // Cancel adds nothing and defers to the base dialog.
           return base.Cancel_cb();
        }

        /// <summary>
        /// 对话框显示回调方法
        /// </summary>
        public override void dialogShown_cb()
        {
            try
            {
                // The configured default is written to both the block and the field, so the two
                // agree when the dialog appears.
                var shellRotation = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.SurfaceOffsetDefaultValue;
                double0.Value = shellRotation;
                offsetValue = shellRotation;
            }
            catch (Exception ex)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
            }
        }

        /// <summary>
        /// 初始化回调方法
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                // The block names must match the dialog layout. If a lookup or cast fails, the
                // error is shown and the fields stay null.
                face_select0 =
                    (FaceCollector)theDialog.TopBlock.FindBlock("face_select0");
                double0 =
                    (DoubleBlock)theDialog.TopBlock.FindBlock("double0");
            }
            catch (Exception ex)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
            }
        }

        /// <summary>
        /// 更新回调方法
        /// </summary>
        /// <param name="block">UI块对象</param>
        /// <returns>更新结果</returns>
        public override int update_cb(UIBlock block)
        {
            try
            {
                // A change to the face selection needs no handling here. A change to the distance
                // is mirrored into offsetValue, and the method always returns 0.
                if (block == face_select0)
                {

                }
                else if (block == double0)
                {
                    offsetValue = double0.Value;
                }
            }
            catch (Exception ex)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
            }
            return 0;
        }

        /// <summary>
        /// 在 NXOpen 回调中安全展示异常，避免全局异常处理二次抛出导致 NX 直接退出。
        /// </summary>
        /// <param name="title">提示窗口标题。</param>
        /// <param name="ex">需要展示的原始异常。</param>
        private static void ShowCallbackErrorSafely(string title, Exception ex)
        {
            try
            {
                // Tracing and showing the message box each sit in their own try, so neither can
                // throw out of an NX callback.
                System.Diagnostics.Trace.TraceError("电极编程异常: {0}", ex);
            }
            catch (Exception)
            {
                // 日志输出失败时忽略，避免影响主流程提示。
            }

            try
            {
                // When theUI is null, the error is only traced.
                if (theUI != null)
                {
                    theUI.NXMessageBox.Show(
                        title,
                        NXMessageBox.DialogType.Error,
                        "电极编程功能执行异常，本次操作已停止：" + ex.Message + ex.StackTrace);
                }
            }
            catch (Exception)
            {
                // NX 提示窗口本身失败时不再向外抛出，防止回调层异常被放大。
            }
        }

        #endregion


    }
}
