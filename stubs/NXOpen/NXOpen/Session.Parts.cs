// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Session
    {
        private PartCollection parts;

        public PartCollection Parts { get { return parts ?? (parts = new PartCollection()); } }
    }
}
