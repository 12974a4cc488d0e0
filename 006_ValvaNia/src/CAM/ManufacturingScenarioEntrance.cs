/*
 * Shows the manufacturing scenario dialog repeatedly until the user finishes it. Ok ends the loop.
 * Cancel with the SelectTool flag opens the tool picker for the current library, writes the chosen
 * tool's name into the current scheme item row, and shows the dialog again. Any other Cancel ends
 * the loop. Exceptions are reported in an NX error message box.
 */
using System;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;
using ValvaNia.Utils;
using static NXOpen.UI;
using ValvaNia.Entity;

namespace ValvaNia.CAM
{
    public class ManufacturingScenarioEntrance
    {
        public static void Main()
        {
            // One dialog instance is reused across iterations, so its Data and tree state carry
            // over between shows.
            var dialog = new global::ValvaNia.CAM.ManufacturingScenarioDialog();
            try
            {
                while (true)
                {
                    // Responses other than Ok or Cancel match neither branch below and simply show
                    // the dialog again.
                    global::NXOpen.Selection.Response result = dialog.Show();
                    if (result == global::NXOpen.Selection.Response.Ok)
                    {
                        break;
                    }

                    global::GalnoZo.CAM.Tool selTool;
                    if (result == global::NXOpen.Selection.Response.Cancel && ((dialog.DialogResult & DialogResultEnum.SelectTool) == DialogResultEnum.SelectTool))
                    {
                        selTool = ToolSelectDialog.SelectTool(dialog.Data.CurrentToolLibrary?.Guid, false);
                        if (selTool != null)
                        {
                            // Only the tool name is stored; if the picker returns null, the row
                            // keeps its previous default tool.
                            dialog.treeManufacturingSchemeItemManager.CurrentDataRow.DefaultTool = selTool.ToolName;
                        }

                    }
                    else if (result == global::NXOpen.Selection.Response.Cancel && dialog.DialogResult != DialogResultEnum.SelectTool)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                global::NXOpen.UI.GetUI().NXMessageBox.Show("Block Styler", global::NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }
}
