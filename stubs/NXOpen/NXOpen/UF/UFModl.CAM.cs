// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    public partial class UFModl
    {
        /// <summary>The end points of an edge (geometry is not computed: both at the origin) and how many vertices it has.</summary>
        public void AskEdgeVerts(Tag edge, double[] point1, double[] point2, out int vertexCount)
        {
            for (int i = 0; i < 3; i++) { point1[i] = 0; point2[i] = 0; }
            vertexCount = 2;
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

        /// <summary>The box of an object as min x, y, z then max x, y, z (geometry is not computed: all zero).</summary>
        public void AskBoundingBox(Tag obj, double[] box)
        {
            for (int i = 0; i < box.Length; i++) box[i] = 0;
        }
    }
}
