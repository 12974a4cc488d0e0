// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class PartCollection
    {
        /// <summary>Opens a part and makes it the display and work part.</summary>
        public BasePart OpenActiveDisplay(string fullPath, DisplayPartOption displayOption, out PartLoadStatus loadStatus)
        {
            Part part = Open(fullPath, out loadStatus);
            PartLoadStatus ignored;
            SetActiveDisplay(part, displayOption, PartDisplayPartWorkPartOption.SameAsDisplay, out ignored);
            return part;
        }
    }
}
