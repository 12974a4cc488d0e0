// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>Splits the target bodies with a tool (faces, a plane, or extruded curves).</summary>
    public partial class SplitBodyBuilder : FeatureBuilder
    {
        internal SplitBodyBuilder(BasePart owner) : base(owner) { }

        public GeometricUtilities.BooleanToolBuilder BooleanTool { get; } = new GeometricUtilities.BooleanToolBuilder();

        public ScCollector TargetBodyCollector { get; set; }

        /// <summary>Each target body is cut in two, as UFModl.SplitBody does: the body keeps its
        /// tag and a new body in the same part is the other piece (no geometry is computed).</summary>
        protected override Feature MakeFeature()
        {
            var feature = new SplitBody { OwningPart = owner, FeatureType = "SPLIT_BODY" };
            foreach (TaggedObject target in TargetBodyCollector != null ? TargetBodyCollector.GetObjects() : new TaggedObject[0])
            {
                if (!(target is Body body) || !(body.OwningPart is Part part)) continue;
                Body piece = part.Bodies.Add();
                piece.IsSolidBody = body.IsSolidBody;
                feature.bodies.Add(piece);
            }
            return feature;
        }
    }
}
