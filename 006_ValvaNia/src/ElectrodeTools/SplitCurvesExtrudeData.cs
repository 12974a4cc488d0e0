/*
 * Holds the bodies and the two absolute points from a line or rectangle pick, and creates the
 * cutting lines that SplitBodyManage extrudes. The caller sets the properties, then calls Drawing,
 * and reads Lines afterwards. For a rectangle, Drawing maps both points into WCS coordinates,
 * builds four axis-aligned edges and maps them back to absolute. For a single line it extends the
 * picked segment. Every created line is blanked so it does not stay visible.
 */
using static ValvaNia.Utils.SelectPointTools;
using NXOpen;
using NXOpen.Features;
using NXOpen.UF;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeTools
{
    public class SplitCurvesExtrudeData
    {
        /// <summary>
        /// Tags of the bodies to be split; SplitBodyManage reads them back after Drawing.
        /// </summary>
        public Tag[] Bodys { get; set; }

        public PreviewType PreviewTypeEnum { get; set; }

        /// <summary>
        /// Absolute coordinates of the two picked points, each an array of three numbers.
        /// </summary>
        public double[] Point1 { get; set; } = new double[3];
        public double[] Point2 { get; set; } = new double[3];
        /// <summary>
        /// WCS-space copies of Point1 and Point2, filled by CalcWcsPoint before any rectangle
        /// corner is built.
        /// </summary>
        private double[] wcsP1 = new double[3];
        private double[] wcsP2 = new double[3];
        /// <summary>
        /// Replaced on each successful Drawing call, and left unchanged when point mapping fails.
        /// </summary>
        public List<Line> Lines { get; set; } = new List<Line>();

        UFSession ufs = UFSession.GetUFSession();
        public SplitCurvesExtrudeData() { }

        public void Drawing()
        {
            // If either point fails to map, Drawing returns after showing an error, and no lines
            // are created or cleared.
            if (!CalcWcsPoint()) return;
            Lines.Clear();
            Part workPart = Session.GetSession().Parts.Work;
            if (PreviewTypeEnum == PreviewType.Rectangle)//矩形
            {
                // Each edge is built in WCS coordinates and then mapped to absolute. With WCS
                // points (0,0,0) and (10,5,0) the four edges are (0,0)-(0,5), (0,0)-(10,0),
                // (10,0)-(10,5) and (0,5)-(10,5).
                var p3d1 = new double[] { wcsP1[0], wcsP1[1], wcsP1[2] };
                var p3d2 = new double[] { wcsP1[0], wcsP2[1], wcsP2[2] };
                double[] workPoint1 = new double[3];
                double[] workPoint2 = new double[3];
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, p3d1, UFConstants.UF_CSYS_ROOT_COORDS, workPoint1);
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, p3d2, UFConstants.UF_CSYS_ROOT_COORDS, workPoint2);
                var p3di1 = new Point3d(workPoint1[0], workPoint1[1], workPoint1[2]);
                var p3di2 = new Point3d(workPoint2[0], workPoint2[1], workPoint2[2]);
                var line1 = workPart.Curves.CreateLine(p3di1, p3di2);
                Lines.Add(line1);
                p3d1 = new double[] { wcsP1[0], wcsP1[1], wcsP1[2] };
                p3d2 = new double[] { wcsP2[0], wcsP1[1], wcsP1[2] };
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, p3d1, UFConstants.UF_CSYS_ROOT_COORDS, workPoint1);
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, p3d2, UFConstants.UF_CSYS_ROOT_COORDS, workPoint2);
                p3di1 = new Point3d(workPoint1[0], workPoint1[1], workPoint1[2]);
                p3di2 = new Point3d(workPoint2[0], workPoint2[1], workPoint2[2]);
                line1 = workPart.Curves.CreateLine(p3di1, p3di2);
                Lines.Add(line1);
                // Corners mix the Z of both points, so the edges close exactly only when the two
                // points share the same WCS Z.
                p3d1 = new double[] { wcsP2[0], wcsP1[1], wcsP2[2] };
                p3d2 = new double[] { wcsP2[0], wcsP2[1], wcsP2[2] };
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, p3d1, UFConstants.UF_CSYS_ROOT_COORDS, workPoint1);
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, p3d2, UFConstants.UF_CSYS_ROOT_COORDS, workPoint2);
                p3di1 = new Point3d(workPoint1[0], workPoint1[1], workPoint1[2]);
                p3di2 = new Point3d(workPoint2[0], workPoint2[1], workPoint2[2]);
                line1 = workPart.Curves.CreateLine(p3di1, p3di2);
                Lines.Add(line1);
                p3d1 = new double[] { wcsP1[0], wcsP2[1], wcsP2[2] };
                p3d2 = new double[] { wcsP2[0], wcsP2[1], wcsP2[2] };
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, p3d1, UFConstants.UF_CSYS_ROOT_COORDS, workPoint1);
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, p3d2, UFConstants.UF_CSYS_ROOT_COORDS, workPoint2);
                p3di1 = new Point3d(workPoint1[0], workPoint1[1], workPoint1[2]);
                p3di2 = new Point3d(workPoint2[0], workPoint2[1], workPoint2[2]);
                line1 = workPart.Curves.CreateLine(p3di1, p3di2);
                Lines.Add(line1);
            }
            else
            {
                // A line is drawn directly between the absolute points and then lengthened by
                // LineExtend.
                var p3di1 = new Point3d(Point1[0], Point1[1], Point1[2]);
                var p3di2 = new Point3d(Point2[0], Point2[1], Point2[2]);
                var line1 = workPart.Curves.CreateLine(p3di1, p3di2);
                LineExtend(line1);
                Lines.Add(line1);
            }

            // Blanking hides the lines while keeping them usable as section curves for the split.
            foreach (var item in Lines)
                item.Blank();
        }

        /// <summary>
        /// Turns the line into an associative line whose start and end limits are fixed values of
        /// -1000 and 1000, instead of the picked end points.
        /// </summary>
        private void LineExtend(Line line1)
        {
            Part workPart = Session.GetSession().Parts.Work;
            AssociativeLineBuilder associativeLineBuilder1 = workPart.BaseFeatures.CreateAssociativeLineBuilder(line1);

            associativeLineBuilder1.Limits.EndLimit.LimitOption = NXOpen.GeometricUtilities.CurveExtendData.LimitOptions.Value;
            // ----------------------------------------------
            //   Dialog Begin Line
            // ----------------------------------------------
            associativeLineBuilder1.Limits.EndLimit.Distance.RightHandSide = "1000";
            associativeLineBuilder1.Limits.StartLimit.LimitOption = NXOpen.GeometricUtilities.CurveExtendData.LimitOptions.Value;
            associativeLineBuilder1.Limits.StartLimit.Distance.RightHandSide = "-1000";
            // ----------------------------------------------
            //   Dialog Begin Line
            // ----------------------------------------------
            associativeLineBuilder1.Commit();

            associativeLineBuilder1.Destroy();

        }

        /// <summary>
        /// Maps Point1 and Point2 from absolute into current WCS coordinates. It reports failure
        /// with a message box and false, without throwing.
        /// </summary>
        private bool CalcWcsPoint()
        {
            try
            {
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, Point1, UFConstants.UF_CSYS_ROOT_WCS_COORDS, wcsP1);
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, Point2, UFConstants.UF_CSYS_ROOT_WCS_COORDS, wcsP2);
            }
            catch (System.Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("CalcWcsPoint", NXMessageBox.DialogType.Error, ex.ToString());
                return false;
            }
            return true;
        }
    }
}
