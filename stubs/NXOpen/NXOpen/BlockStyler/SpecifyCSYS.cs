// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class SpecifyCSYS : UIBlock
    {

    }
}
