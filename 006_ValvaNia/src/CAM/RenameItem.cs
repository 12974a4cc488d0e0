/*
 * Shows the rename dialog and returns the Name it captured, which stays null unless apply_cb read
 * the text field.
 */
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Utilities;
using System.Security.Cryptography;
using NXOpen.UF;
using ValvaNia.Base;

namespace ValvaNia.CAM
{
    public class RenameItem
    {
        public static string Main()
        {


            RenameItemDialog theRenameDialog= new RenameItemDialog();
            theRenameDialog.Show();
           
            return theRenameDialog.Name;
        }
    }
}
