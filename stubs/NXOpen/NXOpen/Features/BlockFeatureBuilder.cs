// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>A block: makes a new body; the sizes are kept as expressions' text.</summary>
    public partial class BlockFeatureBuilder : FeatureBuilder
    {
        internal BlockFeatureBuilder(BasePart owner) : base(owner) { }

        public Point OriginPoint { get; set; }

        public bool ParentAssociativity { get; set; }

        public string Length { get; private set; }

        public string Width { get; private set; }

        public string Height { get; private set; }

        public void SetLength(string length) { Length = length; }

        public void SetWidth(string width) { Width = width; }

        public void SetHeight(string height) { Height = height; }

        public void SetOrientation(Vector3d xDirection, Vector3d yDirection) { }

        protected override Feature MakeFeature() { return FeatureCollection.NewFeature(owner, "BLOCK", true); }
    }
}
