// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>Makes selection rules from the objects they name.</summary>
    public partial class ScRuleFactory
    {
        public BodyDumbRule CreateRuleBodyDumb(Body[] bodies) { return new BodyDumbRule { Objects = bodies }; }

        public BodyDumbRule CreateRuleBodyDumb(Body[] bodies, bool includeSheetBodies) { return new BodyDumbRule { Objects = bodies }; }

        public FaceDumbRule CreateRuleFaceDumb(Face[] faces) { return new FaceDumbRule { Objects = faces }; }

        public EdgeTangentRule CreateRuleEdgeTangent(Edge startEdge, Edge endEdge, bool isFromStart, double angleTolerance, bool hasSameConvexity, bool allowLaminarEdge) { return new EdgeTangentRule { Objects = endEdge != null ? new TaggedObject[] { startEdge, endEdge } : new TaggedObject[] { startEdge } }; }

        public EdgeBoundaryRule CreateRuleEdgeBoundary(Face[] faces) { return new EdgeBoundaryRule { Objects = faces }; }

        public CurveDumbRule CreateRuleBaseCurveDumb(IBaseCurve[] curves) { return new CurveDumbRule { Objects = System.Array.ConvertAll(curves, c => (TaggedObject)c) }; }

        public CurveFeatureRule CreateRuleCurveFeature(Features.Feature[] features) { return new CurveFeatureRule { Objects = features }; }
    }
}
