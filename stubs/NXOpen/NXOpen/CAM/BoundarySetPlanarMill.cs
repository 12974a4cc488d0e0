// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>A boundary set of a planar milling operation: custom stock, tolerances and feed.</summary>
    public partial class BoundarySetPlanarMill : BoundarySet
    {
        public enum FeedUnitTypes { None, PerMinute, PerRevolution, Cpm = PerMinute, Cpl = PerRevolution }
        public bool CustomStock { get; set; }
        public double Stock { get; set; }
        public bool CustomTolerance { get; set; }
        public double InTolerance { get; set; }
        public double OutTolerance { get; set; }
        public bool CustomFeed { get; set; }
        public double FeedValue { get; set; }
        public FeedUnitTypes FeedUnit { get; set; } = FeedUnitTypes.PerMinute;
    }
}
