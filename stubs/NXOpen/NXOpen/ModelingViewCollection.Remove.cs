// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class ModelingViewCollection
    {
        internal bool Remove(ModelingView view) { return views.Remove(view); }
    }
}
