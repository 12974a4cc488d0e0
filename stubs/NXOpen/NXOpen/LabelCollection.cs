// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Linq;

namespace NXOpen
{
    /// <summary>A part's drafting labels and notes: every annotation still alive that the part owns,
    /// dimensions left out.</summary>
    public partial class LabelCollection : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal LabelCollection(BasePart owner) { this.owner = owner; }

        public NXObject[] ToArray()
        {
            return Utilities.NXObjectManager.All().OfType<Annotations.Annotation>()
                .Where(a => a.OwningPart == owner && !(a is Annotations.Dimension)).Cast<NXObject>().ToArray();
        }
    }
}
