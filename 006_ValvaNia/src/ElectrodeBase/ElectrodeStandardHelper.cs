/*
 * Shared base for creating electrode base bodies. It holds the form data, graphic data and EDM
 * direction preview, which only this class or derived classes can set. CheckElectrodeBase runs the
 * optional interference and reverse-hook checks chosen in Data.BaseConfig, and returns false when
 * a datum or shape interference is found. FinishCreate then removes body parameters, writes
 * attributes and face contact IDs, engraves text, and either moves the body to its layer or builds
 * a child component part. After that it queues layer states and handles multi-matrix electrodes.
 * ClearAllTags and UnEditEleCom remove temporary objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 电极基准体共用类
    /// </summary>
    public class ElectrodeStandardHelper
    {
        /// <summary>
        /// Session handle used for the low-level modelling, object, layer and assembly calls below.
        /// </summary>
        protected NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();

        /// <summary>
        /// 已经点击了应用按钮
        /// </summary>
        public bool IsApplyed { get; set; } = false;

        /// <summary>
        /// 电极基础数据
        /// </summary>
        protected CreateElectrodeBaseData Data { get; set; }

        /// <summary>
        /// 电极图形数据
        /// </summary>
        protected ValvaNia.Entity.ElectrodeGraphicData GraphicData { get; set; }

        /// <summary>
        /// 电极EDM方向窗口显示
        /// </summary>
        protected ElectrodeEDMDirectionPreview EDMDirection { get; set; }

        /// <summary>
        /// 刷新夹具预览
        /// </summary>
        public void PreviewFixture()
        {
            // Passes the current IsFixturePreview flag to the EDM preview, so its fixture block
            // drawing follows the form setting.
            EDMDirection.DwgFixtureBlock(Data.FixtureData.IsFixturePreview);
        }

        /// <summary>
        /// 检查电极基准体
        /// </summary>
        /// <returns></returns>
        public bool CheckElectrodeBase()
        {
            //生成干涉体
            if (Data.BaseConfig.IsGenerateInterferometricBodies)
            {
                // Interference solids only mark overlaps for the user and never make this method
                // return false.
                this.InterferEleSolid();
            }

            //基准体干涉检查
            if (Data.BaseConfig.IsDatumBodyInterferenceCheck && !Data.IsGenerateELEbaseOnly)
            {
                // A datum or base-material overlap stops creation here, so the shape check below
                // does not run in that case.
                if (this.InterferDatumBase())
                {
                    return false;
                }
            }

            //元体干涉检查
            if (Data.BaseConfig.IsShapeInterferenceCheck && !Data.IsGenerateELEbaseOnly)
            {
                if (this.InterferEle())
                {
                    return false;
                }
            }

            //形状检查－反钩（这个无所谓了，不用判断布尔值）
            if (Data.BaseConfig.IsShapeCheckTheInvertedHook)
            {
                // The top faces of all shapes are collected so CheckElectrodeBuckleFaces can skip
                // them when testing each shape box.
                var ShapesTags = new List<NXOpen.Tag>();
                var topFaceTags = new List<NXOpen.Tag>();
                foreach (var item in Data.Shapes)
                {
                    ShapesTags.Add(item.ShapeBox.Tag);
                    topFaceTags.Add(item.TopFaceBox.Tag);
                }
                this.CheckElectrodeBuckleFaces(ShapesTags.ToArray(), topFaceTags.ToArray());
            }

            return true;
        }
        /// <summary>
        /// 电极干涉体
        /// </summary>
        private void InterferEleSolid()
        {
            foreach (var item in Data.Shapes)
            {
                foreach (var steelBody in Data.SteelBodyTags)
                {
                    // Each shape box is intersected with each steel body. A positive Result with
                    // returned solids counts as a real overlap, and the warning is shown once for
                    // each such pair.
                    var data = ValvaNia.Utils.BodyTools.CheckInterferenceSolid(item.ShapeBox.Tag, steelBody);
                    if (data.Result > 0 && data.Tags.Count > 0)
                    {
                        foreach (var obj in data.Tags)
                        {
                            try
                            {
                                // Each interference solid gets color index 211 and loses its
                                // parameters. A failure on one solid is swallowed, so the
                                // remaining solids are still processed.
                                ValvaNia.Utils.SolidColorTool.SetObjColor(obj.Tag, 211, 0);
                                ufs.Modl.DeleteBodyParms(new NXOpen.Tag[] { obj.Tag });
                            }
                            catch (Exception)
                            {
                            }
                        }
                        NXOpen.UI.GetUI().NXMessageBox.Show(Utils.ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Warning, ValvaNia.Utils.ToolsRes.Shape_Interference_Entity_has_been_generated);
                    }
                }
            }
        }
        /// <summary>
        /// 检查体干涉
        /// </summary>
        /// <returns></returns>
        private bool InterferEle()
        {
            var bodyTags = new List<NXOpen.Tag>();
            foreach (var item in Data.Shapes)
            {
                bodyTags.Add(item.ShapeBox.Tag);
            }

            var result = false;
            // Stops at the first shape box that overlaps any steel body, so the warning below
            // appears at most once.
            foreach (var item in bodyTags)
            {
                result = this.IsInterfereSteel(item);
                if (result)
                    break;
            }
            if (result) NXOpen.UI.GetUI().NXMessageBox.Show(Utils.ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Warning, ValvaNia.Utils.ToolsRes.The_body_interferes);
            return result;
        }

        /// <summary>
        /// 检查基准体是否干涉
        /// </summary>
        /// <returns></returns>
        private bool InterferDatumBase()
        {
            var bodyTags = new List<NXOpen.Tag>();
            // The base body is always checked. The clamping body is added only when base-material
            // interference checking is on.
            bodyTags.Add(GraphicData.Base_body_tag);

            if (Data.IsBaseMaterialInterferenceCheck)
            {
                bodyTags.Add(GraphicData.Clamping_body_tag);
            }
            var result = false;
            foreach (var item in bodyTags)
            {
                result = this.IsInterfereSteel(item);
                if (result)
                    break;
            }
            if (result) NXOpen.UI.GetUI().NXMessageBox.Show(Utils.ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Warning, ValvaNia.Utils.ToolsRes.The_datum_base_interferes);
            return result;
        }
        /// <summary>
        /// 检查有没有与元体干涉
        /// </summary>
        /// <param name="eleBody">元体</param>
        /// <returns></returns>
        private bool IsInterfereSteel(NXOpen.Tag eleBody)
        {
            try
            {
                // A null tag, such as an absent clamping body, counts as no interference. An
                // exception from the interference test is also treated as no interference.
                if (eleBody == NXOpen.Tag.Null) return false;

                foreach (var steelBody in Data.SteelBodyTags)
                {
                    if (Utils.BodyTools.BodyCheckInterference(steelBody, eleBody)) return true;
                }
            }
            catch (Exception)
            {

            }
            return false;
        }

        /// <summary>
        /// 检查基准体倒钩 只检查最小包容盒
        /// </summary>
        /// <param name="btags">电极基准体最小包容盒体</param>
        private bool CheckElectrodeBuckleFaces(NXOpen.Tag[] btags, NXOpen.Tag[] topFaces)
        {
            var msgList = new List<string>();

            // With no boxes there is nothing to flag, so the check passes.
            if (btags == null || btags.Length < 1) return true;

            NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();

            List<Utils.Data.FaceData> redFaces = new List<Utils.Data.FaceData>();
            foreach (var btag in btags)
            {
                List<Utils.Data.FaceData> tempFaces = new List<Utils.Data.FaceData>();
                NXOpen.Tag[] faces = new NXOpen.Tag[0];
                ufs.Modl.AskBodyFaces(btag, out faces);
                foreach (var faceTag in faces)
                {
                    //排除顶面
                    if (topFaces.Contains(faceTag))
                    {
                        continue;
                    }
                    Utils.Data.FaceData faceData = new Utils.Data.FaceData( faceTag);

                    #region 排除底面
                    // A face whose WCS normal Z rounds to exactly 1 at five decimals is treated as
                    // the bottom and left out.
                    if (Math.Round(faceData.WcsDirection[2], 5) == 1)
                    {
                        continue;
                    }
                    #endregion

                    tempFaces.Add(new Utils.Data.FaceData(faceTag));
                }
                redFaces.AddRange(tempFaces);
            }


            //红色面列表
            var redFaceTags = new List<NXOpen.Tag>();

            foreach (var face in redFaces)
            {

                //平面 直接比对法向量
                if (face.FaceType == Utils.Data.FaceTypeEnum.BoundedPlane)
                {
                    // A planar face is flagged when its WCS normal Z, rounded to 7 decimals,
                    // exceeds 0.00002. For example, 0.00001 is not flagged and 0.0001 is. Other
                    // face types use the vector from GetFaceWcsVector with the same threshold.
                    if (Math.Round(face.WcsDirection[2], 7) > 0.00002) redFaceTags.Add(face.NxTag);
                }
                else
                {
                    double[] faceDir = Utils.CalcTools.GetFaceWcsVector(face.NxTag);
                    if (Math.Round(faceDir[2], 7) > 0.00002) redFaceTags.Add(face.NxTag);
                }
            }

            //压红面
            if (redFaceTags.Count > 0)
            {
                // All flagged faces are colored with index 186 before a single warning is shown,
                // and false is returned.
                foreach (var redFaceTag in redFaceTags)
                    ufs.Obj.SetColor(redFaceTag, 186);
                NXOpen.UI.GetUI().NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Warning, ValvaNia.Utils.ToolsRes.Red_inverted_surface);
                return false;
            }
            else return true;
        }

        /// <summary>
        /// 完成最终创建流程
        /// </summary>
        protected bool FinishCreate()
        {
            try
            {
                // Body parameters are removed only for a new electrode; in edit mode they are
                // kept. Any exception in this block, including from attribute writing, shows the
                // message about other bodies' parameters and returns false.
                if (!Data.IsEdit)
                {
                    ufs.Modl.DeleteBodyParms(new NXOpen.Tag[] { Data.ElectrodeData.BodyObject.Tag });
                }
                ValvaNia.Utils.PropertyTool.SetProperty(Data.ElectrodeData.Attribute, Data.ElectrodeData.BodyObject);

                //设置电极面关联ID
                SetEleFaceContactID(Data.ElectrodeData.BodyObject.Tag);
            }
            catch (Exception)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, ValvaNia.Utils.ToolsRes.Other_body_parameters_are_related_to_this_electrode__please_remove_other_body_parameters_first);
                return false;
            }

            //电极基准体雕刻（此处必须放在生成组阵电极之前，不然生成的组阵阵列里面不会产生肋板）
            this.CarveCharacters();

            //根据电极管理 方式 选择是转图层还是生成子组件
            if (GalnoZo.Config.ConfigData.Config.ElectrodeManagementType == GalnoZo.Config.ElectrodeManagementTypeEnum.Layer)
            {
                // Layer management moves the body onto EleLayer. Any other management type builds
                // a child component part instead. A false result from either ends FinishCreate
                // before the layer states below are queued.
                if (!this.ToLayer()) return false;
            }
            else
            {
                if (!this.CreateComponent()) return false;
            }

            //原始状态管理
            if (Data.BaseConfig.IsCloseTheLayerAfterCreation)
            {
                //关闭指定图层
                Data.OriginalPartState.CloseLayers.Add(Data.EleLayer);
            }
            else
            {
                //打开指定图层
                Data.OriginalPartState.OpenLayers.Add(Data.EleLayer);
            }

            // These settings only add entries to OriginalPartState and change no layer here. The
            // work layer is forced closed only when it differs from EleLayer.
            if (Data.BaseConfig.IsCloseCurrentLayerAndOpenCreatedLayer)
            {
                //将当前图层设置关闭 打开新建的电极设置 手动模式下不做处理
                if (Data.EleLayer != Data.WorkLayer)
                {
                    Data.OriginalPartState.ForceCloseLayer = Data.WorkLayer;
                }
                Data.OriginalPartState.OpenLayers.Add(Data.EleLayer);
            }
            //在创建电极后将下一个图层打开
            if (Data.BaseConfig.IsCreateAnElectrodeAndThenOpenTheNextLayer)
            {
                // Queues the layer after the electrode layer to be opened; for example, EleLayer
                // 20 queues layer 21.
                Data.OriginalPartState.OpenLayers.Add(Data.EleLayer + 1);
            }
            //组阵电极 -- 放最后面执行，否则生成的组阵阵列里面不会产生肋板）
            if (Data.IsMultiMatrix)
            {
                // The electrode layer is made active and the WCS is flipped 180° about Y. Then the
                // work positions and the multi-body electrode are built from the body and the
                // steel bodies.
                ufs.Layer.SetStatus(Data.EleLayer, NXOpen.UF.UFConstants.UF_LAYER_ACTIVE_LAYER);
                Data.PartASM.WCS.Rotate(NXOpen.WCS.Axis.YAxis, 180);
                ValvaNia.ElectrodeBase.MultiBodyWorkPosition.Main(Data.ElectrodeData.BodyObject);
                ValvaNia.ElectrodeBase.MultiBodyElectrode.EditMultiBodyElectrodeByObj(Data.ElectrodeData.BodyObject, Data.SteelBodyTags);
            }
            return true;
        }

        /// <summary>
        /// 设置电极面关联ID
        /// </summary>
        /// <param name="EleBodyTag"></param>
        private void SetEleFaceContactID(NXOpen.Tag EleBodyTag)
        {
            // Progress is reset and labelled before any faces are numbered.
            Utils.PubTools.DalleLin.InitProgress();
            Utils.PubTools.DalleLin.ProgressInfo = "面属性" ;
            NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();
            NXOpen.Tag[] faces;
            ufs.Modl.AskBodyFaces(EleBodyTag, out faces);
            //判断面数量，超于1500则不计算
            if (faces.Length > 1500)
            {
                // A body with more than 1500 faces gets no Contact attributes at all.
                return;
            }
            foreach (var tag in faces)
            {
                // The shared counter is incremented before use, and each face gets Contact =
                // IndexFace + 1000. For example, a counter at 0 gives 1001 for the first face and
                // 1002 for the next.
                Utils.PubTools.DalleLin.IndexFace++;
                Utils.PropertyTool.SetAttribute(tag, "Contact", Utils.PubTools.DalleLin.IndexFace + 1000);
            }
        }

        /// <summary>
        /// 电极基准体雕刻
        /// </summary>
        private void CarveCharacters()
        {
            if (Data.IsMultiMatrix)
            {
                // Multi-matrix bodies use their own carve-face marking and return before the text
                // engraving. This happens even when IsCarveCharacters is off.
                ValvaNia.ElectrodeTools.CarveCharacters.MarkMultiBodyCarveFace(
                    Data.ElectrodeData.BodyObject,
                    Data.BaseM3,
                    GraphicData.Base_Back_tag,
                    GraphicData.BaseSideFaces,
                    Data.BaseConfig.CarveFaceEnum);
                return;
            }

            if (!Data.BaseConfig.IsCarveCharacters) { return; }

            //获取雕刻范围

            var ranges = Data.BaseConfig.EngravingRange;
            // Text lines are collected in a fixed order: workstation, spark-gap definition,
            // electrode ID, gap summary, orbit mode, roughness.
            var txts = new List<string>();
            
            //当前工位
            if (ranges.HasFlag(DormeTia.EngravingRangeType.CurrentWorkstation))
            {
                txts.Add(ValvaNia.ElectrodeTools.CarveCharacters.GetCurrentWorkstationText(Data.ElectrodeData.BodyObject));
            }

            //火花间隙偏移量定义
            if (Data.IsSparkGapOffset && ranges.HasFlag(DormeTia.EngravingRangeType.SparkGapDeductDefinition)
                && !string.IsNullOrWhiteSpace(Data.BaseConfig.SparkGapDeductDefinition))
            {
                // At most one of the spark-gap and non-spark-gap definitions is added, chosen by
                // IsSparkGapOffset, and only when its text is not blank.
                txts.Add(Data.BaseConfig.SparkGapDeductDefinition);
            }

            //非火花间隙偏移量定义
            else if (!Data.IsSparkGapOffset && ranges.HasFlag(DormeTia.EngravingRangeType.NonSparkGapDeductDefinition)
                && !string.IsNullOrWhiteSpace(Data.BaseConfig.NonSparkGapDeductDefinition))
            {
                txts.Add(Data.BaseConfig.NonSparkGapDeductDefinition);
            }

            //加工电极ID 雕刻
            if (ranges.HasFlag(DormeTia.EngravingRangeType.ElectrodeID))
            {
                var iD = ValvaNia.ElectrodeTools.CarveCharacters.FormatEngravingElectrodeId(Data.ElectrodeId, Data.BaseConfig.Regularexpressionfornumberingofengravingelectrodes);
                txts.Add(iD);
            }
            
            //电极属性参数
            var eaTxts = new List<string>();
            var ea = Data.ElectrodeData.Attribute;
            // Gap entries are listed in the order fine, rough, semi-finish. Each is listed only
            // when its count is positive, and the letter F, R or S is passed to the formatter.
            var gaps = new List<(double Gap, int Count, string Tag)>();
            if (ea.Fine_Count > 0) gaps.Add((ea.Fine_Gap, ea.Fine_Count, "F"));
            if (ea.Rough_Count > 0) gaps.Add((ea.Rough_Gap, ea.Rough_Count, "R"));
            if (ea.Semi_Finish_Count > 0) gaps.Add((ea.Semi_Finish_Gap, ea.Semi_Finish_Count, "S"));
            foreach (var gap in gaps)
            {
                var showDeduct = ranges.HasFlag(DormeTia.EngravingRangeType.SparkGap);
                var showStep = ranges.HasFlag(DormeTia.EngravingRangeType.ProcessingCount);
                var gapText = ValvaNia.ElectrodeTools.CarveCharacters.FormatConfiguredGapText(gap.Gap, gap.Count, gap.Tag, showDeduct, showStep);
                if(!string.IsNullOrEmpty(gapText))
                    eaTxts.Add(gapText);
            }
            // The gap texts become one engraving line, joined by single spaces, only when spark
            // gap or processing count is in the range and at least one text was produced.
            if ((ranges.HasFlag(DormeTia.EngravingRangeType.SparkGap) ||
                ranges.HasFlag(DormeTia.EngravingRangeType.ProcessingCount)) && eaTxts.Count > 0)
            {
                txts.Add(string.Join(" ", eaTxts));
            }

            //轨道方式雕刻
            if (ranges.HasFlag(DormeTia.EngravingRangeType.ElectrodeDischargeShakingMode) && !string.IsNullOrWhiteSpace(Data.OrbitMode))
            {
                txts.Add(Data.OrbitMode);
            }

            //粗糙度
            if (ranges.HasFlag(DormeTia.EngravingRangeType.DischargeRoughnessVdi) && !string.IsNullOrWhiteSpace(Data.Roughness))
            {
                txts.Add(Data.Roughness.Trim());
            }
            // Null or blank entries are dropped; if none are left, nothing is engraved and the WCS
            // is left unchanged.
            txts.RemoveAll(string.IsNullOrWhiteSpace);
            if (txts.Count == 0) return;
            //绝对变换

            Data.PartASM.WCS.SetOriginAndMatrix(GraphicData.EleCenterPoint3d, Data.BaseM3);

            //转换为长方向
            if (GraphicData.BoxYAxisIsBig)
            {
                // When the box is longer along Y, the WCS is turned 270° about Z so the text runs
                // along the long side.
                Data.PartASM.WCS.Rotate(NXOpen.WCS.Axis.ZAxis, 270);
            }

            //雕刻面
            ValvaNia.Utils.Data.FaceData surfaceData;
            switch (Data.BaseConfig.CarveFaceEnum)
            {
                case GalnoZo.Config.ElectrodeBaseCarveFaceEnum.BackFace:
                    surfaceData = new Utils.Data.FaceData(GraphicData.Base_Back_tag);
                    break;
                case GalnoZo.Config.ElectrodeBaseCarveFaceEnum.SideFace:
                    // For the side face, the WCS is turned 90° about X, then 180° about Z. The
                    // first side face whose WCS normal rounds to a positive Z is used.
                    Data.PartASM.WCS.Rotate(NXOpen.WCS.Axis.XAxis, 90);
                    Data.PartASM.WCS.Rotate(NXOpen.WCS.Axis.ZAxis, 180);
                    surfaceData = null;
                    // If no side face has a positive Z, surfaceData ends on the last face tried.
                    // It stays null only when BaseSideFaces is empty.
                    foreach (var tag in GraphicData.BaseSideFaces)
                    {
                        surfaceData = new Utils.Data.FaceData(tag);
                        if (Math.Round(surfaceData.WcsDirection[2], 7) > 0) break;
                    }
                    break;
                default:
                    surfaceData = new Utils.Data.FaceData(GraphicData.Base_Back_tag);
                    break;
            }
            if (surfaceData == null)
            {
                return;
            }

            var box = new ValvaNia.Utils.Data.DetailedBox(surfaceData.NxTag, NXOpen.Tag.Null);
            double fontSize;
            // The font size is fitted to the face's WCS length and width for all lines. If no size
            // fits, nothing is engraved.
            if (!ValvaNia.ElectrodeTools.CarveCharactersData.TryCalculateAutoFontSize(txts, box.WcsLength, box.WcsWidth, out fontSize)) return;

            var data = new ValvaNia.ElectrodeTools.CarveCharactersData();
            data.FontSize = fontSize;
            data.Texts = txts;
            // A configured depth of zero or less falls back to 0.5.
            data.Depth = Data.BaseConfig.EngravingDepth > 0 ? Data.BaseConfig.EngravingDepth : 0.5;
            data.WorkP3 = new NXOpen.Point3d(surfaceData.AbsPoint[0], surfaceData.AbsPoint[1], surfaceData.AbsPoint[2]);
            // The text orientation is taken from the WCS after the rotations above, and the
            // position from the carve face's absolute point.
            data.WorkM3 = Data.PartASM.WCS.CoordinateSystem.Orientation.Element;
            data.WorkFace = NXOpen.Utilities.NXObjectManager.Get(box.Tag) as NXOpen.Face;
            var g = new ValvaNia.ElectrodeTools.CarveCharactersGraphic(data);
            g.Create();
        }

        /// <summary>
        /// 生成子组件
        /// </summary>
        protected bool CreateComponent()
        {
            // The body is placed on layer 1 before it is gathered into the component.
            ufs.Obj.SetLayer(Data.ElectrodeData.BodyObject.Tag, 1);

            //转换为绝对坐标系
            NXOpen.Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(GraphicData.EleCenterPoint3d, Data.BaseM3);
            // The WCS is set to the electrode center and base orientation, then flipped 180° about
            // Y. That WCS gives the component's axes.
            NXOpen.Session.GetSession().Parts.Work.WCS.Rotate(NXOpen.WCS.Axis.YAxis, 180);

            var csysMatrix3X3 = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            var parentPart = Data.PartASM;

            //子文件
            var parentFileInfo = new System.IO.FileInfo(parentPart.FullPath);
            var path = System.IO.Path.Combine(parentFileInfo.Directory.FullName, Data.ElectrodeId + ".prt");
            //*************************复合设计********
            NXOpen.Tag curWorkPartTag = ufs.Assem.AskWorkPart();
            string compType = "ELE";
            int unitsMode = NXOpen.UF.UFConstants.UF_PART_METRIC;
            int componentLayer = Data.EleLayer;
            double[] origin = GraphicData.EleCenterPoint;

            // xform holds six values: the X direction row, then the Y direction row of that
            // matrix.
            double[] xform = new double[] { csysMatrix3X3.Xx, csysMatrix3X3.Xy, csysMatrix3X3.Xz, csysMatrix3X3.Yx, csysMatrix3X3.Yy, csysMatrix3X3.Yz };
            //需要在这里创建电极基准体
            var objTags = new List<NXOpen.Tag>();
            objTags.Add(Data.ElectrodeData.BodyObject.Tag);

            var copyLayer = Data.BaseConfig.GetCopyElectrodeLayers();

            if (copyLayer.Count > 0)
            {
                var groupTags = new List<NXOpen.Tag>();
                foreach (var layer in copyLayer)
                {
                    // Each configured layer receives a copy of the body with zero translation and
                    // rotation. The copies are tagged CuttingBody, so AddEleRefSetName later keeps
                    // them out of the ELE reference set.
                    groupTags.AddRange(Utils.BodyTools.MoveBodytags(objTags, new double[] { 0, 0, 0 }, new double[] { 0, 0, 0 }, layer, Utils.TransformObject.TransTypeEnum.copy));
                }
                if (groupTags.Count > 0)
                {
                    foreach (var tag in groupTags)
                    {
                        ValvaNia.Utils.PropertyTool.SetAttribute(tag, "CuttingBody", "");
                    }

                    //复制图层电极 转为长方向与对应规格对应长方向 一致
                    if (Data.BaseConfig.IsCopyLayerYBigTurnLongDirection && Data.ElectrodeData.GraphicData.BoxYAxisIsBig)
                    {
                        var to = new Utils.TransformObject(groupTags.ToArray(), Utils.TransformObject.TransTypeEnum.move, 0);
                        // When the option is on and the box is longer along Y, the copies turn 90°
                        // about the WCS Z axis through the electrode center.
                        to.Rotation(origin, new double[] { csysMatrix3X3.Zx, csysMatrix3X3.Zy, csysMatrix3X3.Zz }, 90);
                    }

                    //rotation
                    var rotationAngle = 0;
                    // The configured clockwise turn maps to angles about the WCS Z axis: 90 (Left) → -90,
                    // 180 (Back) → 180, 270 (Right) → 90. Any other value means no rotation.
                    switch (GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig.ExportElectordeRotatesClockwise)
                    {
                        case GalnoZo.Config.ExportElectordeRotatesClockwiseEnum.Left:
                            rotationAngle = -90;
                            break;
                        case GalnoZo.Config.ExportElectordeRotatesClockwiseEnum.Back:
                            rotationAngle = 180;
                            break;
                        case GalnoZo.Config.ExportElectordeRotatesClockwiseEnum.Right:
                            rotationAngle = 90;
                            break;
                    }

                    if (rotationAngle != 0)
                    {
                        var to = new Utils.TransformObject(groupTags.ToArray(), Utils.TransformObject.TransTypeEnum.move, 0);
                        to.Rotation(origin, new double[] { csysMatrix3X3.Zx, csysMatrix3X3.Zy, csysMatrix3X3.Zz }, rotationAngle);
                    }

                    objTags.AddRange(groupTags);
                    foreach (var layer in copyLayer)
                    {
                        //1层和载入层除外
                        if (layer == 1 || layer == Data.WorkLayer) { continue; }
                        // Copy layers are made inactive, except layer 1 and the work layer.
                        ufs.Layer.SetStatus(layer, NXOpen.UF.UFConstants.UF_LAYER_INACTIVE_LAYER);
                    }
                }

            }
            //基准体出阵列组合设置
            var p3 = Data.ElectrodeData.GraphicData.BaseAbsPoint;
            NXOpen.Tag point;
            // A point at the base's absolute position is created on layer 1, tagged Electorde_ID
            // 1, and included in the component.
            ufs.Curve.CreatePoint(new double[] { p3.X, p3.Y, p3.Z }, out point);
            ufs.Obj.SetLayer(point, 1);
            objTags.Add(point);
            Utils.PropertyTool.SetAttribute(point, "Electorde_ID", 1);
            //修改创建组件 当前图层加入夹具体缓存
            var fixtureBodyTags = Data.FixtureData.GetFixtureBodyTags();
            if (Data.FixtureData.IsFixtureGenerate && fixtureBodyTags.Count > 0)
            {
                foreach (var tag in fixtureBodyTags)
                {
                    // Fixture bodies move to layer 246 before they join the component objects.
                    ufs.Obj.SetLayer(tag, 246);
                }
                objTags.AddRange(fixtureBodyTags);
            }
            //如果不是第一层 设对应图层为选中且可编辑
            if (Data.WorkLayer != 1) { ufs.Layer.SetStatus(1, NXOpen.UF.UFConstants.UF_LAYER_WORK_LAYER); }
            // When the work layer is not layer 1, layer 1 is the work layer during creation, and
            // the original work layer is restored right after.
            ufs.Layer.SetStatus(componentLayer, NXOpen.UF.UFConstants.UF_LAYER_ACTIVE_LAYER);
            //创建电极
            NXOpen.Tag component = NXOpen.Tag.Null;
            // Creates a new part from the collected objects, named and typed by ElectrodeId and
            // "ELE". Its instance is placed at origin with xform on componentLayer.
            ufs.Assem.CreateComponentPart(parentPart.Tag, Data.ElectrodeId, compType, Data.ElectrodeId,
                unitsMode, componentLayer, origin, xform,
                objTags.Count, objTags.ToArray(),
                ref component);
            if (Data.WorkLayer != 1) { ufs.Layer.SetStatus(Data.WorkLayer, NXOpen.UF.UFConstants.UF_LAYER_WORK_LAYER); }
            var childComponent = ufs.Assem.AskChildOfInstance(component);
            //*************************复合设计******************
            var child = NXOpen.Utilities.NXObjectManager.Get(childComponent) as NXOpen.Part;
            //如果电极基准体没有参考集则创建一个电极参考集
            AddEleRefSetName(child);

            //修改保存到对应路径
            child.SaveAs(path);
            ValvaNia.Utils.PropertyTool.SetProperty(Data.ElectrodeData.Attribute, child);

            return true;
        }

        /// <summary>
        /// 电极增加参考集
        /// </summary>
        /// <param name="CurPart"></param>
        protected void AddEleRefSetName(NXOpen.Part CurPart)
        {
            var inRef = new List<NXOpen.NXObject>();
            var exRef = new List<NXOpen.NXObject>();

            //工件类型 工件剔除，夹具类型工件，剔除加工电极
            var bodys = CurPart.Bodies.ToArray();
            foreach (var item in bodys)
            {
                // Clamping-block bodies, CuttingBody copies and bodies off layer 1 go to the
                // exclude list. Remaining bodies and all points go into ELE, and coordinate
                // systems are excluded.
                if (Utils.PropertyTool.CheckPropertyExist(item.Tag, "ClampingBlock"))
                {
                    //工装夹具体
                    exRef.Add(item);
                }
                else if (Utils.PropertyTool.CheckPropertyExist(item.Tag, "CuttingBody") ||
                    item.Layer != 1)
                {
                    //组阵电极 也是在电极参考集
                    exRef.Add(item);
                }
                else
                {
                    inRef.Add(item);
                }
            }

            //点及坐标系
            foreach (var item in CurPart.Points)
            {
                inRef.Add(item);
            }
            foreach (var item in CurPart.CoordinateSystems.ToArray())
            {
                exRef.Add(item);
            }

            Utils.PubTools.ReferenceAddObject(CurPart, inRef, exRef, "ELE");
        }

        /// <summary>
        /// 转图层
        /// </summary>
        /// <returns></returns>
        protected bool ToLayer()
        {
            // The body is moved to EleLayer and named with the electrode ID. Fixture bodies follow
            // it to the same layer.
            ufs.Obj.SetLayer(Data.ElectrodeData.BodyObject.Tag, Data.EleLayer);
            ufs.Obj.SetName(Data.ElectrodeData.BodyObject.Tag, Data.ElectrodeId);

            //固定体也要
            var fixtureBodyTags = Data.FixtureData.GetFixtureBodyTags();
            if (Data.FixtureData.IsFixtureGenerate && fixtureBodyTags.Count > 0)
            {
                foreach (var tag in fixtureBodyTags)
                {
                    ufs.Obj.SetLayer(tag, Data.EleLayer);
                }
            }

            //非标中间基体 
            if (Data.SelectMiddleType == DormeTia.NonStandardMiddleTypeEnum.Point)
            {
                // For a point-type non-standard middle, a point at the base position is created
                // and grouped with the body on EleLayer under the electrode ID.
                var p3 = Data.ElectrodeData.GraphicData.BaseAbsPoint;
                NXOpen.Tag point;
                ufs.Curve.CreatePoint(new double[] { p3.X, p3.Y, p3.Z }, out point);
                ElectrodeNonStandard.ElectrodeCreateGroup(Data.ElectrodeData.BodyObject.Tag, point, Data.EleLayer, Data.ElectrodeId);
            }

            return true;
        }

        /// <summary>
        /// 清除所有引用
        /// </summary>
        public virtual void ClearAllTags()
        {
            // Once apply has been pressed, the created objects are kept and nothing is cleared.
            if (IsApplyed) return;

            //清除基准体X方向平面图
            if (GraphicData.CutPlaneX != NXOpen.Tag.Null)
            {
                // Each cut plane is deleted and its tag reset to Null, so a repeated call skips
                // it.
                ufs.Obj.DeleteObject(GraphicData.CutPlaneX);
                GraphicData.CutPlaneX = NXOpen.Tag.Null;
            }

            //清除基准体Y方向平面图
            if (GraphicData.CutPlaneY != NXOpen.Tag.Null)
            {
                ufs.Obj.DeleteObject(GraphicData.CutPlaneY);
                GraphicData.CutPlaneY = NXOpen.Tag.Null;
            }

            //清除基准体Z方向平面图
            if (GraphicData.CutPlaneZ != NXOpen.Tag.Null)
            {
                ufs.Obj.DeleteObject(GraphicData.CutPlaneZ);
                GraphicData.CutPlaneZ = NXOpen.Tag.Null;
            }
            //清除对应DWG文件缓存
            EDMDirection.DelTmpEleBlocks();
            //清除夹具临时体
            Data.FixtureData.ClearAllTags();
        }
        /// <summary>
        /// 取消编辑
        /// </summary>
        public virtual void UnEditEleCom()
        {
            //取消编辑修改件
            if (Data.EditEleCom != null)
            {
                // When an edit component is present, the first shape's box body is deleted.
                ufs.Obj.DeleteObject(Data.Shapes[0].ShapeBox.Tag);
            }
        }
    }

}
