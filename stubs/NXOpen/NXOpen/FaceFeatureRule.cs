// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>Selects the faces of the given features.</summary>
    public partial class FaceFeatureRule : SelectionIntentRule
    {
    }
}
