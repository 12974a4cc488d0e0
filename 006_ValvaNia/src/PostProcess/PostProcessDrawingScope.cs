using System;
using ValvaNia.Utils;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// While program sheets are drawn silently, the part's display state is put back (layers,
    /// work view, display) when the scope ends, also after an exception. A failed restore is
    /// reported through onRestoreFailed and does not throw.
    /// </summary>
    internal sealed class PostProcessDrawingScope : IDisposable
    {
        private readonly bool active;
        private readonly OriginalPartStaus partState;
        private readonly Action<string> onRestoreFailed;
        private readonly Action<string> trace;
        private bool disposed;

        public PostProcessDrawingScope(bool active, OriginalPartStaus partState, Action<string> onRestoreFailed, Action<string> trace)
        {
            this.active = active && partState != null;
            this.partState = partState;
            this.onRestoreFailed = onRestoreFailed;
            this.trace = trace;
        }

        public void Dispose()
        {
            if (disposed || !active)
                return;
            disposed = true;
            trace?.Invoke("恢复出图状态 BEGIN");
            try
            {
                partState.ToOrigianlState();
            }
            catch (Exception ex)
            {
                onRestoreFailed?.Invoke(ex.Message);
            }
            trace?.Invoke("恢复出图状态 END");
        }
    }
}
