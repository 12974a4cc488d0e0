// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>Where an annotation is placed and by which of its points.</summary>
    public partial class OriginBuilder : TaggedObject
    {
        public enum AlignmentPosition { TopLeft, TopCenter, TopRight, MidLeft, MidCenter, MidRight, BottomLeft, BottomCenter, BottomRight, Middlecenter = MidCenter }
        public AlignmentPosition Anchor { get; set; } = AlignmentPosition.MidCenter;
        /// <summary>The origin picked as a point (in a view).</summary>
        public SelectDisplayableObject Origin { get; } = new SelectDisplayableObject();
        public PlaneBuilder Plane { get; } = new PlaneBuilder();
        public bool InferRelativeToGeometry { get; private set; }
        public Annotation.AssociativeOriginData AssociativeOrigin { get; private set; }
        /// <summary>The origin point: the one set here, else the picked point.</summary>
        public Point3d OriginPoint { get { return originPoint ?? Origin.Point; } set { originPoint = value; } }
        private Point3d? originPoint;
        public void SetInferRelativeToGeometry(bool infer) { InferRelativeToGeometry = infer; }
        public void SetAssociativeOrigin(Annotation.AssociativeOriginData origin) { AssociativeOrigin = origin; }
    }
}
