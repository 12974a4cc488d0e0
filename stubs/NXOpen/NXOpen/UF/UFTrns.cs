// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using NXOpen.Utilities;

namespace NXOpen.UF
{
    /// <summary>Transformations: the matrices are built; objects are not moved (no geometry), but a
    /// copy (move_or_copy 2) makes a new object of the same kind with the same name, layer and attributes.</summary>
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

        public void CreateCsysMappingMatrix(double[] refCsys, double[] destCsys, double[] matrix, out int status)
        {
            Array.Clear(matrix, 0, matrix.Length);
            matrix[0] = matrix[5] = matrix[10] = 1.0;
            for (int i = 0; i < 3; i++) matrix[3 + 4 * i] = destCsys[i] - refCsys[i];
            status = 0;
        }

        public void CreateRotationMatrix(double[] origin, double[] direction, ref double angle, double[] matrix, out int status)
        {
            Array.Clear(matrix, 0, matrix.Length);
            matrix[0] = matrix[5] = matrix[10] = 1.0;
            status = 0;
        }

        public void TransformObjects(double[] matrix, Tag[] objects, ref int numObjects, ref int moveOrCopy, ref int destLayer, ref int traceCurves, Tag[] copies, out Tag traceCurveGroup, out int status)
        {
            traceCurveGroup = Tag.Null;
            status = 0;
            if (moveOrCopy != 2) return;
            for (int i = 0; i < numObjects && i < copies.Length; i++)
            {
                NXObject original = NXObjectManager.Get(objects[i]) as NXObject;
                if (original == null) continue;
                NXObject copy = original.CopyForStandIn();
                if (copy is DisplayableObject d && destLayer > 0) d.Layer = destLayer;
                copies[i] = copy.Tag;
            }
        }
    }
}
