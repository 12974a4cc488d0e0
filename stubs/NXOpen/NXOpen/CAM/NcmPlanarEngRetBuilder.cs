// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.CAM
{
    /// <summary>An engage or retract move of a planar operation.</summary>
    public partial class NcmPlanarEngRetBuilder : TaggedObject
    {
        public enum EngRetTypes { None, SameAsOpenArea, Linear, Arc, Helical, Ramp, Plunge }

        public enum MinClearanceTypes { None, Clearance }

        public EngRetTypes EngRetType { get; set; } = EngRetTypes.None;

        public double ArcAngle { get; set; }

        public InheritableDoubleBuilder RadiusBuilder { get; } = new InheritableDoubleBuilder();

        public InheritableDoubleBuilder HeightBuilder { get; } = new InheritableDoubleBuilder();

        public MinClearanceTypes MinimumClearance { get; set; } = MinClearanceTypes.None;

        public InheritableDoubleBuilder MinClearanceBuilder { get; } = new InheritableDoubleBuilder();

        public Direction Vector { get; set; }
    }
}
