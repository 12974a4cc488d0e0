// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.BlockStyler
{
    public partial class StringBlock
    {
        /// <summary>The choices offered in the string block's drop-down list.</summary>
        public void SetListItems(string[] items) { properties.SetStrings("ListItems", items); }
    }
}
