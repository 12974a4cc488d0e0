// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class BasePart
    {
        private ModelingViewCollection modelingViews;

        public ModelingViewCollection ModelingViews { get { return modelingViews ?? (modelingViews = new ModelingViewCollection(this)); } }
    }
}
