// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricUtilities
{
    public partial class ModlMotion
    {
        public Expression DistanceValue { get; } = new Expression();

        public Direction DistanceVector { get; set; }
    }
}
