// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen
{
    /// <summary>Prints sheets on a printer: the stand-in writes the print job to standard output.</summary>
    public partial class PrintBuilder : Builder
    {
        public enum PaperSize { Letter, Legal, A4, A3, A2, A1, A0, B4, B3, Custom, SizeA4, SizeA3 }

        public enum OrientationOption { Portrait, Landscape }

        public enum OutputOption { WireframeBlackWhite, WireframeColor, Shaded }

        public int Copies { get; set; } = 1;

        public double ThinWidth { get; set; }

        public double NormalWidth { get; set; }

        public double ThickWidth { get; set; }

        public bool RasterImages { get; set; }

        public PlotSourceBuilder SourceBuilder { get; } = new PlotSourceBuilder();

        public string PrinterText { get; set; } = string.Empty;

        public PaperSize Paper { get; set; } = PaperSize.A4;

        public OrientationOption Orientation { get; set; }

        public OutputOption Output { get; set; }

        public override NXObject Commit()
        {
            string sheets = string.Join(",", SourceBuilder.Sheets.Select(s => s.Name));
            Console.WriteLine("[print] printer=" + PrinterText + " paper=" + Paper + " orientation=" + Orientation + " copies=" + Copies + " sheets=" + sheets);
            return null;
        }
    }
}
