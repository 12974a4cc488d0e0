// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>A picked drafting view.</summary>
    public partial class SelectDraftingView : TaggedObject
    {
        public DraftingView Value { get; set; }
    }
}
