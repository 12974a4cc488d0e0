// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Xform : SmartObject
    {
        public Point3d Origin { get; set; }

        public Matrix3x3 Orientation { get; set; } = new Matrix3x3 { Xx = 1, Yy = 1, Zz = 1 };
    }
}
