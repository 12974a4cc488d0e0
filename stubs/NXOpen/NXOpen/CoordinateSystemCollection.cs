// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class CoordinateSystemCollection : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal CoordinateSystemCollection(BasePart owner) { this.owner = owner; }

        public CartesianCoordinateSystem CreateCoordinateSystem(Xform xform, SmartObject.UpdateOption option)
        {
            CartesianCoordinateSystem csys = new CartesianCoordinateSystem { Origin = xform.Origin, OwningPart = owner };
            csys.Orientation.Element = xform.Orientation;
            return csys;
        }

        public CartesianCoordinateSystem CreateCoordinateSystem(Point3d origin, Matrix3x3 matrix, bool temporary)
        {
            CartesianCoordinateSystem csys = new CartesianCoordinateSystem { Origin = origin, OwningPart = owner };
            csys.Orientation.Element = matrix;
            return csys;
        }
    }
}
