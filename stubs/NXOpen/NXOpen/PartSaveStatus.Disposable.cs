// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class PartSaveStatus : System.IDisposable
    {
        /// <summary>Objects that could not be saved (the stand-in saves all).</summary>
        public int NumberUnsavedObjects { get { return 0; } }
    }
}
