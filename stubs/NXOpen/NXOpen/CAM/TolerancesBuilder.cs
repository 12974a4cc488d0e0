// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Intol (Value0) and outtol (Value1) of an operation.</summary>
    public partial class TolerancesBuilder : TaggedObject
    {
        public double Value0 { get; set; } = 0.03;
        public double Value1 { get; set; } = 0.03;
    }
}
