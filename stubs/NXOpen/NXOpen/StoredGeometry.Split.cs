// Stand-in for the CAD host's API (not the host): a split cuts a body's stored box in two, by a
// plane or by a tool's box; box sums only.
using System;
using System.Linq;

namespace NXOpen
{
    internal static partial class StoredGeometry
    {
        /// <summary>Cuts the body by the plane through point square to normal: the body keeps the
        /// part of its box behind the plane, the new body the part on the normal's side. Null (the
        /// body stays whole) when the plane does not pass through the box.</summary>
        internal static Body Split(Body body, double[] point, double[] normal)
        {
            double[] box = BoxOf(body);
            Func<double[], double> side = p => Enumerable.Range(0, 3).Sum(i => (p[i] - point[i]) * normal[i]);
            if (box == null || !BoxCorners(box).Any(c => side(c) > 1e-9) || !BoxCorners(box).Any(c => side(c) < -1e-9)) return null;
            return Split(body, Piece(box, side, -1), Piece(box, side, 1), f => BoxCorners(f).All(c => side(c) > -1e-9) && BoxCorners(f).Any(c => side(c) > 1e-9));
        }

        /// <summary>Cuts the body by a tool's box: the new body is the part of the box inside the
        /// tool, the body keeps the rest (the box less the tool, as a box). Null when the tool
        /// misses the box or holds all of it.</summary>
        internal static Body Split(Body body, double[] tool)
        {
            double[] box = BoxOf(body), inner = Overlap(box, tool), rest = null;
            if (!HasVolume(inner)) return null;
            for (int i = 0; i < 3; i++)
            {
                double[] below = (double[])box.Clone(), above = (double[])box.Clone();
                below[i + 3] = tool[i];
                above[i] = tool[i + 3];
                if (tool[i] > box[i]) rest = Union(rest, below);
                if (tool[i + 3] < box[i + 3]) rest = Union(rest, above);
            }
            if (rest == null) return null;
            return Split(body, rest, inner, f => Overlap(f, tool)?.SequenceEqual(f) == true);
        }

        /// <summary>A box reaching without end along the axes a direction has a part on.</summary>
        internal static double[] Through(double[] box, double[] direction)
        {
            if (box == null) return null;
            box = (double[])box.Clone();
            for (int i = 0; i < 3; i++)
                if (Math.Abs(direction[i]) > 1e-9) { box[i] = double.NegativeInfinity; box[i + 3] = double.PositiveInfinity; }
            return box;
        }

        /// <summary>The new body takes the body's layer, colour, translucency and attributes, the
        /// cut part of the box and the faces lying in it.</summary>
        private static Body Split(Body body, double[] kept, double[] cut, Func<double[], bool> inCut)
        {
            Body piece = ((Part)body.OwningPart).Bodies.Add();
            piece.IsSolidBody = body.IsSolidBody;
            piece.Layer = body.Layer;
            piece.Color = body.Color;
            piece.Translucency = body.Translucency;
            foreach (NXObject.AttributeInformation a in body.GetUserAttributes()) piece.SetUserAttribute(a, Update.Option.Now);
            body.Box = kept;
            piece.Box = cut;
            body.edges.Clear();
            foreach (Face f in body.GetFaces())
                if (f.Box != null && inCut(f.Box)) piece.AdoptFace(f);
            return piece;
        }

        /// <summary>The box of the part of a box on one side (sign 1 or -1) of a plane: its corners
        /// there and where its edges cross the plane.</summary>
        private static double[] Piece(double[] box, Func<double[], double> side, int sign)
        {
            double[][] c = BoxCorners(box);
            double[] piece = null;
            for (int n = 0; n < 8; n++)
            {
                double a = sign * side(c[n]);
                if (a >= 0) piece = Union(piece, c[n].Concat(c[n]).ToArray());
                for (int bit = 1; bit < 8; bit <<= 1)
                {
                    double b = sign * side(c[n | bit]);
                    if ((n & bit) != 0 || a * b >= 0) continue;
                    double[] p = Enumerable.Range(0, 3).Select(i => c[n][i] + (c[n | bit][i] - c[n][i]) * a / (a - b)).ToArray();
                    piece = Union(piece, p.Concat(p).ToArray());
                }
            }
            return piece;
        }

        /// <summary>The eight corners of a box; bit 1, 2, 4 of the index picks the far x, y, z.</summary>
        private static double[][] BoxCorners(double[] box)
        {
            return Enumerable.Range(0, 8).Select(n => new[] { box[(n & 1) * 3], box[(n >> 1 & 1) * 3 + 1], box[(n >> 2 & 1) * 3 + 2] }).ToArray();
        }
    }
}
