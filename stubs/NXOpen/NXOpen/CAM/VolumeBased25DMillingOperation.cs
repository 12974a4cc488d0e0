// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>A volume-based 2.5D milling operation.</summary>
    public partial class VolumeBased25DMillingOperation : MillOperation
    {
    }
}
