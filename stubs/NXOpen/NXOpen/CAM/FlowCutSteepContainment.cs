// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Steep containment of a flow cut.</summary>
    public partial class FlowCutSteepContainment : TaggedObject
    {
        public enum CutDirectionTypes { Climb, Conventional, Mixed }
    }
}
