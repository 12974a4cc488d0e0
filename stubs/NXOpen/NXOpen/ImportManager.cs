// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>Makes the importers of a part.</summary>
    public partial class ImportManager : TaggedObject
    {
        private readonly Part owner;

        internal ImportManager(Part owner) { this.owner = owner; }

        public ParasolidImporter CreateParasolidImporter() { return new ParasolidImporter(owner); }
    }
}
