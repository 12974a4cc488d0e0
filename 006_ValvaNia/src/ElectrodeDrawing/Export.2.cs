/*
 * Runs the electrode export command: it shows the export dialog with the electrode list and the
 * PDF flag, and shows it again until the user either confirms with at least one output chosen or
 * leaves it. It then passes the collected choices to ExportDialogData.ToExport. Any exception
 * becomes an error message box. On every exit, the progress display is closed and the saved part
 * state is restored.
 */
using MtBaseDotNet.MtMessageBoxSpace;
using GalnoZo.Config;
using ValvaNia.Base;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Mail;
using ValvaNia.NxRouteCut;
using ValvaNia.PublicForm;
using ValvaNia.Utils;
using MtSystem.Application.UIHelpers.CustomMessageBox;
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
            OriginalPartStaus status = null;
            try
            {
                var dialog = new ExportDialog();
                dialog.Data = new ExportDialogData();
                dialog.Data.Electrodes = ElectrodeInfoEntrance.GetElectrodeGraphicDatas();
                dialog.Data.IsPDF = isPDF;
                bool ok = false;
                status = new OriginalPartStaus();
                // Show returns Ok only when the user confirms. Any other response, such as cancel,
                // ends the loop with ok still false, so nothing is exported.
                while (dialog.Show() == NXOpen.Selection.Response.Ok)
                {
                    // apply_cb fills these three flags from the dialog toggles. If none is set,
                    // the user is told to pick one and the dialog is shown again.
                    if (dialog.Data.ExportPDF || dialog.Data.Export3D || dialog.Data.SingleCAMStp)
                    {
                        ok = true;
                        break;
                    }
                    else
                    {
                        NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, ElectrodeDrawingRes.Please_choose_an_export_method);
                    }
                }
                if (ok)
                {
                    dialog.Data.ToExport();
                }
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Export", NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                ProgressManager.Close();
                // status stays null when building the dialog or its data throws, which is why the
                // null-conditional call is used.
                status?.ToOrigianlState();
            }
        }
    }
}
