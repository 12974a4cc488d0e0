// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>Makes directions in the part (geometry is not computed: the direction is +Z).</summary>
    public partial class DirectionCollection : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal DirectionCollection(BasePart owner) { this.owner = owner; }

        private Direction Make(Point origin, Sense sense)
        {
            // Direction is always +Z or -Z, set by sense alone, and face and curve arguments are
            // ignored. The host computes the direction from the geometry.
            return new Direction { OwningPart = owner, Origin = origin != null ? origin.Coordinates : new Point3d(), Vector = new Vector3d(0, 0, sense == Sense.Forward ? 1 : -1) };
        }

        public Direction CreateDirection(Point3d origin, Vector3d vector, SmartObject.UpdateOption option)
        {
            return new Direction { OwningPart = owner, Origin = origin, Vector = vector };
        }

        public Direction CreateDirection(Face face, Point point, Sense sense, SmartObject.UpdateOption option) { return Make(point, sense); }

        public Direction CreateDirection(IBaseCurve curve, Sense sense, SmartObject.UpdateOption option) { return Make(null, sense); }

        public Direction CreateDirection(IBaseCurve curve, Point point, Direction.OnCurveOption onCurve, Sense sense, SmartObject.UpdateOption option) { return Make(point, sense); }

        public Direction CreateDirection(Point origin, Vector3d vector) { return new Direction { OwningPart = owner, Origin = origin != null ? origin.Coordinates : new Point3d(), Vector = vector }; }
    }
}
