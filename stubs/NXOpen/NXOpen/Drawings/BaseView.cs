// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>A base view of a model placed on a drawing sheet.</summary>
    public partial class BaseView : DraftingView
    {
    }
}
