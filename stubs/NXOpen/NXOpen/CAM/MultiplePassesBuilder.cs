// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Several passes of a planar operation.</summary>
    public partial class MultiplePassesBuilder : TaggedObject
    {
        public enum StepMethodTypes { Increment, Stepover, Passes }
        public InheritableToolDepBuilder PartStockOffset { get; } = new InheritableToolDepBuilder();
        public bool DoSidePasses { get; set; }
        public StepMethodTypes SideStepMethod { get; set; } = StepMethodTypes.Increment;
        public InheritableToolDepBuilder SideIncrement { get; } = new InheritableToolDepBuilder();
    }
}
