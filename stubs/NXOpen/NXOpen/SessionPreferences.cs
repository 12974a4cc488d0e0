// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>The session's preferences.</summary>
    public partial class SessionPreferences
    {
        public Preferences.SessionModeling Modeling { get; } = new Preferences.SessionModeling();
    }
}
