// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class PlaneCollection : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal PlaneCollection(BasePart owner) { this.owner = owner; }

        public Plane CreatePlane(Point3d origin, Vector3d normal, SmartObject.UpdateOption option)
        {
            return new Plane { Origin = origin, Normal = normal, OwningPart = owner };
        }
    }
}
