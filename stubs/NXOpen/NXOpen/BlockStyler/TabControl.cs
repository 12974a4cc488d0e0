// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class TabControl : UIBlock
    {
        /// <summary>The index of the page shown.</summary>
        public int ActivePage { get { return properties.GetInteger("ActivePage"); } set { properties.SetInteger("ActivePage", value); } }
    }
}
