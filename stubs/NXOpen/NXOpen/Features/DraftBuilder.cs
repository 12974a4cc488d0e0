// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using NXOpen.GeometricUtilities;

namespace NXOpen.Features
{
    /// <summary>Builds a draft (taper) feature on faces or edges; the stand-in records the settings.</summary>
    public partial class DraftBuilder : FeatureBuilder
    {
        public enum Method { Isocline, TrueDraft }

        public enum Type { Face, Edge, TangentToFaces, SplitLine }

        internal DraftBuilder(BasePart owner) : base(owner) { }

        public double DistanceTolerance { get; set; }

        public double AngleTolerance { get; set; }

        public Method DraftIsoclineOrTruedraft { get; set; }

        public Type TypeOfDraft { get; set; }

        public Direction Direction { get; set; }

        public DraftVariableAngleData VariableAngleData { get; } = new DraftVariableAngleData();

        public FaceSetDataList TwoDimensionFaceSetsData { get; } = new FaceSetDataList();

        public ExpressionCollectorSetList FaceSetAngleExpressionList { get; } = new ExpressionCollectorSetList();

        public ExpressionCollectorSetList EdgeSetAngleExpressionList { get; } = new ExpressionCollectorSetList();
    }
}
