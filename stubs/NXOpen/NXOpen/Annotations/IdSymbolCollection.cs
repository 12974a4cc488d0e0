// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    public partial class IdSymbolCollection : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal IdSymbolCollection(BasePart owner) { this.owner = owner; }

        public IdSymbolBuilder CreateIdSymbolBuilder(IdSymbol idSymbol) { return new IdSymbolBuilder(owner); }
    }
}
