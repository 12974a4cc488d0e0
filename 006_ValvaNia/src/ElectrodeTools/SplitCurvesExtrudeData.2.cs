/*
 * Turns two picked points into blanked line curves that serve as cutting tools for a body split:
 * either one line through both points, or four lines forming a rectangle in the WCS. Callers fill
 * Point1, Point2, Bodys and PreviewTypeEnum, call Drawing, then read Lines. Drawing first maps the
 * points into WCS coordinates, which the rectangle corners are built from. Drawing replaces any
 * earlier Lines, while a failed mapping leaves Lines as it was.
 */
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Features;
using NXOpen.GeometricUtilities;
using NXOpen.UF;
using System;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeTools
{
    public class SplitCurvesExtrudeData
    {
        private UFSession ufSession;

        /// <summary>
        /// Picked point in absolute coordinates, three values.
        /// </summary>
        public double[] Point1 { get; set; }

        public double[] Point2 { get; set; }

        /// <summary>
        /// Tags of the bodies to be split; this class only stores them for the caller.
        /// </summary>
        public Tag[] Bodys { get; set; }

        /// <summary>
        /// Lines created by Drawing in creation order; Split seeds its section with the first one.
        /// </summary>
        public List<Line> Lines { get; set; }

        public SelectPointTools.PreviewType PreviewTypeEnum { get; set; }

        /// <summary>
        /// All arrays are allocated here, so CalcWcsPoint can write into WcsPoint1 and WcsPoint2 in
        /// place.
        /// </summary>
        public SplitCurvesExtrudeData()
        {
            Point1 = new double[3];
            Point2 = new double[3];
            WcsPoint1 = new double[3];
            WcsPoint2 = new double[3];
            Lines = new List<Line>();
            ufSession = UFSession.GetUFSession();
        }

        public void Drawing()
        {
            if (!CalcWcsPoint())
            {
                return;
            }

            Lines.Clear();
            Part work = Session.GetSession().Parts.Work;
            // Rectangle corners mix the X of one point with the Y of the other in WCS, and each
            // end is mapped back to absolute before its line is made. Example: WCS points (0,0,0)
            // and (10,5,0) give lines (0,0)-(0,5), (0,0)-(10,0), (10,0)-(10,5) and (0,5)-(10,5).
            if (PreviewTypeEnum == SelectPointTools.PreviewType.Rectangle)
            {
                double[] wcsStart = new double[3]
                {
                    WcsPoint1[0],
                    WcsPoint1[1],
                    WcsPoint1[2]
                };
                double[] wcsEnd = new double[3]
                {
                    WcsPoint1[0],
                    WcsPoint2[1],
                    WcsPoint2[2]
                };
                double[] array3 = new double[3];
                double[] array4 = new double[3];
                // Maps from work coordinates (3) to absolute (1); array3 and array4 are reused for
                // every edge.
                ufSession.Csys.MapPoint(3, wcsStart, 1, array3);
                ufSession.Csys.MapPoint(3, wcsEnd, 1, array4);
                Point3d startPoint = new Point3d(array3[0], array3[1], array3[2]);
                Point3d endPoint = new Point3d(array4[0], array4[1], array4[2]);
                Line item = work.Curves.CreateLine(startPoint, endPoint);
                Lines.Add(item);
                wcsStart = new double[3]
                {
                    WcsPoint1[0],
                    WcsPoint1[1],
                    WcsPoint1[2]
                };
                wcsEnd = new double[3]
                {
                    WcsPoint2[0],
                    WcsPoint1[1],
                    WcsPoint1[2]
                };
                ufSession.Csys.MapPoint(3, wcsStart, 1, array3);
                ufSession.Csys.MapPoint(3, wcsEnd, 1, array4);
                startPoint = new Point3d(array3[0], array3[1], array3[2]);
                endPoint = new Point3d(array4[0], array4[1], array4[2]);
                item = work.Curves.CreateLine(startPoint, endPoint);
                Lines.Add(item);
                wcsStart = new double[3]
                {
                    WcsPoint2[0],
                    WcsPoint1[1],
                    WcsPoint2[2]
                };
                wcsEnd = new double[3]
                {
                    WcsPoint2[0],
                    WcsPoint2[1],
                    WcsPoint2[2]
                };
                ufSession.Csys.MapPoint(3, wcsStart, 1, array3);
                ufSession.Csys.MapPoint(3, wcsEnd, 1, array4);
                startPoint = new Point3d(array3[0], array3[1], array3[2]);
                endPoint = new Point3d(array4[0], array4[1], array4[2]);
                item = work.Curves.CreateLine(startPoint, endPoint);
                Lines.Add(item);
                wcsStart = new double[3]
                {
                    WcsPoint1[0],
                    WcsPoint2[1],
                    WcsPoint2[2]
                };
                wcsEnd = new double[3]
                {
                    WcsPoint2[0],
                    WcsPoint2[1],
                    WcsPoint2[2]
                };
                ufSession.Csys.MapPoint(3, wcsStart, 1, array3);
                ufSession.Csys.MapPoint(3, wcsEnd, 1, array4);
                startPoint = new Point3d(array3[0], array3[1], array3[2]);
                endPoint = new Point3d(array4[0], array4[1], array4[2]);
                item = work.Curves.CreateLine(startPoint, endPoint);
                Lines.Add(item);
            }
            else
            {
                // Single line: built straight from the absolute points with no WCS mapping, then
                // lengthened by ExtendLine.
                Point3d startPoint = new Point3d(Point1[0], Point1[1], Point1[2]);
                Point3d endPoint = new Point3d(Point2[0], Point2[1], Point2[2]);
                Line line = work.Curves.CreateLine(startPoint, endPoint);
                ExtendLine(line);
                Lines.Add(line);
            }

            // Blanked to hide the helper lines; the caller still uses them for the split and
            // deletes them afterwards.
            foreach (Line line2 in Lines)
            {
                line2.Blank();
            }
        }

        /// <summary>
        /// Edits the existing line through an AssociativeLineBuilder and sets both limits by
        /// distance, the start at -1000 and the end at 1000, as expression strings.
        /// </summary>
        private void ExtendLine(Line newLine)
        {
            Part work = Session.GetSession().Parts.Work;
            AssociativeLineBuilder associativeLineBuilder = work.BaseFeatures.CreateAssociativeLineBuilder(newLine);
            associativeLineBuilder.Limits.EndLimit.LimitOption = CurveExtendData.LimitOptions.AtDistance;
            associativeLineBuilder.Limits.EndLimit.Distance.RightHandSide = "1000";
            associativeLineBuilder.Limits.StartLimit.LimitOption = CurveExtendData.LimitOptions.AtDistance;
            associativeLineBuilder.Limits.StartLimit.Distance.RightHandSide = "-1000";
            associativeLineBuilder.Commit();
            associativeLineBuilder.Destroy();
        }

        /// <summary>
        /// Point1 and Point2 in WCS coordinates, filled by CalcWcsPoint.
        /// </summary>
        private double[] WcsPoint1 { get; set; }

        private double[] WcsPoint2 { get; set; }

        /// <summary>
        /// Maps Point1 and Point2 from absolute (1) to work coordinates (3). On any exception it
        /// shows the error in an NX message box and returns false, so Drawing creates nothing.
        /// </summary>
        private bool CalcWcsPoint()
        {
            try
            {
                ufSession.Csys.MapPoint(1, Point1, 3, WcsPoint1);
                ufSession.Csys.MapPoint(1, Point2, 3, WcsPoint2);
            }
            catch (System.Exception ex)
            {
                global::NXOpen.UI.GetUI().NXMessageBox.Show("CalcWcsPoint", NXMessageBox.DialogType.Error, ex.ToString());
                return false;
            }

            return true;
        }
    }
}
