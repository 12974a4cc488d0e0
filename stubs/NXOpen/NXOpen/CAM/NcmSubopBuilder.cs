// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Non-cutting moves of a sub-operation: where regions start.</summary>
    public partial class NcmSubopBuilder : TaggedObject
    {
        public enum DefaultRegionStartTypes { Corner, MidPoint }
        public DefaultRegionStartTypes DefaultRegionStart { get; set; } = DefaultRegionStartTypes.MidPoint;
    }
}
