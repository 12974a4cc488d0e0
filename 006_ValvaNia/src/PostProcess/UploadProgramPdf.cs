/*
 * Entry point for uploading program sheets as a PDF. It checks the upload setting and that a work
 * part exists. It then gathers the data from the current drawing sheet, lets the user pick program
 * bills, and passes everything to UploadProgramPdfHelper for export and upload.
 */
using DormeTia;
using DormeTia.Server;
using ValvaNia.Base;
using ValvaNia.Utils;
using ValvaNia.ElectrodeInfo;
using GalnoZo;
using GalnoZo.Config;
using NXOpen;
using NXOpen.Drawings;
using System.Linq;
using NXOpen.BlockStyler;
namespace ValvaNia.PostProcess
{
    public class UploadProgramPdf
    {
        public static void Main()
        {
            // Stops with a prompt when electrode data upload is turned off in the configuration.
            if (!ConfigData.Config.UploadElectrodeData)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Information, ToolsRes.Please_set_the_upload_data_first);
                return;
            }

            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }

            var uploadData = new UploadProgramPdfData();
            // InitData fails only when no drawing sheet is current, and the warning it recorded is
            // shown.
            if (!uploadData.InitData())
            {
                PubTools.ShowListingWindow(uploadData.WarningInfos.ToArray());
                return;
            }

            var selectedBills = SelectProgramBillDialog.GetSelectBills(uploadData.ProgramBillResId, uploadData.ResName);
            // A null result means the server call failed, an error occurred, or the dialog was
            // closed without Ok.
            if (selectedBills == null) return;
            //绑定批中选中的条目
            uploadData.SelectedBills = selectedBills;

            var helper = new UploadProgramPdfHelper(uploadData);
            helper.Start();
        }
    }
}
