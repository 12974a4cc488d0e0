// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>Projects a section onto a plane along a direction (no geometry is computed).</summary>
    public partial class ProjectCurveBuilder : FeatureBuilder
    {
        public enum DirectionType { AlongFaceNormal, TowardPoint, TowardLine, AlongVector, AngleToVector, Equalarc }

        internal ProjectCurveBuilder(BasePart owner) : base(owner) { }

        public GeometricUtilities.CurveFitData CurveFitData { get; } = new GeometricUtilities.CurveFitData();

        public DirectionType ProjectionDirectionMethod { get; set; }

        public Expression AngleToProjectionVector { get; } = new Expression();

        public Direction ProjectionVector { get; set; }

        public Section SectionToProject { get; } = new Section();

        public Plane PlaneToProjectTo { get; set; }

        protected override Feature MakeFeature()
        {
            return new ProjectCurve { OwningPart = owner, FeatureType = "PROJECT_CURVE" };
        }
    }
}
