// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Preferences
{
    /// <summary>Hidden line settings of new drafting views.</summary>
    public partial class PartDraftingViewHiddenLines
    {
        public bool Hiddenline { get; set; }
        public Font HiddenlineFont { get; set; } = Font.Invisible;
        public bool SelfHidden { get; set; }
    }
}
