// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private LayoutCollection layouts;

        public LayoutCollection Layouts { get { return layouts ?? (layouts = new LayoutCollection(this)); } }
    }
}
