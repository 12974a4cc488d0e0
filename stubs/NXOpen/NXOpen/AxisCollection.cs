// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class AxisCollection : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal AxisCollection(BasePart owner) { this.owner = owner; }

        public Axis CreateAxis(Point point, Direction direction, SmartObject.UpdateOption option)
        {
            return new Axis { Point = point, Direction = direction, OwningPart = owner };
        }
    }
}
