// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Linq;

namespace NXOpen.Features
{
    /// <summary>Splits the target bodies with a tool (faces, a plane, or extruded curves).</summary>
    public partial class SplitBodyBuilder : FeatureBuilder
    {
        internal SplitBodyBuilder(BasePart owner) : base(owner) { }

        public GeometricUtilities.BooleanToolBuilder BooleanTool { get; } = new GeometricUtilities.BooleanToolBuilder();

        public ScCollector TargetBodyCollector { get; set; }

        /// <summary>Each target body the tool passes through is cut in two (StoredGeometry.Split):
        /// the body keeps its tag and one part of its box, a new body in the same part the other.
        /// A planar tool face cuts as its plane, another face reaches along its axis; the tool
        /// section's curves reach along the tool direction (one line: the plane through it).</summary>
        protected override Feature MakeFeature()
        {
            var feature = new SplitBody { OwningPart = owner, FeatureType = "SPLIT_BODY" };
            double[] point = null, normal = null, tool = null;
            if (BooleanTool.ToolOption == GeometricUtilities.BooleanToolBuilder.BooleanToolType.ExtrudeRevolve)
            {
                Vector3d v = BooleanTool.ExtrudeRevolveTool.ToolDirection?.Vector ?? new Vector3d(0, 0, 1);
                double[] direction = { v.X, v.Y, v.Z };
                TaggedObject[] curves = BooleanTool.ExtrudeRevolveTool.ToolSection.rules.SelectMany(r => r.Objects).ToArray();
                if (curves.Length == 1 && curves[0] is Line line)
                {
                    point = new[] { line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z };
                    normal = StoredGeometry.Cross(new[] { line.EndPoint.X - point[0], line.EndPoint.Y - point[1], line.EndPoint.Z - point[2] }, direction);
                }
                else tool = StoredGeometry.Through(curves.Select(StoredGeometry.BoxOf).Aggregate((double[])null, StoredGeometry.Union), direction);
            }
            else
            {
                foreach (Face face in BooleanTool.FacePlaneTool.ToolFaces.FaceCollector.GetObjects().OfType<Face>())
                    if (face.SolidFaceType == Face.FaceType.Planar) { point = face.Point; normal = face.Normal; }
                    else if (face.Normal != null) tool = StoredGeometry.Union(tool, StoredGeometry.Through(face.Box, face.Normal));
            }
            foreach (TaggedObject target in TargetBodyCollector != null ? TargetBodyCollector.GetObjects() : new TaggedObject[0])
            {
                if (!(target is Body body) || !(body.OwningPart is Part)) continue;
                Body piece = point != null && normal != null ? StoredGeometry.Split(body, point, normal) : tool != null ? StoredGeometry.Split(body, tool) : null;
                if (piece != null) feature.bodies.Add(piece);
            }
            return feature;
        }
    }
}
