/*
 * Gates a refresh request so that it fires only after two consecutive ready observations report
 * the same context.
 */
namespace ValvaNia.CAM
{
    // Holds the final actual-navigation request until every lazy NX object is current.
    internal sealed class ElectrodeBatchNavigatorRequestV2
    {
        private string previousContext;

        internal bool Pending { get; private set; }
        internal int Attempts { get; private set; }

        internal void Request()
        {
            Pending = true;
            Attempts = 0;
            previousContext = null;
        }

        internal void Cancel()
        {
            Pending = false;
            previousContext = null;
        }

        /// <summary>
        /// Each call counts an attempt; a not-ready or empty context resets the comparison, and a
        /// new context is stored to wait for the next call, so contexts A, B, B return false,
        /// false, true and clear Pending.
        /// </summary>
        internal bool Observe(string context, bool ready)
        {
            if (!Pending) return false;
            Attempts++;
            if (!ready || string.IsNullOrEmpty(context))
            {
                previousContext = null;
                return false;
            }
            if (previousContext != context)
            {
                previousContext = context;
                return false;
            }
            Cancel();
            return true;
        }
    }
}
