// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>The cut angle of an operation.</summary>
    public partial class CutAngle : TaggedObject
    {
        public enum Types { Automatic, LongestEdge, Specify, Vector }
        public Types Type { get; set; } = Types.Automatic;
        public double Value { get; set; }
        public Direction Vector { get; set; }
    }
}
