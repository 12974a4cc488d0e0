// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Face
    {
        /// <summary>
        /// The rectangle of the face's stored box (no geometry is computed): its four corners in
        /// turn, counter-clockwise about the stored normal. The box side lies square to the normal's
        /// main axis (else to the box's thinnest axis), on the side the normal points to. Null when
        /// the face has no stored box.
        /// </summary>
        internal Point3d[] Outline()
        {
            if (Box == null) return null;
            int k = 0;
            for (int i = 1; i < 3; i++)
                if (Normal != null ? System.Math.Abs(Normal[i]) > System.Math.Abs(Normal[k]) : Box[i + 3] - Box[i] < Box[k + 3] - Box[k]) k = i;
            bool back = Normal != null && Normal[k] < 0;
            int u = (k + 1) % 3, v = (k + 2) % 3;
            double[][] corners = { new[] { Box[u], Box[v] }, new[] { Box[u + 3], Box[v] }, new[] { Box[u + 3], Box[v + 3] }, new[] { Box[u], Box[v + 3] } };
            if (back) System.Array.Reverse(corners);
            return System.Array.ConvertAll(corners, c =>
            {
                double[] p = new double[3];
                p[k] = back ? Box[k] : Box[k + 3];
                p[u] = c[0];
                p[v] = c[1];
                return new Point3d(p[0], p[1], p[2]);
            });
        }
    }
}
