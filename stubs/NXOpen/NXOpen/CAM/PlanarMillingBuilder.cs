// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Edits a planar milling operation.</summary>
    public partial class PlanarMillingBuilder : MillOperationBuilder
    {
        public StepoverBuilder BndStepover { get { return P<StepoverBuilder>("BndStepover"); } }

        public NcmPlanarBuilder NonCuttingBuilder { get { return P<NcmPlanarBuilder>("NonCutting"); } }

        /// <summary>Planar milling keeps its trim boundaries as planar boundary sets.</summary>
        public new BoundaryPlanarMill TrimBoundary { get { return P<BoundaryPlanarMill>("TrimBoundaryPlanar"); } }

        public BoundaryPlanarMill PartBoundary { get { return P<BoundaryPlanarMill>("PartBoundary"); } }

        public MultiplePassesBuilder MultiplePasses { get { return P<MultiplePassesBuilder>("MultiplePasses"); } }
    }
}
