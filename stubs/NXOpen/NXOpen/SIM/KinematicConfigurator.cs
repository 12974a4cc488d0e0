// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.SIM
{
    /// <summary>The machine kinematics of a part.</summary>
    public partial class KinematicConfigurator : NXObject
    {
    }
}
