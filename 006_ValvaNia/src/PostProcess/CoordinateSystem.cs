using NXOpen;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// The machine coordinate system (MCS) of a program bill, copied from the group's orient
    /// geometry: its origin and its orientation matrix.
    /// </summary>
    public class CoordinateSystem
    {
        public CoordinateSystem(Point3d origin, Matrix3x3 orientation)
        {
            Origin = origin;
            Orientation = orientation;
        }

        public Point3d Origin { get; set; }

        public Matrix3x3 Orientation { get; set; }
    }
}
