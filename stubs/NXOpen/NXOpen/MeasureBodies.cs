// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>Mass properties: geometry is not computed, so they measure zero.</summary>
    public partial class MeasureBodies : TaggedObject
    {
        public enum AnalysisUnit { PoundInch, PoundFoot, GramCentimeter, GramMillimeter, KilogramMeter, KilogramMilliMeter, UserDefined }

        public AnalysisUnit InformationUnit { get; set; }

        public double Mass { get; internal set; }

        public double Volume { get; internal set; }

        public double Area { get; internal set; }

        public void Dispose() { }
    }
}
