// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Area milling drive: its stepover and the depth per cut on steep areas.</summary>
    public partial class DmareaMillingBuilder : TaggedObject
    {
        public StepoverBuilder StepoverBuilder { get; } = new StepoverBuilder();
        public SteepCuttingBuilder SteepCutting { get; } = new SteepCuttingBuilder();
    }
}
