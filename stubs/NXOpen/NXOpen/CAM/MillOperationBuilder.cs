// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Edits a milling operation.</summary>
    public partial class MillOperationBuilder : OperationBuilder
    {
        public FeedsBuilder FeedsBuilder { get { FeedsBuilder f = P<FeedsBuilder>("Feeds"); f.Target = Target; return f; } }
        public MillCutParameters CutParameters { get { return P<MillCutParameters>("CutParameters"); } }
        public Tool ReferenceTool { get { return P<ParamSlot<Tool>>("ReferenceTool").Value; } set { P<ParamSlot<Tool>>("ReferenceTool").Value = value; } }
        public Geometry CutAreaGeometry { get { return P<Geometry>("CutAreaGeometry"); } }
        public Geometry PartGeometry { get { return P<Geometry>("PartGeometry"); } }
        public Geometry WallGeometry { get { return P<Geometry>("WallGeometry"); } }
        public Boundary TrimBoundary { get { return P<Boundary>("TrimBoundary"); } }
        public Boundary BlankBoundary { get { return P<Boundary>("BlankBoundary"); } }
        public CutPatternBuilder CutPattern { get { return P<CutPatternBuilder>("CutPattern"); } }
        public CutLevel CutLevel { get { return P<CutLevel>("CutLevel"); } }
    }
}
