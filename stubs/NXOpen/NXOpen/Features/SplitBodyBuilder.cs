// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>Splits the target bodies with a tool (faces, a plane, or extruded curves).</summary>
    public partial class SplitBodyBuilder : FeatureBuilder
    {
        internal SplitBodyBuilder(BasePart owner) : base(owner) { }

        public GeometricUtilities.BooleanToolBuilder BooleanTool { get; } = new GeometricUtilities.BooleanToolBuilder();

        public ScCollector TargetBodyCollector { get; set; }

        protected override Feature MakeFeature()
        {
            return new SplitBody { OwningPart = owner, FeatureType = "SPLIT_BODY" };
        }
    }
}
