// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Assemblies
{
    public partial class Component
    {
        /// <summary>Name of the reference set that shows the whole part.</summary>
        public string EntirePartRefsetName { get { return "Entire Part"; } }
    }
}
