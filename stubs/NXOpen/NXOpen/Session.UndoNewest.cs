// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Session
    {
        /// <summary>The last undo mark set.</summary>
        public UndoMarkId NewestVisibleUndoMark { get { return (UndoMarkId)lastMark; } }
    }
}
