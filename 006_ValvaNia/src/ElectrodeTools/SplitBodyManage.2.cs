/*
 * Splits solid bodies in the NX work part, repeating until the user makes an empty or null
 * selection. The cut can be a plane through one picked point normal to the WCS Z axis, a plane
 * through three picked points, or a picked face. It can also be a line or rectangle drawn over the
 * view and extruded along the view direction. Point-based and planar-face cuts go through the UF
 * SplitBody call, while cylinder, cone and curve cuts use a SplitBodyBuilder whose section mapping
 * data is prepared before Commit and cleaned before Destroy. The preview commands re-orient the
 * WCS to the work view for each pass and restore the saved WCS when they exit.
 */
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Features;
using NXOpen.GeometricUtilities;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using Point = NXOpen.Point;

namespace ValvaNia.ElectrodeTools
{
    public class SplitBodyManage
    {
        /// <summary>
        /// UF session shared by every static method, fetched once in the static constructor so it
        /// is ready before any command runs.
        /// </summary>
        private static UFSession ufSession;

        static SplitBodyManage()
        {
            ufSession = UFSession.GetUFSession();
        }

        /// <summary>
        /// Repeats three steps: select target bodies, pick one point, then split all selected
        /// bodies with a plane through that point parallel to the WCS XY plane.
        /// </summary>
        public static void SplitBodyPoint()
        {
            Part work = Session.GetSession().Parts.Work;
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }

