// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    public partial class DeleteFaceBuilder : FeatureBuilder
    {
        public enum SelectTypes { Face, Body, Hole, Blend }

        internal DeleteFaceBuilder(BasePart owner) : base(owner) { }

        public SelectTypes Type { get; set; }

        public ScCollector FaceCollector { get; } = new ScCollector();

        public bool Heal { get; set; }

        public bool UseHoleDiameter { get; set; }

        public Plane CapPlane { get; set; }
    }
}
