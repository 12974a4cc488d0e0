// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    public partial class UFDisp
    {
        /// <summary>Temporary display of a line in a view: nothing is drawn.</summary>
        public void DisplayOgpLine(Tag view, double[] start, double[] end) { }
    }
}
