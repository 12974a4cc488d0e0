// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>The boundary of an operation (trim, blank ...): its boundary sets.</summary>
    public partial class Boundary : TaggedObject
    {
        public BoundarySetList BoundaryList { get; } = new BoundarySetList();
        public BoundaryMillingSet CreateBoundaryMillingSet() { return new BoundaryMillingSet(); }
        /// <summary>Adds a closed boundary set made from a face and returns the sets added.</summary>
        public BoundarySet[] AppendFaceBoundary(Face face, bool ignoreHoles, bool ignoreIslands, bool ignoreChamfers, BoundarySet.ToolSideTypes toolSide) { var set = new BoundaryMillingSet { ToolSide = toolSide }; set.SelectObject.Value = face; BoundaryList.Append(set); return new BoundarySet[] { set }; }
    }
}
