// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private ModelingViewCollection modelingViews;
        private ViewCollection views;

        public ModelingViewCollection ModelingViews { get { return modelingViews ?? (modelingViews = new ModelingViewCollection(this)); } }

        public ViewCollection Views { get { return views ?? (views = new ViewCollection(this)); } }
    }
}
