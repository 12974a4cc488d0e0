// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;

namespace NXOpen.UF
{
    /// <summary>4x4 matrix arithmetic (row-major arrays of 16, translation at 3, 7 and 11).</summary>
    public partial class UFMtx4
    {
        public void Multiply(double[] a, double[] b, double[] result)
        {
            double[] r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i * 4 + j] += a[i * 4 + k] * b[k * 4 + j];
            r.CopyTo(result, 0);
        }

        /// <summary>Inverse of a rigid transform (rotation and translation).</summary>
        public void Invert(double[] m, double[] result)
        {
            double[] r = new double[16];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    r[i * 4 + j] = m[j * 4 + i];
            for (int i = 0; i < 3; i++)
                r[i * 4 + 3] = -(r[i * 4] * m[3] + r[i * 4 + 1] * m[7] + r[i * 4 + 2] * m[11]);
            r[15] = 1;
            r.CopyTo(result, 0);
        }

        public void AskTranslation(double[] m, double[] translation)
        {
            translation[0] = m[3];
            translation[1] = m[7];
            translation[2] = m[11];
        }

        public void AskRotation(double[] m, double[] rotation)
        {
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    rotation[i * 3 + j] = m[i * 4 + j];
        }

        public void Initialize(double scale, double[] translation, double[] rotation, double[] result)
        {
            Array.Clear(result, 0, 16);
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++) result[i * 4 + j] = rotation[i * 3 + j] * scale;
                result[i * 4 + 3] = translation[i];
            }
            result[15] = 1;
        }
    }
}
