// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    public partial class DraftingDrawingSheetCollection : TaggedObjectCollection
    {
        private readonly Part owner;

        internal DraftingDrawingSheetCollection(Part owner) { this.owner = owner; }

        public DraftingDrawingSheetBuilder CreateDraftingDrawingSheetBuilder(DraftingDrawingSheet sheet) { return new DraftingDrawingSheetBuilder(owner, sheet); }
    }
}
