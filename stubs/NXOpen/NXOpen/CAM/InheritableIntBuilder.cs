// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>An integer parameter value.</summary>
    public partial class InheritableIntBuilder : TaggedObject
    {
        public int Value { get; set; }
    }
}
