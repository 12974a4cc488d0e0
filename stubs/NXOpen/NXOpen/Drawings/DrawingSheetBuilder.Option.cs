// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    public partial class DrawingSheetBuilder
    {
        public enum SheetOption { StandardSize, CustomSize, UseTemplate }

        public SheetOption Option { get; set; } = SheetOption.UseTemplate;
    }
}
