// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>An angle (or other) expression together with the objects it applies to.</summary>
    public partial class ExpressionCollectorSet : NXObject
    {
        public ScCollector Collector { get; set; }

        public Expression ItemValue { get; internal set; }
    }
}
