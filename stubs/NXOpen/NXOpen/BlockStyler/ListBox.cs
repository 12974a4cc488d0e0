// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class ListBox : UIBlock
    {
        public void SetListItems(string[] items) { properties.SetStrings("ListItems", items); }

        public string[] GetListItems() { return properties.GetStrings("ListItems"); }

        public int SelectedItemIndex { get { return properties.Get<int>("SelectedItemIndex", -1); } set { properties.SetInteger("SelectedItemIndex", value); } }

        public string[] GetSelectedItemStrings()
        {
            string[] items = GetListItems();
            int i = SelectedItemIndex;
            return i >= 0 && i < items.Length ? new[] { items[i] } : new string[0];
        }

        internal override void TakeAnswer(string answer)
        {
            int index = Array.IndexOf(GetListItems(), answer);
            SelectedItemIndex = index >= 0 ? index : int.Parse(answer);
        }
    }
}
