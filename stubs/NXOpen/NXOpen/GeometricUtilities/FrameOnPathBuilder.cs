// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricUtilities
{
    /// <summary>The frame of a text laid along a path.</summary>
    public partial class FrameOnPathBuilder : TaggedObject
    {
        public OnPathDimensionBuilder AnchorPosition { get; } = new OnPathDimensionBuilder();
        public Expression Offset { get; } = new Expression();
        public Expression Height { get; } = new Expression();
        public double WScale { get; set; } = 100;
    }
}
