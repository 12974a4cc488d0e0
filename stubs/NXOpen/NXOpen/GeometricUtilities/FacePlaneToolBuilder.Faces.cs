// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricUtilities
{
    public partial class FacePlaneToolBuilder
    {
        public FaceSetData ToolFaces { get; } = new FaceSetData();
    }
}
