// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>A feed rate: its value and unit.</summary>
    public partial class FeedRateBuilder : TaggedObject
    {
        public double Value { get; set; }
        public FeedRateUnit Unit { get; set; } = FeedRateUnit.PerMinute;
    }
}
