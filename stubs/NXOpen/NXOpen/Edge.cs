// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    public partial class Edge : DisplayableObject, IBaseCurve
    {
        /// <summary>
        /// SolidEdgeType is settable and defaults to Linear here; NX derives it from the geometry.
        /// </summary>
        public enum EdgeType { Undefined, Linear, Circular, Elliptical, Intersection, Spline, SpCurve, Foreshortened, Constant, Isoparametric }

        internal readonly List<Face> faces = new List<Face>();

        internal Body Body { get; set; }

        public EdgeType SolidEdgeType { get; set; } = EdgeType.Linear;

        public Point3d StartPoint { get; set; }

        public Point3d EndPoint { get; set; }

        public void GetVertices(out Point3d vertex1, out Point3d vertex2)
        {
            vertex1 = StartPoint;
            vertex2 = EndPoint;
        }

        public Body GetBody() { return Body; }

        public Face[] GetFaces() { return faces.ToArray(); }
    }
}
