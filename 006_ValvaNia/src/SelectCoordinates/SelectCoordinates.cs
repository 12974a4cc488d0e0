/*
 * Entry point that creates a SelectCoordinatesDialog and shows it in Edit mode; Main returns as
 * soon as Show returns.
 */
using System.Windows.Forms;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Utilities;
using NXOpen.UF;

namespace ValvaNia.SelectCoordinates
{
    public class SelectCoordinates
    {
        public static void Main()
        {

            SelectCoordinatesDialog theDialog = new SelectCoordinatesDialog();

            // Launches the dialog in the non-modal state
            theDialog.Show(BlockDialog.DialogMode.Edit);

        }
    }
}
