/*
 * Copies the X, Y and Z coordinates of a Point3d into three settable double properties for
 * display.
 */
using NXOpen;

namespace ValvaNia.CAM
{
    public class TreePointDisplay
    {
        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }

        public TreePointDisplay(Point3d point)
        {
            x = point.X;
            y = point.Y;
            z = point.Z;
        }
    }
}
