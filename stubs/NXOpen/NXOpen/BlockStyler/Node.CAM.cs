// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.BlockStyler
{
    public partial class Node
    {
        /// <summary>Where a node is brought into view.</summary>
        public enum Scroll { Center, Top, Bottom }

        public void ScrollTo(int columnID, Scroll scroll) { }
    }
}
