// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>A note in the model (PMI).</summary>
    public partial class PmiNote : Note
    {
    }
}
