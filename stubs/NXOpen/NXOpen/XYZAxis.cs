// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public enum XYZAxis { XAxis, YAxis, ZAxis }
}
