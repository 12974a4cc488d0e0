using System.Drawing;
using NXOpen;

namespace ValvaNia.Utils
{
    /// <summary>
    /// Plain drafting curves on the work part's current sheet (coordinates are sheet coordinates).
    /// </summary>
    public static class DwgUtils
    {
        /// <summary>
        /// A line from start to end (x, y, z).
        /// </summary>
        public static Line DrawLine(double[] start, double[] end)
        {
            Part workPart = Session.GetSession().Parts.Work;
            return workPart.Curves.CreateLine(new Point3d(start[0], start[1], start[2]), new Point3d(end[0], end[1], end[2]));
        }

        /// <summary>
        /// The four sides of a rectangle.
        /// </summary>
        public static Line[] DrawRectangle(RectangleF rect)
        {
            double x0 = rect.Left, y0 = rect.Top, x1 = rect.Right, y1 = rect.Bottom;
            return new[]
            {
                DrawLine(new[] { x0, y0, 0 }, new[] { x1, y0, 0 }),
                DrawLine(new[] { x1, y0, 0 }, new[] { x1, y1, 0 }),
                DrawLine(new[] { x1, y1, 0 }, new[] { x0, y1, 0 }),
                DrawLine(new[] { x0, y1, 0 }, new[] { x0, y0, 0 })
            };
        }
    }
}
