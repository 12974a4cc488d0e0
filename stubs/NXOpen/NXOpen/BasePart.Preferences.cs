// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class BasePart
    {
        private PartPreferences preferences;

        /// <summary>The part's preferences (on the base part, so drawings and parts share it).</summary>
        public PartPreferences Preferences { get { return preferences ?? (preferences = new PartPreferences()); } }
    }
}
