// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Layout : NXObject
    {
        /// <summary>Puts newView where oldView was; the stand-in makes it the work view.</summary>
        public void ReplaceView(View oldView, View newView, bool adjustViewScale)
        {
            if (OwningPart is Part part && newView is ModelingView m) part.ModelingViews.WorkView = m;
        }
    }
}
