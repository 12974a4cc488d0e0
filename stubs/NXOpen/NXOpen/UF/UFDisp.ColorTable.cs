// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    public partial class UFDisp
    {
        /// <summary>Sets a colour of the session's colour table (loaded by LoadColorTable).</summary>
        public void SetColor(int colorNum, int colorModel, string colorName, double[] colorValues) { }

        public void LoadColorTable() { }
    }
}
