// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public static partial class PlaneTypes
    {
        public enum AlternateType { One, Two, Three, Four, Five, Six, Seven, Eight }
    }
}
