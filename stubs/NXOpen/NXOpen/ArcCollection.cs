// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Linq;

namespace NXOpen
{
    /// <summary>The arcs of a part.</summary>
    public partial class ArcCollection : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal ArcCollection(BasePart owner) { this.owner = owner; }

        public Arc[] ToArray() { return Utilities.NXObjectManager.All().OfType<Arc>().Where(a => a.OwningPart == owner).ToArray(); }
    }
}
