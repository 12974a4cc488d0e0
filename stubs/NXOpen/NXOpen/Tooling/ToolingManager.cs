// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Tooling
{
    public partial class ToolingManager
    {
        public ElectrodeDesign ElectrodeDesign { get; } = new ElectrodeDesign();
    }
}
