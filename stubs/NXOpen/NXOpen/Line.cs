// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Line : Curve
    {
        public Point3d StartPoint { get; set; }

        public Point3d EndPoint { get; set; }
    }
}
