// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;

namespace NXOpen.UF
{
    /// <summary>Curve and edge evaluators: an edge evaluates along the line from its start to its end point, parameter 0 to 1.</summary>
    public partial class UFEval
    {
        private static readonly Dictionary<IntPtr, Edge> evaluators = new Dictionary<IntPtr, Edge>();
        private static long lastHandle;

        public void Initialize2(Tag curve, out IntPtr evaluator)
        {
            evaluator = new IntPtr(++lastHandle);
            evaluators[evaluator] = Utilities.NXObjectManager.Get(curve) as Edge;
        }

        public void AskLimits(IntPtr evaluator, double[] limits)
        {
            limits[0] = 0.0;
            limits[1] = 1.0;
        }

        /// <summary>The point at the parameter, and with derivatives 1 or more the first derivative.</summary>
        public void Evaluate(IntPtr evaluator, int numDerivatives, double parameter, double[] point, double[] derivatives)
        {
            Edge edge;
            evaluators.TryGetValue(evaluator, out edge);
            Point3d a = edge != null ? edge.StartPoint : new Point3d();
            Point3d b = edge != null ? edge.EndPoint : new Point3d();
            point[0] = a.X + (b.X - a.X) * parameter;
            point[1] = a.Y + (b.Y - a.Y) * parameter;
            point[2] = a.Z + (b.Z - a.Z) * parameter;
            if (numDerivatives > 0 && derivatives != null && derivatives.Length >= 3)
            {
                derivatives[0] = b.X - a.X;
                derivatives[1] = b.Y - a.Y;
                derivatives[2] = b.Z - a.Z;
            }
        }

        public void Free(IntPtr evaluator) { evaluators.Remove(evaluator); }
    }
}
