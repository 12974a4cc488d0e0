// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>Projects a section onto a plane along a direction.</summary>
    public partial class ProjectCurveBuilder : FeatureBuilder
    {
        public enum DirectionType { AlongFaceNormal, TowardPoint, TowardLine, AlongVector, AngleToVector, Equalarc }

        internal ProjectCurveBuilder(BasePart owner) : base(owner) { }

        public GeometricUtilities.CurveFitData CurveFitData { get; } = new GeometricUtilities.CurveFitData();

        public DirectionType ProjectionDirectionMethod { get; set; }

        public Expression AngleToProjectionVector { get; } = new Expression();

        public Direction ProjectionVector { get; set; }

        public Section SectionToProject { get; } = new Section();

        public Plane PlaneToProjectTo { get; set; }

        /// <summary>
        /// The outline of each face the section names (its stored box's rectangle, Face.Outline)
        /// is projected along the projection vector onto the plane, a line a side (no geometry is
        /// computed beyond that).
        /// </summary>
        protected override Feature MakeFeature()
        {
            var feature = new ProjectCurve { OwningPart = owner, FeatureType = "PROJECT_CURVE" };
            if (PlaneToProjectTo == null || !(owner is Part part)) return feature;
            Vector3d n = PlaneToProjectTo.Normal, d = ProjectionVector != null ? ProjectionVector.Vector : n;
            double dn = d.X * n.X + d.Y * n.Y + d.Z * n.Z;
            if (dn == 0) { d = n; dn = n.X * n.X + n.Y * n.Y + n.Z * n.Z; }
            foreach (SelectionIntentRule rule in SectionToProject.rules)
                foreach (TaggedObject o in rule.Objects)
                {
                    Point3d[] r = (o as Face)?.Outline();
                    if (r == null || dn == 0) continue;
                    Point3d[] p = System.Array.ConvertAll(r, q =>
                    {
                        Point3d origin = PlaneToProjectTo.Origin;
                        double t = ((q.X - origin.X) * n.X + (q.Y - origin.Y) * n.Y + (q.Z - origin.Z) * n.Z) / dn;
                        return new Point3d(q.X - t * d.X, q.Y - t * d.Y, q.Z - t * d.Z);
                    });
                    for (int i = 0; i < 4; i++) feature.curves.Add(part.Curves.CreateLine(p[i], p[(i + 1) % 4]));
                }
            return feature;
        }
    }
}
