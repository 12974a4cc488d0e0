/*
 * Exports the data's sheets into one PDF, attaches that file to every selected bill, groups the
 * bills into packets by resource id, and passes the packets to UploadManager. Nothing is uploaded
 * if the export fails. Data.SelectedBills must be set before Start is called.
 */
using DormeTia;
using DormeTia.Server;
using ValvaNia.Base;
using ValvaNia.Utils;
using System;
using System.Collections.Generic;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Upload;

using NXOpen;
using NXOpen.Drawings;
using System.IO;
using System.Linq;

namespace ValvaNia.PostProcess
{
    public class UploadProgramPdfHelper
    {
        public UploadProgramPdfData Data { get; set; }

        public UploadProgramPdfHelper(UploadProgramPdfData data)
        {
            Data = data;
        }

        public void Start()
        {
            if (!ExportSheetsToPdf()) return;
            //整合发布的附件包
            var programBillAnnexPackets = new List<ProgramBillAnnexPacket>();
            // A bill with an empty ResId is grouped under ProgramBillResId. Keys are compared
            // without regard to case, so "r1" and "R1" share one packet, keyed by the spelling
            // seen first.
            foreach (var packetGroup in Data.SelectedBills
                .GroupBy(bill => string.IsNullOrEmpty(bill.ResId) ? Data.ProgramBillResId : bill.ResId, StringComparer.OrdinalIgnoreCase))
            {
                var programBillAnnexPacket = new ProgramBillAnnexPacket();
                programBillAnnexPacket.ResId = packetGroup.Key;
                programBillAnnexPacket.ProgramBills = packetGroup.ToList();
                programBillAnnexPackets.Add(programBillAnnexPacket);
            }

            /* 调用 发布程序模块 */
            var uploadManager = new UploadManager();
            var uploadData = new UploadData();
            uploadData.ProgramBillAnnexPackets = programBillAnnexPackets;
            uploadManager.UploadBills(uploadData);
        }

        private bool ExportSheetsToPdf()
        {
            // Returns false with no message when there are no sheets to export.
            if (Data.Sheets == null || Data.Sheets.Count == 0) return false;

            /* 将配置组图纸导出为PDF */
            Data.LocalAnnexFiles.Clear();
            var exportResult = ExportTools.ExportProgramBillPdf(Data.Sheets.ToArray(), Data.ProgramPath, Data.ProgramBillResId);
            if (!exportResult.Success)
            {
                PubTools.ShowListingWindow(exportResult.Messages);
                return false;
            }

            // The export result's Tag must hold the PDF path. A missing path or file ends the run
            // silently.
            var sheetPdfPath = exportResult.Tag as string;
            if (string.IsNullOrEmpty(sheetPdfPath) || !File.Exists(sheetPdfPath))
            {
                return false;
            }

            Data.LocalAnnexFiles.Add(sheetPdfPath);

            /* 将本地文件地址以附件形式加入ProgramBill中 */
            foreach (var programBill in Data.SelectedBills)
            {
                foreach (var localAnnexPath in Data.LocalAnnexFiles)
                {
                    // The target id is worked out the same way as the packet key in Start, so each
                    // attachment's id matches its packet.
                    var targetResId = string.IsNullOrEmpty(programBill.ResId) ? Data.ProgramBillResId : programBill.ResId;

                    // 初始化附件列表
                    if (programBill.Annex == null)
                    {
                        // The annex list is created only when absent. Existing attachments are
                        // kept and the PDF is added after them.
                        programBill.Annex = new List<FileContent>();
                    }

                    programBill.Annex.Add(LocalFileManager.GetFileContent(localAnnexPath, targetResId, FileInformationTypeEnum.CncAnnex));
                }
            }

            return true;
        }
    }
}
