// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>A boundary set of a milling operation: custom stock and feed.</summary>
    public partial class BoundaryMillingSet : BoundaryMillingMemberSet
    {
        public bool CustomStock { get; set; }
        public double Stock { get; set; }
        public bool CustomFeedRate { get; set; }
        public double FeedValue { get; set; }
        public FeedUnitTypes FeedUnit { get; set; } = FeedUnitTypes.PerMinute;
    }
}
