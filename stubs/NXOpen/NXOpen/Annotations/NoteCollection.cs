// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections;
using System.Linq;

namespace NXOpen.Annotations
{
    /// <summary>A part's drafting notes: every note still alive that the part owns.</summary>
    public partial class NoteCollection : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal NoteCollection(BasePart owner) { this.owner = owner; }

        protected override IEnumerable Items
        {
            get { return Utilities.NXObjectManager.All().OfType<Note>().Where(n => n.OwningPart == owner).ToList(); }
        }
    }
}
