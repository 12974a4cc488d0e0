// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private NXOpen.SIM.KinematicConfigurator kinematicConfigurator;

        /// <summary>The part's machine kinematics (made on first use).</summary>
        public NXOpen.SIM.KinematicConfigurator CreateKinematicConfigurator()
        {
            return kinematicConfigurator ?? (kinematicConfigurator = new NXOpen.SIM.KinematicConfigurator { OwningPart = this });
        }
    }
}
