// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>A drawing sheet of a part.</summary>
    public partial class DrawingSheet : NXObject
    {
    }
}
