// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    public partial class DraftingViewCollection
    {
        /// <summary>A builder making a base view (null) or editing the given one.</summary>
        public BaseViewBuilder CreateBaseViewBuilder(BaseView view) { return new BaseViewBuilder(owner, view); }
    }
}
