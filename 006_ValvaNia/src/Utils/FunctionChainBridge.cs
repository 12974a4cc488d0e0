using System;

namespace ValvaNia.Utils
{
    /// <summary>
    /// Shared link between the commands and the add-in's entry: the entry sets
    /// OnCancelFunctionChain at start-up, and a command that the user cancels calls
    /// CancelFunctionChain so that no follow-up function runs after it.
    /// </summary>
    public static class FunctionChainBridge
    {
        /// <summary>Set by the add-in's entry (MtImsV2.MainClass.CancelFunctionChain).</summary>
        public static Action OnCancelFunctionChain { get; set; }

        /// <summary>Cancels the pending follow-up of the function chain; does nothing before start-up.</summary>
        public static void CancelFunctionChain()
        {
            OnCancelFunctionChain?.Invoke();
        }
    }
}
