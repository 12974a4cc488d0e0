// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    public partial class Session
    {
        public enum MarkVisibility { Invisible, Visible, AnyVisibility }

        public enum UndoMarkId { }

        private int lastMark;
        private ListingWindow listingWindow;
        private Update updateManager;

        /// <summary>The undo marks set so far, by id (nothing is undone by the stand-in).</summary>
        public Dictionary<UndoMarkId, string> UndoMarks { get; } = new Dictionary<UndoMarkId, string>();

        public UndoMarkId SetUndoMark(MarkVisibility visibility, string name)
        {
            UndoMarkId id = (UndoMarkId)(++lastMark);
            UndoMarks[id] = name;
            return id;
        }

        public void DeleteUndoMark(UndoMarkId markId, string name) { UndoMarks.Remove(markId); }

        public void SetUndoMarkName(UndoMarkId markId, string name) { if (UndoMarks.ContainsKey(markId)) UndoMarks[markId] = name; }

        /// <summary>Goes back to a mark: the marks set after it are dropped (the model itself is not rolled back).</summary>
        public void UndoToMark(UndoMarkId markId, string name)
        {
            foreach (UndoMarkId later in new List<UndoMarkId>(UndoMarks.Keys)) if ((int)later > (int)markId) UndoMarks.Remove(later);
        }

        public ListingWindow ListingWindow { get { return listingWindow ?? (listingWindow = new ListingWindow()); } }

        public Update UpdateManager { get { return updateManager ?? (updateManager = new Update()); } }
    }
}
