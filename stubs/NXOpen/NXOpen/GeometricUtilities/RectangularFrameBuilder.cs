// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricUtilities
{
    /// <summary>The frame a planar text fits into: anchor, height, width scale, shear and its coordinate system.</summary>
    public partial class RectangularFrameBuilder : TaggedObject
    {
        public enum AnchorLocationType { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

        public AnchorLocationType AnchorLocation { get; set; }
        public Expression Height { get; } = new Expression();
        public Expression Shear { get; } = new Expression();
        public double WScale { get; set; } = 100;
        public SelectDisplayableObject AnchorLocator { get; } = new SelectDisplayableObject();
        public CartesianCoordinateSystem CoordinateSystem { get; } = new CartesianCoordinateSystem();

        /// <summary>Moves the frame's anchor to the coordinate system's origin.</summary>
        public void UpdateOnCoordinateSystem() { AnchorLocator.SetValue(null, AnchorLocator.View, CoordinateSystem.Origin); }
    }
}
