// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>A block: makes a new body with the block's stored box and faces; the sizes are kept as expressions' text (numbers or expression names).</summary>
    public partial class BlockFeatureBuilder : FeatureBuilder
    {
        internal BlockFeatureBuilder(BasePart owner) : base(owner) { }

        public Point OriginPoint { get; set; }

        public bool ParentAssociativity { get; set; }

        public string Length { get; private set; }

        public string Width { get; private set; }

        public string Height { get; private set; }

        public void SetLength(string length) { Length = length; }

        public void SetWidth(string width) { Width = width; }

        public void SetHeight(string height) { Height = height; }

        private double[] x = { 1, 0, 0 }, y = { 0, 1, 0 };

        public void SetOrientation(Vector3d xDirection, Vector3d yDirection)
        {
            x = new[] { xDirection.X, xDirection.Y, xDirection.Z };
            y = new[] { yDirection.X, yDirection.Y, yDirection.Z };
        }

        protected override Feature MakeFeature()
        {
            Feature feature = FeatureCollection.NewFeature(owner, "BLOCK", true);
            Point3d o = OriginPoint != null ? OriginPoint.Coordinates : new Point3d();
            StoredGeometry.MakeBlock(feature.bodies[0], new[] { o.X, o.Y, o.Z }, x, y, new[] { StoredGeometry.Value(owner, Length), StoredGeometry.Value(owner, Width), StoredGeometry.Value(owner, Height) });
            return feature;
        }
    }
}
