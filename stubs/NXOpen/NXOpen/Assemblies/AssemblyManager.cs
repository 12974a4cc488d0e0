// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Assemblies
{
    /// <summary>Makes the assembly builders of a part.</summary>
    public partial class AssemblyManager
    {
        internal AssemblyManager(Part owner) { Owner = owner; }

        internal Part Owner { get; }

        public CreateNewComponentBuilder CreateNewComponentBuilder() { return new CreateNewComponentBuilder { Owner = Owner }; }
    }
}
