// Stand-in for the CAD host's API (not the host): the shapes the stand-in makes itself (block,
// cylinder) and a stored box's edges, as stored boxes, faces and edges; nothing is computed beyond them.
using System;
using System.Linq;

namespace NXOpen
{
    internal static partial class StoredGeometry
    {
        /// <summary>Makes the body a block: corner, axes x and y (z = x cross y), lengths; six planar faces and twelve edges.</summary>
        internal static void MakeBlock(Body body, double[] corner, double[] x, double[] y, double[] lengths)
        {
            double[] z = Cross(x, y);
            double[][] axes = { Unit(x), Unit(y), Unit(z) };
            Func<int, int, int, double[]> at = (i, j, k) => Enumerable.Range(0, 3).Select(c => corner[c] + i * lengths[0] * axes[0][c] + j * lengths[1] * axes[1][c] + k * lengths[2] * axes[2][c]).ToArray();
            body.Box = Corners(at);
            body.faces.Clear();
            body.edges.Clear();
            var faces = new Face[3, 2];
            for (int a = 0; a < 3; a++)
                for (int s = 0; s < 2; s++)
                {
                    Face face = body.AddFace();
                    face.SolidFaceType = Face.FaceType.Planar;
                    face.Normal = axes[a].Select(c => s == 0 ? -c : c).ToArray();
                    int fa = a, fs = s;
                    face.Box = Corners((i, j, k) => at(fa == 0 ? fs : i, fa == 1 ? fs : j, fa == 2 ? fs : k));
                    face.Point = Enumerable.Range(0, 3).Select(c => (face.Box[c] + face.Box[c + 3]) / 2).ToArray();
                    faces[a, s] = face;
                }
            // An edge runs along axis a at the sides s1, s2 of the two other axes.
            for (int a = 0; a < 3; a++)
                for (int s1 = 0; s1 < 2; s1++)
                    for (int s2 = 0; s2 < 2; s2++)
                    {
                        int b = (a + 1) % 3, c = (a + 2) % 3;
                        int[] start = new int[3], end = new int[3];
                        start[b] = end[b] = s1;
                        start[c] = end[c] = s2;
                        end[a] = 1;
                        Edge edge = AddEdge(body, ToPoint(at(start[0], start[1], start[2])), ToPoint(at(end[0], end[1], end[2])), Edge.EdgeType.Linear);
                        Link(edge, faces[b, s1]);
                        Link(edge, faces[c, s2]);
                    }
        }

        /// <summary>Makes the body a cylinder: one cylindrical face and two planar ends, two circular edges.</summary>
        internal static void MakeCylinder(Body body, double[] origin, double[] direction, double height, double diameter)
        {
            double[] d = Unit(direction);
            double r = diameter / 2;
            double[] top = Enumerable.Range(0, 3).Select(c => origin[c] + height * d[c]).ToArray();
            Func<double[], double[]> disc = p => Enumerable.Range(0, 6).Select(c => p[c % 3] + (c < 3 ? -1 : 1) * r * Math.Sqrt(Math.Max(0, 1 - d[c % 3] * d[c % 3]))).ToArray();
            body.Box = Union(disc(origin), disc(top));
            body.faces.Clear();
            body.edges.Clear();
            Face side = body.AddFace();
            side.SolidFaceType = Face.FaceType.Cylindrical;
            side.Box = body.Box;
            side.Point = (double[])origin.Clone();
            side.Normal = d;
            side.Radius = r;
            for (int s = 0; s < 2; s++)
            {
                Face end = body.AddFace();
                end.SolidFaceType = Face.FaceType.Planar;
                end.Point = s == 0 ? (double[])origin.Clone() : top;
                end.Normal = d.Select(c => s == 0 ? -c : c).ToArray();
                end.Box = disc(end.Point);
                Edge edge = AddEdge(body, ToPoint(end.Point), ToPoint(end.Point), Edge.EdgeType.Circular);
                Link(edge, side);
                Link(edge, end);
            }
        }

        /// <summary>Edges of a stored box, for a body a part file gives with a box and no edges.</summary>
        internal static void MakeBoxEdges(Body body)
        {
            double[] b = body.Box;
            Func<int, int, int, Point3d> at = (i, j, k) => new Point3d(b[i * 3], b[j * 3 + 1], b[k * 3 + 2]);
            for (int i = 0; i < 2; i++)
                for (int j = 0; j < 2; j++)
                {
                    AddEdge(body, at(0, i, j), at(1, i, j), Edge.EdgeType.Linear);
                    AddEdge(body, at(i, 0, j), at(i, 1, j), Edge.EdgeType.Linear);
                    AddEdge(body, at(i, j, 0), at(i, j, 1), Edge.EdgeType.Linear);
                }
        }

        private static Edge AddEdge(Body body, Point3d start, Point3d end, Edge.EdgeType type)
        {
            Edge edge = new Edge { OwningPart = body.OwningPart, Body = body, StartPoint = start, EndPoint = end, SolidEdgeType = type };
            body.edges.Add(edge);
            return edge;
        }

        private static void Link(Edge edge, Face face)
        {
            edge.faces.Add(face);
            face.edges.Add(edge);
        }
    }
}
