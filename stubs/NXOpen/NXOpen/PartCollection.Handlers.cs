// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    public partial class PartCollection
    {
        public delegate void WorkPartChangedHandler(BasePart newWorkPart);

        public delegate void PartClosedHandler(BasePart part);

        public delegate void PartOpenedHandler(BasePart part);

        public delegate void PartSavedHandler(BasePart part);

        private int lastHandlerId;
        private readonly Dictionary<int, WorkPartChangedHandler> workPartChangedHandlers = new Dictionary<int, WorkPartChangedHandler>();
        private readonly Dictionary<int, PartClosedHandler> partClosedHandlers = new Dictionary<int, PartClosedHandler>();
        private readonly Dictionary<int, PartOpenedHandler> partOpenedHandlers = new Dictionary<int, PartOpenedHandler>();
        private readonly Dictionary<int, PartSavedHandler> partSavedHandlers = new Dictionary<int, PartSavedHandler>();

        /// <summary>Registers a handler called when a part is opened from its file; returns its id.</summary>
        public int AddPartOpenedHandler(PartOpenedHandler handler) { partOpenedHandlers[++lastHandlerId] = handler; return lastHandlerId; }

        /// <summary>Registers a handler called after a part is saved; returns its id.</summary>
        public int AddPartSavedHandler(PartSavedHandler handler) { partSavedHandlers[++lastHandlerId] = handler; return lastHandlerId; }

        internal void RaisePartOpened(BasePart part) { foreach (PartOpenedHandler h in new List<PartOpenedHandler>(partOpenedHandlers.Values)) h(part); }

        internal void RaisePartSaved(BasePart part) { foreach (PartSavedHandler h in new List<PartSavedHandler>(partSavedHandlers.Values)) h(part); }

        /// <summary>Registers a handler called when the work part changes; returns its id.</summary>
        public int AddWorkPartChangedHandler(WorkPartChangedHandler handler) { workPartChangedHandlers[++lastHandlerId] = handler; return lastHandlerId; }

        public void RemoveWorkPartChangedHandler(int id) { workPartChangedHandlers.Remove(id); }

        /// <summary>Registers a handler called when a part is closed; returns its id.</summary>
        public int AddPartClosedHandler(PartClosedHandler handler) { partClosedHandlers[++lastHandlerId] = handler; return lastHandlerId; }

        public void RemovePartClosedHandler(int id) { partClosedHandlers.Remove(id); }

        internal void RaiseWorkPartChanged(BasePart part) { foreach (WorkPartChangedHandler h in new List<WorkPartChangedHandler>(workPartChangedHandlers.Values)) h(part); }

        internal void RaisePartClosed(BasePart part) { foreach (PartClosedHandler h in new List<PartClosedHandler>(partClosedHandlers.Values)) h(part); }
    }
}
