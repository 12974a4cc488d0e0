// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>An orientation held by the part.</summary>
    public partial class NXMatrix : NXObject
    {
        public Matrix3x3 Element { get; set; } = new Matrix3x3 { Xx = 1, Yy = 1, Zz = 1 };
    }
}
