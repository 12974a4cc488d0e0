using System.Threading;

namespace ValvaNia.Utils
{
    /// <summary>
    /// Tells whether code runs on the host's main thread, the only one from which the host's API
    /// may be called.
    /// </summary>
    public static class NxThreadHelper
    {
        /// <summary>
        /// The host calls the add-in on its main thread, a foreground thread of its own; worker
        /// threads (thread pool, background threads) are not it.
        /// </summary>
        public static bool IsOnNxMainThread()
        {
            Thread current = Thread.CurrentThread;
            return !current.IsThreadPoolThread && !current.IsBackground;
        }
    }
}
