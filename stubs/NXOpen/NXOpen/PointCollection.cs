// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>Makes points in the part (geometry is not computed: a point on a face or curve is at the origin).</summary>
    public partial class PointCollection : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal PointCollection(BasePart owner) { this.owner = owner; }

        public Point CreatePoint(Point3d coordinates) { return new Point { Coordinates = coordinates, OwningPart = owner }; }

        public Point CreatePoint(Face face, Scalar u, Scalar v, SmartObject.UpdateOption option) { return new Point { OwningPart = owner }; }

        public Point CreatePoint(IBaseCurve curve, Scalar parameter, SmartObject.UpdateOption option) { return new Point { OwningPart = owner }; }

        /// <summary>A point from a point expression "Point(x,y,z)" (its right hand side).</summary>
        public Point CreatePoint(Expression expression, SmartObject.UpdateOption option)
        {
            return new Point { Coordinates = Point.Parse(expression.RightHandSide), OwningPart = owner, Source = expression };
        }

        public void RemoveParameters(Point point) { }

        /// <summary>Deletes the point: its tag no longer finds it.</summary>
        public void DeletePoint(Point point) { if (point != null) NXOpen.Utilities.NXObjectManager.Unregister(point.Tag); }
    }
}
