// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>A wave link: the feature holds copies (same name and layer) of the bodies to extract.</summary>
    public partial class WaveLinkBuilder : FeatureBuilder
    {
        public enum Types { CurveLink, PointLink, DatumLink, FaceLink, RegionLink, BodyLink, Body = BodyLink }

        internal WaveLinkBuilder(BasePart owner) : base(owner) { }

        public Types Type { get; set; }

        public bool Associative { get; set; }

        public bool CopyThreads { get; set; }

        public bool FixAtCurrentTimestamp { get; set; }

        public ExtractFaceBuilder ExtractFaceBuilder { get; } = new ExtractFaceBuilder();

        protected override Feature MakeFeature()
        {
            Feature feature = FeatureCollection.NewFeature(owner, "LINKED_BODY", false);
            foreach (TaggedObject o in ExtractFaceBuilder.BodyToExtract.GetArray())
            {
                if (o is Body original && owner is Part part)
                {
                    Body copy = part.Bodies.Add();
                    copy.Name = original.Name;
                    copy.Layer = original.Layer;
                    feature.bodies.Add(copy);
                }
            }
            return feature;
        }
    }
}
