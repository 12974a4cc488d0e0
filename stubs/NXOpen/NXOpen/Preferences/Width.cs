// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Preferences
{
    public enum Width { Thin, Normal, Thick, One, Two, Three, Four, Five, Six, Seven, Eight, Nine, Original }
}
