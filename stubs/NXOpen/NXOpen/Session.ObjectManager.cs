// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using NXOpen.Utilities;

namespace NXOpen
{
    public partial class Session
    {
        private readonly NXObjectManager objectManager = new NXObjectManager();

        public NXObjectManager GetObjectManager() { return objectManager; }
    }
}
