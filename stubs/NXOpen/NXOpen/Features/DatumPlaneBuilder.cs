// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>Makes or edits a datum plane feature from the plane it holds.</summary>
    public partial class DatumPlaneBuilder : Builder
    {
        private readonly BasePart owner;
        private readonly DatumPlaneFeature feature;
        private readonly Plane plane;

        internal DatumPlaneBuilder(BasePart owner, Feature feature)
        {
            this.owner = owner;
            this.feature = feature as DatumPlaneFeature;
            plane = new Plane { OwningPart = owner };
            if (this.feature != null && this.feature.DatumPlane != null)
            {
                plane.Origin = this.feature.DatumPlane.Origin;
                plane.Normal = this.feature.DatumPlane.Normal;
            }
        }

        public bool ResizeDuringUpdate { get; set; } = true;

        public Plane GetPlane() { return plane; }

        /// <summary>Writes the plane into the edited feature, or makes a new datum plane feature.</summary>
        public Feature CommitFeature()
        {
            DatumPlaneFeature result = feature ?? new DatumPlaneFeature { OwningPart = owner, FeatureType = "DATUM_PLANE" };
            if (result.DatumPlane == null) result.DatumPlane = new DatumPlane { OwningPart = owner };
            result.DatumPlane.Origin = plane.Origin;
            result.DatumPlane.Normal = plane.Normal;
            committedObject = result;
            return result;
        }
    }
}
