// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>A drawing sheet of a part.</summary>
    public partial class DrawingSheet : NXObject
    {
        /// <summary>Opening a sheet makes it the part's current sheet.</summary>
        public void Open()
        {
            if (OwningPart is Part part) part.DrawingSheets.CurrentDrawingSheet = this;
        }

        /// <summary>The drafting views placed on this sheet.</summary>
        public DraftingView[] GetDraftingViews()
        {
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(System.Linq.Enumerable.OfType<DraftingView>(Utilities.NXObjectManager.All()), v => v.Sheet == this));
        }
    }
}
