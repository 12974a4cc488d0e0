// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>Line widths of new drafting views.</summary>
    public partial class ViewStyleBuilder : TaggedObject
    {
        public ViewStyleHiddenLinesBuilder ViewStyleHiddenLines { get; } = new ViewStyleHiddenLinesBuilder();
        public ViewStyleVisibleLinesBuilder ViewStyleVisibleLines { get; } = new ViewStyleVisibleLinesBuilder();
    }
}
