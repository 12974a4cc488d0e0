// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricUtilities
{
    /// <summary>One variable-angle point of a draft.</summary>
    public partial class DraftPointData : TaggedObject
    {
    }
}
