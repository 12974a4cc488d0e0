/*
 * Opens the manufacturing-scheme item dialog for a scheme and keeps showing it until the user
 * confirms or leaves. The dialog's Data is filled before the first Show. When the dialog closes
 * with Cancel and its DialogResult carries the SelectTool flag, the tool selection dialog opens
 * for the current tool library. The chosen tool's name goes into the current tree row, and the
 * dialog is shown again. Any exception ends the loop and is shown in an NX error box.
 */
using ValvaNia.CAM;
using ValvaNia.CAM.PostProcessor;
using ValvaNia.Entity;
using System;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 工序
    /// </summary>
    public class ManufacturingSchemeItemEntrance
    {
        /// <summary>
        /// 打开工艺方案工序对话框
        /// </summary>
        /// <param name="manufacturingScheme">工艺方案</param>
        /// <param name="operationApplications">选中的操作应用</param>
        /// <param name="ToolLibraryGuId">刀库Id</param>
        public static void Main(GalnoZo.CAM.ManufacturingScheme manufacturingScheme,
            System.Collections.Generic.List<GalnoZo.CAM.OperationApplication> operationApplications, string ToolLibraryGuId)
        {
            ManufacturingSchemeItemDialog manufacturingSchemeItemDialog = new ManufacturingSchemeItemDialog();

            manufacturingSchemeItemDialog.Data.SelectApplications = operationApplications;
            manufacturingSchemeItemDialog.Data.CurrentManufacturingScheme = manufacturingScheme;
            // The clone is taken once, before the first Show, so it holds the scheme as it was
            // passed in.
            manufacturingSchemeItemDialog.Data.CloneData = GalnoZo.Utils.CloneTool.ToClone(manufacturingScheme);
            manufacturingSchemeItemDialog.Data.CurrentToolLibraryGuId = ToolLibraryGuId;
            try
            {
                // Looping lets the dialog reopen after a tool selection. A response other than Ok
                // or Cancel also shows it again.
                while (true)
              {
                    NXOpen.Selection.Response response = manufacturingSchemeItemDialog.Show();

                    if (response == NXOpen.Selection.Response.Ok)
                    {
                        break;
                    }

                    // This is a bitwise flag test, so it matches even when DialogResult also holds
                    // other flags.
                    if (response == NXOpen.Selection.Response.Cancel && (manufacturingSchemeItemDialog.DialogResult & DialogResultEnum.SelectTool) == DialogResultEnum.SelectTool)
                    {
                        GalnoZo.CAM.Tool tool = ToolSelectDialog.SelectTool(manufacturingSchemeItemDialog.Data.CurrentToolLibraryGuId, false);
                        if (tool != null)
                        {
                            // If no tool is returned, the row's default tool is left unchanged.
                            manufacturingSchemeItemDialog.treeSchemeItemsManager.CurrentDataRow.DefaultTool = tool.ToolName;
                        }
                    }
                    else if (response == NXOpen.Selection.Response.Cancel && manufacturingSchemeItemDialog.DialogResult != DialogResultEnum.SelectTool)
                    {
                        // The first branch already caught every Cancel that carries SelectTool, so
                        // any remaining Cancel ends the loop here.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {

                // The full exception text is shown, and the method then returns normally without
                // rethrowing.
                NXOpen.UI.GetUI().NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }

        }
    }
}
