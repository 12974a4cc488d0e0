/*
 * Draws, in the NX work part, the outline of a small rectangle with one or two corners cut off,
 * used as a chamfer-direction symbol inside coordinate table cells. Draw first turns the anchor
 * point and alignment into the rectangle's lower-left corner, stored in DrawPointPosition. It then
 * builds the outline vertices for the chosen corner combination and joins consecutive vertices
 * with straight lines, closing the loop back to the first vertex. Size, chamfer, direction,
 * alignment and anchor can be changed through the properties between calls, and each Draw
 * recomputes the corner from the current values.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Blocks;
using NXOpen.Drawings;
using NXOpen.Features;
using NXOpen.Tooling;
using NXOpen.Utilities;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// 绘制矩形倒角方向(用于坐标表格）
    /// </summary>
    public class DrawingRectangleChamfer
    {
        /// <summary>
        /// 矩形的宽高
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SizeF rectangeSize;

        /// <summary>
        /// 倒角长度
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double chamferLength;

        /// <summary>
        /// 倒角方向枚举
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ChamferDirectionType chamferDirection;

        /// <summary>
        /// (5，5)指定该图形的相对位置的位置点
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AlignmentPositionNX alignmentPositionNx;

        /// <summary>
        /// (5，5)指定该图形的相对位置的位置点
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Point3d pointPosition;

        /// <summary>
        /// 绘图点坐标
        /// </summary>
        private Point3d DrawPointPosition;

        /// <summary>
        /// Plain accessors over the backing fields; Draw reads all of them afresh on each call, so
        /// a change made here takes effect on the next Draw.
        /// </summary>
        public SizeF RectangeSize { get => rectangeSize; set => rectangeSize = value; }
        public double ChamferLength { get => chamferLength; set => chamferLength = value; }
        public ChamferDirectionType ChamferDirection { get => chamferDirection; set => chamferDirection = value; }
        public AlignmentPositionNX AlignmentPositionNx { get => alignmentPositionNx; set => alignmentPositionNx = value; }
        public Point3d PointPosition { get => pointPosition; set => pointPosition = value; }

        /// <summary>
        /// 绘制的矩形倒角
        /// </summary>
        /// <param name="rectangeSize">矩形大下</param>
        /// <param name="chamferLength">倒角长度，要小于等于矩形的宽高，否则无法体现</param>
        /// <param name="chamferDirection">倒角方向</param>
        /// <param name="pointPosition">指定该图形的相对位置的位置点</param>
        public DrawingRectangleChamfer(SizeF rectangeSize, double chamferLength, ChamferDirectionType chamferDirection, Point3d pointPosition)
        {
            // Both constructors anchor the shape by its centre, so PointPosition is the middle of
            // the rectangle unless AlignmentPositionNx is changed afterwards.
            AlignmentPositionNx = AlignmentPositionNX.MIDDLE_CENTER;
            RectangeSize = rectangeSize;
            ChamferLength = chamferLength;
            ChamferDirection = chamferDirection;
            PointPosition = pointPosition;
        }

        /// <summary>
        /// 绘制的矩形倒角
        /// </summary>
        /// <param name="chamferDirection">倒角方向</param>
        /// <param name="pointPosition"></param>
        public DrawingRectangleChamfer(ChamferDirectionType chamferDirection, Point3d pointPosition)
        {
            // The defaults give a 4 by 4 square with 1.3 cuts; centred at (10, 20), its lower-left
            // corner becomes (8, 18).
            RectangeSize = new SizeF(4f, 4f);
            ChamferLength = 1.3;
            AlignmentPositionNx = AlignmentPositionNX.MIDDLE_CENTER;
            ChamferDirection = chamferDirection;
            PointPosition = pointPosition;
        }

        public void Draw()
        {
            // Must run before GetRectanglePoints, which builds every vertex from the
            // DrawPointPosition computed here.
            GetDrawPointPosition();
            List<Point3d> point3ds = GetRectanglePoints();

            // A ChamferDirection value that matches no case in GetRectanglePoints, such as 0 or a
            // three-corner mask, yields an empty list, so nothing is drawn.
            if (point3ds == null || point3ds.Count == 0)
                return;

            // Joins vertex i to vertex i+1 for each consecutive pair; a five-vertex outline gives
            // four segments here plus the closing one below.
            int first = 0;
            int last = point3ds.Count - 1;
            do
            {
                DrawGridLine(point3ds[first], point3ds[first + 1]);
                first++;
            } while (first < last);
            // Closing segment from the last vertex back to the first; without it the outline would
            // stay open at the start vertex.
            DrawGridLine(point3ds[0], point3ds[last]);
        }

        /// <summary>
        /// Converts the anchor into the rectangle's lower-left corner by subtracting none, half or
        /// all of the width and height, depending on which side of the shape the anchor sits on.
        /// TOP values subtract the full height, so Y grows upward. Each case sets Z to 0, and an
        /// alignment with no case leaves DrawPointPosition at its previous value.
        /// </summary>
        private void GetDrawPointPosition()
        {
            Point3d point3D = PointPosition;
            SizeF imageSize = RectangeSize;
            switch (AlignmentPositionNx)
            {
                case AlignmentPositionNX.TOP_LEFT:
                    this.DrawPointPosition = new Point3d(point3D.X, point3D.Y - imageSize.Height, 0);
                    break;
                case AlignmentPositionNX.TOP_CENTER:
                    this.DrawPointPosition = new Point3d(point3D.X - imageSize.Width / 2, point3D.Y - imageSize.Height, 0);
                    break;
                case AlignmentPositionNX.TOP_RIGHR:
                    this.DrawPointPosition = new Point3d(point3D.X - imageSize.Width, point3D.Y - imageSize.Height, 0);
                    break;
                case AlignmentPositionNX.MIDDLE_LEFT:
                    this.DrawPointPosition = new Point3d(point3D.X, point3D.Y - imageSize.Height / 2, 0);
                    break;
                case AlignmentPositionNX.MIDDLE_CENTER:
                    this.DrawPointPosition = new Point3d(point3D.X - imageSize.Width / 2, point3D.Y - imageSize.Height / 2, 0);
                    break;
                case AlignmentPositionNX.MIDDLE_RIGHT:
                    this.DrawPointPosition = new Point3d(point3D.X - imageSize.Width, point3D.Y - imageSize.Height / 2, 0);
                    break;
                case AlignmentPositionNX.BOTTOM_LEFT:
                    this.DrawPointPosition = new Point3d(point3D.X, point3D.Y, 0);
                    break;
                case AlignmentPositionNX.BOTTOM_CENTER:
                    this.DrawPointPosition = new Point3d(point3D.X - imageSize.Width / 2, point3D.Y, 0);
                    break;
                case AlignmentPositionNX.BOTTOM_RIGHT:
                    this.DrawPointPosition = new Point3d(point3D.X - imageSize.Width, point3D.Y, 0);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 获取矩形点坐标
        /// </summary>
        /// <returns></returns>
        private List<Point3d> GetRectanglePoints()
        {
            // Width and height are floats while ChamferLength and the coordinates are doubles, so
            // every vertex below is computed in double.
            SizeF rectangeSize = this.RectangeSize;

            List<Point3d> pts = new List<Point3d>();
            // ChamferDirection is read as a bit mask of corners: 1 is top-left, 2 top-right, 4
            // bottom-left and 8 bottom-right, where top means Y plus height. The combined cases 3,
            // 5, 6, 9, 10 and 12 cut two corners. Vertices run counter-clockwise, and each cut
            // corner is replaced by two points ChamferLength along its adjacent edges, so
            // single-corner cases give five points and two-corner cases give six.
            switch ((int)ChamferDirection)
            {

                // Example with the default 4 by 4 square, a 1.3 cut and corner (8, 18): (8,18),
                // (12,18), (12,22), (9.3,22), (8,20.7), so the cut runs from (9.3,22) down to
                // (8,20.7).
                case 1:
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y + rectangeSize.Height, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + ChamferLength, DrawPointPosition.Y + rectangeSize.Height, 0));
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y + rectangeSize.Height - ChamferLength, 0));
                    break;
                case 2:
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y + rectangeSize.Height - ChamferLength, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width - ChamferLength, DrawPointPosition.Y + rectangeSize.Height, 0));
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y + rectangeSize.Height, 0));
                    break;
                case 4:
                    pts.Add(new Point3d(DrawPointPosition.X + ChamferLength, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y + rectangeSize.Height, 0));
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y + rectangeSize.Height, 0));
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y + ChamferLength, 0));
                    break;
                case 8:
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width - ChamferLength, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y + ChamferLength, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y + rectangeSize.Height, 0));
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y + rectangeSize.Height, 0));
                    break;
                // Both cuts lie on the bottom edge here, at X+c and X+W−c. They stay in order only
                // while ChamferLength is no more than half the width, which holds for the 4-wide
                // default (1.3 ≤ 2); the same limit applies along the shared edge in cases 3, 5
                // and 10.
                case 12:
                    pts.Add(new Point3d(DrawPointPosition.X + ChamferLength, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width - ChamferLength, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y + ChamferLength, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y + rectangeSize.Height, 0));
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y + rectangeSize.Height, 0));
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y + ChamferLength, 0));
                    break;
                // Cuts both left-hand corners, so the left edge runs from Y+H−c down to Y+c.
                case 5:
                    pts.Add(new Point3d(DrawPointPosition.X + ChamferLength, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y + rectangeSize.Height, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + ChamferLength, DrawPointPosition.Y + rectangeSize.Height, 0));
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y + rectangeSize.Height - ChamferLength, 0));
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y + ChamferLength, 0));
                    break;
                // Cuts both top corners, leaving the top edge between X+W−c and X+c.
                case 3:
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y + rectangeSize.Height - ChamferLength, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width - ChamferLength, DrawPointPosition.Y + rectangeSize.Height, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + ChamferLength, DrawPointPosition.Y + rectangeSize.Height, 0));
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y + rectangeSize.Height - ChamferLength, 0));
                    break;
                // Cuts the diagonal pair of bottom-right and top-left corners.
                case 9:
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width - ChamferLength, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y + ChamferLength, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y + rectangeSize.Height, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + ChamferLength, DrawPointPosition.Y + rectangeSize.Height, 0));
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y + rectangeSize.Height - ChamferLength, 0));
                    break;
                // Cuts both right-hand corners, so the right edge runs from Y+c up to Y+H−c.
                case 10:
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width - ChamferLength, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y + ChamferLength, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y + rectangeSize.Height - ChamferLength, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width - ChamferLength, DrawPointPosition.Y + rectangeSize.Height, 0));
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y + rectangeSize.Height, 0));
                    break;
                // Cuts the other diagonal pair, top-right and bottom-left.
                case 6:
                    pts.Add(new Point3d(DrawPointPosition.X + ChamferLength, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width, DrawPointPosition.Y + rectangeSize.Height - ChamferLength, 0));
                    pts.Add(new Point3d(DrawPointPosition.X + rectangeSize.Width - ChamferLength, DrawPointPosition.Y + rectangeSize.Height, 0));
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y + rectangeSize.Height, 0));
                    pts.Add(new Point3d(DrawPointPosition.X, DrawPointPosition.Y + ChamferLength, 0));
                    break;
            }

            return pts;
        }

        /// <summary>
        /// 绘制直线
        /// </summary>
        private void DrawGridLine(Point3d st, Point3d et)
        {
            // Each segment becomes a new line curve in the session's current work part, and
            // RedisplayObject refreshes its display after creation.
            Part wp = Session.GetSession().Parts.Work;
            Line autoLine = wp.Curves.CreateLine(st, et);

            autoLine.RedisplayObject();
        }
    }
}
