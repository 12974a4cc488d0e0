/*
 * Interactive commands that split solid bodies in the work part with a plane, a face or sketched
 * lines. Each command loops, asking for a selection and splitting, until the user selects nothing.
 * The point and three-point commands build a datum plane and call the UF split directly. The face
 * command either splits with a plane made from a planar face, or builds a helper cylinder face for
 * cylindrical and conical faces. The line and rectangle commands turn the WCS to the work view,
 * have SplitCurvesExtrudeData draw lines, and extrude those lines as the split tool.
 */
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Features;
using static NXOpen.PlaneTypes;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeTools
{
    public class SplitBodyManage
    {
        /// <summary>
        /// Shared by every command; the three-cylinder helper fetches its own session instead.
        /// </summary>
        static UFSession ufs = UFSession.GetUFSession();

        #region 拆分点

        /// <summary>
        /// 拆分点
        /// </summary>
        public static void SplitBodyPoint()
        {
            var workPart = Session.GetSession().Parts.Work;
            if (!PubTools.CheckWorkPrtExist()) return;
            try
            {
                // Each pass splits one selection, and an empty body selection ends the loop.
                while (true)
                {
                    var bodys = SelectObjtctTools.SelectObjects(ReplaceFlatRes.Select_an_individual, ReplaceFlatRes.Select_an_individual,
                                SelectObjtctTools.SelectTypeEnum.Body, true);
                    if (bodys == null || bodys.Length == 0) break;
                    double[] points = SelectPointTools.PointSubfunction("Point");
                    // A cancelled point pick skips to a new body selection rather than ending the
                    // command.
                    if (points == null) continue;
                    var p3d = new NXOpen.Point3d(points[0], points[1], points[2]);
                    // The cutting plane passes through the picked point with its normal along the
                    // current WCS Z axis.
                    var m3 = (workPart.WCS.CoordinateSystem).Orientation.Element;
                    Vector3d v3 = new Vector3d(m3.Zx, m3.Zy, m3.Zz);
                    Plane plane1 = workPart.Planes.CreatePlane(p3d, v3, NXOpen.SmartObject.UpdateOption.WithinModeling);
                    plane1.SetAlternate(AlternateType.One);
                    plane1.Evaluate();
                    int type;
                    Tag[] tools;
                    // Any exception here leaves the loop and is swallowed by the catch, ending the
                    // command silently.
                    ufs.Modl.SplitBody(bodys.Length, bodys, plane1.Tag, out type, out tools);
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion
        #region 拆分用三点
        /// <summary>
        /// 拆分用三点
        /// </summary>
        public static void SplitBodyThreePoints()
        {
            var workPart = Session.GetSession().Parts.Work;
            if (!PubTools.CheckWorkPrtExist()) return;
            try
            {
                while (true)
                {
                    var bodys = SelectObjtctTools.SelectObjects(ReplaceFlatRes.Select_an_individual, ReplaceFlatRes.Select_an_individual,
                        SelectObjtctTools.SelectTypeEnum.Body, true);
                    if (bodys == null || bodys.Length == 0) break;
                    double[] p1 = SelectPointTools.PointSubfunction(ReplaceFlatRes.The_first_point);
                    double[] p2 = SelectPointTools.PointSubfunction(ReplaceFlatRes.The_second_point);
                    double[] p3 = SelectPointTools.PointSubfunction(ReplaceFlatRes.The_third_point);
                    // If any of the three picks is cancelled, no plane is built and the loop asks
                    // for bodies again.
                    if (p1 == null || p2 == null || p3 == null) continue;
                    var p3d = new NXOpen.Point3d(p1[0], p1[1], p1[2]);
                    var m3 = (workPart.WCS.CoordinateSystem).Orientation.Element;
                    Vector3d v3 = new Vector3d(m3.Zx, m3.Zy, m3.Zz);
                    Plane plane1 = workPart.Planes.CreatePlane(p3d, v3, NXOpen.SmartObject.UpdateOption.WithinModeling);
                    // The plane is first made from the first point and the WCS Z axis, then its
                    // method and geometry are replaced so that the three created points define it.
                    plane1.SetMethod((NXOpen.PlaneTypes.MethodType)25);
                    Point point1 = workPart.Points.CreatePoint(new NXOpen.Point3d(p1[0], p1[1], p1[2]));
                    Point point2 = workPart.Points.CreatePoint(new NXOpen.Point3d(p2[0], p2[1], p2[2]));
                    Point point3 = workPart.Points.CreatePoint(new NXOpen.Point3d(p3[0], p3[1], p3[2]));
                    NXObject[] objs = new NXObject[3] { point1, point2, point3 };
                    plane1.SetGeometry(objs);
                    plane1.SetAlternate(AlternateType.One);
                    plane1.Evaluate();
                    int type;
                    Tag[] tools;
                    ufs.Modl.SplitBody(bodys.Length, bodys, plane1.Tag, out type, out tools);
                }
            }
            catch (Exception ex)
            {
            }

        }
        #endregion
        #region 拆分面或平面
        /// <summary>
        /// 拆分面或平面
        /// </summary>
        public static void SplitBodyFaceOrPlane()
        {
            var workPart = Session.GetSession().Parts.Work;
            if (!PubTools.CheckWorkPrtExist()) return;
            // Receives the object count from the planar split and is not read afterwards.
            int numObjs;
            // No try/catch here, so a failing split or builder call ends the command with the
            // exception.
            while (true)
            {
                var bodyTag = SelectObjtctTools.SelectObject(
                    ReplaceFlatRes.Select_a_face, ReplaceFlatRes.Please_select, SelectObjtctTools.SelectTypeEnum.Face, true);
                // Cancelling the face pick is the only way out of the loop.
                if (bodyTag == NXOpen.Tag.Null) break;
                var point3 = new Point3d(0, 0, 0);

                var vectorx1 = new Vector3d(0, 0, 1);
                // Placeholder plane at the origin, normal +Z; only the planar case redefines and
                // uses it.
                Plane plane1 = workPart.Planes.CreatePlane(point3, vectorx1, NXOpen.SmartObject.UpdateOption.WithinModeling);
                NXOpen.Face face = NXObjectManager.Get(bodyTag) as NXOpen.Face;
                FaceData faceData = new FaceData(bodyTag);
                // Faces that are neither planar, cylindrical nor conical are not split, and the
                // loop goes straight to the delete prompt.
                switch (faceData.FaceType)
                {
                    case FaceTypeEnum.BoundedPlane:
                        // The plane is redefined from the selected planar face, and the body that
                        // owns the face is split by it.
                        plane1.SetMethod((NXOpen.PlaneTypes.MethodType)19);
                        plane1.SetGeometry(new NXObject[] { face });
                        plane1.SetAlternate(AlternateType.One);
                        plane1.Evaluate();
                        Tag[] bodyTags1 = new Tag[] { (face.GetBody()).Tag };
                        Tag[] newBodyTags;
                        ufs.Modl.SplitBody(bodyTags1.Length, bodyTags1, plane1.Tag, out numObjs, out newBodyTags);
                        break;
                    case FaceTypeEnum.Cylinder:
                    case FaceTypeEnum.Cone:
                        // The target is the body that owns the selected face, supplied through a
                        // body rule collector.
                        Body[] testBody = new Body[] { face.GetBody() };
                        BodyDumbRule bodyDumbRule = workPart.ScRuleFactory.CreateRuleBodyDumb(testBody);
                        SelectionIntentRule[] rules = new SelectionIntentRule[1]
                        {
                            bodyDumbRule,
                        };
                        ScCollector scCollector = workPart.ScCollectors.CreateCollector();
                        scCollector.ReplaceRules(rules, false);

                        SplitBody splitBody = null;
                        SplitBodyBuilder splitBodyBuilder = workPart.Features.CreateSplitBodyBuilderUsingCollector(splitBody);
                        splitBodyBuilder.BooleanTool.ExtrudeRevolveTool.ToolSection.PrepareMappingData();
                        splitBodyBuilder.BooleanTool.ToolOption = NXOpen.GeometricUtilities.BooleanToolBuilder.BooleanToolType.FaceOrPlane;
                        splitBodyBuilder.TargetBodyCollector = scCollector;
                        // Builds a cylinder along the face's axis and radius, taller than the
                        // body's WCS height, and takes its side face as the split tool.
                        var newFace = CreateCylinderGetFace(new DetailedBox((face.GetBody()).Tag, NXOpen.Tag.Null), faceData);
                        // This break leaves only the switch, so the delete prompt below still runs
                        // without a split.
                        if (newFace == null) break;
                        // For a cone the selected face is first replaced by the cylinder face. If
                        // that fails, the whole command returns.
                        if (faceData.FaceType == FaceTypeEnum.Cone)
                        {
                            //用来解决angle cone圆弧边无法拆分问题
                            bool replaceFaceIsOK = BodyTools.ReplaceFace(new NXOpen.Face[] { newFace }, face);
                            if (!replaceFaceIsOK)
                                return;
                        }

                        var newFaces = new NXOpen.Face[] { newFace };

                        NXOpen.FaceDumbRule faceDumbRule = workPart.ScRuleFactory.CreateRuleFaceDumb(newFaces);
                        NXOpen.SelectionIntentRule[] faceRule1 = new NXOpen.SelectionIntentRule[1];
                        faceRule1[0] = faceDumbRule;
                        splitBodyBuilder.BooleanTool.FacePlaneTool.ToolFaces.FaceCollector.ReplaceRules(faceRule1, false);

                        // Commit performs the split. The mapping data is then cleaned and the
                        // builder destroyed.
                        splitBodyBuilder.Commit();
                        splitBodyBuilder.BooleanTool.ExtrudeRevolveTool.ToolSection.CleanMappingData();
                        splitBodyBuilder.Destroy();

                        // Removes parameters from the split body, then deletes the helper cylinder
                        // body.
                        ufs.Modl.DeleteObjectParms(new Tag[] { face.GetBody().Tag });
                        ufs.Obj.DeleteObject(newFace.GetBody().Tag);
                        break;
                }

                // After each split the user may pick bodies to delete, such as unwanted pieces,
                // and each selected one is deleted.
                var tagNull = SelectObjtctTools.SelectObjects(ReplaceFlatRes.Select_an_individual, ReplaceFlatRes.Delete_selection_body,
                               SelectObjtctTools.SelectTypeEnum.Body, true);
                if (tagNull != null && tagNull.Length > 0)
                {
                    foreach (var tag in tagNull) ufs.Obj.DeleteObject(tag);
                }
            }

        }
        #endregion
        #region 拆分线
        /// <summary>
        /// 拆分线
        /// </summary>
        public static void SplitBodyOnlyLine()
        {
            CurvesSplitBody(SelectPointTools.PreviewType.OnlyLine);
        }
        #endregion
        #region 拆分矩形
        /// <summary>
        /// 拆分矩形
        /// </summary>
        public static void SplitBodyRectangle()
        {
            CurvesSplitBody(SelectPointTools.PreviewType.Rectangle);
        }

        /// <summary>
        /// Records the WCS at entry so the finally block can restore it whatever happens in the
        /// loop.
        /// </summary>
        private static void CurvesSplitBody(SelectPointTools.PreviewType previewTypeEnum)
        {
            var workPart = Session.GetSession().Parts.Work;
            if (!PubTools.CheckWorkPrtExist()) return;

            var o3c = workPart.WCS.CoordinateSystem.Origin;
            var m3c = workPart.WCS.CoordinateSystem.Orientation.Element;

            try
            {
                while (true)
                {
                    var bodys = SelectObjtctTools.SelectObjects(ReplaceFlatRes.Select_an_individual, ReplaceFlatRes.Select_an_individual,
                                SelectObjtctTools.SelectTypeEnum.Body, true);
                    if (bodys == null || bodys.Length == 0) break;
                    // The WCS takes the work-view orientation but keeps its origin, so picked
                    // points and drawn lines lie in the screen plane.
                    var vm3 = workPart.ModelingViews.WorkView.Matrix;
                    workPart.WCS.SetOriginAndMatrix(o3c, vm3);
                    var spp = new SelectPointTools.SelectPointPreview(previewTypeEnum);
                    var box = spp.PickPointPreview();
                    // A cancelled preview skips to the next body selection.
                    if (box == null) continue;

                    var curvesChange = new SplitCurvesExtrudeData()
                    {
                        PreviewTypeEnum = previewTypeEnum,
                        Point1 = box.Point1,
                        Point2 = box.Point2,
                        Bodys = bodys
                    };
                    // Drawing creates and blanks the cutting lines. After the split, body
                    // parameters are removed and those lines are deleted.
                    curvesChange.Drawing();
                    CurvesSplitBody(curvesChange, vm3);
                    ufs.Modl.DeleteBodyParms(curvesChange.Bodys);
                    foreach (var item in curvesChange.Lines)
                        ufs.Obj.DeleteObject(item.Tag);
                }
            }
            catch (Exception ex) { }
            finally { workPart.WCS.SetOriginAndMatrix(o3c, m3c); }
        }

        /// <summary>
        /// Splits data.Bodys by extruding data.Lines along the Z row of m3, the work-view matrix
        /// passed by the caller. data.Lines must hold at least one line, since the first line and
        /// its start point seed the section.
        /// </summary>
        private static void CurvesSplitBody(SplitCurvesExtrudeData data, Matrix3x3 m3)
        {
            List<Body> bodys = new List<Body>();
            foreach (var item in data.Bodys) bodys.Add(NXObjectManager.Get(item) as Body);
            Part workPart = Session.GetSession().Parts.Work;

            SplitBody splitBody1 = null;

            // ----------------------------------------------
            // Menu: Insert->Features->Split Body...
            // ----------------------------------------------
            SplitBodyBuilder splitBodyBuilder1 = workPart.Features.CreateSplitBodyBuilderUsingCollector(splitBody1);
            splitBodyBuilder1.BooleanTool.ToolOption = NXOpen.GeometricUtilities.BooleanToolBuilder.BooleanToolType.ExtrudeRevolve;

            // ----------------------------------------------
            //   Dialog Begin Split Body
            // ----------------------------------------------
            splitBodyBuilder1.BooleanTool.ExtrudeRevolveTool.ToolSection.PrepareMappingData();

            Point3d origin1 = new Point3d(0d, 0d, 0d);
            // Only this direction vector matters; the origin of the direction object is fixed at
            // zero.
            var vector = new Vector3d(m3.Zx, m3.Zy, m3.Zz);
            Direction direction1 = workPart.Directions.CreateDirection(origin1, vector, SmartObject.UpdateOption.WithinModeling);

            splitBodyBuilder1.BooleanTool.ExtrudeRevolveTool.ToolDirection = direction1;
            splitBodyBuilder1.BooleanTool.ExtrudeRevolveTool.ToolSection.DistanceTolerance = 0.001;// 距离公差恢复默认
            splitBodyBuilder1.BooleanTool.ExtrudeRevolveTool.ToolSection.ChainingTolerance = 0.00095;// 链接公差恢复默认

            ScCollector scCollector = workPart.ScCollectors.CreateCollector();
            BodyDumbRule bodyDumbRule1 = workPart.ScRuleFactory.CreateRuleBodyDumb(bodys.ToArray());
            NXOpen.SelectionIntentRule[] rules = new NXOpen.SelectionIntentRule[1];
            rules[0] = bodyDumbRule1;
            scCollector.ReplaceRules(rules, false);
            splitBodyBuilder1.TargetBodyCollector = scCollector;

            // The section accepts curves and points and allows self-intersection, so the
            // rectangle's four separate lines are taken as one tool.
            splitBodyBuilder1.BooleanTool.ExtrudeRevolveTool.ToolSection.SetAllowedEntityTypes(Section.AllowTypes.CurvesAndPoints);
            List<IBaseCurve> curvesls = new List<IBaseCurve>();
            foreach (var item in data.Lines)
                curvesls.Add(item as IBaseCurve);
            CurveDumbRule curveDumbRule1 = workPart.ScRuleFactory.CreateRuleBaseCurveDumb(curvesls.ToArray());

            splitBodyBuilder1.BooleanTool.ExtrudeRevolveTool.ToolSection.AllowSelfIntersection(true);

            NXOpen.SelectionIntentRule[] rules1 = new NXOpen.SelectionIntentRule[1];
            rules1[0] = curveDumbRule1;
            NXObject nullNXObject = null;
            splitBodyBuilder1.BooleanTool.ExtrudeRevolveTool.ToolSection.AddToSection(rules1, data.Lines[0], nullNXObject, nullNXObject, data.Lines[0].StartPoint, NXOpen.Section.Mode.Create, false);
            // Commit failures are swallowed. The finally block still cleans the mapping data and
            // destroys the builder, so the builder never outlives the call.
            try
            {
                NXObject nXObject1 = splitBodyBuilder1.Commit();
            }
            catch (Exception ex) { }
            finally
            {
                splitBodyBuilder1.BooleanTool.ExtrudeRevolveTool.ToolSection.CleanMappingData();
                splitBodyBuilder1.Destroy();
            }
        }

        /// <summary>
        /// Builds a helper cylinder that matches fd's radius and axis, and returns its cylindrical
        /// side face, or null if none is found.
        /// </summary>
        private static NXOpen.Face CreateCylinderGetFace(DetailedBox maxBox, FaceData fd)
        {
            UFSession theUfSession = UFSession.GetUFSession();
            FeatureSigns sign = FeatureSigns.Nullsign;

            double[] csysPoint1 = new double[3];
            double[] basePoint1 = new double[] { fd.WcsPoint[0], fd.WcsPoint[1], fd.WcsPoint[2] };
            // FaceData's point is treated as WCS coordinates and mapped to absolute, because
            // CreateCylinder takes an absolute origin.
            theUfSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS,
                basePoint1,
                UFConstants.UF_CSYS_ROOT_COORDS, csysPoint1);
            // Worked example: radius 10 and a WCS height of 50 give diameter "20" and height "55".
            // A negative sum is clamped to 0.
            double diameter = fd.Radius * 2d;
            double height = maxBox.WcsHeight + 5;
            if (height < 0)
                height = 0;
            string dimHeight = height.ToString();
            string dimdiameter = diameter.ToString();
            Tag future1;
            Matrix3x3 workWcsMaxtrix = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            // Nullsign makes each cylinder a new standalone body. The second cylinder grows from
            // the same origin in the opposite direction, so after uniting the solid spans the
            // height each way from the point, 110 in the example.
            theUfSession.Modl.CreateCylinder(sign,
                Tag.Null,
                csysPoint1,
                dimHeight,
                dimdiameter,
                new double[] { fd.Direction[0], fd.Direction[1], fd.Direction[2] },
                out future1);


            Tag tag1, tag2;
            theUfSession.Modl.AskFeatBody(future1, out tag1);
            theUfSession.Modl.CreateCylinder(sign,
                Tag.Null,
                csysPoint1,
                dimHeight,
                dimdiameter,
                new double[] { -fd.Direction[0], -fd.Direction[1], -fd.Direction[2] },
                out future1);
            theUfSession.Modl.AskFeatBody(future1, out tag2);
            // The united result is still addressed as tag1, then stripped of parameters and
            // blanked so only its face is used.
            theUfSession.Modl.UniteBodies(tag1, tag2);
            theUfSession.Modl.DeleteObjectParms(new Tag[] { tag1 });
            theUfSession.Obj.SetBlankStatus(tag1, UFConstants.UF_OBJ_BLANKED);
            Tag[] faceTags;
            theUfSession.Modl.AskBodyFaces(tag1, out faceTags);
            if (faceTags != null && faceTags.Length > 0)
            {
                foreach (Tag tag in faceTags)
                {
                    FaceData faceData = new FaceData(tag);
                    // Returns the first cylindrical face; the cylinder's planar end faces are
                    // skipped.
                    if (faceData.FaceType == FaceTypeEnum.Cylinder)
                        return NXObjectManager.Get(tag) as NXOpen.Face;
                }
            }

            return null;
        }
        #endregion
    }
}
