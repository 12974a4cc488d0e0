// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Session
    {
        private DexManager dexManager;

        public DexManager DexManager { get { return dexManager ?? (dexManager = new DexManager()); } }

        private PvtransManager pvtransManager;

        public PvtransManager PvtransManager { get { return pvtransManager ?? (pvtransManager = new PvtransManager()); } }
    }
}
