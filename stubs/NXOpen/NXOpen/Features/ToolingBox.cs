// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>A stock box feature (its body is the feature's body).</summary>
    public partial class ToolingBox : Feature
    {
    }
}
