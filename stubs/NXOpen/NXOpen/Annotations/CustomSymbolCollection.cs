// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    public partial class CustomSymbolCollection : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal CustomSymbolCollection(BasePart owner) { this.owner = owner; }

        public DraftingCustomSymbolBuilder CreateDraftingCustomSymbolBuilder(CustomSymbol customSymbol) { return new DraftingCustomSymbolBuilder(owner); }
    }
}
