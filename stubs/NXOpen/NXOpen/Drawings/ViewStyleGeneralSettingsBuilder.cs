// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>General settings of a new view: tolerance and scale.</summary>
    public partial class ViewStyleGeneralSettingsBuilder : TaggedObject
    {
        public double ToleranceValue { get; set; }

        public ViewScaleBuilder Scale { get; } = new ViewScaleBuilder();
    }
}
