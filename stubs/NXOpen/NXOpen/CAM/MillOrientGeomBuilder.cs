// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Edits a machine coordinate system group: its coordinate system and clearance.</summary>
    public partial class MillOrientGeomBuilder : ParamBuilder
    {
        /// <summary>The group's coordinate system: absolute until one is given, as the host makes an MCS group.</summary>
        public CartesianCoordinateSystem Mcs
        {
            get { var slot = P<ParamSlot<CartesianCoordinateSystem>>("Mcs"); return slot.Value ?? (slot.Value = new CartesianCoordinateSystem { Orientation = new NXMatrix { Element = new Matrix3x3 { Xx = 1, Yy = 1, Zz = 1 } } }); }
            set { P<ParamSlot<CartesianCoordinateSystem>>("Mcs").Value = value; }
        }
        public NcmClearanceBuilder TransferClearanceBuilder { get { return P<NcmClearanceBuilder>("TransferClearance"); } }
    }
}
