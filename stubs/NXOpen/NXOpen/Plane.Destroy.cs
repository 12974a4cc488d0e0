// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Plane
    {
        /// <summary>Removes the plane (it is no longer found by its tag).</summary>
        public void DestroyPlane() { Utilities.NXObjectManager.Unregister(Tag); }
    }
}
