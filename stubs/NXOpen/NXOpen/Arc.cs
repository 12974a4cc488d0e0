// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>A circular arc curve.</summary>
    public partial class Arc : Curve
    {
        public Point3d CenterPoint { get; internal set; }
        public double Radius { get; internal set; }
        public double StartAngle { get; internal set; }
        public double EndAngle { get; internal set; }
    }
}
