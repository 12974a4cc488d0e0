// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>The drafting views of a part; updating them changes nothing (no geometry).</summary>
    public partial class DraftingViewCollection : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal DraftingViewCollection(BasePart owner) { this.owner = owner; }

        public void UpdateViews(DraftingView[] views) { }
    }
}
