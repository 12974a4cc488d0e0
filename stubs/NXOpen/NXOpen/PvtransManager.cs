// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>The JT translators.</summary>
    public partial class PvtransManager
    {
        public JtCreator CreateJtCreator() { return new JtCreator(); }
    }
}
