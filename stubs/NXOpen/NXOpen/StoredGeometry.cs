// Stand-in for the CAD host's API (not the host): geometry is given, not computed. Bodies and faces
// carry the box a part file (or the stand-in's own block and cylinder) gives them; the asks answer
// from these boxes with box sums only (union, overlap, distance, corners moved by a matrix).
using System;
using System.Globalization;
using System.Linq;

namespace NXOpen
{
    internal static partial class StoredGeometry
    {
        /// <summary>The stored box of an object (x0 y0 z0 x1 y1 z1), or null when it has none.</summary>
        internal static double[] BoxOf(TaggedObject obj)
        {
            switch (obj)
            {
                case Body b:
                    return b.Box ?? b.GetFaces().Select(f => f.Box).Where(x => x != null).Aggregate((double[])null, Union);
                case Face f:
                    return f.Box ?? (f.Point == null ? null : new[] { f.Point[0], f.Point[1], f.Point[2], f.Point[0], f.Point[1], f.Point[2] });
                case Edge e:
                    return Union(Box(e.StartPoint), Box(e.EndPoint));
                case Line l:
                    return Union(Box(l.StartPoint), Box(l.EndPoint));
                case Point p:
                    return Box(p.Coordinates);
                case Assemblies.Component c:
                    return c.Prototype is Part part ? part.Bodies.Select(BoxOf).Where(x => x != null).Aggregate((double[])null, Union) : null;
                default:
                    return null;
            }
        }

        private static double[] Box(Point3d p) { return new[] { p.X, p.Y, p.Z, p.X, p.Y, p.Z }; }

        internal static double[] Union(double[] a, double[] b)
        {
            if (a == null) return b;
            if (b == null) return a;
            return new[] { Math.Min(a[0], b[0]), Math.Min(a[1], b[1]), Math.Min(a[2], b[2]), Math.Max(a[3], b[3]), Math.Max(a[4], b[4]), Math.Max(a[5], b[5]) };
        }

        /// <summary>The common box of two boxes (touching gives a flat box), or null when apart.</summary>
        internal static double[] Overlap(double[] a, double[] b)
        {
            if (a == null || b == null) return null;
            var r = new[] { Math.Max(a[0], b[0]), Math.Max(a[1], b[1]), Math.Max(a[2], b[2]), Math.Min(a[3], b[3]), Math.Min(a[4], b[4]), Math.Min(a[5], b[5]) };
            return r[0] <= r[3] && r[1] <= r[4] && r[2] <= r[5] ? r : null;
        }

        internal static bool HasVolume(double[] box) { return box != null && box[0] < box[3] && box[1] < box[4] && box[2] < box[5]; }

        /// <summary>The nearest points of two boxes and their distance (0 where they overlap).</summary>
        internal static double Distance(double[] a, double[] b, double[] pa, double[] pb)
        {
            double sum = 0;
            for (int i = 0; i < 3; i++)
            {
                if (a[i + 3] < b[i]) { pa[i] = a[i + 3]; pb[i] = b[i]; }
                else if (b[i + 3] < a[i]) { pa[i] = a[i]; pb[i] = b[i + 3]; }
                else pa[i] = pb[i] = (Math.Max(a[i], b[i]) + Math.Min(a[i + 3], b[i + 3])) / 2;
                sum += (pb[i] - pa[i]) * (pb[i] - pa[i]);
            }
            return Math.Sqrt(sum);
        }

        /// <summary>A length given as a number or as the name of an expression of the part.</summary>
        internal static double Value(BasePart part, string text)
        {
            double value;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return value;
            Expression e = (part as Part)?.Expressions.FindObject((text ?? string.Empty).Trim());
            return e == null ? 0 : e.Value;
        }

