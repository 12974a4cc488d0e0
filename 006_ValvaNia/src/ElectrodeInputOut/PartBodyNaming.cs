/*
 * Opens the body naming dialog filled with the current part's bodies, then turns body highlighting
 * off after showing it.
 */
using System.Collections.Generic;

using ValvaNia.ElectrodeInfo;

namespace ValvaNia.ElectrodeInputOut
{
    /// <summary>
    /// Part body naming entry
    /// </summary>
    public class PartBodyNaming
    {
        public static void Main()
        {
            var window = new PartBodyNamingDialog();
            window.Data = ElectrodeInfoEntrance.GetCurrentPartBodys();
            window.Show();
            window.SetBodyHighlight(false);
        }
    }

    /// <summary>
    /// Component naming data class
    /// </summary>
    public class PartBodyNamingData
    {
        /// <summary>
        /// Both lists start empty rather than null, so callers can add to them without creating
        /// them first.
        /// </summary>
        public System.Collections.Generic.List<NXOpen.Body> Bodys { get; set; } = new List<NXOpen.Body>();
        public System.Collections.Generic.List<string> BodysName { get; set; } = new List<string>();
    }
}
