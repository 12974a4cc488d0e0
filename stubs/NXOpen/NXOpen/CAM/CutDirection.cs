// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>The cut direction of an operation.</summary>
    public partial class CutDirection : TaggedObject
    {
        public enum Types { Climb, Conventional, FollowBoundary, ReverseBoundary, Mixed }
        public Types Type { get; set; } = Types.Climb;
    }
}
