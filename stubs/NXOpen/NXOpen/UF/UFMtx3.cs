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

        /// <summary>result = mtx times vec (vec as a column vector): each component is vec
        /// projected on one row of mtx.</summary>
        public void VecMultiply(double[] vec, double[] mtx, double[] result)
        {
            double[] r = new double[3];
            for (int i = 0; i < 3; i++)
                r[i] = mtx[i * 3] * vec[0] + mtx[i * 3 + 1] * vec[1] + mtx[i * 3 + 2] * vec[2];
            r.CopyTo(result, 0);
        }
    }
}
