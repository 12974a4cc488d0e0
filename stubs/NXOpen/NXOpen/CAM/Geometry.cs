// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>A geometry of an operation or group (part, blank, cut area ...): a list of geometry sets.</summary>
    public partial class Geometry : TaggedObject
    {
        public GeometrySetList GeometryList { get; } = new GeometrySetList();
        public void InitializeData(bool isAutoDefined) { }
        public GeometrySet CreateGeometrySet() { return new GeometrySet(); }
    }
}
