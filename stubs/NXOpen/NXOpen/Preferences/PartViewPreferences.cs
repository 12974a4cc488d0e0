// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Preferences
{
    /// <summary>The settings new drafting views take.</summary>
    public partial class PartViewPreferences
    {
        public PartDraftingViewGeneral General { get; } = new PartDraftingViewGeneral();
        public PartDraftingViewHiddenLines HiddenLines { get; } = new PartDraftingViewHiddenLines();
    }
}
