// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    /// <summary>3x3 matrix arithmetic (row-major arrays of nine).</summary>
    public partial class UFMtx3
    {
        public void Transpose(double[] mtx, double[] result)
        {
            double[] r = new double[9];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    r[j * 3 + i] = mtx[i * 3 + j];
            r.CopyTo(result, 0);
        }

        /// <summary>result = vec times mtx (vec as a row vector).</summary>
        public void VecMultiply(double[] vec, double[] mtx, double[] result)
        {
            double[] r = new double[3];
            for (int j = 0; j < 3; j++)
                r[j] = vec[0] * mtx[j] + vec[1] * mtx[3 + j] + vec[2] * mtx[6 + j];
            r.CopyTo(result, 0);
        }
    }
}
