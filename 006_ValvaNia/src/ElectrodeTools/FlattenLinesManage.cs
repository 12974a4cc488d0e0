/*
 * Lets the user select faces and turns their boundary edges into plain curves flattened onto the
 * WCS XY plane. FlattenCurveFace collects the face tags and hands them to FlattenlinesHelper. The
 * helper builds a Project Curve feature that projects the faces' edge boundary along WCS Z onto a
 * plane through the WCS origin. It then strips the feature parameters from the output curves so
 * they no longer depend on the feature. Errors in either step are shown in a message box.
 */
using ValvaNia.Base;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Features;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using NXOpen.UF;
namespace ValvaNia.ElectrodeTools {
    public class FlattenLinesManage {
        /// <summary>
        /// Stops when there is no work part or nothing was selected; any exception is shown instead
        /// of being thrown.
        /// </summary>
        public static void FlattenCurveFace() {
            if (!ValvaNia.Utils.PubTools.CheckWorkPrtExist()) return;
            try {
                var faces = SelectObjtctTools.SelectObjects(ToolsRes.Please_select_the_face, ToolsRes.Please_select_the_face, SelectObjtctTools.SelectTypeEnum.Face);
                if (faces == null || faces.Length == 0) return;
                FlattenlinesHelper flattenlinesHelper = new FlattenlinesHelper(faces);
                flattenlinesHelper.FlattenCurveFace();
            }
            catch (System.Exception ex) {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Holds the selected face tags for one flatten run.
        /// </summary>
        public class FlattenlinesHelper {
            NXOpen.Tag[] Faces;
            public FlattenlinesHelper(NXOpen.Tag[] faces) {
                Faces = faces;
            }
            /// <summary>
            /// Converts the tags to Face objects, builds the projection feature, and removes the
            /// parameters of every curve it produced.
            /// </summary>
            public void FlattenCurveFace() {
                if (Faces == null || Faces.Length == 0) return;
                List<Face> faceList = new List<Face>();
                UFSession ufs = UFSession.GetUFSession();
                try {
                    foreach (Tag face in Faces) {
                        faceList.Add(NXObjectManager.Get(face) as Face);
                    }
                    NXObject feature = FlattenLines(faceList.ToArray());
                    ProjectCurve projCurve = feature as ProjectCurve;
                    NXOpen.NXObject[] nXObjects = projCurve.GetEntities();
                    List<Tag> tags = new List<Tag>();
                    foreach (NXObject entiry in nXObjects) {
                        tags.Add(entiry.Tag);
                    }
                    // Removing the object parameters keeps the curves in the part without their
                    // link to the projection feature.
                    ufs.Modl.DeleteObjectParms(tags.ToArray());
                    tags.Clear();
                }
                catch (System.Exception ex) {
                    NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                }
            }
            /// <summary>
            /// Builds and commits a Project Curve feature. facesOfFeatures must hold at least one
            /// face, because its first element seeds the section.
            /// </summary>
            NXOpen.NXObject FlattenLines(Face[] facesOfFeatures) {
                Part workPart = NXOpen.Session.GetSession().Parts.Work;
                NXOpen.Point3d originPoint = workPart.WCS.CoordinateSystem.Origin;
                NXOpen.Matrix3x3 matrix = workPart.WCS.CoordinateSystem.Orientation.Element;
                NXOpen.Features.Feature nullNXOpen_Features_Feature = null;
                NXOpen.Features.ProjectCurveBuilder projectCurvePlane = workPart.Features.CreateProjectCurveBuilder(nullNXOpen_Features_Feature);
                Vector3d zAxis = new Vector3d(matrix.Zx, matrix.Zy, matrix.Zz);
                // Plane through the WCS origin with the WCS Z axis as normal, so the curves land
                // in the WCS XY plane.
                NXOpen.Plane plane = workPart.Planes.CreatePlane(originPoint, zAxis, NXOpen.SmartObject.UpdateOption.WithinModeling);
                projectCurvePlane.CurveFitData.Tolerance = 0.001;
                projectCurvePlane.CurveFitData.AngleTolerance = 0.05;
                // Projects along the vector set below, which is the WCS Z direction.
                projectCurvePlane.ProjectionDirectionMethod = NXOpen.Features.ProjectCurveBuilder.DirectionType.AlongVector;
                projectCurvePlane.AngleToProjectionVector.RightHandSide = "0";
                plane.SetMethod(NXOpen.PlaneTypes.MethodType.FixedZ);
                NXObject[] nXObjects = new NXObject[0];
                plane.SetGeometry(nXObjects);
                plane.Origin = originPoint;
                plane.Matrix = matrix;
                plane.SetAlternate(NXOpen.PlaneTypes.AlternateType.One);
                plane.Evaluate();
                plane.SetMethod(NXOpen.PlaneTypes.MethodType.FixedZ);
                NXOpen.Vector3d nullVector3d = new NXOpen.Vector3d(matrix.Zx, matrix.Zy, matrix.Zz);
                NXOpen.Direction direction = workPart.Directions.CreateDirection(originPoint, nullVector3d, NXOpen.SmartObject.UpdateOption.WithinModeling);
                projectCurvePlane.ProjectionVector = direction;
                projectCurvePlane.SectionToProject.DistanceTolerance = 0.001;
                projectCurvePlane.SectionToProject.ChainingTolerance = 0.00095;
                projectCurvePlane.SectionToProject.AngleTolerance = 0.05;
                projectCurvePlane.PlaneToProjectTo = plane;
                projectCurvePlane.SectionToProject.SetAllowedEntityTypes(NXOpen.Section.AllowTypes.WiresAndCurves);
                // The edge-boundary rule collects the boundary edges of the given faces as the
                // curves to project.
                NXOpen.EdgeBoundaryRule edgeBoundaryRule = workPart.ScRuleFactory.CreateRuleEdgeBoundary(facesOfFeatures);
                projectCurvePlane.SectionToProject.AllowSelfIntersection(true);
                NXOpen.SelectionIntentRule[] rules = new NXOpen.SelectionIntentRule[1];
                rules[0] = edgeBoundaryRule;
                NXOpen.NXObject nullNXOpen_NXObject = null;
                projectCurvePlane.SectionToProject.AddToSection(rules, facesOfFeatures[0], nullNXOpen_NXObject, nullNXOpen_NXObject, originPoint, NXOpen.Section.Mode.Create, false);
                NXOpen.NXObject feature = projectCurvePlane.Commit();
                // Builder cleanup happens after commit; the committed feature is still returned to
                // the caller.
                projectCurvePlane.SectionToProject.CleanMappingData();
                projectCurvePlane.Destroy();
                return feature;
            }
        }
    }
}
