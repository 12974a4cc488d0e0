// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class PlotManager
    {
        private readonly BasePart owner;

        internal PlotManager(BasePart owner) { this.owner = owner; }

        public PrintPDFBuilder CreatePrintPdfbuilder() { return new PrintPDFBuilder(); }

        public PrintBuilder CreatePrintBuilder() { return new PrintBuilder(); }

        public CGMBuilder CreateCgmBuilder() { return new CGMBuilder(); }
    }
}
