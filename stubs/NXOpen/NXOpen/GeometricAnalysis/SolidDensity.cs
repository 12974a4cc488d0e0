// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricAnalysis
{
    /// <summary>Sets the density of solid bodies (kept on the bodies).</summary>
    public partial class SolidDensity : Builder
    {
        public enum UnitsType { PoundsPerCubicInch, PoundsPerCubicFoot, GramsPerCubicCentimeter, KilogramPerMeterCubed }

        public UnitsType Units { get; set; }

        public double Density { get; set; }

        public SelectBodyList Solids { get; } = new SelectBodyList();

        public override NXObject Commit()
        {
            foreach (Body b in Solids.GetArray()) b.Density = Density;
            return null;
        }
    }
}