            try
            {
                // Declared outside the loop so the do-while condition can test the last body
                // selection.
                Tag[] array;
                do
                {
                    array = SelectObjtctTools.SelectObjects(ReplaceFlatRes.Select_an_individual, ReplaceFlatRes.Select_an_individual, SelectObjtctTools.SelectTypeEnum.Body, true);
                    // A null or empty body selection ends the command.
                    if (array == null || array.Length == 0)
                    {
                        break;
                    }

                    double[] array2 = SelectPointTools.PointSubfunction("Point");
                    // A cancelled point pick does not end the command: continue jumps to the loop
                    // condition, which still sees the non-empty selection, so the user is asked
                    // for bodies again.
                    if (array2 == null)
                    {
                        continue;
                    }

                    Point3d point3d = new Point3d(array2[0], array2[1], array2[2]);
                    // The Z row of the WCS orientation matrix is the WCS Z axis in absolute
                    // coordinates, and it becomes the plane normal.
                    Matrix3x3 element = work.WCS.CoordinateSystem.Orientation.Element;
                    Vector3d normal = new Vector3d(element.Zx, element.Zy, element.Zz);
                    Plane plane = work.Planes.CreatePlane(point3d, normal, SmartObject.UpdateOption.WithinModeling);
                    plane.SetAlternate(PlaneTypes.AlternateType.One);
                    // The plane is evaluated before its tag reaches the UF split.
                    plane.Evaluate();
                    // Every selected body is split in one call; both out results are discarded.
                    ufSession.Modl.SplitBody(array.Length, array, plane.Tag, out var _, out var _);
                }
                while (array != null && array.Length != 0);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same loop as SplitBodyPoint, but the cutting plane runs through three picked points.
        /// </summary>
        public static void SplitBodyThreePoints()
        {
            Part work = Session.GetSession().Parts.Work;
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }

            try
            {
                Tag[] array;
                do
                {
                    array = SelectObjtctTools.SelectObjects(ReplaceFlatRes.Select_an_individual, ReplaceFlatRes.Select_an_individual, SelectObjtctTools.SelectTypeEnum.Body, true);
                    if (array == null || array.Length == 0)
                    {
                        break;
                    }

                    // All three points are requested even if an earlier pick was cancelled; any
                    // null result skips the split and returns to body selection.
                    double[] array2 = SelectPointTools.PointSubfunction(ReplaceFlatRes.The_first_point);
                    double[] array3 = SelectPointTools.PointSubfunction(ReplaceFlatRes.The_second_point);
                    double[] array4 = SelectPointTools.PointSubfunction(ReplaceFlatRes.The_third_point);
                    if (!(array2 != null) || !(array3 != null) || array4 == null)
                    {
                        continue;
                    }

                    Point3d pickedPoint = new Point3d(array2[0], array2[1], array2[2]);
                    Matrix3x3 element = work.WCS.CoordinateSystem.Orientation.Element;
                    Vector3d planeNormal = new Vector3d(element.Zx, element.Zy, element.Zz);
                    // The plane is first placed at the first point with the WCS Z normal, then
                    // switched to the three-point method.
                    Plane plane = work.Planes.CreatePlane(pickedPoint, planeNormal, SmartObject.UpdateOption.WithinModeling);
                    plane.SetMethod(PlaneTypes.MethodType.ThreePointsWPA);
                    // Three point objects are created in the work part from the picked coordinates
                    // and set as the plane's defining geometry.
                    Point point = work.Points.CreatePoint(new Point3d(array2[0], array2[1], array2[2]));
                    Point point2 = work.Points.CreatePoint(new Point3d(array3[0], array3[1], array3[2]));
                    Point point3 = work.Points.CreatePoint(new Point3d(array4[0], array4[1], array4[2]));
                    NXObject[] scdata = new NXObject[3] { point, point2, point3 };
                    plane.SetGeometry(scdata);
                    plane.SetAlternate(PlaneTypes.AlternateType.One);
                    plane.Evaluate();
                    ufSession.Modl.SplitBody(array.Length, array, plane.Tag, out var _, out var _);
                }
                while (array != null && array.Length != 0);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loops over face picks until none is made. There is no catch here, so an exception
        /// reaches the caller. A planar face splits its owning body by the face's plane. A cylinder
        /// or cone face splits its owning body with a helper cylinder face built from the face's
        /// radius and direction data. Other face types split nothing. Every pass ends with a prompt
        /// to delete bodies.
        /// </summary>
        public static void SplitBodyFaceOrPlane()
        {
            Part work = Session.GetSession().Parts.Work;
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }

            while (true)
            {
                Tag faceTag = SelectObjtctTools.SelectObject(ReplaceFlatRes.Select_a_face, ReplaceFlatRes.Please_select, SelectObjtctTools.SelectTypeEnum.Face, true);
                if (faceTag == Tag.Null)
                {
                    break;
                }

                // Placeholder placement at the absolute origin with a Z normal; only the
                // bounded-plane branch redefines this plane and uses it.
                Point3d pickedPoint = new Point3d(0.0, 0.0, 0.0);
                Vector3d planeNormal = new Vector3d(0.0, 0.0, 1.0);
                Plane plane = work.Planes.CreatePlane(pickedPoint, planeNormal, SmartObject.UpdateOption.WithinModeling);
                Face face = NXObjectManager.Get(faceTag) as Face;
                FaceData faceData = new FaceData(faceTag);
                switch (faceData.FaceType)
                {
                    // Bounded plane: the plane takes the face itself as its geometry, and the
                    // face's single owning body is split through the UF call.
                    case FaceTypeEnum.BoundedPlane:
                        {
                            plane.SetMethod(PlaneTypes.MethodType.FaceOrPlane);
                            NXObject[] scdata3 = new NXObject[1] { face };
                            plane.SetGeometry(scdata3);
                            plane.SetAlternate(PlaneTypes.AlternateType.One);
                            plane.Evaluate();
                            Tag[] face_tags5 = new Tag[1] { face.GetBody().Tag };
                            Tag[] array5 = new Tag[1];
                            ufSession.Modl.SplitBody(1, face_tags5, plane.Tag, out var _, out array5);
                            break;
                        }
                    case FaceTypeEnum.Cone:
                    case FaceTypeEnum.Cylinder:
                        {
                            // Cone or cylinder: the owning body becomes the builder's target
                            // through a dumb body rule, and the tool option is a face.
                            Body[] bodys2 = new Body[1] { face.GetBody() };
                            BodyDumbRule rule6 = work.ScRuleFactory.CreateRuleBodyDumb(bodys2);
                            SelectionIntentRule[] rules7 = new SelectionIntentRule[1] { rule6 };
                            ScCollector targetBody = work.ScCollectors.CreateCollector();
                            targetBody.ReplaceRules(rules7, KeepTargetSelectionOnEntry: false);
                            SplitBody splitBody = null;
                            SplitBodyBuilder splitBodyBuilder = work.Features.CreateSplitBodyBuilderUsingCollector(splitBody);
                            // Mapping data is prepared here and cleaned after Commit, before
                            // Destroy.
                            splitBodyBuilder.BooleanTool.ExtrudeRevolveTool.ToolSection.PrepareMappingData();
                            splitBodyBuilder.BooleanTool.ToolOption = BooleanToolBuilder.BooleanToolType.FacePlane;
                            splitBodyBuilder.TargetBodyCollector = targetBody;
                            // Create returns the cylindrical face of a helper body; if it finds
                            // none, break leaves only the switch, and the pass moves on to the
                            // delete prompt.
                            Face face2 = Create(new DetailedBox(face.GetBody().Tag, Tag.Null), faceData);
                            if (face2 == null)
                            {
                                break;
                            }

                            // For a cone, the helper cylinder face and the cone face are passed to
                            // BodyTools.ReplaceFace; a false result ends the whole command, not
                            // just this pass.
                            if (faceData.FaceType == FaceTypeEnum.Cone && !BodyTools.ReplaceFace(new Face[1] { face2 }, face))
                            {
                                return;
                            }

                            Face[] scdata = new Face[1] { face2 };
                            FaceDumbRule rule = work.ScRuleFactory.CreateRuleFaceDumb(scdata);
                            SelectionIntentRule[] rules = new SelectionIntentRule[1] { rule };
                            // The helper cylinder face is the only tool face.
                            splitBodyBuilder.BooleanTool.FacePlaneTool.ToolFaces.FaceCollector.ReplaceRules(rules, KeepTargetSelectionOnEntry: false);
                            splitBodyBuilder.Commit();
                            splitBodyBuilder.BooleanTool.ExtrudeRevolveTool.ToolSection.CleanMappingData();
                            splitBodyBuilder.Destroy();
                            // After the split, the original body's feature parameters are removed
                            // and the helper cylinder body built by Create is deleted.
                            ufSession.Modl.DeleteObjectParms(new Tag[1] { face.GetBody().Tag });
                            ufSession.Obj.DeleteObject(face2.GetBody().Tag);
                            break;
                        }
                }

                // Whatever the face type, the user may then pick bodies to delete; an empty pick
                // deletes nothing, and the loop asks for the next face.
                Tag[] array3 = SelectObjtctTools.SelectObjects(ReplaceFlatRes.Select_an_individual, ReplaceFlatRes.Delete_selection_body, SelectObjtctTools.SelectTypeEnum.Body, true);
                if (array3 != null && array3.Length != 0)
                {
                    for (int i = 0; i < array3.Length; i++)
                    {
                        ufSession.Obj.DeleteObject(array3[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Splits by a single line drawn over the view.
        /// </summary>
        public static void SplitBodyOnlyLine()
        {
            SplitBodyByPreview(SelectPointTools.PreviewType.OnlyLine);
        }

        /// <summary>
        /// Splits by a rectangle drawn over the view.
        /// </summary>
        public static void SplitBodyRectangle()
        {
            SplitBodyByPreview(SelectPointTools.PreviewType.Rectangle);
        }
        /// <summary>
        /// Shared by both preview commands. The WCS origin and orientation are saved first and
        /// restored in finally, because each pass re-orients the WCS to the work view. Any
        /// exception ends the loop through the empty catch but still runs the restore.
        /// </summary>
        private static void SplitBodyByPreview(SelectPointTools.PreviewType previewTypeEnum)
        {
            Part work = Session.GetSession().Parts.Work;
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }

            Point3d origin = work.WCS.CoordinateSystem.Origin;
            Matrix3x3 element = work.WCS.CoordinateSystem.Orientation.Element;
            try
            {
                while (true)
                {
                    Tag[] array = SelectObjtctTools.SelectObjects(ReplaceFlatRes.Select_an_individual, ReplaceFlatRes.Select_an_individual, SelectObjtctTools.SelectTypeEnum.Body, true);
                    if (array == null || array.Length == 0)
                    {
                        break;
                    }

                    // The origin stays and only the orientation follows the current view, so WCS X
                    // and Y span the screen plane and WCS Z points along the view normal.
                    Matrix3x3 matrix = work.ModelingViews.WorkView.Matrix;
                    work.WCS.SetOriginAndMatrix(origin, matrix);
                    SelectPointTools.SelectPointPreview selectPointPreview = new SelectPointTools.SelectPointPreview(previewTypeEnum);
                    SelectPointTools.BoxPoint boxPoint = selectPointPreview.PickPointPreview();
                    // A cancelled preview returns to body selection.
                    if (boxPoint == null)
                    {
                        continue;
                    }

                    // Carries the picked points in absolute coordinates and the target body tags
                    // into Drawing, which creates the cut lines, and then into Split, which
                    // extrudes them.
                    SplitCurvesExtrudeData splitCurvesExtrudeData = new SplitCurvesExtrudeData();
                    splitCurvesExtrudeData.PreviewTypeEnum = previewTypeEnum;
                    splitCurvesExtrudeData.Point1 = boxPoint.Point1;
                    splitCurvesExtrudeData.Point2 = boxPoint.Point2;
                    splitCurvesExtrudeData.Bodys = array;
                    SplitCurvesExtrudeData splitCurvesExtrudeData2 = splitCurvesExtrudeData;
                    splitCurvesExtrudeData2.Drawing();
                    // The view matrix is passed so the extrusion runs along the view normal. If
                    // Drawing built no lines, Split throws when it reads Lines[0], and the outer
                    // catch ends the command.
                    Split(splitCurvesExtrudeData2, matrix);
                    // Removes feature parameters from the target bodies, then deletes the helper
                    // lines that Drawing left blanked.
                    ufSession.Modl.DeleteBodyParms(splitCurvesExtrudeData2.Bodys);
                    foreach (Line line in splitCurvesExtrudeData2.Lines)
                    {
                        ufSession.Obj.DeleteObject(line.Tag);
                    }
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                work.WCS.SetOriginAndMatrix(origin, element);
            }
        }
        /// <summary>
        /// Builds a SplitBodyBuilder whose tool extrudes the lines in splitCurvesExData along the Z
        /// axis of matrix3x3 through the target bodies. A failing Commit is swallowed, and finally
        /// still cleans and destroys the builder.
        /// </summary>
        private static void Split(SplitCurvesExtrudeData splitCurvesExData, Matrix3x3 matrix3x3)
        {
            List<Body> list = new List<Body>();
            foreach (Tag tag in splitCurvesExData.Bodys)
            {
                list.Add(NXObjectManager.Get(tag) as Body);
            }

            Part work = Session.GetSession().Parts.Work;
            SplitBody splitBody = null;
            SplitBodyBuilder splitBodyBuilder = work.Features.CreateSplitBodyBuilderUsingCollector(splitBody);
            splitBodyBuilder.BooleanTool.ToolOption = BooleanToolBuilder.BooleanToolType.ExtrudeRevolve;
            splitBodyBuilder.BooleanTool.ExtrudeRevolveTool.ToolSection.PrepareMappingData();
            Point3d origin = new Point3d(0.0, 0.0, 0.0);
            // The direction vector is the Z row of the matrix, which is the view normal when
            // called from SplitBodyByPreview.
            Vector3d vector = new Vector3d(matrix3x3.Zx, matrix3x3.Zy, matrix3x3.Zz);
            Direction direction = work.Directions.CreateDirection(origin, vector, SmartObject.UpdateOption.WithinModeling);
            splitBodyBuilder.BooleanTool.ExtrudeRevolveTool.ToolDirection = direction;
            // Section tolerances are 0.001 for distance and 0.00095 for chaining, with chaining
            // just under distance.
            splitBodyBuilder.BooleanTool.ExtrudeRevolveTool.ToolSection.DistanceTolerance = 0.0010;
            splitBodyBuilder.BooleanTool.ExtrudeRevolveTool.ToolSection.ChainingTolerance = 0.00095;
            
            ScCollector scCollector = work.ScCollectors.CreateCollector();
            BodyDumbRule rule = work.ScRuleFactory.CreateRuleBodyDumb(list.ToArray());
            SelectionIntentRule[] rules = new SelectionIntentRule[1] { rule };
            scCollector.ReplaceRules(rules, KeepTargetSelectionOnEntry: false);
            splitBodyBuilder.TargetBodyCollector = scCollector;
            // Curves and points may enter the section; all lines go in through one dumb curve
            // rule, with self-intersection allowed.
            splitBodyBuilder.BooleanTool.ExtrudeRevolveTool.ToolSection.SetAllowedEntityTypes(Section.AllowTypes.CurvesAndPoints);
            List<IBaseCurve> list2 = new List<IBaseCurve>();
            foreach (Line line in splitCurvesExData.Lines)
            {
                list2.Add(line);
            }

            CurveDumbRule rule2 = work.ScRuleFactory.CreateRuleBaseCurveDumb(list2.ToArray());
            splitBodyBuilder.BooleanTool.ExtrudeRevolveTool.ToolSection.AllowSelfIntersection(true);
            SelectionIntentRule[] rules2 = new SelectionIntentRule[1] { rule2 };
            NXObject nXObject = null;
            // The first line is the seed curve and its start point the help point; if Lines is
            // empty, this index throws before the try below.
            splitBodyBuilder.BooleanTool.ExtrudeRevolveTool.ToolSection.AddToSection(rules2, splitCurvesExData.Lines[0], nXObject, nXObject, splitCurvesExData.Lines[0].StartPoint, Section.Mode.Create, false);
            try
            {
                NXObject nXObject2 = splitBodyBuilder.Commit();
            }
            catch (System.Exception)
            {
            }
            finally
            {
                splitBodyBuilder.BooleanTool.ExtrudeRevolveTool.ToolSection.CleanMappingData();
                splitBodyBuilder.Destroy();
            }
        }

        /// <summary>
        /// Builds a hidden helper solid cylinder at the face's WCS point along its direction data
        /// and returns that solid's cylindrical side face, or null. Two cylinders of equal height
        /// grow from the same base point in opposite directions and are united, so the body reaches
        /// that height on each side. Example: radius 4 and WcsHeight 20 give diameter 8 and height
        /// 25 per side, 50 in all.
        /// </summary>
        private static Face Create(DetailedBox box, FaceData data)
        {
            // Nullsign makes each cylinder a new body without a boolean against existing bodies.
            FeatureSigns nullFeatureSigns = FeatureSigns.Nullsign;
            double[] array = new double[3] { data.WcsPoint[0], data.WcsPoint[1], data.WcsPoint[2] };
            double[] array2 = new double[3];
            // Maps the WCS point into absolute coordinates (work csys 3 to root 1), as
            // CreateCylinder expects.
            ufSession.Csys.MapPoint(3, array, 1, array2);
            double num = data.Radius * 2.0;
            // Height is the body's WCS box height plus 5, clamped at 0: WcsHeight -8 gives -3,
            // which becomes 0.
            double num2 = box.WcsHeight + 5.0;
            if (num2 < 0.0)
            {
                num2 = 0.0;
            }

            // The UF cylinder call takes height and diameter as expression strings.
            string expression_left_ = num2.ToString();
            string expression_right_ = num.ToString();
            Tag featureTag;
            Matrix3x3 element = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            ufSession.Modl.CreateCylinder(nullFeatureSigns, Tag.Null, array2, expression_left_, expression_right_, new double[3] { data.Direction[0], data.Direction[1], data.Direction[2] }, out featureTag);
            ufSession.Modl.AskFeatBody(featureTag, out var body_tag);
            ufSession.Modl.CreateCylinder(nullFeatureSigns, Tag.Null, array2, expression_left_, expression_right_, new double[3] { 0.0 - data.Direction[0], 0.0 - data.Direction[1], 0.0 - data.Direction[2] }, out featureTag);
            ufSession.Modl.AskFeatBody(featureTag, out var body_tag2);
            // The second body is united into the first, which holds the result; its parameters are
            // then removed and it is blanked so it stays hidden.
            ufSession.Modl.UniteBodies(body_tag, body_tag2);
            ufSession.Modl.DeleteObjectParms(new Tag[1] { body_tag });
            ufSession.Obj.SetBlankStatus(body_tag, UFConstants.UF_OBJ_BLANK);
            // Returns the first face whose FaceData type is Cylinder, which skips the planar end
            // caps.
            ufSession.Modl.AskBodyFaces(body_tag, out var face_tags);
            if (face_tags != null && face_tags.Length != 0)
            {
                for (int i = 0; i < face_tags.Length; i++)
                {
                    FaceData faceData = new FaceData(face_tags[i]);
                    if (faceData.FaceType == FaceTypeEnum.Cylinder)
                    {
                        return NXObjectManager.Get(face_tags[i]) as Face;
                    }
                }
            }

            // Null when no cylindrical face is found; SplitBodyFaceOrPlane then skips the split.
            return null;
        }
    }
}
