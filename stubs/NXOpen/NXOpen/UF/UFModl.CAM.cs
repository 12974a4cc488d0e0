// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    public partial class UFModl
    {
        /// <summary>The stored end points of an edge and how many vertices it has (1 for a closed one).</summary>
        public void AskEdgeVerts(Tag edge, double[] point1, double[] point2, out int vertexCount)
        {
            Edge e = NXOpen.Utilities.NXObjectManager.Get(edge) as Edge;
            Point3d a = e != null ? e.StartPoint : new Point3d(), b = e != null ? e.EndPoint : new Point3d();
            point1[0] = a.X; point1[1] = a.Y; point1[2] = a.Z;
            point2[0] = b.X; point2[1] = b.Y; point2[2] = b.Z;
            vertexCount = e != null && e.SolidEdgeType == Edge.EdgeType.Circular ? 1 : 2;
        }

        /// <summary>Points along a curve, x y z after one another: a line gives its two ends; other curves,
        /// whose geometry is not computed, give none.</summary>
        public void AskCurvePoints(Tag curve, double chordTolerance, double angleTolerance, double stepTolerance, out int pointCount, out double[] points)
        {
            var line = NXOpen.Utilities.NXObjectManager.Get(curve) as NXOpen.Line;
            if (line == null) { pointCount = 0; points = new double[0]; return; }
            points = new[] { line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z, line.EndPoint.X, line.EndPoint.Y, line.EndPoint.Z };
            pointCount = 2;
        }

        /// <summary>Point and unit tangent of a curve at a parameter (0 to 1): a line is evaluated along its
        /// ends; other curves, whose geometry is not computed, answer the origin. Normals, torsion and radius of
        /// curvature are those of a straight line (zero).</summary>
        public void AskCurveProps(Tag curve, double parameter, double[] point, double[] tangent, double[] principalNormal, double[] binormal, out double torsion, out double radiusOfCurvature)
        {
            var line = NXOpen.Utilities.NXObjectManager.Get(curve) as NXOpen.Line;
            Point3d a = line != null ? line.StartPoint : new Point3d();
            Point3d b = line != null ? line.EndPoint : new Point3d();
            double dx = b.X - a.X, dy = b.Y - a.Y, dz = b.Z - a.Z;
            double length = System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
            point[0] = a.X + parameter * dx; point[1] = a.Y + parameter * dy; point[2] = a.Z + parameter * dz;
            tangent[0] = length == 0 ? 0 : dx / length; tangent[1] = length == 0 ? 0 : dy / length; tangent[2] = length == 0 ? 0 : dz / length;
            for (int i = 0; i < 3; i++) { principalNormal[i] = 0; binormal[i] = 0; }
            torsion = 0;
            radiusOfCurvature = 0;
        }

        /// <summary>The stored box of an object as min x, y, z then max x, y, z (all zero when none is stored).</summary>
        public void AskBoundingBox(Tag obj, double[] box)
        {
            double[] stored = StoredGeometry.BoxOf(NXOpen.Utilities.NXObjectManager.Get(obj));
            for (int i = 0; i < box.Length; i++) box[i] = stored != null && i < 6 ? stored[i] : 0;
        }
    }
}
