// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Preferences
{
    /// <summary>Where a view's wireframe colours come from.</summary>
    public enum GeneralWireframeColorSourceOption { Body, Part, Unique }
}
