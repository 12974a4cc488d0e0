/*
 * Drives a switch to a target name by polling. Each Advance compares current() with target,
 * ignoring case, and fires request at most once while they differ. It reports done only after two
 * matching calls in a row, so mismatch, match, match returns false, false, true.
 */
using System;

namespace ValvaNia.CAM
{
    internal sealed class ElectrodeApplicationTransitionV2
    {
        private readonly string target;
        private readonly Func<string> current;
        private readonly Action request;
        private bool requested;
        private int stable;

        internal Exception RequestError { get; private set; }

        internal ElectrodeApplicationTransitionV2(string target, Func<string> current, Action request)
        {
            this.target = target;
            this.current = current;
            this.request = request;
        }

        internal bool Advance()
        {
            if (string.Equals(current(), target, StringComparison.OrdinalIgnoreCase))
                return ++stable >= 2;
            stable = 0;
            if (!requested)
            {
                requested = true;
                // A failing request is stored in RequestError instead of being thrown, and this
                // instance does not retry it.
                try { request(); }
                catch (Exception ex) { RequestError = ex; }
            }
            return false;
        }
    }

}
