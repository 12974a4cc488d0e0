/*
 * Draws a closed rectangle outline with one or two corners cut off as separate line curves in the
 * current NX work part. Draw first turns PointPosition and the alignment into the rectangle's
 * lower-left corner, stored in OffsetPoint. It then picks a vertex list for ChamferDirection,
 * joins the vertices in order and closes the loop from the last vertex back to the first.
 * OffsetPoint is state shared between these steps, so CalcOffsetPoint must run before the vertex
 * list is built, and Draw keeps that order. Every outline lies in the Z = 0 plane, whatever Z
 * PointPosition carries.
 */
using System.Collections.Generic;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Utils;
using NXOpen;
using SizeF = System.Drawing.SizeF;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// The properties stay settable after construction and are only read when Draw runs, so the
    /// values set last before Draw decide the shape.
    /// </summary>
    public class DrawingRectangleChamfer
    {
        /// <summary>
        /// Selects the vertex list: the four single corners and the six two-corner combinations
        /// built with | each have a case; any other value yields no points, and Draw then draws
        /// nothing.
        /// </summary>
        public ChamferDirectionType ChamferDirection { get; set; }

        /// <summary>
        /// Width runs along X and height along Y; the two-argument constructor keeps this 4 by 4
        /// default.
        /// </summary>
        public SizeF RectangeSize { get; set; } = new SizeF(4.0f, 4.0f);
        /// <summary>
        /// Distance cut back from the corner along both edges that meet there, so the cut has equal
        /// legs; on the default 4 by 4 rectangle a chamfered corner loses 1.3 from each edge.
        /// </summary>
        public double ChamferLength { get; set; } = 1.3;
        /// <summary>
        /// Anchor point that AlignmentPositionNx ties to one edge, corner or centre of the
        /// rectangle; only its X and Y are used.
        /// </summary>
        public Point3d PointPosition { get; set; }
        /// <summary>
        /// With MidCenter the rectangle is centred on PointPosition.
        /// </summary>
        public AlignmentPositionNX AlignmentPositionNx { get; set; } = AlignmentPositionNX.MidCenter;

        /// <summary>
        /// Lower-left corner of the rectangle, written by CalcOffsetPoint and read by
        /// CalcChamferDirectionPoints; if the alignment matches no case it keeps its previous
        /// value, which starts as the origin.
        /// </summary>
        private Point3d OffsetPoint;


        /// <summary>
        /// Sets every shape value except the alignment, which stays MidCenter unless changed
        /// afterwards.
        /// </summary>
        public DrawingRectangleChamfer(SizeF rectangeSize, double chamferLength,ChamferDirectionType chamferDirection, Point3d pointPosition)
        {
            RectangeSize = rectangeSize;
            ChamferLength = chamferLength;
            ChamferDirection = chamferDirection;
            PointPosition = pointPosition;
        }
        /// <summary>
        /// Keeps the default 4 by 4 size and 1.3 chamfer; the coordinate table uses this form for
        /// its direction symbols.
        /// </summary>
        public DrawingRectangleChamfer( ChamferDirectionType chamferDirection, Point3d pointPosition)
        {
            ChamferDirection = chamferDirection;
            PointPosition = pointPosition;
        }

        /// <summary>
        /// Draws one line per pair of neighbouring vertices plus a closing line, so n vertices give
        /// n lines. Example: default size and chamfer, MidCenter at (10, 10), LeftTop: OffsetPoint
        /// is (8, 8), the vertices are (8, 8), (12, 8), (12, 12), (9.3, 12), (8, 10.7), and the
        /// fifth line runs from (8, 10.7) back to (8, 8).
        /// </summary>
        public void Draw()
        {
            CalcOffsetPoint();
            List<Point3d> showPoints = CalcChamferDirectionPoints();

            // An unmatched direction gives an empty list, and nothing is drawn.
            if (showPoints == null || showPoints.Count == 0)
                return;

            int index = 0;
            int lastIndex = showPoints.Count - 1;
            // A matched direction always yields five or six points, so the loop runs at least once
            // and index + 1 never passes lastIndex.
            do
            {
                CreateLine(showPoints[index], showPoints[index + 1]);

                index++;
            } while (index < lastIndex);
            // Closes the outline; without it the side between the last and the first vertex would
            // be missing.
            CreateLine(showPoints[0], showPoints[lastIndex]);
        }

        /// <summary>
        /// Finds the lower-left corner by subtracting all, half or none of the width and height,
        /// depending on which edge or centre the anchor names. Y grows upward, so the Top
        /// alignments subtract the full height.
        /// </summary>
        private void CalcOffsetPoint()
        {
            Point3d pointPosition = PointPosition;
            SizeF size = RectangeSize;
            // Example with a 4 by 4 size and the anchor at (10, 10): BottomRight gives (6, 10) and
            // TopCenter gives (8, 6).
            switch (AlignmentPositionNx)
            {
                case AlignmentPositionNX.BottomLeft:
                    OffsetPoint = new Point3d(pointPosition.X, pointPosition.Y, 0.0);
                    break;
                case AlignmentPositionNX.BottomCenter:
                    OffsetPoint = new Point3d(pointPosition.X - size.Width / 2.0, pointPosition.Y,
                        0.0);
                    break;
                case AlignmentPositionNX.BottomRight:
                    OffsetPoint = new Point3d(pointPosition.X - size.Width, pointPosition.Y, 0.0);
                    break;
                case AlignmentPositionNX.MidLeft:
                    OffsetPoint = new Point3d(pointPosition.X, pointPosition.Y - size.Height / 2.0, 0.0);
                    break;
                case AlignmentPositionNX.MidCenter:
                    OffsetPoint = new Point3d(pointPosition.X - size.Width / 2.0, pointPosition.Y - size.Height / 2.0,
                        0.0);
                    break;
                case AlignmentPositionNX.MidRight:
                    OffsetPoint = new Point3d(pointPosition.X - size.Width, pointPosition.Y - size.Height / 2.0, 0.0);
                    break;
                case AlignmentPositionNX.TopLeft:
                    OffsetPoint = new Point3d(pointPosition.X, pointPosition.Y - size.Height, 0.0);
                    break;
                case AlignmentPositionNX.TopCenter:
                    OffsetPoint = new Point3d(pointPosition.X - size.Width / 2.0, pointPosition.Y - size.Height, 0.0);
                    break;
                case AlignmentPositionNX.TopRight:
                    OffsetPoint = new Point3d(pointPosition.X - size.Width, pointPosition.Y - size.Height, 0.0);
                    break;
                // An unknown alignment leaves OffsetPoint unchanged.
                default:
                    break;
            }
        }


        /// <summary>
        /// Lists the corners counter-clockwise, starting on the bottom edge. Each chamfered corner
        /// is replaced by two points set ChamferLength back from it along its two edges, which is
        /// why one-chamfer shapes have five points and two-chamfer shapes have six.
        /// </summary>
        private List<Point3d> CalcChamferDirectionPoints()
        {
            SizeF size = RectangeSize;
            List<Point3d> showPoints = new List<Point3d>();
            switch (ChamferDirection)
            {
                // Top-left cut: the top edge stops at X + ChamferLength and the left edge stops at
                // Height - ChamferLength.
                case ChamferDirectionType.LeftTop:
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y, 0));

                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y, 0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height, 0));
                    showPoints.Add(new Point3d(OffsetPoint.X + ChamferLength, OffsetPoint.Y + size.Height, 0));
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height - ChamferLength, 0));

                    break;
                case ChamferDirectionType.RightTop:
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y, 0.0));

                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height - ChamferLength, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width - ChamferLength, OffsetPoint.Y + size.Height, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height, 0.0));

                    break;
                case ChamferDirectionType.LeftBottom:
                    // The list starts just after the bottom-left cut, so the closing line drawn by
                    // Draw is the chamfer itself.
                    showPoints.Add(new Point3d(OffsetPoint.X + ChamferLength, OffsetPoint.Y, 0.0));

                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + ChamferLength, 0.0));

                    break;
                case ChamferDirectionType.RightBottom:
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y, 0.0));

                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width - ChamferLength, OffsetPoint.Y, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + ChamferLength, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height, 0.0));

                    break;
                // Two-corner cases match only the value made by OR-ing exactly these two corners;
                // this case cuts the opposite corners bottom-right and top-left.
                case ChamferDirectionType.RightBottom | ChamferDirectionType.LeftTop:
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width - ChamferLength, OffsetPoint.Y, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + ChamferLength, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + ChamferLength, OffsetPoint.Y + size.Height, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height - ChamferLength, 0.0));

                    break;
                // Both left corners cut: the last two points, (X, Y + H - c) and (X, Y + c), bound
                // the shortened left edge.
                case ChamferDirectionType.LeftTop | ChamferDirectionType.LeftBottom:
                    showPoints.Add(new Point3d(OffsetPoint.X + ChamferLength, OffsetPoint.Y, 0.0));

                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + ChamferLength, OffsetPoint.Y + size.Height, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height - ChamferLength, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + ChamferLength, 0.0));

                    break;
                case ChamferDirectionType.RightBottom | ChamferDirectionType.RightTop:
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y, 0.0));

                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width - ChamferLength, OffsetPoint.Y, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + ChamferLength, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height - ChamferLength, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width - ChamferLength, OffsetPoint.Y + size.Height, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height, 0.0));

                    break;
                case ChamferDirectionType.RightTop | ChamferDirectionType.LeftTop:
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y, 0.0));

                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height - ChamferLength, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width - ChamferLength, OffsetPoint.Y + size.Height, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + ChamferLength, OffsetPoint.Y + size.Height, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height - ChamferLength, 0.0));

                    break;
                // Both bottom corners are cut, so the bottom edge is shortened at both ends.
                case ChamferDirectionType.LeftBottom | ChamferDirectionType.RightBottom:
                    showPoints.Add(new Point3d(OffsetPoint.X + ChamferLength, OffsetPoint.Y, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width - ChamferLength, OffsetPoint.Y, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + ChamferLength, 0.0));

                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + ChamferLength, 0.0));

                    break;
                // Opposite corners bottom-left and top-right; as in the LeftBottom case, the
                // closing line forms the bottom-left chamfer.
                case ChamferDirectionType.LeftBottom | ChamferDirectionType.RightTop:
                    showPoints.Add(new Point3d(OffsetPoint.X + ChamferLength, OffsetPoint.Y, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width, OffsetPoint.Y + size.Height - ChamferLength, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X + size.Width - ChamferLength, OffsetPoint.Y + size.Height, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + size.Height, 0.0));
                    showPoints.Add(new Point3d(OffsetPoint.X, OffsetPoint.Y + ChamferLength, 0.0));

                    break;

                // Any value not listed above returns the empty list.
                default:
                    break;
            }

            return showPoints;
        }

        /// <summary>
        /// Adds the line to whichever part is the work part at call time and redisplays it so it
        /// shows at once; unlike the table's grid lines, it keeps the default line width.
        /// </summary>
        private void CreateLine(Point3d StartPoint, Point3d EndPoint)
        {
            Part workPart = NXOpen.Session.GetSession().Parts.Work;

            Line line = workPart.Curves.CreateLine(StartPoint, EndPoint);

            line.RedisplayObject();
        }
    }
}
