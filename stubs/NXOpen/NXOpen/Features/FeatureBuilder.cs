// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>Base of the feature builders: CommitFeature makes the feature.</summary>
    public partial class FeatureBuilder : Builder
    {
        protected readonly BasePart owner;

        internal FeatureBuilder(BasePart owner) { this.owner = owner; }

        protected virtual Feature MakeFeature() { return FeatureCollection.NewFeature(owner, GetType().Name.Replace("Builder", string.Empty).ToUpperInvariant(), false); }

        public Feature CommitFeature()
        {
            Feature feature = MakeFeature();
            committedObject = feature;
            return feature;
        }

        public override NXObject Commit() { return CommitFeature(); }
    }
}
