// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private Assemblies.AssemblyManager assemblyManager;

        public Assemblies.AssemblyManager AssemblyManager { get { return assemblyManager ?? (assemblyManager = new Assemblies.AssemblyManager(this)); } }
    }
}
