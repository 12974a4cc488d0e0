// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class CartesianCoordinateSystem
    {
        /// <summary>Sets the X and Y axes (unit vectors); Z completes the right-handed set.</summary>
        public void SetDirections(Vector3d xDirection, Vector3d yDirection)
        {
            double xl = System.Math.Sqrt(xDirection.X * xDirection.X + xDirection.Y * xDirection.Y + xDirection.Z * xDirection.Z);
            double yl = System.Math.Sqrt(yDirection.X * yDirection.X + yDirection.Y * yDirection.Y + yDirection.Z * yDirection.Z);
            if (xl == 0 || yl == 0) return;
            double xx = xDirection.X / xl, xy = xDirection.Y / xl, xz = xDirection.Z / xl;
            double yx = yDirection.X / yl, yy = yDirection.Y / yl, yz = yDirection.Z / yl;
            Orientation.Element = new Matrix3x3 { Xx = xx, Xy = xy, Xz = xz, Yx = yx, Yy = yy, Yz = yz, Zx = xy * yz - xz * yy, Zy = xz * yx - xx * yz, Zz = xx * yy - xy * yx };
        }
    }
}
