// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;

namespace NXOpen.UF
{
    /// <summary>3D vector arithmetic.</summary>
    public partial class UFVec3
    {
        /// <summary>The angle from vec1 to vec2 in radians (0..2 pi), positive about refVec.</summary>
        public void AngleBetween(double[] vec1, double[] vec2, double[] refVec, out double angle)
        {
            double dot = vec1[0] * vec2[0] + vec1[1] * vec2[1] + vec1[2] * vec2[2];
            double[] c = { vec1[1] * vec2[2] - vec1[2] * vec2[1], vec1[2] * vec2[0] - vec1[0] * vec2[2], vec1[0] * vec2[1] - vec1[1] * vec2[0] };
            double cross = Math.Sqrt(c[0] * c[0] + c[1] * c[1] + c[2] * c[2]);
            angle = Math.Atan2(cross, dot);
            if (c[0] * refVec[0] + c[1] * refVec[1] + c[2] * refVec[2] < 0) angle = 2 * Math.PI - angle;
        }
    }
}
