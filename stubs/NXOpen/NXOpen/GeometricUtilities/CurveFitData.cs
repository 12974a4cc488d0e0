// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricUtilities
{
    /// <summary>Tolerances of a curve fit (part units, degrees).</summary>
    public partial class CurveFitData : TaggedObject
    {
        public double Tolerance { get; set; }

        public double AngleTolerance { get; set; }
    }
}
