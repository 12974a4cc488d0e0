// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>A view placed on a drawing sheet.</summary>
    public partial class DraftingView : View
    {
        public DrawingSheet Sheet { get; internal set; }
    }
}
