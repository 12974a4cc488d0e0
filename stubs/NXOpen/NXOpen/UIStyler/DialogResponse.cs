// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UIStyler
{
    /// <summary>How an old-style dialog was closed.</summary>
    public enum DialogResponse { Back = 1, Cancel = 2, Ok = 3, Apply = 4, Invalid = 5 }
}
