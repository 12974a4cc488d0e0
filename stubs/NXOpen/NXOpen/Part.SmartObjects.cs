// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private ScalarCollection scalars;
        private PointCollection points;
        private DirectionCollection directions;

        public ScalarCollection Scalars { get { return scalars ?? (scalars = new ScalarCollection(this)); } }

        public PointCollection Points { get { return points ?? (points = new PointCollection(this)); } }

        public DirectionCollection Directions { get { return directions ?? (directions = new DirectionCollection(this)); } }
    }
}
