/*
 * Shows the scenario dialog in a loop until the user confirms or cancels. A Cancel that carries
 * the SelectTool flag is not treated as a close: it opens the tool picker, stores the chosen tool
 * on the current tree row, and shows the dialog again. Any exception is reported in an NX error
 * box.
 */
using GalnoZo.CAM;
using ValvaNia.Entity;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;

namespace ValvaNia.CAM
{
    public class ManufacturingScenarioEntrance
    {
        public static void Main()
        {
            ManufacturingScenarioDialog dialog = new ManufacturingScenarioDialog();//vn 用户设置属性
            try
            {
                while (true)
                {
                    Selection.Response response = dialog.Show();
                    if (response == Selection.Response.Ok)
                        break;

                    // The flag is tested bitwise, so this branch runs even when SelectTool is
                    // combined with other result flags.
                    if (response == Selection.Response.Cancel && (dialog.DialogResult & DialogResultEnum.SelectTool) == DialogResultEnum.SelectTool)
                    {
                        // The current library's Guid is passed, or null when no library is set. If
                        // nothing is picked, the row keeps its old default tool.
                        var tool = ToolSelectDialog.SelectTool(dialog.Data.CurrentToolLibrary?.Guid, false);//vn 从刀库中索引相对应的刀，保证默认值是有效的
                        if (tool != null)
                        {
                            dialog.treeManufacturingSchemeItemManager.CurrentDataRow.DefaultTool = tool.ToolName;
                        }
                    }
                    else if (response == Selection.Response.Cancel && dialog.DialogResult != DialogResultEnum.SelectTool)
                    {
                        // Any response other than Ok or Cancel skips both branches and shows the
                        // dialog again.
                        break;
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
