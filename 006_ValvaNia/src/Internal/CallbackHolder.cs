/*
 * Holds a callback delegate that takes a CallbackHolder; only code in the same assembly can assign
 * it.
 */
using System;

namespace ValvaNia.Internal
{
    internal class CallbackHolder
    {
        public Action<CallbackHolder> Callback { get; internal set; }
    }
}
