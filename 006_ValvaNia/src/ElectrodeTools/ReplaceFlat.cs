/*
 * Entry point that creates a ReplaceFlatDialog and calls its Show method.
 */
using System.Windows.Forms;
using NXOpen;
using NXOpen.BlockStyler;

//------------------------------------------------------------------------------
// Represents Block UI Styler Application
//------------------------------------------------------------------------------
namespace ValvaNia.ElectrodeTools
{
    public class ReplaceFlat
    {
        public static void main()
        {
            ReplaceFlatDialog objTestUI = new ReplaceFlatDialog();
            objTestUI.Show();
            return;
        }
    }
}
