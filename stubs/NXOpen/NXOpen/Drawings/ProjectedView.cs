// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>A view projected from a parent view on the same sheet.</summary>
    public partial class ProjectedView : DraftingView
    {
        public DraftingView ParentView { get; internal set; }
    }
}
