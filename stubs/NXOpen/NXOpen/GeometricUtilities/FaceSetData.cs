// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricUtilities
{
    /// <summary>A set of faces chosen through a collector.</summary>
    public partial class FaceSetData : TaggedObject
    {
        public ScCollector FaceCollector { get; } = new ScCollector();
    }
}
