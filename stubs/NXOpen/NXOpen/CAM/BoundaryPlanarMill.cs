// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>The boundary of a planar milling operation: its boundary sets.</summary>
    public partial class BoundaryPlanarMill : TaggedObject
    {
        public BoundarySetList BoundaryList { get; } = new BoundarySetList();
        public BoundarySetPlanarMill CreateBoundarySetPlanarMill() { return new BoundarySetPlanarMill(); }
        public BoundarySet[] AppendFaceBoundary(Face face, bool ignoreHoles, bool ignoreIslands, bool ignoreChamfers, BoundarySet.ToolSideTypes toolSide, int planeType, int boundaryType) { var set = new BoundarySetPlanarMill { ToolSide = toolSide }; set.SelectObject.Value = face; BoundaryList.Append(set); return new BoundarySet[] { set }; }
    }
}
