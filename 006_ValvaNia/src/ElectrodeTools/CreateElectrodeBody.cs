/*
 * Entry point that opens the electrode body dialog in edit mode when a work part exists, and
 * otherwise returns without doing anything.
 */
using System.Windows.Forms;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using ValvaNia.Utils;
using ValvaNia.Entity;
using ValvaNia.Dialog.ElectrodeTools;

namespace ValvaNia.ElectrodeTools
{
    public class CreateElectrodeBody
    {
        public static void Main()
        {
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }
            CreateElectrodeBodyDialog form = new CreateElectrodeBodyDialog();
            form.Show(NXOpen.BlockStyler.BlockDialog.DialogMode.Edit);
        }
    }
}
