// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Edits a hole-making tool.</summary>
    public partial class DrillToolBuilder : MillingToolBuilder
    {
    }
}
