// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Flow cut drive: cutting of the non-steep areas.</summary>
    public partial class FlowCutBuilder : TaggedObject
    {
        public NonSteepCuttingBuilder NonSteepCutting { get; } = new NonSteepCuttingBuilder();
    }
}
