// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        /// <summary>The part's CAM setup; null until CreateCamSetup.</summary>
        public NXOpen.CAM.CAMSetup CAMSetup { get; private set; }

        /// <summary>Makes the part's CAM setup from a template (kept by name); an existing setup is kept.</summary>
        public NXOpen.CAM.CAMSetup CreateCamSetup(string template)
        {
            if (CAMSetup == null) CAMSetup = new NXOpen.CAM.CAMSetup(this, template);
            return CAMSetup;
        }
    }
}
