// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Preferences
{
    /// <summary>Modeling preferences of the session.</summary>
    public partial class SessionModeling
    {
        /// <summary>Whether deleting asks for confirmation (off in the stand-in).</summary>
        public bool NotifyOnDelete { get; set; }
    }
}
