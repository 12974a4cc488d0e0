// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public struct Vector3d
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }

        public override string ToString() { return "[X=" + X + ",Y=" + Y + ",Z=" + Z + "]"; }
    }
}
