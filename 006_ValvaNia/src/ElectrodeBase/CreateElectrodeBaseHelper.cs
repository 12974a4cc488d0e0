/*
 * Builds and maintains an NX preview of an electrode base, then turns that preview into the final
 * electrode body. PreviewBaseBox drives the preview: it creates or updates the base and clamping
 * blocks plus one extrusion per shape, places cut datum planes, measures the gap to the steel
 * bodies and colours the blocks. DrawingMain reads EleGDI, so it needs at least one earlier
 * PreviewBaseBox call. It replaces the cut datum features with plain planes, trims the base body
 * with them, and tags datum faces with attributes. It then unites extrusions, shapes and optional
 * clamping material into one body and assigns layer categories. Data, GraphicData, EDMDirection
 * and EleGDI are the state that every step reads and writes.
 */
using ValvaNia.Entity;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Features;
using NXOpen.UF;
using ValvaNia.Utils.Data;
using ValvaNia.Utils.Data.Compare;
using Math = System.Math;
using DormeTia;
using GalnoZo;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// Helper for creating the electrode base, driven by a CreateElectrodeBaseData instance that is
    /// shared with the EDM direction preview.
    /// </summary>
    public class CreateElectrodeBaseHelper : ElectrodeStandardHelper
    {
        /// <summary>
        /// Preview graphic of the base, the clamping block and the extrusions. It is null until the
        /// first PreviewBase call builds it, is updated in place after that, and goes back to null
        /// in ClearAllTags so the next preview rebuilds it.
        /// </summary>
        public ElectrodeGraphic EleGDI { get; set; }

        /// <summary>
        /// GraphicData is taken from the same data object, so geometry tags written through it are
        /// visible to every other user of data.ElectrodeData.
        /// </summary>
        public CreateElectrodeBaseHelper(CreateElectrodeBaseData data)
        {
            Data = data;
            GraphicData = data.ElectrodeData.GraphicData;
            EDMDirection = new ElectrodeEDMDirectionPreview(data);
        }
        #region 公版流程与创建组件相同                                                                                                                       
        /// <summary>
        /// Runs only when datum-body interference checking is enabled and at least one steel body
        /// exists. If the base touches or overlaps the part (minimum distance &lt;= 0) and the user
        /// answers the question with button 1, it raises the base in 2 mm steps until the gap is at
        /// least 1 mm. For example, a start distance of -2.5 needs two steps to reach about 1.5 if
        /// the distance tracks the lift.
        /// </summary>
        public void FirstDatumBodyInterferenceCheck()
        {
            if (Data.BaseConfig.IsDatumBodyInterferenceCheck && Data.SteelBodyTags.Count > 0)
            {
                if (Data.BaseToPartMinDistance <= 0
                    && UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Question, ToolsRes.Datum_body_interference_Do_you_need_automatic_elevation) == 1)
                {
                    // Counts the total lift in millimetres; the loop stops at 100, which is 50
                    // rounds, even if the gap is still under 1.
                    var times = 0.0;
                    do
                    {
                        times += 2;
                        Data.BaseConfig.DefatltExtrudHeight += 2;
                        Data.CalcRoughcast();
                        // PreviewBaseBox recalculates BaseToPartMinDistance; without it the loop
                        // condition would keep reading the stale distance.
                        PreviewBaseBox();
                    }
                    while (Data.BaseToPartMinDistance < 1 && times < 100);
                }
            }
        }
        #endregion
     
        #region raw graghpic
        #region raw graghpic
        /// <summary>
        /// Order matters: the cut planes and the distance check both read
        /// GraphicData.Base_body_tag, which PreviewBase sets. PreviewEDMDirection reads the
        /// extrusion features that PreviewBase produced.
        /// </summary>
        public void PreviewBaseBox()
        {
            PreviewBase();
            CreateCutPlane();
            CalcBaseToPartMinDistance();
            PreviewFixture();
            PreviewEDMDirection();
        }

        /// <summary>
        /// Creates EleGDI on the first call and updates its sizes, positions and extrusion
        /// distances on later calls, then publishes the resulting body tags to GraphicData.
        /// </summary>
        private void PreviewBase()
        {
            //更新参数
            GraphicData.ClampWcsp = new[] { Data.BaseXC - Data.BlankLength / 2, Data.BaseYC - Data.BlankWidth / 2, Data.BaseClampZC };
            // Clamping corner in WCS: base centre minus half the blank size in X and Y, at the
            // clamp Z. For example, BaseXC 10 with BlankLength 40 gives an X of -10.
            GraphicData.ClampAbsp3d = CalcTools.GetAbsPoint3d(GraphicData.ClampWcsp);
            GraphicData.EleCenterPoint3d = CalcTools.GetAbsPoint3d(new[] { Data.BaseXC, Data.BaseYC, Data.ShapeBox.WcsMinZ });
            // Rounding both sides to 0.1 keeps near-equal sizes such as 20.04 and 20.0 from
            // counting as Y being larger.
            GraphicData.BoxYAxisIsBig = Math.Round(Data.BaseWidth, 1) > Math.Round(Data.BaseLength, 1);
            var newBaseSIze = new BlockSize(Data.BaseLength, Data.BaseWidth, Data.BaseHeight);
            var newRawSize = new BlockSize(Data.BlankLength, Data.BlankWidth, Data.BaseConfig.BaseClampingHeight);
            if (EleGDI == null)
            {
                var extrudeLst = new List<ElectrodeGraphic.ExtrudeData>();
                var baseZ = Data.BaseZC;
                foreach (var shape in Data.Shapes)
                {
                    // Extrusion length runs from the base bottom down to the lowest point of the
                    // shape's top face, plus 1 mm of overlap. For example, baseZ 30 and a face at
                    // 25 give 6.
                    var electrodeDistance = Math.Round(baseZ - shape.TopFaceBox.WcsMinZ + 1, 3);
                    var extrudeData = new ElectrodeGraphic.ExtrudeData
                    {
                        ExtrudeFace = shape.TopFaceData.NxTag,
                    };
                    extrudeLst.Add(extrudeData);
                    // The face Z is rounded to 2 decimals before the comparison. A base that is
                    // not above the face gets distance 0, so no extrusion is made for that shape.
                    if (baseZ > Math.Round(shape.TopFaceBox.WcsMinZ, 2))   //临时电极底面大于形状电极面
                    {
                        extrudeData.ExtrudeDistance = electrodeDistance;
                    }
                    else   //临时电极底面小于形状电极面，设置拉伸距离为0，不创建
                    {
                        extrudeData.ExtrudeDistance = 0;
                    }
                }
                // The datum-plane fillet is passed only when IsDatumPlanFillet is set, otherwise
                // 0. ChamferSize is used both for the base chamfer and for the raw-block chamfer.
                EleGDI = new ElectrodeGraphic(Data.BaseM3, newBaseSIze, GraphicData.BaseLeftBottomAbsPoint, Data.ChamferDirection,
                    Data.BaseConfig.ChamferSize, Data.BaseConfig.RoundedCorner, Data.BaseConfig.IsDatumPlanFillet ? Data.BaseConfig.DatumPlaneFilletSize : 0.0,
                    GraphicData.ClampAbsp3d, newRawSize, Data.BaseConfig.ChamferSize, extrudeLst,Data.BaseConfig.IsTranslucencyOnTheBack);
                // Datum faces are collected only when the graphic is first built; the update
                // branch below does not collect them again.
                IdentifyDatumPlane(EleGDI);
            }
            else
            {
                //变更假电极中心点时，清除手动创建的切削基准面
                if (!EleGDI.BaseSize.Equals(newBaseSIze)
                    ||!EleGDI.BaseCenterPosition.Equals(GraphicData.BaseLeftBottomAbsPoint))
                {
                    Data.IsXcutEdit = false;
                    Data.IsYcutEdit = false;
                    Data.IsZcutEdit = false;
                }
                EleGDI.RawSize = newRawSize;
                EleGDI.BaseSize = newBaseSIze;
                EleGDI.ChamferSize = Data.BaseConfig.ChamferSize;
                EleGDI.RawChamferSize = Data.BaseConfig.ChamferSize;
                EleGDI.ChamferBlendSize = Data.BaseConfig.RoundedCorner;
                EleGDI.BlendSize = Data.BaseConfig.IsDatumPlanFillet ? Data.BaseConfig.DatumPlaneFilletSize : 0.0;
                EleGDI.BaseCenterPosition = GraphicData.BaseLeftBottomAbsPoint;
                EleGDI.RawCenterPosition = GraphicData.ClampAbsp3d;
                EleGDI.ChamferType = Data.ChamferDirection;
                var baseZ = Data.BaseZC;
                var index = 0;
                foreach (var shape in Data.Shapes)
                {
                    var electrodeDistance = Math.Round(baseZ - shape.TopFaceBox.WcsMinZ + 1, 3);
                                        // Pairs each shape with the extrusion at the same index.
                                        // This relies on ExtrudeFaces keeping the order and count
                                        // of Data.Shapes from when the graphic was first built.
                                        ElectrodeGraphic.ExtrudeData extrudeData = EleGDI.ExtrudeFaces[index];
                    if (baseZ > Math.Round(shape.TopFaceBox.WcsMinZ, 2))   //临时电极底面大于形状电极面
                    {
                        extrudeData.ExtrudeDistance = electrodeDistance;
                    }
                    else   //临时电极底面小于形状电极面，设置拉伸距离为0，不创建
                    {
                        extrudeData.ExtrudeDistance = 0;
                    }
                    index++;
                }
            }
            // Copied after both branches so that later steps always see the current base and
            // clamping bodies.
            GraphicData.Base_body_tag = EleGDI.Base_body_tag;
            GraphicData.Clamping_body_tag = EleGDI.Raw_body_tag;
        }

        /// <summary>
        /// Plate electrodes get an empty datum-face list. For other electrodes, the datum faces are
        /// the bounded planar faces whose WCS normal is ±X or ±Y after rounding to 5 decimals,
        /// which are the block's vertical sides.
        /// </summary>
        private void IdentifyDatumPlane(ElectrodeGraphic eleGDI)
        {
            if (Data.SideDirectionType == EDMSideDirectionEnum.plateElectrode)
            {
                GraphicData.BaseDatumFaces.Clear();
                return;
            }
            Tag[] faces;
            UFSession.GetUFSession().Modl.AskBodyFaces(eleGDI.Base_body_tag, out faces);
            var tempFaceLst = new List<Tag>();
            foreach (var tag in faces)
            {
                var face = new FaceData(tag);
                if (face.FaceType != FaceTypeEnum.BoundedPlane) continue;
                if (Math.Abs(Math.Round(face.WcsDirection[0], 5)) == 1 || Math.Abs(Math.Round(face.WcsDirection[1], 5)) == 1)
                {
                    tempFaceLst.Add(tag);
                }
            }
            GraphicData.BaseDatumFaces = tempFaceLst;
        }

        /// <summary>
        /// Stores the smallest base-to-body distance over all steel bodies. With no steel bodies
        /// the previous BaseToPartMinDistance stays as it was.
        /// </summary>
        private void CalcBaseToPartMinDistance()
        {
            var bodyMinDistanceList = new List<double>();
            foreach (var tempElectrodeSelectObj in Data.SteelBodyTags)
            {
                bodyMinDistanceList.Add(CalcTools.GetDist(tempElectrodeSelectObj, GraphicData.Base_body_tag));  // 计算当前体的最小距离
            }
            if (bodyMinDistanceList.Count < 1) { return; }
            Data.BaseToPartMinDistance = bodyMinDistanceList.Min();
        }

        /// <summary>
        /// Runs only when an X or a Y cut is requested, and it then always places the Z cut plane
        /// too. The WCS is switched to the work orientation so the box below is measured in that
        /// frame, and it is set back to the base orientation at the end.
        /// </summary>
        public void CreateCutPlane()
        {
            if (Data.CutDatumX != CutDatumType.None || Data.CutDatumY != CutDatumType.None)
            {
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.WorkM3);
                var box = new DetailedBox(GraphicData.Base_body_tag, Tag.Null);
                // Default plane positions at the box centre; each axis that has a cut replaces its
                // own value.
                double x = box.WcsMinX + box.WcsLength / 2;
                double y = box.WcsMinY + box.WcsWidth / 2;
                if (Data.CutDatumX != CutDatumType.None)
                {
                    //裁切基准的X，yz投影面对应的受力面。
                    double[] xCutP3;
                    double[] xCutM3;
                    // Front puts the plane 2 mm inside the minimum X face, rounded to a whole
                    // number, with its normal along -X. The other option puts it 2 mm inside the
                    // maximum X face with its normal along +X. For example, WcsMinX 10.3 gives x =
                    // 12.
                    if (Data.CutDatumX == CutDatumType.Front)
                    {
                        x = Math.Round(box.WcsMinX + 2, 0);
                        xCutM3 = new[] { -Data.WorkM3.Xx, -Data.WorkM3.Xy, -Data.WorkM3.Xz };
                    }
                    else
                    {
                        x = Math.Round(box.WcsMaxX - 2, 0);
                        xCutM3 = new[] { Data.WorkM3.Xx, Data.WorkM3.Xy, Data.WorkM3.Xz };
                    }
                    // A manually edited position wins; otherwise the computed value is stored so a
                    // later manual edit starts from it.
                    if (Data.IsXcutEdit)
                    {
                        x = Data.XCutDatumFace;
                    }
                    else
                    {
                        Data.XCutDatumFace = x;
                    }
                    // The plane origin sits at the box centre in Y and 2 mm above the top of the
                    // box, rounded.
                    xCutP3 = CalcTools.GetAbsPoint(new[] { x, box.WcsMinY + box.WcsWidth / 2, Math.Round(box.WcsMaxZ + 2, 0) });
                    // The datum feature is created once and moved on later previews, so repeated
                    // previews do not pile up planes.
                    if (GraphicData.CutPlaneX == Tag.Null) //如果没有生成基准
                    {
                        GraphicData.CutPlaneX = CreateCutPlane(xCutP3, xCutM3);
                    }
                    else //如果已有基准
                    {
                        EditCutPlane(GraphicData.CutPlaneX, xCutP3, xCutM3);
                    }
                }
                //裁切基准的Y，xz投影面对应的受力面。
                if (Data.CutDatumY != CutDatumType.None)
                {
                    double[] yCutP3;
                    double[] yCutM3;
                    if (Data.CutDatumY == CutDatumType.Front)
                    {
                        y = Math.Round(box.WcsMinY + 2, 0);
                        yCutP3 = CalcTools.GetAbsPoint(new[] { box.WcsMinX + box.WcsLength / 2, box.WcsMinY + 2, Math.Round(box.WcsMaxZ - 2, 0) });
                        yCutM3 = new[] { -Data.WorkM3.Yx, -Data.WorkM3.Yy, -Data.WorkM3.Yz };
                    }
                    else
                    {
                        y = Math.Round(box.WcsMaxY - 2, 0);
                        yCutM3 = new[] { Data.WorkM3.Yx, Data.WorkM3.Yy, Data.WorkM3.Yz };
                    }
                    if (Data.IsYcutEdit)
                    {
                        y = Data.YCutDatumFace;
                    }
                    else
                    {
                        Data.YCutDatumFace = y;
                    }
                    yCutP3 = CalcTools.GetAbsPoint(new[] { box.WcsMinX + box.WcsLength / 2, y, Math.Round(box.WcsMaxZ + 2, 0) });
                    if (GraphicData.CutPlaneY == Tag.Null)//如果没有生成基准
                    {
                        GraphicData.CutPlaneY = CreateCutPlane(yCutP3, yCutM3);
                    }
                    else//如果已有基准
                    {
                        EditCutPlane(GraphicData.CutPlaneY, yCutP3, yCutM3);
                    }
                }
                // The Z cut plane sits 2 mm above the bottom of the box, rounded, with its normal
                // pointing down along -Z.
                double z = Math.Round(box.WcsMinZ + 2, 0);
                if (Data.IsZcutEdit)
                {
                    z = Data.ZCutDatumFace;
                }
                else
                {
                    Data.ZCutDatumFace = z;
                }
                var zCutP3 = CalcTools.GetAbsPoint(new[] { box.WcsMinX + box.WcsLength / 2, box.WcsMinY + box.WcsWidth / 2, z });
                var zCutM3 = new[] { -Data.WorkM3.Zx, -Data.WorkM3.Zy, -Data.WorkM3.Zz };
                //创建切削基准

                if (GraphicData.CutPlaneZ == Tag.Null)//如果没有生成基准
                {
                    GraphicData.CutPlaneZ = CreateCutPlane(zCutP3, zCutM3);
                }
                else//如果已有基准
                {
                    EditCutPlane(GraphicData.CutPlaneZ, zCutP3, zCutM3);
                }
                // The WCS is restored with the work origin but the base orientation, which is the
                // frame the other steps expect.
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.BaseM3);
            }
        }

        /// <summary>
        /// Builds a new point-and-direction datum plane at p3 with normal v3, colours it with
        /// colour index 1 and returns the feature tag. Any exception returns Tag.Null, which leaves
        /// the caller's slot empty so the next preview tries to create the plane again. The builder
        /// is destroyed on every path.
        /// </summary>
        private Tag CreateCutPlane(double[] p3, double[] v3)
        {
            DatumPlaneBuilder builder = null;
            Feature feature = null;
            try
            {
                builder = Data.PartASM.Features.CreateDatumPlaneBuilder(feature);
                Plane plane = builder.GetPlane();
                plane.SetMethod(PlaneTypes.MethodType.PointDir);
                UFSession.GetUFSession().Modl.EditPlane(plane.Tag, p3, v3);
                Feature cutPlaneFeature = builder.CommitFeature();
                DatumPlaneFeature cutPlane = cutPlaneFeature as DatumPlaneFeature;
                UFSession.GetUFSession().Obj.SetColor(cutPlane.DatumPlane.Tag, 1);
                return cutPlaneFeature.Tag;
            }
            catch (Exception)
            {
                return Tag.Null;
            }
            finally
            {
                if (builder != null)
                {
                    builder.Destroy();
                }
            }
        }

        /// <summary>
        /// Moves an existing datum-plane feature to point p3 and direction v3, commits it, and
        /// updates the model. Any exception is swallowed, so the plane stays where it was.
        /// </summary>
        private void EditCutPlane(Tag item, double[] p3, double[] v3)
        {
            DatumPlaneBuilder builder = null;
            try
            {
                Feature feature1 = UFSession.GetUFSession().GetObjectManager().GetTaggedObject(item) as Feature;
                builder = Data.PartASM.Features.CreateDatumPlaneBuilder(feature1);
                NXObject[] locationsDirections = new NXObject[2];
                Point3d p = new Point3d(p3[0], p3[1], p3[2]);
                Point point = Data.PartASM.Points.CreatePoint(p);
                locationsDirections[0] = Data.PartASM.Points.CreatePoint(p);
                locationsDirections[1] = Data.PartASM.Directions.CreateDirection(point, new Vector3d(v3[0], v3[1], v3[2]));

                Plane plane = builder.GetPlane();
                plane.SetMethod(PlaneTypes.MethodType.PointDir);
                plane.SetGeometry(locationsDirections);
                plane.SetAlternate(PlaneTypes.AlternateType.One);
                plane.Evaluate();
                // Keeps the plane's display size fixed during the update; otherwise the feature
                // would resize to the changed geometry.
                builder.ResizeDuringUpdate = false;//关闭特征大小随着更新进行改变
                builder.CommitFeature();
                UFSession.GetUFSession().Modl.Update();
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                if (builder != null)
                {
                    builder.Destroy();
                }
            }
        }


        /// <summary>
        /// Creates a new datum plane coincident with the given face or plane, flipped when isFlip
        /// is true, and returns its feature tag. On failure it returns Tag.Null.
        /// </summary>
        private Tag CopyCutPlane(Tag item, bool isFlip)
        {
            DatumPlaneBuilder builder = null;
            Feature feature = null;
            try
            {
                builder = Data.PartASM.Features.CreateDatumPlaneBuilder(feature);
                NXObject[] locationsDirections = new NXObject[1];
                locationsDirections[0] = (UFSession.GetUFSession().GetObjectManager().GetTaggedObject(item) as NXObject);
                Plane plane = builder.GetPlane();
                plane.SetMethod(PlaneTypes.MethodType.Coincident);
                plane.SetGeometry(locationsDirections);
                plane.SetFlip(isFlip);
                plane.SetAlternate(PlaneTypes.AlternateType.One);
                plane.Evaluate();
                Feature cutPlaneFeature = builder.CommitFeature();
                DatumPlaneFeature cloneCutPlane = cutPlaneFeature as DatumPlaneFeature;
                UFSession.GetUFSession().Obj.SetColor(cloneCutPlane.DatumPlane.Tag, 1);
                return cutPlaneFeature.Tag;
            }
            catch (Exception)
            {
                return Tag.Null;
            }
            finally
            {
                if (builder != null)
                {
                    builder.Destroy();
                }
            }
        }

        /// <summary>
        /// Colours the extrusion bodies and shape bodies with the special, GR or CU colour
        /// (translucency 60) and records that colour on EleGDI. It then hands those bodies plus the
        /// base and clamping bodies to EDMDirection for the side-distance interference check.
        /// </summary>
        public void PreviewEDMDirection()
        {
            var toolList = new List<Tag>();
            foreach (var item in EleGDI.ExtrudeFaces)
            {
                // Shapes whose extrusion distance was 0 have no extrusion feature.
                if(item.ExtrudeFeature==Tag.Null) continue;
                var feature = UFSession.GetUFSession().GetObjectManager().GetTaggedObject(item.ExtrudeFeature) as BodyFeature;
                foreach(var body in feature.GetBodies())
                {
                    toolList.Add(body.Tag);
                }
            }
            foreach (var item in Data.Shapes)
            {
                toolList.Add(item.ShapeBox.Tag);
            }
            if (Data.IsSpecialColor)
            {
                SolidColorTool.SetObjColor(toolList.ToArray(), Data.BaseConfig.EleSpecialColor, 60);
                EleGDI.BoxColor = Data.BaseConfig.EleSpecialColor;
            }
            else
            {
                if (Data.IsGRMaterial)
                {
                    SolidColorTool.SetObjColor(toolList.ToArray(), Data.BaseConfig.DefaultColorGR, 60);
                    EleGDI.BoxColor = Data.BaseConfig.DefaultColorGR;
                }
                else
                {
                    SolidColorTool.SetObjColor(toolList.ToArray(), Data.BaseConfig.DefaultColorCU, 60);
                    EleGDI.BoxColor = Data.BaseConfig.DefaultColorCU;
                }
            }
            // The base and clamping bodies are added only after colouring, so they keep their own
            // colour but still take part in the interference check.
            toolList.Add(GraphicData.Base_body_tag);
            toolList.Add(GraphicData.Clamping_body_tag);
            EDMDirection.TmpEleBlocks = toolList;

            EDMDirection.SideDistanceIsInterfere();
        }

        #endregion
        #endregion
        /// <summary>
        /// Converts the preview into the final electrode. It removes temporary fixture, pole, head
        /// and EDM-direction objects and adopts the base body as the electrode body. It trims that
        /// body with the cut planes, tags the datum faces, unites everything, and sets translucency
        /// and layers. It returns false and clears everything if the union step fails.
        /// </summary>
        public bool DrawingMain()
        {
            // Fixture tags are kept only when the fixture is meant to be generated.
            if (!Data.FixtureData.IsFixtureGenerate) Data.FixtureData.DelFixtureTag();
            Data.FixtureData.DelLongPoleTag();
            Data.FixtureData.DelEDMHeadtag();
            EDMDirection.DelTmpEleBlocks();
            var eleTag = EleGDI.Base_body_tag;
            Data.ElectrodeData.BodyObject = UFSession.GetUFSession().GetObjectManager().GetTaggedObject(eleTag) as Body;
            // Must run before the face scans below, because trimming changes which faces the body
            // has.
            UpdateCutPlane();

            if (!Data.IsGenerateELEbaseOnly)
            {
                CreateDatumPlane();
                SetDatumFaceAttribute();
            }
            // Each body in Data.Body_tags is dropped from OriginalPartState before the union.
            foreach (var item in Data.Body_tags)
            {
                var bodyObject = UFSession.GetUFSession().GetObjectManager().GetTaggedObject(item);
                Data.OriginalPartState.RemoveObj(bodyObject as NXObject);
            }

            if (!BaseUniteBodies())
            {
                ClearAllTags();
                return false;
            }
            Data.EleMaxBox = new DetailedBox(Data.ElectrodeData.BodyObject.Tag, Tag.Null);
            // Recomputed from the united body, since the preview value was based on the base block
            // alone.
            Data.ElectrodeData.GraphicData.BoxYAxisIsBig = Math.Round(Data.EleMaxBox.WcsWidth, 1) > Math.Round(Data.EleMaxBox.WcsLength, 1);

            Data.ElectrodeData.GraphicData.Base_Back_tag = EleGDI.Base_BackFace_tag;
            // When clamping material is generated, it is united into the electrode, so its back
            // face gets the translucency; otherwise the base's back face does.
            if(Data.BaseConfig.IsTranslucencyOnTheBack)
            {
                if (Data.BaseConfig.IsGenerateBaseClampingMaterial)
                {
                    ufs.Obj.SetTranslucency(EleGDI.Raw_BackFace_tag, 100);
                }
                else
                {
                    ufs.Obj.SetTranslucency(EleGDI.Base_BackFace_tag, 100);
                }
            }

            if (!Data.IsGenerateELEbaseOnly)
            {
                // The category list is the electrode id, the plate or normal electrode layer
                // category, and the copy category. Existing categories on the layer are deleted
                // first so these replace them rather than add to them.
                var eleLayerCategories = new List<string> { Data.ElectrodeId };

                if(Data.SideDirectionType== EDMSideDirectionEnum.plateElectrode)
                {
                    eleLayerCategories.Add(LayerCategoriesType.ElectrodeAndSupportLayer.ToString());
                }
                else
                {
                    eleLayerCategories.Add(LayerCategoriesType.ElectrodeLayer.ToString());
                }
               
                eleLayerCategories.Add(LayerCategoriesType.ElectrodeLayerCopy.ToString());
                CreateElectrodeBase.DeletelayerCategories(Data.EleLayer);
                foreach (var item in eleLayerCategories)
                {
                    CreateElectrodeBase.CreateLayerCategories(Data.EleLayer, item);
                }
                FinishCreate();

            }
            else
            {
                // Base-only mode skips datum-face tagging and layer categories. It applies
                // OnlyDatumColor and always makes the back face translucent, whatever
                // IsTranslucencyOnTheBack says.
                SolidColorTool.SetObjColor(eleTag, Data.BaseConfig.OnlyDatumColor, 0);
                if (Data.BaseConfig.IsGenerateBaseClampingMaterial)
                {
                    ufs.Obj.SetTranslucency(EleGDI.Raw_BackFace_tag, 100);
                }
                else
                {
                    ufs.Obj.SetTranslucency(EleGDI.Base_BackFace_tag, 100);
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces each existing cut datum feature with a plain plane at the same place, stores
        /// the new plane's tag, and trims the base body with it, in X, Y, Z order.
        /// </summary>
        private void UpdateCutPlane()
        {
            if (GraphicData.CutPlaneX != Tag.Null)
            {
                Plane plane = GetCutPlaneToDatumPlane(GraphicData.CutPlaneX);
                GraphicData.CutPlaneX = plane.Tag;
                BodyTools.Trimbody(new[] { GraphicData.Base_body_tag }, plane);
            }
            if (GraphicData.CutPlaneY != Tag.Null)
            {
                Plane plane = GetCutPlaneToDatumPlane(GraphicData.CutPlaneY);
                GraphicData.CutPlaneY = plane.Tag;
                BodyTools.Trimbody(new[] { GraphicData.Base_body_tag }, plane);
            }
            if (GraphicData.CutPlaneZ != Tag.Null)
            {
                Plane plane = GetCutPlaneToDatumPlane(GraphicData.CutPlaneZ);
                GraphicData.CutPlaneZ = plane.Tag;
                BodyTools.Trimbody(new[] { GraphicData.Base_body_tag }, plane);
            }
        }

        /// <summary>
        /// Reads the origin and normal (Z axis) of the feature's plane through a builder, creates a
        /// plain UF plane from them, and deletes the original feature. It returns the new plane, or
        /// null on any exception. The builder is used only for reading and is destroyed in finally.
        /// </summary>
        private Plane GetCutPlaneToDatumPlane(Tag tag)
        {
            DatumPlaneBuilder builder = null;
            try
            {
                Feature feature1 = UFSession.GetUFSession().GetObjectManager().GetTaggedObject(tag) as Feature;
                builder = Data.PartASM.Features.CreateDatumPlaneBuilder(feature1);
                Plane plane = builder.GetPlane();
                Tag oneOfFivePlaneTag;
                UFSession.GetUFSession().Modl.CreatePlane(new[] { plane.Origin.X, plane.Origin.Y, plane.Origin.Z },
                    new[] { plane.Matrix.Zx, plane.Matrix.Zy, plane.Matrix.Zz }, out oneOfFivePlaneTag);
                UFSession.GetUFSession().Obj.DeleteObject(tag);
                return UFSession.GetUFSession().GetObjectManager().GetTaggedObject(oneOfFivePlaneTag) as Plane;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (builder != null)
                {
                    builder.Destroy();
                }
            }
        }

        /// <summary>
        /// The WCS is set to the base orientation, or to the work orientation for plate electrodes.
        /// Faces with a ±X or ±Y normal get the XY-plane attribute. Of the faces pointing straight
        /// down (Z -1 at 7 decimals), the first one after an ascending FaceDataComparer sort gets
        /// the bottom-base attribute and becomes Base_Plane_tag.
        /// </summary>
        private void SetDatumFaceAttribute()
        {
            if (!(Data.SideDirectionType == EDMSideDirectionEnum.plateElectrode))
            {
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.BaseM3);
            }
            else
            {
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.WorkM3);
            }
            Tag[] faces;
            UFSession.GetUFSession().Modl.AskBodyFaces(Data.ElectrodeData.BodyObject.Tag, out faces);
            var filterTempFaceLst = new List<Tag>();
            var faceDataLst = new List<FaceData>();
            foreach (var tag in faces)
            {
                var face = new FaceData(tag);
                if (face.FaceType != FaceTypeEnum.BoundedPlane) continue;
                if (Math.Abs(Math.Round(face.WcsDirection[0], 5)) == 1 || Math.Abs(Math.Round(face.WcsDirection[1], 5)) == 1)
                    PropertyTool.SetAttribute(tag, DatumFaceEnum.XYPlaneAttributeName.ToString(), 1);
                if (Math.Round(face.WcsDirection[2], 7) == -1)
                {
                    faceDataLst.Add(face);
                }
            }
            // With no downward face, Base_Plane_tag is left as it was, and BaseUniteBodies then
            // skips trimming if it is Null.
            if (faceDataLst.Count > 0)
            {
                faceDataLst.Sort(new FaceDataComparer(SortTypeEnum.Asc));
                PropertyTool.SetAttribute(faceDataLst[0].NxTag, DatumFaceEnum.BottomBaseFaceAttributeName.ToString(), 1);
                Data.ElectrodeData.GraphicData.Base_Plane_tag = faceDataLst[0].NxTag;
            }
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.WorkP3, Data.BaseM3);
        }
        /// <summary>
        /// Sorts each bounded planar face by its WCS normal into left (-Y), right (+Y), back (-X),
        /// front (+X), top (+Z) or bottom (-Z). Y is tested before X, and each face gets at most
        /// one of these attributes. Only the four side datum faces go into
        /// GraphicData.BaseSideFaces.
        /// </summary>
        private void CreateDatumPlane()
        {
            Tag[] faces;
            UFSession.GetUFSession().Modl.AskBodyFaces(Data.ElectrodeData.BodyObject.Tag, out faces);
            var tempDatumFaceLst = new List<Tag>();
            var tempSideFaceLst = new List<Tag>();
            foreach (var tag in faces)
            {
                var face = new FaceData(tag);
                if (face.FaceType != FaceTypeEnum.BoundedPlane) continue;
                if (Math.Round(face.WcsDirection[1], 5) == -1)
                {
                    PropertyTool.SetAttribute(tag, DatumFaceEnum.LeftFracePlaneAttributeName.ToString(), 1);
                    tempDatumFaceLst.Add(tag);
                }
                else if (Math.Round(face.WcsDirection[1], 5) == 1)
                {
                    PropertyTool.SetAttribute(tag, DatumFaceEnum.RightDatumPlaneAttributeFaceName.ToString(), 1);
                    tempDatumFaceLst.Add(tag);
                }
                else if (Math.Round(face.WcsDirection[0], 5) == -1)
                {
                    PropertyTool.SetAttribute(tag, DatumFaceEnum.BackFeaturePlaneAttributeName.ToString(), 1);
                    tempDatumFaceLst.Add(tag);
                }
                else if (Math.Round(face.WcsDirection[0], 5) == 1)
                {
                    PropertyTool.SetAttribute(tag, DatumFaceEnum.FrontFaceAttributeName.ToString(), 1);
                    tempDatumFaceLst.Add(tag);
                }
                else if (Math.Round(face.WcsDirection[2], 5) == 1)   //上表面
                    PropertyTool.SetAttribute(tag, DatumFaceEnum.TopFaceAttributeName.ToString(), 1);
                else if (Math.Round(face.WcsDirection[2], 5) == -1)  //下表面
                    PropertyTool.SetAttribute(tag, DatumFaceEnum.BottomFaceAttributeName.ToString(), 1);
                // 45-degree chamfer faces have a horizontal normal with an X or Y component of
                // ±0.7071068, which is cos 45 at 7 decimals. They are numbered from 1 in the order
                // the body returns them.
                if (Math.Round(face.WcsDirection[2], 7) == 0 && (Math.Abs(Math.Round(face.WcsDirection[0], 7)) == 0.7071068 || Math.Abs(Math.Round(face.WcsDirection[1], 7)) == 0.7071068))
                {
                    tempSideFaceLst.Add(tag);
                }
            }
            GraphicData.BaseSideFaces = tempDatumFaceLst;
            var sideFaceIndex = 1;
            foreach (var face in tempSideFaceLst)
            {
                PropertyTool.SetAttribute(face, DatumFaceEnum.SideFaceAttributeName.ToString(), sideFaceIndex);
                sideFaceIndex++;
            }
        }
        #region 模块准备
        /// <summary>
        /// Merges everything into the electrode body. Each extrusion body is first trimmed by a
        /// flipped copy of the base bottom plane when needed, then united. Each shape has its
        /// properties removed, is trimmed when its top reaches within 1 mm of the clamp Z, and is
        /// united. The clamping block is either united or removed from the preview. Finally, the
        /// body parameters are removed.
        /// </summary>
        public bool BaseUniteBodies()
        {
            var toTag = Data.ElectrodeData.BodyObject.Tag;
            foreach (var item in EleGDI.ExtrudeFaces)
            {
                if (item.ExtrudeFeature == Tag.Null) continue;
                var exturdeFeature = UFSession.GetUFSession().GetObjectManager().GetTaggedObject(item.ExtrudeFeature) as BodyFeature;
                foreach (var exturdeBody in exturdeFeature.GetBodies())
                {
                    // A distance of 1.1 or more means the base is at least 0.1 mm above the face,
                    // because the distance includes the 1 mm overlap. Plate electrodes and a
                    // missing bottom plane skip the trim.
                    if (Data.SideDirectionType != EDMSideDirectionEnum.plateElectrode && item.ExtrudeDistance >= 1.1
                        && Data.ElectrodeData.GraphicData.Base_Plane_tag != Tag.Null)
                    {
                        // The copied plane is flipped and then converted into a plain plane,
                        // because Trimbody takes a Plane and the trim needs to keep the opposite
                        // side from the bottom face's normal.
                        var datumPlane = GetCutPlaneToDatumPlane(CopyCutPlane(Data.ElectrodeData.GraphicData.Base_Plane_tag, true));

                        BodyTools.Trimbody(new[] { exturdeBody.Tag }, datumPlane);
                    }
                    ufs.Modl.UniteBodies(toTag, exturdeBody.Tag);

                }
            }
            foreach (var item in Data.Shapes)
            {
                var shapeBody = UFSession.GetUFSession().GetObjectManager().GetTaggedObject(item.ShapeBox.Tag) as Body;
                DeleteElectrodeBase.DeleteBodyProperty(shapeBody);
                if (item.ShapeBox.WcsMaxZ > Data.BaseClampZC - 1 && !(Data.SideDirectionType == EDMSideDirectionEnum.plateElectrode)
                    && Data.ElectrodeData.GraphicData.Base_Plane_tag != Tag.Null)
                {
                    var datumPlane = GetCutPlaneToDatumPlane(CopyCutPlane(Data.ElectrodeData.GraphicData.Base_Plane_tag, true));

                    BodyTools.Trimbody(new[] { item.ShapeBox.Tag }, datumPlane);
                }
                ufs.Modl.UniteBodies(toTag, item.ShapeBox.Tag);
            }
            // Without clamping material in the result, the preview's raw block has to be cleaned
            // up here, because it will not be united into the electrode.
            if (Data.BaseConfig.IsGenerateBaseClampingMaterial)
            {
                ufs.Modl.UniteBodies(toTag, GraphicData.Clamping_body_tag);
            }
            else
            {
                EleGDI.CleanRawGraphic();
            }
            // Removing parameters fails when other bodies depend on this one. The user is told to
            // remove those first, and false makes DrawingMain clear all tags.
            try
            {
                ufs.Modl.DeleteBodyParms(new[] { toTag });
            }
            catch (Exception)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Information,
                    ToolsRes.Other_body_parameters_are_related_to_this_electrode__please_remove_other_body_parameters_first);
                return false;
            }
            return true;
        }
        #endregion
        #region clear
        /// <summary>
        /// Does nothing once the result has been applied. Otherwise it removes all preview geometry
        /// and nulls EleGDI so the next preview starts fresh, then runs the shared cleanup.
        /// </summary>
        public override void ClearAllTags()
        {
            if (IsApplyed) return;
            if (EleGDI != null)
            {
                EleGDI.CleanAllGraphic();
                EleGDI = null;
            }
            base.ClearAllTags();
        }

        #endregion
    }
}
