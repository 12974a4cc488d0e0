// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;

namespace NXOpen
{
    /// <summary>Errors an operation collected (empty when it succeeded).</summary>
    public class ErrorList : IDisposable
    {
        internal readonly List<string> errors = new List<string>();

        public int Length => errors.Count;

        public void Dispose() { }
    }
}
