// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>A view orientation given by its normal and X directions.</summary>
    public partial class OrientationVectorBuilder : TaggedObject
    {
        public Direction XDirection { get; set; }

        public Direction NormalDirection { get; set; }
    }
}
