// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Assemblies
{
    public partial class ComponentAssembly
    {
        /// <summary>Adds the part file (opened, or taken from memory) as a component.</summary>
        public Component AddComponent(string partToAdd, string referenceSetName, string componentName, Point3d basePoint, Matrix3x3 orientation, int layer, out PartLoadStatus loadStatus)
        {
            BasePart part = Session.GetSession().Parts.OpenBase(partToAdd, out loadStatus);
            return AddMasterPartComponent(part, referenceSetName, componentName, basePoint, orientation, layer, out loadStatus);
        }
    }
}
