// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.BlockStyler
{
    public partial class ListBox
    {
        public delegate int AddCallback(ListBox listBox);

        public delegate int DeleteCallback(ListBox listBox);

        /// <summary>Called when the user presses the list's add or delete button.</summary>
        public AddCallback OnAdd { get; private set; }

        public DeleteCallback OnDelete { get; private set; }

        public void SetAddHandler(AddCallback handler) { OnAdd = handler; }

        public void SetDeleteHandler(DeleteCallback handler) { OnDelete = handler; }
    }
}
