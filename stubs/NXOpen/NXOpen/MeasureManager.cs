// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>Measurements: geometry is not computed, so they measure zero.</summary>
    public partial class MeasureManager
    {
        public MeasureFaces NewFaceProperties(Unit areaUnit, Unit lengthUnit, double accuracy, Face[] faces)
        {
            return new MeasureFaces();
        }
    }
}
