// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Edits a face milling operation.</summary>
    public partial class FaceMillingBuilder : MillOperationBuilder
    {
        public StepoverBuilder BndStepover { get { return P<StepoverBuilder>("BndStepover"); } }
        public InheritableToolDepBuilder DepthPerCut { get { return P<InheritableToolDepBuilder>("DepthPerCut"); } }
    }
}
