// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Axis : SmartObject
    {
        public Point Point { get; internal set; }

        public Direction Direction { get; internal set; }
    }
}
