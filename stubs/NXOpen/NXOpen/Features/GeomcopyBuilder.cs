// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>Copies geometry by a transform (translate, rotate, mirror ...): CommitFeature makes
    /// the copies as new bodies of the part on the work layer (their shape is not computed).</summary>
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
                        feature.bodies.Add(copy);
                    }
                }
            }
            return feature;
        }
    }
}
