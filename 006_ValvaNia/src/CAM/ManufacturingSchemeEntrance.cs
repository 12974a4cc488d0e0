/*
 * Entry point that shows the manufacturing scheme dialog in a loop until the user finishes. OK or
 * a plain Cancel returns. A Cancel carrying the ColumnSetting flag opens column settings for the
 * item tree and then shows the dialog again, and any other response also shows it again.
 * Exceptions are reported in an NX error message box.
 */
using GalnoZo.Utils;
using ValvaNia.Entity;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using UI = NXOpen.UI;


namespace ValvaNia.CAM
{
    public class ManufacturingSchemeEntrance
    {
        public static void Main()
        {
            ManufacturingSchemeDialog manufacturingSchemeBlock = null;
            try
            {
                manufacturingSchemeBlock = new ManufacturingSchemeDialog();
                while (true)
                {
                    Selection.Response response = manufacturingSchemeBlock.Show();

                    if (response == Selection.Response.Ok)
                    {
                        return;
                    }

                    // DialogResult is a flag set, so the ColumnSetting bit is tested with a mask.
                    // The tree manager may be null, in which case nothing opens before the dialog
                    // reappears.
                    if (response == Selection.Response.Cancel && (manufacturingSchemeBlock.DialogResult & DialogResultEnum.ColumnSetting) == DialogResultEnum.ColumnSetting)
                    {
                        manufacturingSchemeBlock.treeManufacturingSchemeItemManager?.ToSetting();
                        continue;
                    }
                    if (response == Selection.Response.Cancel && manufacturingSchemeBlock.DialogResult != DialogResultEnum.ColumnSetting)
                    {

                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

        }

    }
}
