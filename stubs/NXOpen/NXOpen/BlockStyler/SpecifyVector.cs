// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.BlockStyler
{
    public partial class SpecifyVector : SelectionBlock
    {
        public Vector3d Vector { get { return properties.GetVector("Vector"); } set { properties.SetVector("Vector", value); } }

        public Point3d Point { get { return properties.GetPoint("Point"); } set { properties.SetPoint("Point", value); } }
    }
}
