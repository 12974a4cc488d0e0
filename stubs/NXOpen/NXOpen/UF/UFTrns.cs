// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using NXOpen.Utilities;

namespace NXOpen.UF
{
    /// <summary>Transformations: the matrices (3x4, rows, translation last) are built; a move
    /// (move_or_copy 1) moves the objects' stored geometry, a copy (move_or_copy 2) makes a new object
    /// of the same kind with the same name, layer, attributes and stored shape, and moves that.</summary>
    public partial class UFTrns
    {
        public void CreateTranslationMatrix(double[] translation, double[] matrix)
        {
            Array.Clear(matrix, 0, matrix.Length);
            matrix[0] = matrix[5] = matrix[10] = 1.0;
            matrix[3] = translation[0];
            matrix[7] = translation[1];
            matrix[11] = translation[2];
        }

        /// <summary>Each csys is nine values: origin, X axis, Y axis.</summary>
        public void CreateCsysMappingMatrix(double[] refCsys, double[] destCsys, double[] matrix, out int status)
        {
            Func<double[], int, double[]> part = (c, i) => new[] { c[i], c[i + 1], c[i + 2] };
            double[] m = StoredGeometry.Mapping(part(refCsys, 0), part(refCsys, 3), part(refCsys, 6), part(destCsys, 0), part(destCsys, 3), part(destCsys, 6));
            Array.Copy(m, matrix, Math.Min(m.Length, matrix.Length));
            status = 0;
        }

        /// <summary>A turn of angle degrees about the axis through origin along direction.</summary>
        public void CreateRotationMatrix(double[] origin, double[] direction, ref double angle, double[] matrix, out int status)
        {
            double[] u = StoredGeometry.Unit(direction);
            double a = angle * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
            Array.Clear(matrix, 0, matrix.Length);
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    double cross = i == j ? 0 : ((j - i + 3) % 3 == 1 ? -1 : 1) * u[3 - i - j];
                    matrix[i * 4 + j] = (i == j ? c : 0) + (1 - c) * u[i] * u[j] + s * cross;
                }
                matrix[i * 4 + 3] = origin[i] - (matrix[i * 4] * origin[0] + matrix[i * 4 + 1] * origin[1] + matrix[i * 4 + 2] * origin[2]);
            }
            status = 0;
        }

        public void TransformObjects(double[] matrix, Tag[] objects, ref int numObjects, ref int moveOrCopy, ref int destLayer, ref int traceCurves, Tag[] copies, out Tag traceCurveGroup, out int status)
        {
            traceCurveGroup = Tag.Null;
            status = 0;
            for (int i = 0; i < numObjects; i++)
            {
                NXObject original = NXObjectManager.Get(objects[i]) as NXObject;
                if (original == null) continue;
                if (moveOrCopy != 2)
                {
                    StoredGeometry.Transform(original, matrix);
                    continue;
                }
                if (i >= copies.Length) break;
                NXObject copy = original.CopyForStandIn();
                if (copy is DisplayableObject d && destLayer > 0) d.Layer = destLayer;
                StoredGeometry.Transform(copy, matrix);
                copies[i] = copy.Tag;
            }
        }
    }
}
