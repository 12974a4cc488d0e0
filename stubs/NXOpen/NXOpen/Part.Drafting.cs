// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private Drafting.SettingsManager settingsManager;
        private Annotations.DimensionCollection dimensions;
        private Drawings.DraftingDrawingSheetCollection draftingDrawingSheets;

        public Drafting.SettingsManager SettingsManager { get { return settingsManager ?? (settingsManager = new Drafting.SettingsManager()); } }

        public Annotations.DimensionCollection Dimensions { get { return dimensions ?? (dimensions = new Annotations.DimensionCollection(this)); } }

        public Drawings.DraftingDrawingSheetCollection DraftingDrawingSheets { get { return draftingDrawingSheets ?? (draftingDrawingSheets = new Drawings.DraftingDrawingSheetCollection(this)); } }
    }
}
