// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private ArcCollection arcs;

        public ArcCollection Arcs { get { return arcs ?? (arcs = new ArcCollection(this)); } }
    }
}
