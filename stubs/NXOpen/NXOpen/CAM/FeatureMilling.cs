// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.CAM
{
    /// <summary>A feature-based milling operation.</summary>
    public partial class FeatureMilling : MillOperation
    {
    }
}
