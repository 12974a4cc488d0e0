// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using NXOpen.Assemblies;

namespace NXOpen
{
    public partial class BasePart
    {
        private ComponentAssembly componentAssembly;

        public ComponentAssembly ComponentAssembly { get { return componentAssembly ?? (componentAssembly = new ComponentAssembly(this)); } }
    }
}
