// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>One member (curve or edge) of a boundary set.</summary>
    public partial class BoundaryMemberSet : TaggedObject
    {
        public NXObject Curve { get; internal set; }
    }
}
