// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>Moves objects (no geometry: committing makes the move feature only).</summary>
    public partial class MoveObjectBuilder : Builder
    {
        public SelectNXObjectList ObjectToMoveObject { get; } = new SelectNXObjectList();

        public GeometricUtilities.ModlMotion TransformMotion { get; } = new GeometricUtilities.ModlMotion();

        public override NXObject Commit()
        {
            committedObject = new Feature { FeatureType = "MOVE_OBJECT" };
            return committedObject;
        }
    }
}
