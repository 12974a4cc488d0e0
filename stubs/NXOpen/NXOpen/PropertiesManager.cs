// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class PropertiesManager
    {
        public Assemblies.AssembliesGeneralPropertiesBuilder CreateAssembliesGeneralPropertiesBuilder(NXObject[] objects)
        {
            return new Assemblies.AssembliesGeneralPropertiesBuilder(objects);
        }
    }
}
