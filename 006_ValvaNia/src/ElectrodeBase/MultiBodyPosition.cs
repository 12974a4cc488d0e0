using System.Drawing;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// One electrode of a multi-body set as drawn in the set's picture: where it is in the
    /// picture, and its spark gap type (R, S or F).
    /// </summary>
    public class MultiBodyPosition
    {
        /// <summary>The electrode's cell in the picture, in picture pixels.</summary>
        public Rectangle PosRegion { get; set; }

        /// <summary>The electrode's spark gap type: R rough, S semi-finish, F fine.</summary>
        public string PoleType { get; set; }
    }
}
