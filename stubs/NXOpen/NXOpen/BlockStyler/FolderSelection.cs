// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class FolderSelection : UIBlock
    {
        public string Path { get { return properties.GetString("Path"); } set { properties.SetString("Path", value); } }

        internal override void TakeAnswer(string answer) { Path = answer; }
    }
}
