// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Tooling
{
    public partial class ElectrodeDesign
    {
        public ElectrodeCheckingBuilder CreateCheckingBuilder() { return new ElectrodeCheckingBuilder(); }
    }
}
