// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>An extrude: with BooleanType.Create it makes a new body, otherwise it changes the targets.</summary>
    public partial class ExtrudeBuilder : FeatureBuilder
    {
        internal ExtrudeBuilder(BasePart owner) : base(owner) { Limits = new GeometricUtilities.Limits(owner); }

        public Section Section { get; set; }

        public Direction Direction { get; set; }

        public double DistanceTolerance { get; set; }

        public bool ParentFeatureInternal { get; set; }

        public GeometricUtilities.Limits Limits { get; }

        public GeometricUtilities.BooleanOperation BooleanOperation { get; } = new GeometricUtilities.BooleanOperation();

        protected override Feature MakeFeature()
        {
            bool create = BooleanOperation.Type == GeometricUtilities.BooleanOperation.BooleanType.Create;
            Feature feature = FeatureCollection.NewFeature(owner, "EXTRUDE", create);
            if (!create) feature.bodies.AddRange(BooleanOperation.TargetBodies);
            return feature;
        }
    }
}
