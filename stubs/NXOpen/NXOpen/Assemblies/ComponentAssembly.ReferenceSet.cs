// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Assemblies
{
    public partial class ComponentAssembly
    {
        /// <summary>Shows the component through another reference set.</summary>
        public void ReplaceReferenceSet(Component component, string referenceSetName)
        {
            if (component != null) component.ReferenceSet = referenceSetName;
        }
    }
}
