// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>A cylinder: makes a new body.</summary>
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

        protected override Feature MakeFeature() { return FeatureCollection.NewFeature(owner, "CYLINDER", true); }
    }
}
