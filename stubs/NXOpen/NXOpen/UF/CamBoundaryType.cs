// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.UF
{
    public enum CamBoundaryType
    {
        CamBoundaryTypeOpen, CamBoundaryTypeClosed, BoundaryTypeOpen = CamBoundaryTypeOpen, BoundaryTypeClosed = CamBoundaryTypeClosed
    }
}
