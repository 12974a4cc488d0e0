// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Session
    {
        /// <summary>True once the CAM session was started.</summary>
        public bool IsCamSessionInitialized() { return camSessionStarted; }

        private bool camSessionStarted;

        public void CreateCamSession() { camSessionStarted = true; }

        private CAM.CAMSession camSession;

        public CAM.CAMSession CAMSession { get { return camSession ?? (camSession = new CAM.CAMSession()); } }
    }
}
