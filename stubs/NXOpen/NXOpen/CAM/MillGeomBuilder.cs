// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Edits a workpiece geometry group: its part and blank.</summary>
    public partial class MillGeomBuilder : ParamBuilder
    {
        public Geometry PartGeometry { get { return P<Geometry>("PartGeometry"); } }
        public GeometryGroup BlankGeometry { get { return P<GeometryGroup>("BlankGeometry"); } }
        public Geometry CheckGeometry { get { return P<Geometry>("CheckGeometry"); } }
    }
}
