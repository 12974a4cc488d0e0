// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class ModelingView
    {
        /// <summary>The view's axis in absolute coordinates: the matching row of its orientation matrix.</summary>
        public Vector3d GetAxis(XYZAxis axis)
        {
            Matrix3x3 m = Matrix;
            switch (axis)
            {
                case XYZAxis.XAxis: return new Vector3d(m.Xx, m.Xy, m.Xz);
                case XYZAxis.YAxis: return new Vector3d(m.Yx, m.Yy, m.Yz);
                default: return new Vector3d(m.Zx, m.Zy, m.Zz);
            }
        }

        public void Orient(Matrix3x3 matrix) { SetRotationTranslationScale(matrix, Origin, Scale); }
    }
}
