// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    public partial class UFView
    {
        /// <summary>Sets a view's orientation from a row-major 3x3 matrix (9 values).</summary>
        public void SetRotation(Tag view, double[] matrix)
        {
            if (Utilities.NXObjectManager.Get(view) is View v && matrix != null && matrix.Length >= 9)
            {
                var m = new Matrix3x3 { Xx = matrix[0], Xy = matrix[1], Xz = matrix[2], Yx = matrix[3], Yy = matrix[4], Yz = matrix[5], Zx = matrix[6], Zy = matrix[7], Zz = matrix[8] };
                v.SetRotationTranslationScale(m, v.Origin, v.Scale);
            }
        }
    }
}
