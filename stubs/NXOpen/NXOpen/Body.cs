// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    /// <summary>A solid or sheet body: holds its faces and edges (no geometry is computed).</summary>
    public partial class Body : DisplayableObject
    {
        internal readonly List<Face> faces = new List<Face>();
        internal readonly List<Edge> edges = new List<Edge>();

        /// <summary>The stored box (x0 y0 z0 x1 y1 z1, two corners) a part file gives; null when none.</summary>
        internal double[] Box;

        public bool IsSolidBody { get; set; } = true;

        public bool IsConvergentBody { get; set; }

        public double Density { get; set; }

        public bool IsSheetBody { get { return !IsSolidBody; } }

        public Face[] GetFaces() { return faces.ToArray(); }

        public Edge[] GetEdges() { return edges.ToArray(); }

        /// <summary>Adds a face to this body (the stand-in's way to build a body).</summary>
        public Face AddFace()
        {
            Face face = new Face { OwningPart = OwningPart, Body = this };
            faces.Add(face);
            return face;
        }
    }
}
