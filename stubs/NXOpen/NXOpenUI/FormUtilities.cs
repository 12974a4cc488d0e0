// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Windows.Forms;

namespace NXOpenUI
{
    /// <summary>Windows Forms helpers of the host's UI.</summary>
    public static class FormUtilities
    {
        /// <summary>Makes the form a child of the host's main window (the stand-in has none, so the form stays on its own).</summary>
        public static void ReparentForm(Form form) { }

        /// <summary>Gives the form the host's icon (the stand-in keeps the form's own icon).</summary>
        public static void SetApplicationIcon(Form form) { }
    }
}
