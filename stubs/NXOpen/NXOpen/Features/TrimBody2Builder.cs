// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    public partial class TrimBody2Builder : FeatureBuilder
    {
        internal TrimBody2Builder(BasePart owner) : base(owner) { }

        public GeometricUtilities.BooleanToolBuilder BooleanTool { get; } = new GeometricUtilities.BooleanToolBuilder();

        public ScCollector TargetBodyCollector { get; set; }

        public double Tolerance { get; set; }
    }
}
