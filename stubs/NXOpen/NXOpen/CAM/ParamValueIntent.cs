// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    public enum ParamValueIntent
    {
        PartUnits, ToolDep, Single, Simple, Distance, Metric, DiaPct, DiameterFactor, FluteLength, FluteLengthFactor
    }
}
