// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>The host's handle of an object; Null is no object.</summary>
    public enum Tag : uint
    {
        Null = 0
    }
}
