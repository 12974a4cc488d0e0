// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.IO;
using System.Linq;

namespace NXOpen
{
    /// <summary>Prints sheets to a PDF file: the stand-in writes a placeholder PDF naming the sheets
    /// (appended to the file when Append is set).</summary>
    public partial class PrintPDFBuilder : Builder
    {
        public enum Color { BlackOnWhite, LegacyColors, ColorOnWhite, CustomPalette, Full }

        public enum Width { StandardWidths, SingleWidth, CustomThreeWidths, CustomPalette }

        public enum SizeOption { ScaleFactor, Dimensions, Custom, User }

        public double Scale { get; set; }

        public Color Colors { get; set; }

        public Width Widths { get; set; }

        public SizeOption Size { get; set; }

        public double XDimension { get; set; }

        public double YDimension { get; set; }

        public bool RasterImages { get; set; }

        public string Watermark { get; set; }

        public bool Append { get; set; }

        public string Filename { get; set; }

        public PlotSourceBuilder SourceBuilder { get; } = new PlotSourceBuilder();

        public override NXObject Commit()
        {
            string sheets = string.Join(",", SourceBuilder.Sheets.Select(s => s.Name).Concat(SourceBuilder.Cgms.Select(c => Path.GetFileName(c))));
            if (Append && File.Exists(Filename)) File.AppendAllText(Filename, "% sheet " + sheets + "\n");
            else File.WriteAllText(Filename, "%PDF-1.4\n% sheet " + sheets + "\n");
            return null;
        }
    }
}
