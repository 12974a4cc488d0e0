// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>A milling boundary set's feed settings.</summary>
    public partial class BoundaryMillingMemberSet : BoundarySet
    {
        public enum FeedUnitTypes { None, PerMinute, PerRevolution, Cpm = PerMinute, Cpl = PerRevolution }
    }
}
