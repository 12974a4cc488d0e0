// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    public partial class FeatureCollection
    {
        /// <summary>
        /// NX edits the feature passed in; this stub ignores the argument and always gives a new
        /// builder.
        /// </summary>
        public ExtrudeBuilder CreateExtrudeBuilder(Feature extrude) { return new ExtrudeBuilder(owner); }

        public TrimBody2Builder CreateTrimBody2Builder(Feature trimBody) { return new TrimBody2Builder(owner); }

        public BlockFeatureBuilder CreateBlockFeatureBuilder(Feature block) { return new BlockFeatureBuilder(owner); }

        public CylinderBuilder CreateCylinderBuilder(Feature cylinder) { return new CylinderBuilder(owner); }

        public BooleanBuilder CreateBooleanBuilderUsingCollector(BooleanFeature boolean) { return new BooleanBuilder(owner); }

        public DeleteFaceBuilder CreateDeleteFaceBuilder(Feature deleteFace) { return new DeleteFaceBuilder(owner); }

        public ReplaceFaceBuilder CreateReplaceFaceBuilder(Feature replaceFace) { return new ReplaceFaceBuilder(owner); }

        public CopyPasteBuilder CreateCopyPasteBuilder2(NXObject[] features) { return new CopyPasteBuilder(owner, features); }

        public WaveLinkBuilder CreateWaveLinkBuilder(Feature waveLink) { return new WaveLinkBuilder(owner); }

        /// <summary>A feature of the part; with a body when it makes one (no geometry is computed).</summary>
        internal static Feature NewFeature(BasePart owner, string type, bool withBody)
        {
            Feature feature = withBody ? new BodyFeature() : new Feature();
            feature.OwningPart = owner;
            feature.FeatureType = type;
            if (withBody && owner is Part part) feature.bodies.Add(part.Bodies.Add());
            return feature;
        }
    }
}
