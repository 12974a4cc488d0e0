// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>Line and arrow style settings of an annotation builder.</summary>
    public partial class LineArrowStyleBuilder : TaggedObject
    {
        public NXColor FirstArrowLineColor { get; set; }
        public NXColor SecondArrowLineColor { get; set; }
        public NXColor FirstArrowheadColor { get; set; }
        public NXColor SecondArrowheadColor { get; set; }
        public NXColor FirstExtensionLineColor { get; set; }
        public NXColor SecondExtensionLineColor { get; set; }
        public double DotArrowheadDiameter { get; set; }
        public LineWidth FirstArrowLineWidth { get; set; }
        public LineWidth FirstExtensionLineWidth { get; set; }
    }
}
