// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    public partial class ParentViewBuilder : TaggedObject
    {
        public SelectDraftingView View { get; } = new SelectDraftingView();
    }
}
