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

        /// <summary>Removes the collected faces from their bodies.</summary>
        protected override Feature MakeFeature()
        {
            foreach (Face face in System.Linq.Enumerable.OfType<Face>(FaceCollector.GetObjects()))
            {
                if (face.GetBody() != null) face.GetBody().faces.Remove(face);
                foreach (Edge edge in face.edges) edge.faces.Remove(face);
                Utilities.NXObjectManager.Unregister(face.Tag);
            }
            return base.MakeFeature();
        }
    }
}
