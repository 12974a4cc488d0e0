// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class PlotSourceBuilder : TaggedObject
    {
        public NXObject[] Sheets { get; private set; } = new NXObject[0];

        public void SetSheets(NXObject[] sheets) { Sheets = sheets ?? new NXObject[0]; }
    }
}
