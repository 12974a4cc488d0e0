/*
 * Runs the checks and finishing steps of electrode creation on shared state held in Data,
 * GraphicData and EDMDirection, which this class reads but never assigns. CheckElectrodeBase tests
 * the datum base, the clamping block and the shape boxes against the steel bodies, and reports
 * inverted faces. FinishCreate then writes body and face attributes and carves the ID and
 * spark-gap text. It then either moves the electrode to its layer or exports it as a component
 * part, and records layer states. ClearAllTags deletes temporary preview geometry unless IsApplyed
 * is set.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static ValvaNia.Utils.PubTools.MtElectrodeModeling;

namespace ValvaNia.ElectrodeBase
{

    /// <summary>
    /// 电极创建动态UI类
    /// </summary>
    public class ElectrodeStandardHelper
    {
        /// <summary>
        /// 电极工具创建数据
        /// </summary>
        protected CreateElectrodeBaseData Data { get; set; }

        /// <summary>
        /// 电极图形数据
        /// </summary>
        protected Entity.ElectrodeGraphicData GraphicData { get; set; }

        /// <summary>
        /// 电火花放电方向设置
        /// </summary>
        protected ElectrodeEDMDirectionPreview EDMDirection { get; set; }


        /// <summary>
        /// API封装类
        /// </summary>
        protected UFSession ufs;


        /// <summary>
        /// 是否已经确认
        /// </summary>
        public bool IsApplyed { get; set; } = false;

        public ElectrodeStandardHelper()
        {
            ufs = UFSession.GetUFSession();
        }

        #region 各种检查
        /// <summary>
        /// 显示夹持装置预览
        /// </summary>
        public void PreviewFixture()
        {
            // Passes the current IsFixturePreview flag to EDMDirection, so the fixture preview
            // follows that setting.
            EDMDirection.DwgFixtureBlock(Data.FixtureData.IsFixturePreview);
        }

        /// <summary>
        /// 像板检查
        /// </summary>
        public bool CheckElectrodeBase()
        {
            // Generating interference bodies only marks and reports the overlap; it never makes
            // this method return false.
            if (Data.BaseConfig.IsGenerateInterferometricBodies)
            {
                CheckJdLt();
            }

            // The datum and shape checks are skipped when only the electrode base is generated; a
            // true result from either one, meaning interference was found, fails the whole check.
            if (Data.BaseConfig.IsDatumBodyInterferenceCheck && !Data.IsGenerateELEbaseOnly)
            {
                if (CheckCommon())
                { return false; }
            }

            if (Data.BaseConfig.IsShapeInterferenceCheck && !Data.IsGenerateELEbaseOnly)
            {
                if (CheckShape())
                { return false; }
            }

            // The inverted-hook check colours faces and shows a message, but its result does not
            // change the return value here; only the two interference checks can return false.
            if (Data.BaseConfig.IsShapeCheckTheInvertedHook)
            {
                List<Tag> shapeBoxs = new List<Tag>();
                List<Tag> topBoxs = new List<Tag>();
                foreach (var item in Data.Shapes)
                {
                    shapeBoxs.Add(item.ShapeBox.Tag);
                    topBoxs.Add(item.TopFaceBox.Tag);
                }
                CheckBoxNormal(shapeBoxs.ToArray(), topBoxs.ToArray());
            }
            return true;
        }


        /// <summary>
        /// 生成干涉体
        /// </summary>
        private void CheckJdLt()
        {
            // Every shape box is tested against every steel body, so 3 shapes and 2 steel bodies
            // give 6 calls and up to 6 message boxes.
            foreach (var shape in Data.Shapes)
            {
                foreach (var item in Data.SteelBodyTags)
                {
                    RunResult<NXObject> result = ValvaNia.Utils.BodyTools.CheckInterferenceSolid(shape.ShapeBox.Tag, item);
                    // A Result above 0 with at least one returned object means interference solids
                    // were created for this pair.
                    if (result.Result > 0 && result.Tags.Count > 0)
                    {
                        foreach (var item2 in result.Tags)
                        {
                            try
                            {
                                // Each interference solid is coloured 211 and stripped of its
                                // parameters; if one solid throws, the error is ignored and the
                                // remaining solids are still processed.
                                Utils.SolidColorTool.SetObjColor(item2.Tag, 211, 0);
                                ufs.Modl.DeleteBodyParms(new Tag[] { item2.Tag });
                            }
                            catch (Exception)
                            {

                            }
                        }
                        NXOpen.UI.GetUI().NXMessageBox.Show(Utils.ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Information, Utils.ToolsRes.Shape_Interference_Entity_has_been_generated);
                    }
                }
            }
        }
        /// <summary>
        /// 钢件干涉检查
        /// </summary>
        /// <returns></returns>
        private bool CheckShape()
        {
            List<Tag> check_bodys = new List<Tag>();

            foreach (var shape in Data.Shapes)
            {
                check_bodys.Add(shape.ShapeBox.Tag);
            }

            bool IsInterference = false;
            // Stops at the first shape box that interferes with any steel body, and one message
            // covers all shapes.
            foreach (var item in check_bodys)
            {
                IsInterference = IsInterferenceSteelbody(item);
                if (IsInterference)
                {
                    break;
                }
            }

            if (IsInterference)
                NXOpen.UI.GetUI().NXMessageBox.Show(Utils.ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Information, Utils.ToolsRes.The_body_interferes);


            return IsInterference;
        }

        /// <summary>
        /// 像板检查
        /// </summary>
        /// <returns></returns>
        private bool CheckCommon()
        {
            List<Tag> check_bodys = new List<Tag>();

            //elebase 标准板
            check_bodys.Add(GraphicData.Base_body_tag);
            // The base body is always checked; the clamping block is checked only when
            // IsBaseMaterialInterferenceCheck is set.
            if (Data.IsBaseMaterialInterferenceCheck)//装夹块
            { check_bodys.Add(GraphicData.Clamping_body_tag); }

            bool IsInterference = false;
            foreach (var item in check_bodys)
            {
                IsInterference = IsInterferenceSteelbody(item);
                if (IsInterference)
                {
                    break;
                }
            }

            if (IsInterference)
                NXOpen.UI.GetUI().NXMessageBox.Show(Utils.ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Information, Utils.ToolsRes.The_datum_base_interferes);
            return IsInterference;
        }


        /// <summary>
        /// 检查BOX于steel是否存在干涉
        /// </summary>
        /// <param name="test_box"></param>
        /// <returns></returns>
        private bool IsInterferenceSteelbody(Tag test_box)
        {
            try
            {
                // A null box counts as no interference, so an absent body cannot fail the check.
                if (test_box == Tag.Null)
                    return false;

                foreach (var item in Data.SteelBodyTags)
                {
                    int[] ii = new int[1];
                    // CheckInterference fills one result code per tested body. Only code 1 counts
                    // as interference; any other code, or an exception, ends with false.
                    ufs.Modl.CheckInterference(item, 1, new Tag[] { test_box }, ii);
                    if (ii[0] == 1)
                        return true;
                }
            }
            catch (Exception)
            {

            }

            return false;
        }

        /// <summary>
        /// 上下面是否倒钩检查
        /// </summary>
        /// <param name="check_boxs"></param>
        /// <returns></returns>
        private bool CheckBoxNormal(Tag[] check_boxs, Tag[] IgnoreTopBoxTags)
        {
            List<string> list = new List<string>();
            // With no boxes there is nothing to flag, so the check passes.
            if (check_boxs == null || check_boxs.Length < 1)
                return true;

            UFSession ufs = UFSession.GetUFSession();
            List<FaceData> fds = new List<FaceData>();
            foreach (var item in check_boxs)
            {
                List<FaceData> fds_item = new List<FaceData>();
                Tag[] faces = new Tag[0];
                ufs.Modl.AskBodyFaces(item, out faces);
                foreach (var item2 in faces)
                {
                    // Faces whose tags appear in IgnoreTopBoxTags are left out of the test.
                    if (IgnoreTopBoxTags.Contains(item2))
                    {
                        continue;
                    }
                    var test = new FaceData(item2);

                    // Faces whose WCS direction Z rounds to exactly 1, meaning they point straight
                    // along +Z, are skipped.
                    if (Math.Round(test.WcsDirection[2], 5) == 1)
                    {
                        continue;
                    }
                    fds_item.Add(new FaceData(item2));
                }
                fds.AddRange(fds_item);
            }

            var FaceTags_Errors = new List<Tag>();
            foreach (var item in fds)
            {
                // Planar faces use the stored FaceData direction, and other faces get a vector
                // from CalcTools.GetFaceWcsVector. A Z component above 0.00002 after rounding to 7
                // places flags the face: a bottom face at -1 and a vertical side at 0 pass, while
                // a face tilted to 0.1 is flagged.
                if (item.FaceType == FaceTypeEnum.BoundedPlane)
                {
                    if (Math.Round(item.WcsDirection[2], 7) > 0.00002) FaceTags_Errors.Add(item.NxTag);
                    continue;
                }
                var d1 = CalcTools.GetFaceWcsVector(item.NxTag);
                if (Math.Round(d1[2], 7) > 0.00002) FaceTags_Errors.Add(item.NxTag);
            }
            if (FaceTags_Errors.Count > 0)
            {
                // Flagged faces are recoloured 186 so the faces named in the message can be found
                // in the model.
                foreach (var item in FaceTags_Errors)
                    ufs.Obj.SetColor(item, 186);

                NXOpen.UI.GetUI().NXMessageBox.Show(Utils.ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Information, Utils.ToolsRes.Red_inverted_surface);
                return false;
            }

            return true;
        }


        #endregion


        /// <summary>
        /// 创建完成后操作
        /// </summary>
        protected bool FinishCreate()
        {
            try
            {
                // Removing the body's parameters turns it into a plain body. If this throws, the
                // message says other body parameters depend on this electrode, and creation stops
                // before any attribute is written.
                ufs.Modl.DeleteBodyParms(new Tag[] { Data.ElectrodeData.BodyObject.Tag });//刷新属性

                //一、创建电极属性
                PropertyTool.SetProperty(Data.ElectrodeData.Attribute, Data.ElectrodeData.BodyObject);
                SetFaceAttribute(Data.ElectrodeData.BodyObject.Tag);
            }
            catch (Exception)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(Utils.ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, Utils.ToolsRes.Other_body_parameters_are_related_to_this_electrode__please_remove_other_body_parameters_first);
                return false;
            }


            // 电极文字雕刻
            CreateElectrodeTextCarve();

            // The configured management type chooses between keeping the electrode as a body on
            // its own layer and exporting it to a separate component part.
            if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.BodyLayers)
            {
                //体层处理
                if (!ToLayer())
                { return false; }
            }
            else
            {
                //创建组件
                if (!CreateComponent())
                { return false; }
            }

            //是否关闭设计图层
            if (Data.BaseConfig.IsCloseTheLayerAfterCreation)
            {
                // Layer changes are only recorded in OriginalPartState here, as layers to close or
                // to open.
                Data.OriginalPartState.CloseLayers.Add(Data.EleLayer);
            }
            else
            {
                Data.OriginalPartState.OpenLayers.Add(Data.EleLayer);
            }
            // 是否打开下一层
            if (Data.BaseConfig.IsCreateAnElectrodeAndThenOpenTheNextLayer)
            {
                // With EleLayer 20, layer 21 is also queued to open for the next electrode.
                Data.OriginalPartState.OpenLayers.Add(Data.EleLayer + 1);
            }

            if (Data.IsMultiMatrix)
            {
                // Multi-matrix electrodes get the ELE layer set as a reference layer and the WCS
                // flipped 180° about Y before the multi-body position and edit steps run on the
                // body.
                ufs.Layer.SetStatus(Data.EleLayer, UFConstants.UF_LAYER_REFERENCE_LAYER);

                ((NXOpen.Part)Data.PartASM).WCS.Rotate(NXOpen.WCS.Axis.YAxis, 180);
                MultiBodyWorkPosition.Main(Data.ElectrodeData.BodyObject);
                MultiBodyElectrode.EditMultiBodyElectrodeByObj(Data.ElectrodeData.BodyObject);
            }


            return true;
        }


        // 设置面属性
        private void SetFaceAttribute(Tag bodyTag)
        {
            // Progress and the face counter live in DalleLin. Each face gets a Contact attribute
            // of IndexFace + 1000 after the increment, so if IndexFace starts at 0 the first face
            // gets 1001, and the numbers keep rising from whatever IndexFace already holds.
            Utils.PubTools.DalleLin.InitProgress();
            Utils.PubTools.DalleLin.ProgressInfo = "面属性";
            Tag[] FaceTags;
            UFSession ufs = UFSession.GetUFSession();
            ufs.Modl.AskBodyFaces(bodyTag, out FaceTags);
            if (FaceTags.Length > 1500)
            {
            }
            else
            {
                foreach (Tag FaceTag in FaceTags)
                {
                    Utils.PubTools.DalleLin.IndexFace++;

                    PropertyTool.SetAttribute(FaceTag, "Contact", Utils.PubTools.DalleLin.IndexFace + 1000);
                }
            }
        }

        /// <summary>
        /// 文字雕刻
        /// </summary>
        private void CreateElectrodeTextCarve()
        {
            // Nothing is carved unless IsCarveCharacters is enabled.
            if (!Data.BaseConfig.IsCarveCharacters)
            {
                return;
            }
            List<string> infos = new List<string>();
            var eleAtri = Data.ElectrodeData.Attribute;
            // Each pass type with a nonzero count adds its gap and count plus a letter, in the
            // order F, R, S. With a fine gap of 0.1 over 2 passes and a rough gap of 0.3 over 1
            // pass, the line reads "0.1/2F 0.3/1R".
            if (eleAtri.Fine_Count > 0) { infos.Add(string.Format($"{eleAtri.Fine_Gap}/{eleAtri.Fine_Count}" + "F")); }
            if (eleAtri.Rough_Count > 0) { infos.Add(string.Format($"{eleAtri.Rough_Gap}/{eleAtri.Rough_Count}" + "R")); }
            if (eleAtri.Semi_Finish_Count > 0) { infos.Add(string.Format($"{eleAtri.Semi_Finish_Gap}/{eleAtri.Semi_Finish_Count}" + "S")); }

            //文字居中
            var iidText = PubTools.GetRegexByValue(Data.ElectrodeId, ".{30}$");
            var iidtextInfo = string.Join(" ", infos);
            // The width budget in characters is the longer of the two text lines plus 2.
            int fontMaxLength = Math.Max(iidText.Length, iidtextInfo.Length) + 2;

            ((NXOpen.Part)Data.PartASM).WCS.SetOriginAndMatrix(GraphicData.EleCenterPoint3d, Data.BaseM3);
            if (GraphicData.BoxYAxisIsBig)
            {
                ((NXOpen.Part)Data.PartASM).WCS.Rotate(NXOpen.WCS.Axis.ZAxis, 270);
            }


            // Defaults to the back face, which also covers any carve-face value not handled by the
            // two cases below.
            FaceData faceD = new FaceData(GraphicData.Base_Back_tag);

            switch (Data.BaseConfig.CarveFaceEnum)
            {
                //默认背面
                case GalnoZo.Config.ElectrodeBaseCarveFaceEnum.Back:
                    {
                        faceD = new FaceData(GraphicData.Base_Back_tag);
                    }
                    break;
                //长边面
                case GalnoZo.Config.ElectrodeBaseCarveFaceEnum.Long_Side:
                    {
                        ((NXOpen.Part)Data.PartASM).WCS.Rotate(NXOpen.WCS.Axis.XAxis, 90);
                        ((NXOpen.Part)Data.PartASM).WCS.Rotate(NXOpen.WCS.Axis.ZAxis, 180);
                        // After the WCS is tilted 90° about X and 180° about Z, the first side
                        // face whose direction Z is positive is used; if none is positive, faceD
                        // stays on the last side face visited.
                        foreach (var item in GraphicData.BaseSideFaces)
                        {
                            faceD = new FaceData(item);
                            if (Math.Round(faceD.WcsDirection[2], 7) > 0)
                            {
                                break;
                            }
                        }
                    }
                    break;
            }

            DetailedBox box = new DetailedBox(faceD.NxTag, Tag.Null);
            // The longest WCS side of the face's box is truncated to an int, and below 14 no text
            // is carved; for example 13.9 becomes 13 and the method returns.
            int detailMaxLength = (int)Math.Max(box.WcsLength, box.WcsWidth);
            if (detailMaxLength < 14)
            {
                return;
            }

            // Font size is side length per character: a 60 mm side and 15 characters give 4. Below
            // 0.3 it is raised to 1 and above 5 it is capped at 5. It is then limited to half the
            // box width minus 1, so a face 6 mm wide caps it at 2.
            double fontSize = (double)detailMaxLength / (double)fontMaxLength;
            if (fontSize < 0.3)
            {
                fontSize = 1;
            }
            else if (fontSize > 5)
            {
                fontSize = 5;
            }

            if (fontSize > (box.WcsWidth / 2 - 1))
            {
                fontSize = (box.WcsWidth / 2 - 1);
            }

            //创建文字
            ElectrodeTools.CarveCharactersData data = new ElectrodeTools.CarveCharactersData();
            data.FontSize = fontSize;
            data.Texts.Add(iidText);
            // The gap and count line is carved only for single-matrix electrodes; multi-matrix
            // ones show just the ID.
            if (!Data.IsMultiMatrix)
            {
                data.Texts.Add(iidtextInfo);
            }
            // The text is placed at the face's absolute point using the current WCS orientation,
            // so the rotations above decide the text direction.
            data.WorkP3 = new Point3d(faceD.AbsPoint[0], faceD.AbsPoint[1], faceD.AbsPoint[2]);
            data.WorkM3 = ((NXOpen.Part)Data.PartASM).WCS.CoordinateSystem.Orientation.Element;
            data.WorkFace = NXObjectManager.Get(box.Tag) as NXOpen.Face;
            ElectrodeTools.CarveCharactersGraphic cv = new ElectrodeTools.CarveCharactersGraphic(data);
            cv.Create();
        }

        /// <summary>
        /// 创建组件
        /// </summary>
        /// <returns></returns>
        protected bool CreateComponent()
        {
            // The body is put on layer 1 before it is handed to CreateComponentPart along with the
            // other collected objects.
            ufs.Obj.SetLayer(Data.ElectrodeData.BodyObject.Tag, 1);//先创建在layer1
            ((NXOpen.Part)NXOpen.Session.GetSession().Parts.Work).WCS.SetOriginAndMatrix(GraphicData.EleCenterPoint3d, Data.BaseM3);
            ((NXOpen.Part)NXOpen.Session.GetSession().Parts.Work).WCS.Rotate(NXOpen.WCS.Axis.YAxis, 180);
            // The component orientation is the base orientation flipped 180° about Y; only its X
            // and Y rows are passed as the csys matrix.
            NXOpen.Matrix3x3 d2 = ((NXOpen.Part)NXOpen.Session.GetSession().Parts.Work).WCS.CoordinateSystem.Orientation.Element;

            var partasm = Data.PartASM;
            FileInfo currentfileinfo = new FileInfo(partasm.FullPath);
            // The new part file is saved in the assembly's folder as the electrode ID plus ".prt".
            string eleFullPath = Path.Combine(currentfileinfo.Directory.FullName, Data.ElectrodeId + ".prt");

            Tag partTag = ufs.Assem.AskWorkPart();
            string component_name = "ELE";
            int ele_layer_c = 1;
            int ele_layer_e = Data.EleLayer;//ELE图层
            double[] ele_origin = GraphicData.EleCenterPoint;
            double[] ele_csys_matrix = new double[]{
                d2.Xx, d2.Xy, d2.Xz,
                d2.Yx, d2.Yy, d2.Yz
            };
            List<Tag> objs = new List<Tag>();
            objs.Add(Data.ElectrodeData.BodyObject.Tag);
            var campLayer = Data.BaseConfig.CopyElectrodeCamLayer;
            // A CAM copy is made only for layers 1 to 255; a value of 0 or anything larger skips
            // the copy.
            if (campLayer > 0 && campLayer < 256)
            {
                //复制到cam层
                List<Tag> ctags = BodyTools.MoveBodytags(objs, new double[3], new double[3], campLayer, TransformObject.TransTypeEnum.copy);
                // For a box whose Y side is longer, the copies are first turned 90° about the
                // component Z axis.
                if (Data.ElectrodeData.GraphicData.BoxYAxisIsBig)
                {
                    TransformObject info = new TransformObject(ctags.ToArray(), TransformObject.TransTypeEnum.move);
                    info.Rotation(ele_origin, new double[] { d2.Zx, d2.Zy, d2.Zz }, 90);
                }
                int angle = 0;
                // ClockWise90 gives -90, ClockWise180 gives 180 and ClockWise270 gives 90; any
                // other value leaves the angle at 0 and skips the rotation.
                switch (ConfigData.Config.DefaultElectrodeBaseConfig.ExportElectordeRotatesClockwise)
                {
                    //处理0、360 =不旋转
                    case ExportElectordeRotatesClockwiseEnum.ClockWise90:
                        {
                            angle = -90;
                        }
                        break;
                    case ExportElectordeRotatesClockwiseEnum.ClockWise180:
                        {
                            angle = 180;
                        }
                        break;
                    case ExportElectordeRotatesClockwiseEnum.ClockWise270:
                        {
                            angle = 90;
                        }
                        break;
                }
                if (angle != 0)
                {
                    TransformObject info2 = new TransformObject(ctags.ToArray(), TransformObject.TransTypeEnum.move);
                    info2.Rotation(ele_origin, new double[] { d2.Zx, d2.Zy, d2.Zz }, angle);
                }

                // The copied, and possibly rotated, bodies join the objects placed into the
                // component.
                objs.AddRange(ctags);
            }

            //创建电极放电点
            var point = Data.ElectrodeData.GraphicData.BaseAbsPoint;
            Tag pTag;
            // A point at the base's absolute position is put on layer 1 and tagged Electorde_ID =
            // 1; AddEleRefSetName later collects it with the electrode objects.
            ufs.Curve.CreatePoint(new double[] { point.X, point.Y, point.Z }, out pTag);
            ufs.Obj.SetLayer(pTag, 1);
            objs.Add(pTag);
            PropertyTool.SetAttribute(pTag, "Electorde_ID", 1);

            // A fixture is included only when generation is on and its tag is nonzero, and it is
            // assigned to layer 246.
            if (Data.FixtureData.IsFixtureGenerate && Data.FixtureData.FixtureTag != 0)
            {
                //夹持装置分配到246杂项体层
                ufs.Obj.SetLayer(Data.FixtureData.FixtureTag, 246);
                objs.Add(Data.FixtureData.FixtureTag);
            }

            //创建组件过程中为了效果展示，将设计层设为可视，在最后进行处理
            if (Data.WorkLayer != 1)
            {
                // Layer 1 is made the work layer while the part is created, with the ELE layer set
                // as reference, and the previous work layer is restored afterwards.
                ufs.Layer.SetStatus(1, UFConstants.UF_LAYER_ACTIVE_LAYER);
            }
            ufs.Layer.SetStatus(ele_layer_e, UFConstants.UF_LAYER_REFERENCE_LAYER);

            Tag newComponent = Tag.Null;
            // The part name and the instance name are both the electrode ID, and the reference set
            // name is ELE, matching the set that AddEleRefSetName fills.
            ufs.Assem.CreateComponentPart(partasm.Tag, Data.ElectrodeId, component_name, Data.ElectrodeId, ele_layer_c, ele_layer_e, ele_origin, ele_csys_matrix, objs.Count, objs.ToArray(), out newComponent);
            if (Data.WorkLayer != 1)
            {
                ufs.Layer.SetStatus(Data.WorkLayer, UFConstants.UF_LAYER_ACTIVE_LAYER);
            }

            // The instance's child is the new part. Its ELE reference set is filled before it is
            // saved, and the electrode attributes are written to the part after saving.
            Tag part2 = ufs.Assem.AskChildOfInstance(newComponent);
            var part = (Part)NXObjectManager.Get(part2);
            //合并参考集
            AddEleRefSetName(part);
            part.SaveAs(eleFullPath);

            PropertyTool.SetProperty(Data.ElectrodeData.Attribute, part);//添加电极属性
            return true;
        }

        /// <summary>
        /// 添加电极的引用集
        /// </summary>
        protected void AddEleRefSetName(Part CurPart)
        {
            // Clamping blocks, cutting bodies and any body off layer 1 go to the second list, and
            // the remaining bodies go to the first. Every point joins the first list and every
            // coordinate system the second, and both lists are passed with the set name ELE.
            List<NXObject> eleBodyTags = new List<NXObject>();
            List<NXObject> cutBodyTags = new List<NXObject>();
            foreach (var item in CurPart.Bodies.ToArray())
            {
                if (PropertyTool.CheckPropertyExist(item.Tag, "ClampingBlock"))
                {
                    cutBodyTags.Add(item);
                    continue;
                }
                if (PropertyTool.CheckPropertyExist(item.Tag, "CuttingBody") || item.Layer != 1)
                {
                    cutBodyTags.Add(item);
                    continue;
                }

                eleBodyTags.Add(item);
            }


            //点
            foreach (var item in CurPart.Points)
            {
                eleBodyTags.Add(item);
            }
            //坐标系
            foreach (var item in CurPart.CoordinateSystems.ToArray())
            {
                cutBodyTags.Add(item);
            }
            //添加到参考集
            PubTools.ReferenceAddObject(CurPart, eleBodyTags, cutBodyTags, "ELE");


        }

        /// <summary>
        /// 转换到层中
        /// </summary>
        /// <returns></returns>
        protected bool ToLayer()
        {
            //设置体层
            ufs.Obj.SetLayer(Data.ElectrodeData.BodyObject.Tag, Data.EleLayer);
            //设置名称为电极编号
            ufs.Obj.SetName(Data.ElectrodeData.BodyObject.Tag, Data.ElectrodeId);
            //设置夹持装置层
            if (Data.FixtureData.IsFixtureGenerate && Data.FixtureData.FixtureTag != 0)
            {
                // Here the fixture shares the electrode layer, unlike the component path, which
                // puts it on layer 246.
                ufs.Obj.SetLayer(Data.FixtureData.FixtureTag, Data.EleLayer);
            }

            //如果是非标电极做隔离
            if (Data.SelectMiddleType == NonStandardMiddleTypeEnum.Non_standard)
            {
                // A non-standard electrode gets a point at its base position and is grouped with
                // that point on the electrode layer under the electrode ID.
                var point = Data.ElectrodeData.GraphicData.BaseAbsPoint;
                Tag pTag;
                ufs.Curve.CreatePoint(new double[] { point.X, point.Y, point.Z }, out pTag);
                ElectrodeNonStandard.ElectrodeCreateGroup(Data.ElectrodeData.BodyObject.Tag, pTag, Data.EleLayer, Data.ElectrodeId);
            }

            // This path always succeeds; it returns a bool like CreateComponent so FinishCreate
            // can treat both paths the same way.
            return true;
        }

        #region 清除临时体和其它


        /// <summary>
        /// 清除所有临时
        /// </summary>
        public virtual void ClearAllTags()
        {
            // Once the creation has been applied, the created geometry is kept and nothing is
            // cleared.
            if (IsApplyed)
            {
                return;
            }

            if (GraphicData.CutPlaneX != Tag.Null)
            {
                // Each cut plane is reset to Tag.Null after deletion, so a second call skips it.
                ufs.Obj.DeleteObject(GraphicData.CutPlaneX);
                GraphicData.CutPlaneX = Tag.Null;
            }
            if (GraphicData.CutPlaneY != Tag.Null)
            {
                ufs.Obj.DeleteObject(GraphicData.CutPlaneY);
                GraphicData.CutPlaneY = Tag.Null;
            }
            if (GraphicData.CutPlaneZ != Tag.Null)
            {
                ufs.Obj.DeleteObject(GraphicData.CutPlaneZ);
                GraphicData.CutPlaneZ = Tag.Null;
            }
            EDMDirection.DelTmpEleBlocks();

            Data.FixtureData.ClearAllTags();
        }


        #endregion
    }
}
