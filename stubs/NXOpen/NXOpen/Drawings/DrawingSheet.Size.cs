// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    public partial class DrawingSheet
    {
        /// <summary>Sheet height and length (A3 landscape unless a builder set them).</summary>
        public double Height { get; internal set; } = 297;
        public double Length { get; internal set; } = 420;
        public double ScaleNumerator { get; internal set; } = 1;
        public double ScaleDenominator { get; internal set; } = 1;
        public string TemplateLocation { get; internal set; } = string.Empty;
    }
}
