// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    public partial class DraftingViewCollection
    {
        /// <summary>The drafting view of the part with the name (or journal identifier).</summary>
        public DraftingView FindObject(string journalIdentifier)
        {
            foreach (DraftingView view in System.Linq.Enumerable.OfType<DraftingView>(Utilities.NXObjectManager.All()))
            {
                if (view.OwningPart == owner && (view.Name == journalIdentifier || view.JournalIdentifier == journalIdentifier)) return view;
            }
            throw new NXException("No object " + journalIdentifier, 3520016);
        }
    }
}
