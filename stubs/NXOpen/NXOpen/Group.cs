// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>A group of objects (its members are kept by the function library's group calls).</summary>
    public partial class Group : DisplayableObject
    {
    }
}
