// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public static partial class PlaneTypes
    {
        public enum MethodType { Fixed, OnPlane_F, Distance, Angle, Coincident, Point, Frenet, Fixed_X, Fixed_Y, Fixed_Z, PointDir, FixedZ = Fixed_Z }
    }
}
