// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricUtilities
{
    /// <summary>A distance along a path, held as an expression.</summary>
    public partial class OnPathDimensionBuilder : TaggedObject
    {
        public Expression Expression { get; } = new Expression();
    }
}
