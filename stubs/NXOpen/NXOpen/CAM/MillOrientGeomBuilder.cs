// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Edits a machine coordinate system group: its coordinate system and clearance.</summary>
    public partial class MillOrientGeomBuilder : ParamBuilder
    {
        public CartesianCoordinateSystem Mcs { get { return P<ParamSlot<CartesianCoordinateSystem>>("Mcs").Value; } set { P<ParamSlot<CartesianCoordinateSystem>>("Mcs").Value = value; } }
        public NcmClearanceBuilder TransferClearanceBuilder { get { return P<NcmClearanceBuilder>("TransferClearance"); } }
    }
}
