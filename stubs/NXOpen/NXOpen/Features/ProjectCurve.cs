// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>A projected curve feature.</summary>
    public partial class ProjectCurve : Feature
    {
    }
}
