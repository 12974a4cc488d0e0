// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.IO;

namespace NXOpen
{
    /// <summary>Exports drawing sheets to CGM files, one file per sheet in order: the stand-in writes a file naming the sheet.</summary>
    public partial class CGMBuilder : Builder
    {
        public enum UnitsOption { English, Metric }

        public enum OutputTextOption { Text, Polylines }

        public enum Vdc { Integer, Real }

        private string[] filenames = new string[0];

        public UnitsOption Units { get; set; } = UnitsOption.Metric;

        public double XDimension { get; set; }

        public double YDimension { get; set; }

        public OutputTextOption OutputText { get; set; }

        public Vdc VdcCoordinates { get; set; }

        public bool RasterImages { get; set; }

        public PlotSourceBuilder SourceBuilder { get; } = new PlotSourceBuilder();

        public void SetFilenames(string[] names) { filenames = names ?? new string[0]; }

        public override NXObject Commit()
        {
            NXObject[] sheets = SourceBuilder.Sheets;
            for (int i = 0; i < filenames.Length && i < sheets.Length; i++)
            {
                File.WriteAllText(filenames[i], "CGM " + (sheets[i] != null ? sheets[i].Name : string.Empty) + " " + XDimension + "x" + YDimension + "\n");
            }
            return null;
        }
    }
}
