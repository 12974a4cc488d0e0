// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    public partial class ProjectedViewPlacementBuilder : TaggedObject
    {
        public ViewPlacementPoint Placement { get; } = new ViewPlacementPoint();

        public SelectDraftingView AlignmentView { get; } = new SelectDraftingView();
    }
}
