// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Edits a fixed-axis surface contour operation.</summary>
    public partial class SurfaceContourBuilder : MillOperationBuilder
    {
        public enum CutDirectionTypes { Climb, Conventional, Mixed }
        public DmareaMillingBuilder DmareaMillingBuilder { get { return P<DmareaMillingBuilder>("DmareaMilling"); } }
        public FlowCutBuilder FlowBuilder { get { return P<FlowCutBuilder>("Flow"); } }
    }
}
