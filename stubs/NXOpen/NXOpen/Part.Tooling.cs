// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private Tooling.ToolingManager toolingManager;
        private PropertiesManager propertiesManager;

        public Tooling.ToolingManager ToolingManager { get { return toolingManager ?? (toolingManager = new Tooling.ToolingManager()); } }

        public PropertiesManager PropertiesManager { get { return propertiesManager ?? (propertiesManager = new PropertiesManager()); } }
    }
}
