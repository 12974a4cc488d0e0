// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class CoordinateSystem : SmartObject
    {
        public Point3d Origin { get; set; }

        public NXMatrix Orientation { get; set; } = new NXMatrix();
    }
}
