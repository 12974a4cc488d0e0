// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;

namespace NXOpen.UF
{
    public partial class UFEval
    {
        /// <summary>The parameter (0 to 1) and point of the edge nearest to the point given.</summary>
        public void EvaluateClosestPoint(IntPtr evaluator, double[] point, ref double parameter, double[] closestPoint)
        {
            Edge edge;
            evaluators.TryGetValue(evaluator, out edge);
            Point3d a = edge != null ? edge.StartPoint : new Point3d();
            Point3d b = edge != null ? edge.EndPoint : new Point3d();
            double dx = b.X - a.X, dy = b.Y - a.Y, dz = b.Z - a.Z;
            double length2 = dx * dx + dy * dy + dz * dz;
            double t = length2 == 0 ? 0 : ((point[0] - a.X) * dx + (point[1] - a.Y) * dy + (point[2] - a.Z) * dz) / length2;
            t = Math.Max(0, Math.Min(1, t));
            parameter = t;
            closestPoint[0] = a.X + t * dx;
            closestPoint[1] = a.Y + t * dy;
            closestPoint[2] = a.Z + t * dz;
        }
    }
}
