// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Plane : SmartObject
    {
        public Point3d Origin { get; set; }

        public Vector3d Normal { get; set; }

        public PlaneTypes.MethodType Method { get; private set; }

        public void SetMethod(PlaneTypes.MethodType method) { Method = method; }
    }
}
