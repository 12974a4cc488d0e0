// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    public partial class DraftingViewCollection
    {
        public ProjectedViewBuilder CreateProjectedViewBuilder(ProjectedView view) { return new ProjectedViewBuilder(owner, view); }
    }
}
