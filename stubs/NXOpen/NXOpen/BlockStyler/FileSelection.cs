// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class FileSelection : UIBlock
    {
        public string Path { get { return properties.GetString("Path"); } set { properties.SetString("Path", value); } }

        public string Filter { get { return properties.GetString("Filter"); } set { properties.SetString("Filter", value); } }

        internal override void TakeAnswer(string answer) { Path = answer; }
    }
}
