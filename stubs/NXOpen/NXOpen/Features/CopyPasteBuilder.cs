// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>Copies features: the copy holds new bodies with the originals' names and layers.</summary>
    public partial class CopyPasteBuilder : FeatureBuilder
    {
        public enum BuilderVersion { Nx7, Nx8, Nx9, Nx10, Nx11, Nx12 }

        private readonly NXObject[] features;

        internal CopyPasteBuilder(BasePart owner, NXObject[] features) : base(owner) { this.features = features; }

        public BuilderVersion Version { get; private set; }

        public void SetBuilderVersion(BuilderVersion version) { Version = version; }

        protected override Feature MakeFeature()
        {
            Feature copy = FeatureCollection.NewFeature(owner, "COPY", false);
            foreach (NXObject o in features)
            {
                if (!(o is Feature f)) continue;
                foreach (Body original in f.GetBodies())
                {
                    if (!(owner is Part part)) continue;
                    Body body = part.Bodies.Add();
                    body.Name = original.Name;
                    body.Layer = original.Layer;
                    copy.bodies.Add(body);
                }
            }
            return copy;
        }
    }
}
