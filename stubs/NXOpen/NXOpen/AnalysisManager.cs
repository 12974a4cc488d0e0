// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>Makes the part's analysis objects.</summary>
    public partial class AnalysisManager
    {
        private readonly BasePart owner;

        internal AnalysisManager(BasePart owner) { this.owner = owner; }

        public GeometricAnalysis.SimpleInterference CreateSimpleInterferenceObject() { return new GeometricAnalysis.SimpleInterference { OwningPart = owner }; }

        public GeometricAnalysis.SolidDensity CreateSolidDensityObject() { return new GeometricAnalysis.SolidDensity(); }
    }
}
