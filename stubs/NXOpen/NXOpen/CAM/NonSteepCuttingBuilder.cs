// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Cutting of the non-steep areas: stepover and depth per cut.</summary>
    public partial class NonSteepCuttingBuilder : TaggedObject
    {
        public StepoverBuilder Stepover { get; } = new StepoverBuilder();
        public StepoverBuilder DepthPerCut { get; } = new StepoverBuilder();
    }
}
