// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private Drawings.DrawingSheetCollection drawingSheets;
        private PlotManager plotManager;

        public Drawings.DrawingSheetCollection DrawingSheets { get { return drawingSheets ?? (drawingSheets = new Drawings.DrawingSheetCollection(this)); } }

        public PlotManager PlotManager { get { return plotManager ?? (plotManager = new PlotManager(this)); } }
    }
}
