// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>Makes or edits a drawing sheet: name, size, scale, units and projection angle.</summary>
    public partial class DrawingSheetBuilder : Builder
    {
        public enum SheetUnits { Metric, English }
        public enum SheetStandardMetricScale { S11, S12, S15, S110, S21, TwoToOne, Custom }
        public enum SheetProjectAngle { First, Third }

        public string Name { get; set; } = string.Empty;
        public double Height { get; set; } = 297;
        public double Length { get; set; } = 420;
        public SheetUnits Units { get; set; }
        public SheetStandardMetricScale StandardMetricScale { get; set; }
        public double ScaleNumerator { get; set; } = 1;
        public double ScaleDenominator { get; set; } = 1;
        public SheetProjectAngle ProjectionAngle { get; set; }
        public string MetricSheetTemplateLocation { get; set; } = string.Empty;
        public bool AutoStartViewCreation { get; set; }
    }
}
