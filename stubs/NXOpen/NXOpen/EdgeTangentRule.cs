// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>Selects an edge and the edges tangent to it.</summary>
    public partial class EdgeTangentRule : SelectionIntentRule
    {
    }
}
