// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    public partial class UFDisp
    {
        /// <summary>Shows a marker until the next refresh (nothing is drawn by the stand-in).</summary>
        public void DisplayTemporaryPoint(Tag view, ViewType viewType, double[] point, ref UFObj.DispProps props, PolyMarker marker) { }
    }
}
