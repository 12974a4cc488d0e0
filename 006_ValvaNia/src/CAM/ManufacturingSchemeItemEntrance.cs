/*
 * Opens the scheme item dialog for one manufacturing scheme and keeps showing it until it ends
 * with Ok or a plain Cancel. The dialog edits a clone of the scheme, and its apply_cb copies the
 * items back. When the tree menu asked for a tool, the dialog cancels with DialogResult
 * SelectTool. The tool is then picked here, assigned to the row that was current, and the dialog
 * is shown again.
 */
using GalnoZo.CAM;
using ValvaNia.Entity;
using static NXOpen.Selection;
using System;
using System.Collections.Generic;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 制造方案详细工序对话框入口
    /// </summary>
    public class ManufacturingSchemeItemEntrance
    {
        public static void Main(ManufacturingScheme manufacturingScheme, List<OperationApplication> operationApplications, string ToolLibraryGuId)
        {
            ManufacturingSchemeItemDialog theDialog = new ManufacturingSchemeItemDialog();
            theDialog.Data.SelectApplications = operationApplications;
            theDialog.Data.CurrentManufacturingScheme = manufacturingScheme;
            // The same Data object is reused on every show, so edits to CloneData carry over from
            // one round to the next.
            theDialog.Data.CloneData = GalnoZo.Utils.CloneTool.ToClone(manufacturingScheme);
            theDialog.Data.CurrentToolLibraryGuId = ToolLibraryGuId;

            try
            {
                while (true)
                {
                    // dialogShown_cb resets DialogResult to Ok each time, so a Cancel loops again
                    // only after a new menu choice.
                    Response response = theDialog.Show();
                    if (response == Response.Ok)
                    {
                        break;
                    }
                    else if (response == Response.Cancel && theDialog.DialogResult.HasFlag(DialogResultEnum.SelectTool))
                    {
                        // When no tool comes back, the row is left unchanged and the dialog is
                        // still shown again.
                        Tool tool = ToolSelectDialog.SelectTool(theDialog.Data.CurrentToolLibraryGuId);
                        if (tool != null)
                        {
                            // CurrentDataRow is read from the manager of the round just closed.
                            // Its item belongs to CloneData's list, which the next show displays.
                            theDialog.treeSchemeItemsManager.CurrentDataRow.DefaultTool = tool.ToolName;
                        }
                    }
                    else if (response == Response.Cancel && theDialog.DialogResult != DialogResultEnum.SelectTool)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }
}
