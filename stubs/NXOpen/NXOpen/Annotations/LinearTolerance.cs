// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>A dimension's tolerance and decimal places.</summary>
    public partial class LinearTolerance : TaggedObject
    {
        public ToleranceType ToleranceType { get; set; }

        public int PrimaryDimensionDecimalPlaces { get; set; } = 2;

        internal LinearTolerance Copy() { return new LinearTolerance { ToleranceType = ToleranceType, PrimaryDimensionDecimalPlaces = PrimaryDimensionDecimalPlaces }; }

        public void Dispose() { }
    }
}
