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

        /// <summary>The edges; a body with a stored box and no edges gets the box's twelve.</summary>
        public Edge[] GetEdges()
        {
            if (edges.Count == 0 && Box != null) StoredGeometry.MakeBoxEdges(this);
            return edges.ToArray();
        }

        /// <summary>The stored box and faces (with their names, attributes and geometry) of another body.</summary>
        internal void CopyShape(Body from)
        {
            IsSolidBody = from.IsSolidBody;
            Box = from.Box == null ? null : (double[])from.Box.Clone();
            foreach (Face f in from.faces)
            {
                Face face = (Face)f.CopyForStandIn();
                face.Body = this;
                face.SolidFaceType = f.SolidFaceType;
                face.Box = f.Box == null ? null : (double[])f.Box.Clone();
                face.Point = f.Point == null ? null : (double[])f.Point.Clone();
                face.Normal = f.Normal == null ? null : (double[])f.Normal.Clone();
                face.Radius = f.Radius;
                faces.Add(face);
            }
        }

        /// <summary>Adds a face to this body (the stand-in's way to build a body).</summary>
        public Face AddFace()
        {
            Face face = new Face { OwningPart = OwningPart, Body = this };
            faces.Add(face);
            return face;
        }

        /// <summary>Takes another body's face as one of this body's (a boolean's result).</summary>
        internal void AdoptFace(Face face)
        {
            face.Body?.faces.Remove(face);
            face.Body = this;
            faces.Add(face);
        }
    }
}
