// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>Moves faces by a motion (no geometry is computed; Commit makes the feature).</summary>
    public partial class AdmMoveFaceBuilder : FeatureBuilder
    {
        internal AdmMoveFaceBuilder(BasePart owner) : base(owner) { }

        public GeometricUtilities.ModlMotion Motion { get; } = new GeometricUtilities.ModlMotion();

        public GeometricUtilities.FaceSetData FaceToMove { get; } = new GeometricUtilities.FaceSetData();
    }
}
