/*
 * Runs the electrode-drawing export from a dialog that lists the electrode graphic data and
 * carries isPDF in its data. The dialog is shown again until the user either confirms with at
 * least one export option or cancels, and only a confirmed choice calls ToExport. In every case
 * the progress display is closed and the part state captured before the dialog is restored.
 */
using ValvaNia.ElectrodeInfo;
using ValvaNia.PublicForm;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeDrawing
{
    public class Export
    {
        public static void Main(bool isPDF)
        {
            OriginalPartStaus originalPartStaus = null;
            try
            {
                ExportDialog dialog = new ExportDialog();
                dialog.Data = new ExportDialogData() { Electrodes = ElectrodeInfoEntrance.GetElectrodeGraphicDatas(), IsPDF = isPDF };
                bool isOkClict = false;
                // The part state is captured before the dialog loop so the finally block can
                // restore it after an export or a failure; it stays null only if creating the
                // dialog throws first, which the null check in finally allows for.
                originalPartStaus = new OriginalPartStaus();
                while (true)
                {
                    if (dialog.Show() == NXOpen.Selection.Response.Ok)
                    {
                        if (dialog.Data.ExportPDF || dialog.Data.Export3D || dialog.Data.SingleCAMStp || dialog.Data.ExportPartOnly)
                        {
                            isOkClict = true;
                            break;
                        }
                        else
                        {
                            UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, ElectrodeDrawingRes.Please_choose_an_export_method);
                        }
                    }
                    else
                    {
                        // Cancel or close also stops the function chain, and no export runs.
                        FunctionChainBridge.CancelFunctionChain();
                        break;
                    }
                };
                if  (isOkClict)
                {
                    dialog.Data.ToExport();
                }
            }
            catch (Exception ex)
            {
                // Errors show their message and stack trace; the finally block still closes
                // progress and restores the part.
                UI.GetUI().NXMessageBox.Show("Export", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
            finally
            {
                ProgressManager.Close();
                originalPartStaus?.ToOrigianlState();
            }
        }
    }
}
