// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Preferences
{
    public enum Font { Invisible, Hidden, Solid, Dashed, Phantom, Centerline, Dotted, LongDashed, DottedDashed, Original }
}
