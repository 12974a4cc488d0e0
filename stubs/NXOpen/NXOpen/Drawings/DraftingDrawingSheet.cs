// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>A drawing sheet of the drafting application.</summary>
    public partial class DraftingDrawingSheet : DrawingSheet
    {
    }
}
