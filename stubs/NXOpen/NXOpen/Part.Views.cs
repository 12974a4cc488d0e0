// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private ViewCollection views;

        public ViewCollection Views { get { return views ?? (views = new ViewCollection(this)); } }
    }
}
