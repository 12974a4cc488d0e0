// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class LayoutCollection : TaggedObjectCollection
    {
        private readonly Part owner;
        private Layout current;

        internal LayoutCollection(Part owner) { this.owner = owner; }

        public Layout Current { get { return current ?? (current = new Layout { Name = "L1", OwningPart = owner }); } }
    }
}
