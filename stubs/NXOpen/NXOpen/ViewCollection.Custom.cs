// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class ViewCollection
    {
        /// <summary>Saves the view under the new name, keeping the name's case.</summary>
        public View SaveAsPreservingCase(View view, string newName, bool saveAsCustom, bool replaceExisting)
        {
            return owner.ModelingViews.SaveCopy(view, newName, owner);
        }

        public string[] GetCustomViews() { return owner.ModelingViews.CustomNames(); }

        /// <summary>Leaves an expanded drafting view (none is ever kept expanded here).</summary>
        public void UnexpandWork() { }
    }
}
