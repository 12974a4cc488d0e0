// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Several depths of cut: the increment between them.</summary>
    public partial class MultiDepthCutBuilder : TaggedObject
    {
        public InheritableDoubleBuilder Increment { get; } = new InheritableDoubleBuilder();
    }
}
