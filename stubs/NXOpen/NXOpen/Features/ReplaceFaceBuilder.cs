// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    public partial class ReplaceFaceBuilder : FeatureBuilder
    {
        internal ReplaceFaceBuilder(BasePart owner) : base(owner) { }

        public ScCollector FaceToReplace { get; } = new ScCollector();

        public ScCollector ReplacementFaces { get; } = new ScCollector();

        public bool ReverseDirection { get; set; }
    }
}