        /// <summary>
        /// Moves an object by a 3x4 matrix (rows; translation in the last column): a body's box,
        /// faces and edges, a face's box, point and normal, an edge's or line's ends, a point, a
        /// coordinate system's origin and axes.
        /// </summary>
        internal static void Transform(TaggedObject obj, double[] m)
        {
            switch (obj)
            {
                case Body b:
                    b.Box = MoveBox(b.Box, m);
                    foreach (Face f in b.faces) Transform(f, m);
                    foreach (Edge e in b.edges) Transform(e, m);
                    break;
                case Face f:
                    f.Box = MoveBox(f.Box, m);
                    if (f.Point != null) f.Point = Move(f.Point, m, 1);
                    if (f.Normal != null) f.Normal = Unit(Move(f.Normal, m, 0));
                    break;
                case Edge e:
                    e.StartPoint = ToPoint(Move(e.StartPoint, m));
                    e.EndPoint = ToPoint(Move(e.EndPoint, m));
                    break;
                case Line l:
                    l.StartPoint = ToPoint(Move(l.StartPoint, m));
                    l.EndPoint = ToPoint(Move(l.EndPoint, m));
                    break;
                case Point p:
                    p.Coordinates = ToPoint(Move(p.Coordinates, m));
                    break;
                case CoordinateSystem c:
                    Matrix3x3 r = c.Orientation.Element;
                    double[] x = Unit(Move(new[] { r.Xx, r.Xy, r.Xz }, m, 0)), y = Unit(Move(new[] { r.Yx, r.Yy, r.Yz }, m, 0)), z = Cross(x, y);
                    c.Origin = ToPoint(Move(c.Origin, m));
                    c.Orientation.Element = new Matrix3x3 { Xx = x[0], Xy = x[1], Xz = x[2], Yx = y[0], Yy = y[1], Yz = y[2], Zx = z[0], Zy = z[1], Zz = z[2] };
                    break;
            }
        }

        /// <summary>The matrix that takes coordinate system "from" onto "to".</summary>
        internal static double[] Mapping(double[] fromOrigin, double[] fromX, double[] fromY, double[] toOrigin, double[] toX, double[] toY)
        {
            double[][] f = { Unit(fromX), Unit(fromY), Unit(Cross(fromX, fromY)) }, t = { Unit(toX), Unit(toY), Unit(Cross(toX, toY)) };
            var m = new double[12];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                    for (int k = 0; k < 3; k++) m[i * 4 + j] += t[k][i] * f[k][j];
                m[i * 4 + 3] = toOrigin[i] - Enumerable.Range(0, 3).Sum(j => m[i * 4 + j] * fromOrigin[j]);
            }
            return m;
        }

        internal static double[] Axes(Matrix3x3 r, int axis)
        {
            return axis == 0 ? new[] { r.Xx, r.Xy, r.Xz } : axis == 1 ? new[] { r.Yx, r.Yy, r.Yz } : new[] { r.Zx, r.Zy, r.Zz };
        }

        private static double[] MoveBox(double[] box, double[] m)
        {
            return box == null ? null : Corners((i, j, k) => Move(new[] { box[i * 3], box[j * 3 + 1], box[k * 3 + 2] }, m, 1));
        }

        private static double[] Corners(Func<int, int, int, double[]> corner)
        {
            double[] box = null;
            for (int i = 0; i < 2; i++)
                for (int j = 0; j < 2; j++)
                    for (int k = 0; k < 2; k++)
                    {
                        double[] p = corner(i, j, k);
                        box = Union(box, new[] { p[0], p[1], p[2], p[0], p[1], p[2] });
                    }
            return box;
        }

        private static double[] Move(Point3d p, double[] m) { return Move(new[] { p.X, p.Y, p.Z }, m, 1); }

        /// <summary>w 1 moves a point, w 0 turns a direction.</summary>
        private static double[] Move(double[] p, double[] m, double w)
        {
            return Enumerable.Range(0, 3).Select(i => m[i * 4] * p[0] + m[i * 4 + 1] * p[1] + m[i * 4 + 2] * p[2] + w * m[i * 4 + 3]).ToArray();
        }

        internal static Point3d ToPoint(double[] p) { return new Point3d(p[0], p[1], p[2]); }

        internal static double[] Cross(double[] a, double[] b)
        {
            return new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
        }

        internal static double[] Unit(double[] v)
        {
            double l = Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
            return l == 0 ? (double[])v.Clone() : v.Select(c => c / l).ToArray();
        }
    }
}
