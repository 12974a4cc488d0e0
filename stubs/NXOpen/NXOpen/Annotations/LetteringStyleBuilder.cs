// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>Text style settings of an annotation builder (general, dimension, appended and tolerance text).</summary>
    public partial class LetteringStyleBuilder : TaggedObject
    {
        public double GeneralTextSize { get; set; } = 3.5;
        public int GeneralTextFont { get; set; } = 1;
        public NXColor GeneralTextColor { get; set; }
        public LineWidth GeneralTextLineWidth { get; set; } = LineWidth.Thin;
        public double GeneralTextLineSpaceFactor { get; set; } = 1.0;
        public double GeneralTextCharSpaceFactor { get; set; } = 1.0;
        public double GeneralNxTextCharacterSpaceFactor { get; set; } = 1.0;
        public double GeneralTextAspectRatio { get; set; } = 1.0;
        public double GeneralTextSymbolAspectRatio { get; set; } = 1.0;
        public double DimensionTextSize { get; set; } = 3.5;
        public int DimensionTextFont { get; set; } = 1;
        public NXColor DimensionTextColor { get; set; }
        public LineWidth DimensionTextLineWidth { get; set; } = LineWidth.Thin;
        public double DimensionTextLineSpaceFactor { get; set; } = 1.0;
        public double DimensionNxTextCharacterSpaceFactor { get; set; } = 1.0;
        public double DimensionTextAspectRatio { get; set; } = 1.0;
        public double DimensionTextSymbolAspectRatio { get; set; } = 1.0;
        public double DimLineSpaceFactor { get; set; } = 1.0;
        public double AppendedTextSize { get; set; } = 3.5;
        public int AppendedTextFont { get; set; } = 1;
        public NXColor AppendedTextColor { get; set; }
        public LineWidth AppendedTextLineWidth { get; set; } = LineWidth.Thin;
        public double AppendedTextLineSpaceFactor { get; set; } = 1.0;
        public double AppendedTextSpaceFactor { get; set; } = 1.0;
        public double AppendedNxTextCharacterSpaceFactor { get; set; } = 1.0;
        public double AppendedTextAspectRatio { get; set; } = 1.0;
        public double AppendedTextSymbolAspectRatio { get; set; } = 1.0;
        public double ToleranceTextSize { get; set; } = 3.5;
        public double TwoLineToleranceTextSize { get; set; } = 3.5;
        public int ToleranceTextFont { get; set; } = 1;
        public NXColor ToleranceTextColor { get; set; }
        public LineWidth ToleranceTextLineWidth { get; set; } = LineWidth.Thin;
        public double ToleranceTextLineSpaceFactor { get; set; } = 1.0;
        public double ToleranceNxTextCharacterSpaceFactor { get; set; } = 1.0;
        public double ToleranceTextAspectRatio { get; set; } = 1.0;
        public double ToleranceTextSymbolAspectRatio { get; set; } = 1.0;
        /// <summary>The slant of the text, in degrees.</summary>
        public double Angle { get; set; }
    }
}
