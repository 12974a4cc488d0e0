// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>Copies geometry by a transform (translate, rotate, mirror ...): CommitFeature makes
    /// the copies as new bodies of the part on the work layer with the source's stored shape; a
    /// mirror copy's stored geometry is reflected in the mirror plane.</summary>
    public partial class GeomcopyBuilder : FeatureBuilder
    {
        public enum TransformTypes { Translate, Rotate, Mirror, AlongPath, CsysToCsys }
        public enum CsysMirrorOptions { MirrorXAndY, MirrorYAndZ, MirrorXAndZ }

        internal GeomcopyBuilder(BasePart owner) : base(owner) { }

        public TransformTypes Type { get; set; }
        public Plane MirrorPlane { get; set; }
        public Expression TranslateDistance { get; } = new Expression();
        public Expression RotateDistance { get; } = new Expression();
        public Expression RotateAngle { get; } = new Expression();
        public Expression AlongPathAngle { get; } = new Expression();
        public Expression NumberOfCopies { get; } = new Expression();
        public GeometricUtilities.OnPathDimensionBuilder OnPathDistance { get; } = new GeometricUtilities.OnPathDimensionBuilder();
        public bool Associative { get; set; } = true;
        public CsysMirrorOptions CsysMirrorOption { get; set; }
        public bool CopyThreads { get; set; }
        public SelectNXObjectList GeometryToInstance { get; } = new SelectNXObjectList();

        protected override Feature MakeFeature()
        {
            BodyFeature feature = new BodyFeature { OwningPart = owner, FeatureType = "INSTANCE_GEOMETRY" };
            if (owner is Part part)
            {
                int copies = Type == TransformTypes.Mirror ? 1 : System.Math.Max(1, (int)NumberOfCopies.Value);
                foreach (NXObject source in GeometryToInstance.GetArray())
                {
                    if (!(source is Body body)) continue;
                    for (int i = 0; i < copies; i++)
                    {
                        Body copy = part.Bodies.Add();
                        copy.IsSolidBody = body.IsSolidBody;
                        copy.Layer = part.Layers.WorkLayer;
                        copy.Color = body.Color;
                        copy.CopyShape(body);
                        if (Type == TransformTypes.Mirror && MirrorPlane != null) StoredGeometry.Transform(copy, Reflection(MirrorPlane));
                        feature.bodies.Add(copy);
                    }
                }
            }
            return feature;
        }

        /// <summary>The 3x4 matrix of the reflection in a plane: I - 2nn, moved by 2(o.n)n.</summary>
        private static double[] Reflection(Plane plane)
        {
            double[] n = StoredGeometry.Unit(new[] { plane.Normal.X, plane.Normal.Y, plane.Normal.Z });
            double d = plane.Origin.X * n[0] + plane.Origin.Y * n[1] + plane.Origin.Z * n[2];
            var m = new double[12];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++) m[i * 4 + j] = (i == j ? 1 : 0) - 2 * n[i] * n[j];
                m[i * 4 + 3] = 2 * d * n[i];
            }
            return m;
        }
    }
}
