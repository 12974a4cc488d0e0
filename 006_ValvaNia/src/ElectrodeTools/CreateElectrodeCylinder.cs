/*
 * Entry point for the tool: returns at once unless PubTools.CheckWorkPrtExist passes, then shows
 * the cylinder dialog in edit mode. The OK response leads to no further action here.
 */
using ValvaNia.Utils;
using NXOpen.BlockStyler;

namespace ValvaNia.ElectrodeTools
{
    public class CreateElectrodeCylinder
    {
        public static void Main()
        {
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }

            CreateElectrodeCylinderDialog dialog = new CreateElectrodeCylinderDialog();
            NXOpen.Selection.Response res = dialog.Show(BlockDialog.DialogMode.Edit);

            if (res == NXOpen.Selection.Response.Ok)
            {
            }
        }
    }
}
