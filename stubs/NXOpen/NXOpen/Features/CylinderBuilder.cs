// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>A cylinder: makes a new body with the cylinder's stored box and faces.</summary>
    public partial class CylinderBuilder : FeatureBuilder
    {
        internal CylinderBuilder(BasePart owner) : base(owner)
        {
            Diameter = new Expression { OwningPart = owner };
            Height = new Expression { OwningPart = owner };
        }

        public Point3d Origin { get; set; }

        public Axis Axis { get; set; }

        public Expression Diameter { get; }

        public Expression Height { get; }

        public bool ParentAssociativity { get; set; }

        protected override Feature MakeFeature()
        {
            Feature feature = FeatureCollection.NewFeature(owner, "CYLINDER", true);
            Vector3d d = Axis != null && Axis.Direction != null ? Axis.Direction.Vector : new Vector3d(0, 0, 1);
            StoredGeometry.MakeCylinder(feature.bodies[0], new[] { Origin.X, Origin.Y, Origin.Z }, new[] { d.X, d.Y, d.Z }, StoredGeometry.Value(owner, Height.RightHandSide), StoredGeometry.Value(owner, Diameter.RightHandSide));
            return feature;
        }
    }
}
