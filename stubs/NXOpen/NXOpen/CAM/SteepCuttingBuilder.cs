// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Cutting of the steep areas.</summary>
    public partial class SteepCuttingBuilder : TaggedObject
    {
        public StepoverBuilder DepthPerCut { get; } = new StepoverBuilder();
    }
}
