// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>A distance parameter that may depend on the tool (given in part units or as a percentage of the tool).</summary>
    public partial class InheritableToolDepBuilder : TaggedObject
    {
        public double Value { get; set; }
        public ParamValueIntent Intent { get; set; } = ParamValueIntent.PartUnits;
        public bool InheritanceStatus { get; set; }
    }
}
