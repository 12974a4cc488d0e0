// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>A clearance: its type and safe distance.</summary>
    public partial class NcmClearanceBuilder : TaggedObject
    {
        public enum ClearanceTypes { None, Automatic, Plane, Point, Cylinder, Sphere, Box, SafeDistance }
        public ClearanceTypes ClearanceType { get; set; } = ClearanceTypes.Automatic;
        public double SafeDistance { get; set; }
        public Plane PlaneXform { get; set; }
        public NXObject Axis { get; set; }
    }
}
