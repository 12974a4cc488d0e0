/*
 * Runs a flatten command: it checks that a work part exists and asks the user to select faces.
 * FlattenlinesHelper then projects the edge boundary of those faces, along the WCS Z direction,
 * onto a plane through the WCS origin with normal WCS Z. The projection is done by committing a
 * Project Curve feature. UF Modl.DeleteObjectParms is then called on the feature's output curves
 * to remove their parameters. Errors are shown in an NX error message box.
 */
using GalnoZo.utils;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.Utilities;
using MtNxEntity.Tools;
using NXOpen.Features;
using static ValvaNia.ElectrodeTools.FlattenLinesManage;

namespace ValvaNia.ElectrodeTools
{
    public class FlattenLinesManage
    {
        public static void FlattenCurveFace()
        {
            // With no work part open, the command returns without any message.
            bool onwork = PubTools.CheckWorkPrtExist();
            if (!onwork)
                return;
            try
            {

                Tag[] faces = SelectObjtctTools.SelectObjects(ToolsRes.Please_select_the_face, ToolsRes.Please_select_the_face, SelectObjtctTools.SelectTypeEnum.Face);
                // A null or empty result, for example a cancelled selection, ends the command.
                if (faces == null || faces.Length == 0)
                    return;

                FlattenlinesHelper flattenlinesHelper = new FlattenlinesHelper(faces);
                flattenlinesHelper.FlattenCurveFace();

            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message);
            }

        }

        public class FlattenlinesHelper
        {
            private readonly Tag[] faces;

            public FlattenlinesHelper(Tag[] faces)
            {
                this.faces = faces;
            }

            public void FlattenCurveFace()
            {
                if (faces == null || faces.Length == 0)
                    return;
                // `as Face` turns any tag that is not a face into a null entry in this list.
                List<Face> fs = new List<Face>();
                UFSession theUfSession = UFSession.GetUFSession();


                try
                {
                    foreach (Tag f in faces)
                    {
                        fs.Add(NXObjectManager.Get(f) as Face);
                    }
                    // The committed object is cast to ProjectCurve. Its entities are the projected
                    // curves, and their tags are collected for the parameter removal.
                    NXObject project = ProjectFaceAndPlane(fs.ToArray());
                    ProjectCurve projectCurve = project as ProjectCurve;
                    NXObject[] EntreArr = projectCurve.GetEntities();
                    List<Tag> tags = new List<Tag>();

                    foreach (NXObject n in EntreArr)
                    {
                        tags.Add(n.Tag);
                    }
                    theUfSession.Modl.DeleteObjectParms(tags.ToArray());
                    tags.Clear();
                }
                catch (Exception ex)
                {
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message);
                }


            }

            /// <summary>
            /// Builds, commits and destroys a Project Curve builder. Curve fit and section
            /// tolerances are set to 0.001 distance and 0.05 angle, with a chaining tolerance of
            /// 0.00095. The returned object is whatever Commit produced.
            /// </summary>
            private NXObject ProjectFaceAndPlane(Face[] face)
            {

                Part workPart = Session.GetSession().Parts.Work;

                Point3d originPoint = workPart.WCS.CoordinateSystem.Origin;
                NXOpen.Matrix3x3 m3 = workPart.WCS.CoordinateSystem.Orientation.Element;
                Feature nullFeature = null;
                ProjectCurveBuilder projectCurveBuilder1;
                projectCurveBuilder1 = workPart.Features.CreateProjectCurveBuilder(nullFeature);

                //curveFitData容差
                projectCurveBuilder1.CurveFitData.Tolerance = 0.001;
                projectCurveBuilder1.CurveFitData.AngleTolerance = 0.05;

                //投影方法
                projectCurveBuilder1.ProjectionDirectionMethod = ProjectCurveBuilder.DirectionType.AlongVector;

                projectCurveBuilder1.AngleToProjectionVector.RightHandSide = "0";

                //根据条件创建平面
                NXOpen.Vector3d vector3 = new NXOpen.Vector3d(m3.Zx, m3.Zy, m3.Zz);

                Plane plane5;
                // The plane is created from the WCS origin and Z, then fixed to that origin and
                // the full WCS matrix. It has no reference geometry, so its position is set only
                // by these values.
                plane5 = workPart.Planes.CreatePlane(originPoint, vector3, SmartObject.UpdateOption.WithinModeling);
                plane5.SetMethod(PlaneTypes.MethodType.FixedZ);

                NXOpen.NXObject[] geometry4 = new NXOpen.NXObject[0];

                plane5.SetGeometry(geometry4);

                plane5.Origin = originPoint;
                plane5.Matrix = m3;
                plane5.SetAlternate(PlaneTypes.AlternateType.One);
                plane5.Evaluate();

                plane5.SetMethod(PlaneTypes.MethodType.FixedZ);

                NXOpen.Vector3d vector4 = new NXOpen.Vector3d(m3.Zx, m3.Zy, m3.Zz);

                NXOpen.Direction direction2;
                // The projection direction is the same WCS Z vector as the plane normal, so the
                // projection runs straight onto the plane.
                direction2 = workPart.Directions.CreateDirection(originPoint, vector4, SmartObject.UpdateOption.WithinModeling);

                projectCurveBuilder1.ProjectionVector = direction2;

                // 选择项数据布局 (VPH).
                projectCurveBuilder1.SectionToProject.DistanceTolerance = .0010;
                projectCurveBuilder1.SectionToProject.ChainingTolerance = .00095;
                projectCurveBuilder1.SectionToProject.AngleTolerance = .05;
                projectCurveBuilder1.PlaneToProjectTo = plane5;
                projectCurveBuilder1.SectionToProject.SetAllowedEntityTypes(Section.AllowTypes.SheetBody);

                //面的边界的规则
                EdgeBoundaryRule rule2;
                // One edge-boundary rule covers all selected faces together. face[0] is then used
                // as the seed object, so the array must contain at least one face.
                rule2 = workPart.ScRuleFactory.CreateRuleEdgeBoundary(face);

                projectCurveBuilder1.SectionToProject.AllowSelfIntersection(true);
                // 将规则添加到选择项数据布局 (VPH).
                SelectionIntentRule[] rules2 = new SelectionIntentRule[1];
                rules2[0] = rule2;
                NXObject nullNXObject = null;
                projectCurveBuilder1.SectionToProject.AddToSection(rules2, face[0], nullNXObject, nullNXObject, originPoint, Section.Mode.Create, false);
                NXObject nXObject = projectCurveBuilder1.Commit();

                // Mapping data is cleared and the builder is destroyed only after Commit. The
                // returned feature object is still used by the caller afterwards.
                projectCurveBuilder1.SectionToProject.CleanMappingData();

                projectCurveBuilder1.Destroy();
                return nXObject;
            }

        }
    }
}
