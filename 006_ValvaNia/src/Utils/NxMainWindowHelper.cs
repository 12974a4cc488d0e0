using System;
using System.Diagnostics;

namespace ValvaNia.Utils
{
    /// <summary>The CAD host's main window (the add-in runs inside the host's process).</summary>
    public static class NxMainWindowHelper
    {
        /// <summary>The main window handle of the current process; IntPtr.Zero when it has none or cannot be read.</summary>
        public static IntPtr GetNxMainWindowHandle()
        {
            try
            {
                using (Process process = Process.GetCurrentProcess())
                {
                    return process.MainWindowHandle;
                }
            }
            catch (Exception)
            {
                return IntPtr.Zero;
            }
        }
    }
}
