// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>The outcome of a gouge check.</summary>
    public partial class GougeCheckResults : TaggedObject
    {
        public int NumberGouges { get; internal set; }
        public int NumberHolderCollisions { get; internal set; }
    }
}
