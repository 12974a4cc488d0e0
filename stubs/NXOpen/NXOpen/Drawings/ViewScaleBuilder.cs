// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>A view scale as numerator / denominator.</summary>
    public partial class ViewScaleBuilder : TaggedObject
    {
        public double Numerator { get; set; } = 1;

        public double Denominator { get; set; } = 1;
    }
}
