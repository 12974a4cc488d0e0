// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>A stepover or depth per cut: its type and the distance, scallop or percentage that goes with it.</summary>
    public partial class StepoverBuilder : TaggedObject
    {
        public enum StepoverTypes { Constant, Scallop, PercentToolFlat, Multiple, VariableAverage, VariableMax, Distance, ConstantDistance, ConstantDepth, ScallopHeight }
        public StepoverTypes StepoverType { get; set; } = StepoverTypes.Constant;
        public InheritableToolDepBuilder DistanceBuilder { get; } = new InheritableToolDepBuilder();
        public InheritableToolDepBuilder ScallopBuilder { get; } = new InheritableToolDepBuilder();
        public InheritableDoubleBuilder PercentToolFlatBuilder { get; } = new InheritableDoubleBuilder();
    }
}
