// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>The plane of a datum plane feature.</summary>
    public partial class DatumPlane : DisplayableObject
    {
        public Point3d Origin { get; set; }

        public Vector3d Normal { get; set; } = new Vector3d(0, 0, 1);
    }
}
