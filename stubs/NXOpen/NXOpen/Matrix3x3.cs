// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>Rows are the X, Y and Z axes.</summary>
    public struct Matrix3x3
    {
        public double Xx;
        public double Xy;
        public double Xz;
        public double Yx;
        public double Yy;
        public double Yz;
        public double Zx;
        public double Zy;
        public double Zz;
    }
}
