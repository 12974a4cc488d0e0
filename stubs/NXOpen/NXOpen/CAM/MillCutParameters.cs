// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>The cutting parameters of a milling operation: stock, tolerances, direction, angle and order.</summary>
    public partial class MillCutParameters : TaggedObject
    {
        public InheritableDoubleBuilder PartStock { get; } = new InheritableDoubleBuilder();
        public InheritableDoubleBuilder FloorStock { get; } = new InheritableDoubleBuilder();
        public InheritableDoubleBuilder CheckStock { get; } = new InheritableDoubleBuilder();
        public InheritableDoubleBuilder BlankDistance { get; } = new InheritableDoubleBuilder();
        public TolerancesBuilder Tolerances { get; } = new TolerancesBuilder();
        public CutDirection CutDirection { get; } = new CutDirection();
        public CutAngle CutAngle { get; } = new CutAngle();
        public CutParametersCutOrderTypes CutOrder { get; set; }
        public CutParametersPatternDirectionTypes PatternDirection { get; set; }
        public MultiDepthCutBuilder MultiDepthCut { get; } = new MultiDepthCutBuilder();
    }
}
