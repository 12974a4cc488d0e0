// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class Button : UIBlock
    {
        /// <summary>Pressing a button only runs the update callback.</summary>
        internal override void TakeAnswer(string answer) { }
    }
}
