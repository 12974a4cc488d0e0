// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class PlotSourceBuilder : TaggedObject
    {
        public NXObject[] Sheets { get; private set; } = new NXObject[0];

        public void SetSheets(NXObject[] sheets) { Sheets = sheets ?? new NXObject[0]; }
        /// <summary>CGM files printed instead of sheets.</summary>
        public string[] Cgms { get; private set; } = new string[0];
        public void SetCgms(string[] cgms) { Cgms = cgms ?? new string[0]; }
    }
}
