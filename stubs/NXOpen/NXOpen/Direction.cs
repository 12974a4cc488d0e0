// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Direction : SmartObject
    {
        public enum OnCurveOption { Tangent, Normal, Binormal, Unchanged, AtPointOnCurve }

        public Point3d Origin { get; set; }

        public Vector3d Vector { get; set; }
    }
}
