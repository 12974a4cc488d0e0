// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Linq;

namespace NXOpen.Features
{
    public partial class ReplaceFaceBuilder : FeatureBuilder
    {
        internal ReplaceFaceBuilder(BasePart owner) : base(owner) { }

        public ScCollector FaceToReplace { get; } = new ScCollector();

        public ScCollector ReplacementFaces { get; } = new ScCollector();

        public bool ReverseDirection { get; set; }

        /// <summary>Each face to replace takes the stored plane of the (first) replacement face: it
        /// becomes planar with that normal, and its point and box move onto the plane along the
        /// normal's main axis (no geometry is computed beyond that).</summary>
        protected override Feature MakeFeature()
        {
            Face with = ReplacementFaces.GetObjects().OfType<Face>().FirstOrDefault();
            if (with != null && with.Point != null && with.Normal != null)
            {
                int k = 0;
                for (int i = 1; i < 3; i++) if (System.Math.Abs(with.Normal[i]) > System.Math.Abs(with.Normal[k])) k = i;
                foreach (Face face in FaceToReplace.GetObjects().OfType<Face>())
                {
                    face.SolidFaceType = Face.FaceType.Planar;
                    face.Normal = (double[])with.Normal.Clone();
                    face.Radius = 0;
                    if (face.Point != null) face.Point[k] = with.Point[k];
                    if (face.Box != null) face.Box[k] = face.Box[k + 3] = with.Point[k];
                }
            }
            return base.MakeFeature();
        }
    }
}
