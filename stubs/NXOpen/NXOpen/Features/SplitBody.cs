// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>A split body feature.</summary>
    public partial class SplitBody : BodyFeature
    {
    }
}
