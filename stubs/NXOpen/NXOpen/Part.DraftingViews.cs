// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private Drawings.DraftingViewCollection draftingViews;

        public Drawings.DraftingViewCollection DraftingViews { get { return draftingViews ?? (draftingViews = new Drawings.DraftingViewCollection(this)); } }
    }
}
