// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    public partial class Face : DisplayableObject
    {
        public enum FaceType { Undefined, Planar, Cylindrical, Conical, Spherical, SurfaceOfRevolution, Parametric, Blending, Offset, Swept, Convergent }

        internal readonly List<Edge> edges = new List<Edge>();

        internal Body Body { get; set; }

        /// <summary>The stored geometry a part file gives: box (two corners), a point, the normal, the radius.</summary>
        internal double[] Box, Point, Normal;

        internal double Radius;

        public FaceType SolidFaceType { get; set; } = FaceType.Planar;

        public Body GetBody() { return Body; }

        public Edge[] GetEdges() { return edges.ToArray(); }
    }
}
