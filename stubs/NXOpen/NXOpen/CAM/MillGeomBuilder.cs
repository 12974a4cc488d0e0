// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Edits a workpiece geometry group.</summary>
    public partial class MillGeomBuilder : ParamBuilder
    {
    }
}
