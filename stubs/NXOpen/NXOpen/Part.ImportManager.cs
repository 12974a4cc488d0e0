// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private ImportManager importManager;

        public ImportManager ImportManager { get { return importManager ?? (importManager = new ImportManager(this)); } }
    }
}
