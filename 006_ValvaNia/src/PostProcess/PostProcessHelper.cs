/*
 * Drives post-processing of one CAM part from its checks through NC output, drawing sheets and the
 * saving or uploading of program bills. Start runs the stages in a fixed order: display and
 * manufacturing setup, data checks, an optional part screenshot, the gouge check, data reading,
 * tool-length adjustments, NC output per machine, an optional early upload to obtain BillIds,
 * drawing and PDF export inside a drawing-state scope, then local save or upload, cleanup and
 * auto-save. Every stage reads the shared PostProcessData and walks only the selected bills,
 * groups and operations. Most failures are collected in WringInfos rather than thrown. NC output
 * waits for each post file, pulls it in from redirected locations when needed, and parses it to
 * derive the Z limits and tool lengths that the drawing tables show.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia.Config;
using ValvaNia.CAM;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Entity;
using ValvaNia.Upload;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.CAM;
using NXOpen.Drawings;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using static GalnoZo.Server.Server;
using System.Runtime.InteropServices;
using NXOpen.Preferences;
using NXOpen.Utilities;
using DormeTia;
using DormeTia.Server;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// An instance holds one PostProcessData and collects its results in WringInfos,
    /// DuplicateProgramBillError and CompletedSuccessfully. Nothing in this class clears
    /// WringInfos, so a second Start on the same instance appends to the earlier messages.
    /// </summary>
    public class PostProcessHelper
    {
        /// <summary>
        /// Set only when a save or upload failure message contains the server's duplicate program
        /// bill text, so callers can tell that case apart from other failures. It stays null
        /// otherwise and Start does not reset it.
        /// </summary>
        public string DuplicateProgramBillError { get; private set; }
        /// <summary>
        /// Reset to false at the top of Start and set only when the run reaches its normal end.
        /// Every early return, the gouge-failure branch and an exception caught in silent mode
        /// leave it false.
        /// </summary>
        public bool CompletedSuccessfully { get; private set; }
        /// <summary>
        /// Fixed in Start from batch processing or silent drawing. When true, ExportSheetsToPdf
        /// converts sheets through temporary CGM files instead of using the direct multi-page PDF
        /// export.
        /// </summary>
        public bool UseLegacyCgmPdfExport { get; private set; }
        private PostProcessData Data;

        /// <summary>
        /// Snapshot of one redirect candidate, taken before NX post-processing, so
        /// FindNewOrChangedPostOutput can tell a file written by this run from one that was already
        /// there. Exists false with zero values also stands for a file that could not be read.
        /// </summary>
        private sealed class PostOutputFileState
        {
            public bool Exists { get; set; }
            public long Length { get; set; }
            public DateTime LastWriteTimeUtc { get; set; }
        }

        /// <summary>
        /// Shared UF session used by the layer, view and drawing calls below.
        /// </summary>
        private UFSession ufs = UFSession.GetUFSession();

        /// <summary>
        /// Warnings and errors for the caller. Most stages add their messages here instead of
        /// throwing, and several also copy the per-bill WringInfos of a PostBill after one of its
        /// checks fails.
        /// </summary>
        public List<string> WringInfos { get; set; } = new List<string>();
        private bool GroupPosted { get; set; } = false;

        /// <summary>
        /// Captured when the helper is constructed, from whatever part is the work part at that
        /// moment. Start later changes the display part, but NC output in ToRowPostExport still
        /// posts through this setup.
        /// </summary>
        private CAMSetup CamSetup = NXOpen.Session.GetSession().Parts.Work.CAMSetup;
        /// <summary>
        /// Reads the template flag on every access and is false when there is no template. It
        /// decides whether sheet-creation errors are thrown or shown, and whether Start catches
        /// exceptions from the drawing and saving stages.
        /// </summary>
        private bool SilentDrawing => Data.Template?.SilentDrawingOnPostProcess ?? false;

        public PostProcessHelper(PostProcessData data)
        {
            // No work happens here; all checks and NX calls wait for Start, although the CamSetup
            // field above has already been read from the session.
            Data = data;
        }

        public void Start()
        {
            // Uses the upload flag carried in the data; Start(bool) lets a caller override it for
            // one run.
            Start(Data.UpLoad);
        }

        public void Start(bool upload)
        {
            // completedWithNoErrors collects soft failures from the drawing and upload stages,
            // which do not stop the run; hard failures return early instead.
            CompletedSuccessfully = false;
            bool completedWithNoErrors = true;
            TraceBatchStage(
                "执行开始 | 过切检查=" + Data.GougeCheck.ToString() +
                " | 刀具碰撞检查=" + Data.ToolCollisionCheck.ToString() +
                " | 上传=" + upload.ToString());
            // Decided once per run, because batch and silent runs export their PDFs without an
            // interactive drafting session; see ExportSheetsToPdf.
            UseLegacyCgmPdfExport = Data.BatchProcessing || SilentDrawing;
            TraceBatchStage("设置显示部件 BEGIN");
            // The owner part becomes the display part and the manufacturing application is entered
            // before any CAM data is read, so the checks and the post-processing work on that
            // part.
            PubTools.SetDisPlay(Data.PostPart.OwnerPart);
            TraceBatchStage("设置显示部件 END");
            NXOpenAPI.ToUG_APP_MANUFACTURING();
            TraceBatchStage("进入加工模块 END");
            // Each check returns false after adding its reason to WringInfos. Returning here
            // leaves CompletedSuccessfully false and skips every later stage.
            if (!CheckData()) { return; }
            TraceBatchStage("检查后处理数据 END");
            if (!IsExistPointData()) { return; }
            TraceBatchStage("检查程序点数据 END");

            // Only non-electrode parts get a screenshot, and only when image upload is on. It is
            // taken before the gouge check so that the image path is already on the bills when
            // ToSaveBilling collects images.
            if (!Data.PostPart.IsElectorde && Data.UploadImage)
            {
                TraceBatchStage("截取工件图片 BEGIN");
                CapturePartImageForUpload();//截取工件图片
                TraceBatchStage("截取工件图片 END");
            }

            TraceBatchStage("过切检查 BEGIN");
            // GougeCheck lets exceptions escape, so a failing check aborts Start here. Its
            // per-bill messages are appended to WringInfos.
            GougeCheck();//过切检查
            TraceBatchStage("过切检查 END");

            Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] === PostProcess Start === ResId={Data.PostPart?.ResId}, Upload={upload}");
            if (Data.PostPart?.PostBills != null)
            {
                foreach (var bill in Data.PostPart.PostBills)
                {
                    Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] Bill={bill.BillName}, Selected={bill.Selected}, HasGougeFailed={bill.HasGougeCheckFailed}, GroupCount={bill.GroupPostNXObjects?.Count}");
                }
            }
            // All bills are scanned here, selected or not. A single bill with a failed gouge check
            // stops the whole run once the failures have been listed.
            var hasGougeFailed = false;
            if (Data.PostPart?.PostBills != null)
            {
                foreach (var bill in Data.PostPart.PostBills)
                {
                    if (bill.HasGougeCheckFailed)
                    {
                        hasGougeFailed = true;
                        break;
                    }
                }
            }
            if (hasGougeFailed)
            {
                WringInfos.Add($"========== {PostProcessRes.Overcut_Check} ==========");
                if (Data.PostPart?.PostBills != null)
                {
                    foreach (var bill in Data.PostPart.PostBills)
                    {
                        if (!bill.HasGougeCheckFailed) continue;
                        // In a failed bill, the groups left unselected are reported as the failing
                        // tools, by their program group name.
                        var failedTools = bill.GroupPostNXObjects
                            .Where(g => !g.Selected)
                            .Select(g => g.ProgramGroupName);
                        WringInfos.Add(string.Format(PostProcessRes.Overcut_Check_Process_Error, bill.BillName, string.Join(", ", failedTools)));
                    }
                }
                WringInfos.Add("==================================");
                // Nothing after this branch runs: no NC output, no drawing and no upload, and
                // CompletedSuccessfully stays false.
                WringInfos.Add(PostProcessRes.Overcut_Check_Failed_Stop_Process);
            }
            else
            {
                TraceBatchStage("读取后处理数据 BEGIN");
                // Reads CAM data for every selected bill before tool lengths are calculated; the
                // first bill that fails stops the run.
                if (!ToReadData()) { return; }
                TraceBatchStage("读取后处理数据 END");
                TraceBatchStage("计算最短刀长 BEGIN");
                if (!CalculateMinToolLengths()) { return; }
                TraceBatchStage("计算最短刀长 END");

                // Serial numbers are reassigned only for a fresh post; in update mode the existing
                // numbers are kept.
                if (!Data.Update) RenumberSelectedOperations();
                if (Data.Template?.LeaveToolFluteLengthBlankOnDrawing ?? false) SetSelectedToolFluteLengthsToZero();
                // Runs after the minimum tool lengths are known. Operations whose ToolLength is
                // still zero stay at zero.
                ApplyFixedToolLengthAddition();

                // NC files are written only when posting is requested. Without posting, ToProcess
                // does not add rows, and the later stages work with whatever ProgramRows the bills
                // already hold.
                if (Data.Post)
                {
                    TraceBatchStage("NC 输出 BEGIN");
                            Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] 开始 NC 后处理输出...");
                            // A false result means a machine folder or an NC file could not be
                            // produced; the reason is already in WringInfos.
                            if (!ToProcess()) { return; }//后处理
                            Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] NC 后处理输出完成");
                    TraceBatchStage("NC 输出 END");
                }

                // 1. 先上传基础数据获取 BillId
                bool uploadDocumentNumber = upload && Data.Template != null && Data.Template.GetDocumentNumber;
                // When the template asks for document numbers, the bill bodies are uploaded first
                // without drawing annexes, so that BillIds exist before drawings are made. The
                // PDFs follow later through UploadDrawingAnnexesOnly.
                if (uploadDocumentNumber)
                {
                    TraceBatchStage("上传程序单主体 BEGIN");
                        Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] 开始上传程序单主体并获取 BillId...");
                        var saveResult = ToSaveBilling(true, false);//上传程序
                    TraceBatchStage("上传程序单主体 END | 结果=" + saveResult.Result.ToString());
                        // A failed body upload ends the run before any drawing is made, because
                        // the drawing stage depends on the BillIds this upload should have
                        // produced.
                        if (saveResult.Result < 0)
                        {
                            var msg = string.IsNullOrWhiteSpace(saveResult.ResultInfo)
                                ? "程序单上传失败。"
                                : saveResult.ResultInfo;
                            WringInfos.Add(msg);
                            // The duplicate-bill text is matched as a substring of the server
                            // message, and the message is kept separately for the caller.
                            if (msg.Contains("服务端存在重复程序单"))
                                DuplicateProgramBillError = msg;
                            Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] 程序单主体上传失败: {msg}");
                            return;
                        }

                        // The server is queried only when some selected bill without a failed
                        // gouge check still lacks a BillId after the upload.
                        if (HasMissingProgramBillIds())
                        {
                            FetchLatestBillIds();
                        }

                        // ValidateProgramBillIds reports every bill still without a BillId, and
                        // drawing does not start while any number is missing.
                        if (!ValidateProgramBillIds())
                        {
                            return;
                        }
                        Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] 程序单主体上传完成，BillId 已回填");
                }

                // 2. 再执行出图和图纸附件打包上传
                try
                {
                    TraceBatchStage("创建出图状态作用域 BEGIN | 静默=" + SilentDrawing.ToString() + " | 出图=" + Data.ShopDocumentation.ToString());
                    // The scope's first argument is true only for silent drawing runs that produce
                    // shop documentation. Its callback records a failed restore of the part state
                    // as a soft error. The scope is disposed after the drawing and saving steps
                    // below.
                    using (var drawingScope = new PostProcessDrawingScope(
                        SilentDrawing && Data.ShopDocumentation,
                        Data.OriginalPartState,
                        message =>
                        {
                            completedWithNoErrors = false;
                            WringInfos.Add(message);
                            ElectrodeProgramBugLogV2.Write("POST", "出图状态恢复失败 | " + message);
                        },
                        TraceBatchStage))
                    {
                        TraceBatchStage("创建出图状态作用域 END");
                    // Drawings are made inside the scope, so the part state it holds is restored
                    // after the sheets and PDFs have been produced.
                    if (Data.ShopDocumentation)
                    {
                        TraceBatchStage("程序单出图 BEGIN");
                        Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] 开始生成程序单图纸 ToBilling...");
                            ToBilling();//打印程序单
                        Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] 程序单图纸生成完成");
                        TraceBatchStage("程序单出图 END");

                        // The drawing PDFs are sent on their own only when the bodies were already
                        // uploaded; otherwise they travel with the single save below.
                        if (uploadDocumentNumber)
                        {
                            TraceBatchStage("上传程序单图纸附件 BEGIN");
                            Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] 开始上传程序单图纸附件...");
                            var pdfResult = UploadDrawingAnnexesOnly();
                            TraceBatchStage("上传程序单图纸附件 END | 结果=" + pdfResult.Result.ToString());
                            // A failed annex upload is a soft error: the run continues through
                            // cleanup and auto-save, but CompletedSuccessfully ends false.
                            if (pdfResult.Result < 0)
                            {
                                completedWithNoErrors = false;
                                var msg = string.IsNullOrWhiteSpace(pdfResult.ResultInfo)
                                    ? "程序单图纸附件上传失败。"
                                    : pdfResult.ResultInfo;
                                WringInfos.Add(msg);
                                Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] 程序单图纸附件上传失败: {msg}");
                            }
                            else
                            {
                                Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] 程序单图纸附件上传完成");
                            }
                        }
                    }

                    // 3. 如果之前没传，上传或本地保存程序单（包括图纸附件）
                    if (!uploadDocumentNumber)
                    {
                        // Without early document numbers, the whole bill, including the exported
                        // PDFs, is uploaded or saved locally in one step. In this path
                        // ToSaveBilling also performs the PDF export.
                        TraceBatchStage((upload ? "上传" : "本地保存") + "程序单及附件 BEGIN");
                        Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] 开始{(upload ? "上传" : "保存本地")}程序单及附件...");
                        var saveResult = ToSaveBilling(upload, true);//上传程序
	                    TraceBatchStage((upload ? "上传" : "本地保存") + "程序单及附件 END | 结果=" + saveResult.Result.ToString());
	                    // A save or upload failure is soft here as well, and the duplicate-bill
	                    // case is recorded as in the early upload.
	                    if (saveResult.Result < 0)
	                    {
	                        completedWithNoErrors = false;
	                        var msg = string.IsNullOrWhiteSpace(saveResult.ResultInfo)
	                            ? (upload ? "程序单上传失败。" : "本地程序单保存失败。")
	                            : saveResult.ResultInfo;
	                        WringInfos.Add(msg);
	                        if (msg.Contains("服务端存在重复程序单"))
	                            DuplicateProgramBillError = msg;
	                        Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] 程序单{(upload ? "上传" : "本地保存")}失败: {msg}");
	                    }
                    }
                    // The scope is disposed between these two trace lines, so a restore failure
                    // reported by its callback is logged between them.
                    TraceBatchStage("释放出图状态作用域 BEGIN");
                    }
                    TraceBatchStage("释放出图状态作用域 END");
                }
                catch (Exception e) when (SilentDrawing)
                {
                    // Only silent drawing runs catch exceptions here; they log the error, add it
                    // to WringInfos and return with CompletedSuccessfully false. In other runs the
                    // exception propagates out of Start. In both cases the using block disposes
                    // the scope while unwinding.
                    ElectrodeProgramBugLogV2.WriteException("POST", "静默出图或保存失败", e);
                    WringInfos.Add("程序单静默出图或保存失败：" + e.Message + e.StackTrace);
                    return;
                }

                // Local NC and PDF files are removed only after a fully successful run with
                // packaging and delete-after-completion both on, so runs with errors keep their
                // files.
                if (completedWithNoErrors && Data.Package && Data.DeleteFileAfterCompleted)
                {
                    ToDeleteLocalFiles(); //删除本地文件
                }

                TraceBatchStage("自动保存部件 BEGIN");
                // Auto-save runs even after soft failures. A save error is added to WringInfos but
                // does not change CompletedSuccessfully.
                AutoSavePartIfNeeded();
                TraceBatchStage("自动保存部件 END");

                // With local post-processing and upload both on, a notice naming the program path
                // is added for the caller.
                if (Data.Template != null && Data.Template.LocalPostProcessing && upload)
                {
                    WringInfos.Add(string.Format(PostProcessRes.Local_Post_Process_File_Uploaded, Data.ProgramPath));
                }
                CompletedSuccessfully = completedWithNoErrors;
                TraceBatchStage("执行结束 | 成功=" + CompletedSuccessfully.ToString() + " | 消息数=" + WringInfos.Count.ToString());
                Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] === PostProcess End ===");
            }
        }

        /// <summary>
        /// Uploads only the drawing PDFs for bills whose bodies are already saved on the server.
        /// For each selected bill it fetches the server records and keeps the local ProgramBills
        /// that match one by BillId, ResId and ResName, by BillGuid when the local bill has one,
        /// and by compatible post names. It then exports the bill's PDF, attaches it and sends all
        /// packets together. Any skipped bill or file makes the result -1, even when the upload
        /// itself succeeded. Template UploadProgramBillPdf off returns success; no template does
        /// not skip.
        /// </summary>
        private RunResult UploadDrawingAnnexesOnly()
        {
            if (Data.Template != null && !Data.Template.UploadProgramBillPdf)
            {
                Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [UploadDrawingAnnexesOnly] 跳过：模板配置 UploadProgramBillPdf=false");
                return new RunResult();
            }
            if (Data.PostPart?.PostBills == null)
            {
                // With no bill list nothing can be matched, and this is reported as a failure
                // rather than as an empty success.
                return new RunResult(-1, "没有可上传图纸附件的程序单。");
            }

            try
            {
                var config = ConfigData.Config.DefaultAutomationServerConfig;
                var packets = new List<ProgramBillAnnexPacket>();
                var skippedBills = new List<string>();
                foreach (var bill in Data.PostPart.PostBills)
                {
                    if (!bill.Selected) continue;
                    if (bill.ProgramBills == null || bill.ProgramBills.Count == 0)
                    {
                        skippedBills.Add(bill.BillName + " 没有可关联的程序单，跳过图纸附件上传。");
                        continue;
                    }

                    Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [UploadDrawingAnnexesOnly] 查询程序单 ResId={bill.BillName}");
                    // One server query per selected bill, keyed by the bill's upload ResId; a
                    // failed or empty answer skips the whole bill.
                    GalnoZo.RunResult<List<DormeTia.Server.ProgramBill>> billsResult = GalnoZo.Server.Server.ServerEntrance.GetProgramBills(bill.GetUploadResId(), config);
                    if (billsResult.Result < 0 || billsResult.Tag == null || billsResult.Tag.Count == 0)
                    {
                        skippedBills.Add("无法校验程序单 " + bill.BillName + " 的 BillId：" + billsResult.ResultInfo);
                        continue;
                    }
                    List<DormeTia.Server.ProgramBill> serverBills = billsResult.Tag;

                    List<DormeTia.Server.ProgramBill> programBills = new List<DormeTia.Server.ProgramBill>();
                    foreach (DormeTia.Server.ProgramBill programBill in bill.ProgramBills)
                    {
                        // A local ProgramBill without a BillId cannot be matched to a server
                        // record, so it cannot carry an annex.
                        if (string.IsNullOrWhiteSpace(programBill.BillId))
                        {
                            skippedBills.Add(programBill.ResId + " 的 BillId 为空，跳过图纸附件上传。");
                            continue;
                        }
                        // All three keys must match, ignoring case. A server record with the same
                        // BillId under another resource or name is not accepted.
                        DormeTia.Server.ProgramBill serverBill = serverBills.FirstOrDefault(item =>
                            string.Equals(item.BillId, programBill.BillId, StringComparison.OrdinalIgnoreCase)
                            && string.Equals(item.ResId, bill.GetUploadResId(), StringComparison.OrdinalIgnoreCase)
                            && string.Equals(item.ResName, programBill.ResName, StringComparison.OrdinalIgnoreCase));
                        if (serverBill == null)
                        {
                            skippedBills.Add("服务器未找到 " + programBill.ResId + " 对应的 BillId " + programBill.BillId + "，跳过图纸附件上传。");
                            continue;
                        }
                        // The BillGuid check applies only when the local bill has a GUID; a local
                        // bill without one is matched on the keys above alone.
                        if (!string.IsNullOrWhiteSpace(programBill.BillGuid)
                            && !string.Equals(programBill.BillGuid, serverBill.BillGuid, StringComparison.OrdinalIgnoreCase))
                        {
                            skippedBills.Add(programBill.ResId + " 的 BillId " + programBill.BillId + " 与服务器 BillGuid 不一致，跳过图纸附件上传。");
                            continue;
                        }
                        if (!IsSameProgramBillScope(programBill, serverBill, bill.GetUploadResId()))
                        {
                            skippedBills.Add(programBill.ResId + " 的 BillId " + programBill.BillId + " 与服务器后处理器不一致，跳过图纸附件上传。");
                            continue;
                        }
                        // The server GUID replaces the local one, so later uploads refer to the
                        // same record.
                        if (!string.IsNullOrWhiteSpace(serverBill.BillGuid))
                        {
                            programBill.BillGuid = serverBill.BillGuid;
                        }
                        programBills.Add(programBill);
                    }
                    // PDF export happens only after at least one ProgramBill is confirmed, so
                    // bills with no matching server record produce no PDF here.
                    if (programBills.Count == 0) continue;

                    bool pdfFinished;
                    try
                    {
                        // An exception or a false result from the export skips this bill.
                        // ExportSheetsToPdf clears and refills LocalAnnexFiles, so only files from
                        // this export are used.
                        pdfFinished = ExportSheetsToPdf(bill, Data.ProgramPath);
                    }
                    catch (Exception e)
                    {
                        skippedBills.Add(string.Format(PostProcessRes.Drawing_Export_Failed, bill.BillName, e.Message + e.StackTrace));
                        continue;
                    }
                    if (!pdfFinished)
                    {
                        skippedBills.Add(string.Format(PostProcessRes.Drawing_Export_Failed, bill.BillName, "PDF 导出未成功。"));
                        continue;
                    }

                    // Only PDF files among the local annexes are attached; annexes of other types
                    // are ignored in this path.
                    List<string> billPdfs = bill.LocalAnnexFiles == null
                        ? new List<string>()
                        : bill.LocalAnnexFiles.Where(item => item.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase)).ToList();
                    if (billPdfs.Count == 0)
                    {
                        skippedBills.Add(bill.BillName + " 未生成可上传的 PDF 文件。");
                        continue;
                    }

                    foreach (var programBill in programBills)
                    {
                        var annexes = new List<DormeTia.Server.FileContent>();
                        if (programBill.Annex != null)
                        {
                            // Annexes already on the ProgramBill are kept. A PDF is added only
                            // when no annex with the same FileName (compared exactly) is present,
                            // so repeating this step does not add the same file twice.
                            annexes.AddRange(programBill.Annex.ToList());
                        }
                        foreach (var pdfFile in billPdfs)
                        {
                            try
                            {
                                // Each file is read separately; a read failure is recorded and the
                                // bill's other PDFs are still attached.
                                var fileContent = LocalFileManager.GetFileContent(pdfFile, Data.PostPart.ResId, FileInformationTypeEnum.Electrode_DWG_Program_File);
                                if (!annexes.Any(annex => annex.FileName == fileContent.FileName))
                                {
                                    annexes.Add(fileContent);
                                }
                            }
                            catch (Exception e)
                            {
                                skippedBills.Add("读取图纸附件 " + pdfFile + " 失败：" + e.Message + e.StackTrace);
                            }
                        }
                        programBill.Annex = annexes;
                    }
                    // Every confirmed ProgramBill of the bill shares the same PDFs, and they all
                    // go into one packet for the bill's upload ResId.
                    packets.Add(new ProgramBillAnnexPacket
                    {
                        ResId = bill.GetUploadResId(),
                        ProgramBills = programBills
                    });
                }

                // No packet means nothing was uploaded; the skip reasons, when there are any,
                // explain why.
                if (packets.Count == 0)
                    return new RunResult(-1, skippedBills.Count > 0 ? string.Join(Environment.NewLine, skippedBills) : "没有可上传的图纸附件。");

                UploadData uploadData = new UploadData { ProgramBillAnnexPackets = packets };
                RunResult result = new UploadManager().UploadBillsSync(uploadData);
                // An upload failure is returned as it is, and the skip reasons collected so far
                // are left out of the result.
                if (result.Result < 0) return result;

                // A successful upload with skipped items still reports -1, so the caller treats
                // the run as incomplete.
                if (skippedBills.Count > 0)
                    return new RunResult(-1, string.Join(Environment.NewLine, skippedBills));

                return new RunResult();
            }
            catch (Exception e)
            {
                // Unexpected exceptions are turned into a -1 result naming the part ResId instead
                // of being propagated.
                Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [UploadDrawingAnnexesOnly] 异常: {e}");
                return new RunResult(-1, string.Format(PostProcessRes.NC_Program_Sheet_Pdf_Upload_Failed, Data.PostPart?.ResId, e.Message + e.StackTrace));
            }
        }

        /// <summary>
        /// 计算最短刀长
        /// </summary>
        /// <returns></returns>
        private bool CalculateMinToolLengths()
        {
            // With minimum tool length off this returns success without doing anything. Otherwise
            // each selected bill computes its own lengths; the first failure stops the rest and
            // copies that bill's messages, while bills handled before it keep their computed
            // values.
            if (!Data.MinTool) { Debug.WriteLine("跳过最短刀长计算"); return true; }
            foreach (var bill in Data.PostPart.PostBills)
            {
                if (!bill.Selected) continue;
                if (!bill.CalculateMinToolLength())
                {
                    WringInfos.AddRange(bill.WringInfos);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds the template's fixed length to each selected operation in the selected groups of
        /// selected bills. Only positive lengths change, so an operation with an unknown (zero)
        /// length stays zero: an addition of 5 turns 30 into 35 and leaves 0 as 0. The value is
        /// added again on every call.
        /// </summary>
        private void ApplyFixedToolLengthAddition()
        {
            double length = Data.Template?.FixedToolLengthAddition ?? 0;
            // A missing template or a zero setting skips the loops; a negative setting shortens
            // the tools.
            if (length == 0) return;

            foreach (var bill in Data.PostPart.PostBills)
            {
                if (!bill.Selected) continue;
                foreach (var group in bill.GroupPostNXObjects)
                {
                    if (!group.Selected) continue;
                    foreach (var programPostData in group.PostNXObjects)
                    {
                        if (programPostData.Selected && programPostData.ToolLength > 0)
                            programPostData.ToolLength += length;
                    }
                }
            }
        }

        /// <summary>
        /// Numbers operations 1, 2, 3 and so on within each selected bill, continuing across its
        /// selected groups, so numbering restarts for each bill. Skipped operations keep their old
        /// SerialNumber.
        /// </summary>
        private void RenumberSelectedOperations()
        {
            foreach (var bill in Data.PostPart.PostBills)
            {
                if (!bill.Selected) continue;
                int serialNumber = 1;
                foreach (var group in bill.GroupPostNXObjects)
                {
                    if (!group.Selected) continue;
                    foreach (var programPostData in group.PostNXObjects)
                    {
                        // && binds tighter than ||, so an operation is skipped when it is
                        // unselected, or when gouge checking is on and it did not pass. Example:
                        // group A with a1 and a failed a2, then group B with b1, gives a1=1 and
                        // b1=2, and a2 keeps its old number.
                        if (!programPostData.Selected || Data.GougeCheck && !programPostData.GougeCheckPassed) continue;
                        programPostData.SerialNumber = serialNumber++;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the flute length of the same operations that RenumberSelectedOperations numbers,
        /// so the drawing table shows none for them; ProcessBillForPacket does the same on the rows
        /// sent to the server.
        /// </summary>
        private void SetSelectedToolFluteLengthsToZero()
        {
            foreach (var bill in Data.PostPart.PostBills)
            {
                if (!bill.Selected) continue;
                foreach (var group in bill.GroupPostNXObjects)
                {
                    if (!group.Selected) continue;
                    foreach (var programPostData in group.PostNXObjects)
                    {
                        if (!programPostData.Selected || Data.GougeCheck && !programPostData.GougeCheckPassed) continue;
                        programPostData.ToolFluteLength = 0;
                    }
                }
            }
        }


        /// <summary>
        /// Runs PostBill.CheckData on each selected bill and stops at the first failure, copying
        /// that bill's messages. With no bill selected it adds a prompt and returns false, so Start
        /// stops before touching any more NX data.
        /// </summary>
        private bool CheckData()
        {
            var hasSelected = false;

            foreach (PostBill bill in Data.PostPart.PostBills)
            {
                if (!bill.Selected) continue;
                hasSelected = true;

                if (!bill.CheckData())
                {
                    WringInfos.AddRange(bill.WringInfos);
                    return false;
                }
            }
            if (!hasSelected)
            {
                WringInfos.Add(Data.PostPart.ResId + PostProcessRes.Please_check_the_programs_that_need_post_processing);
            }
            return hasSelected;
        }


        private bool IsExistPointData()
        {
            // Requires the template, which is dereferenced here without a null check. For
            // electrode parts with point-data checking on, the server is asked whether point data
            // exists for the part; otherwise the check passes.
            if (Data.Template.ElectrodePostIsCheckData && Data.PostPart.IsElectorde)
            {
                var result = ServerEntrance.IsExistCheckData(Data.PostPart.ResId, ConfigData.Config.DefaultAutomationServerConfig);
                // A result below 1 is a server failure and its info is reported, while a
                // successful answer of false gets the not-dotted message. In both cases the return
                // value is result.Tag.
                if (result.Result < 1)
                {
                    WringInfos.Add(Data.PostPart.ResId + result.ResultInfo);
                }
                else if (!result.Tag)
                {
                    WringInfos.Add(Data.PostPart.ResId + PostProcessRes.The_program_cannot_be_uploaded_without_electrodes_being_dotted);
                }
                return result.Tag;
            }
            else
                return true;
        }

        /// <summary>
        /// 过切检查
        /// </summary>
        /// <returns></returns>
        private void GougeCheck()
        {
            // The check runs when gouge checking is on, or when automatic batch checks and tool
            // collision checking are both on. For example, GougeCheck false, automatic checks true
            // and collision false skips it.
            if (!Data.GougeCheck && (!Data.AutomaticBatchConfigChecks || !Data.ToolCollisionCheck))
            {
                TraceBatchStage("过切检查已关闭，跳过");
                return;
            }

            foreach (var bill in Data.PostPart.PostBills)
            {
                if (!bill.Selected) continue;
                TraceBatchStage("程序单过切检查 BEGIN | 程序单=" + bill.BillName);

                try
                {
                    // All four flags are passed on, so the bill decides which checks to run. A
                    // failure shows up in HasGougeCheckFailed, which Start reads afterwards.
                    bill.GougeCheck(
                        Data.ToolCollisionCheck,
                        Data.BatchProcessing,
                        Data.GougeCheck,
                        Data.AutomaticBatchConfigChecks);
                }
                catch (Exception e)
                {
                    // In batch runs the exception is logged before it is rethrown. The rethrow
                    // ends the loop, so later bills are not checked.
                    if (Data.BatchProcessing)
                        ElectrodeProgramBugLogV2.WriteException("POST", "程序单过切检查异常 | 程序单=" + bill.BillName, e);
                    throw;
                }
                TraceBatchStage("程序单过切检查 END | 程序单=" + bill.BillName + " | 失败=" + bill.HasGougeCheckFailed.ToString());
                // Messages are appended after each bill, including bills that passed.
                WringInfos.AddRange(bill.WringInfos);
            }
        }

        private void TraceBatchStage(string stage)
        {
            // Writes progress only for batch runs. It tolerates a null Data and a missing
            // PostPart, so any stage can call it.
            if (Data != null && Data.BatchProcessing)
                ElectrodeProgramBugLogV2.WriteStep("批量后处理内核 | 部件=" + (Data.PostPart?.ResId ?? "<未初始化>") + " | " + stage);
        }

        private bool ToReadData()
        {
            // Calls CalcData with the template and the electrode depth option for each selected
            // bill; the first false result stops reading and copies that bill's messages.
            foreach (var bill in Data.PostPart.PostBills)
            {
                if (!bill.Selected) continue;

                if (!bill.CalcData(Data.Template, Data.ElectrodeToolLengthUseDepth))
                {
                    WringInfos.AddRange(bill.WringInfos);
                    return false;
                }
            }
            return true;
        }


        private bool ToProcess()
        {
            // First writes NC files for every machine and stops at the first machine that fails.
            // Then, for every selected bill, it appends rows to each of its ProgramBills: a copy
            // of every selected group followed by copies of its operations that passed the active
            // checks. Rows are appended to the existing ProgramRows, not put in their place. Once
            // the machine loop succeeds it always returns true.
            foreach (var machine in Data.Machines)
            {

                if (!ToRowPostExport(machine))//输出NC文件
                {
                    return false;
                }
            }

            foreach (var bill in Data.PostPart.PostBills)
            {
                if (!bill.Selected) continue;
                foreach (var programBill in bill.ProgramBills)
                {
                    foreach (var group in bill.GroupPostNXObjects)
                    {
                        if (!group.Selected) continue;
                        // For a program bill that is not AutoTool, the group row is a header with
                        // its machine programs removed and FileExist false. Each operation row
                        // carries its own copied machine programs, the NC files recorded by
                        // ToRowPostExport.
                        if (!programBill.AutoTool)
                        {
                            ProgramRow groupCopy = null;
                            ReflectionTool.Clone(group, ref groupCopy);
                            groupCopy.FileExist = false;
                            groupCopy.MachinePrograms.Clear();
                            programBill.ProgramRows.Add(groupCopy);

                            foreach (var post in group.PostNXObjects)
                            {
                                if (!post.Selected) continue;
                                // Operations are filtered by the same rule as NC output: when
                                // gouge checking, or automatic batch checks together with
                                // collision checking, is active, only operations that passed are
                                // copied.
                                if ((Data.GougeCheck
                                    || (Data.AutomaticBatchConfigChecks && Data.ToolCollisionCheck))
                                    && !post.GougeCheckPassed) continue;

                                ProgramRow postCopy = null;
                                ReflectionTool.Clone(post, ref postCopy);
                                List<MachineProgram> machineProgramCopy = null;
                                ReflectionTool.Clones(post.MachinePrograms, ref machineProgramCopy);

                                // The copied machine program list is assigned to the row, so the
                                // row holds its own list rather than the operation's list.
                                postCopy.MachinePrograms = machineProgramCopy;

                                programBill.ProgramRows.Add(postCopy);
                            }
                        }
                        else
                        {
                            // For AutoTool program bills it is the other way round: the group row
                            // keeps copies of the group's machine programs, and the operation rows
                            // are marked as having no file.
                            ProgramRow groupCopy = null;
                            ReflectionTool.Clone(group, ref groupCopy);
                            List<MachineProgram> machineProgramCopy = null;
                            ReflectionTool.Clones(group.MachinePrograms, ref machineProgramCopy);
                            groupCopy.MachinePrograms = machineProgramCopy;
                            programBill.ProgramRows.Add(groupCopy);

                            foreach (var post in group.PostNXObjects)
                            {
                                if (!post.Selected) continue;
                                if ((Data.GougeCheck
                                    || (Data.AutomaticBatchConfigChecks && Data.ToolCollisionCheck))
                                    && !post.GougeCheckPassed) continue;

                                ProgramRow postCopy = null;
                                ReflectionTool.Clone(post, ref postCopy);
                                postCopy.FileExist = false;
                                programBill.ProgramRows.Add(postCopy);
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 按需自动保存工作部件
        /// </summary>
        private void AutoSavePartIfNeeded()
        {
            // Does nothing unless auto-save is requested. The save status returned by NX is
            // disposed at once without being inspected; only an exception is reported, as a
            // warning that leaves CompletedSuccessfully unchanged.
            if (!Data.AutoSavePart) return;
            try
            {
                var workPart = NXOpen.Session.GetSession().Parts.Work;
                if (workPart != null)
                {
                    // SaveComponentsWithPart decides whether loaded components are saved along
                    // with the work part; the part stays open after saving.
                    using (workPart.Save(
                        Data.SaveComponentsWithPart ? BasePart.SaveComponents.True : BasePart.SaveComponents.False,
                        BasePart.CloseAfterSave.False))
                    {
                    }
                    Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] 程序单生成后已自动保存: {workPart.FullPath}");
                }
            }
            catch (Exception e)
            {
                WringInfos.Add(string.Format(PostProcessRes.Auto_Save_Part_Failed, e.Message + e.StackTrace));
            }
        }

        /// <summary>
        /// Writes one NC file per selected operation for one machine and records it on the
        /// operation. Operations are posted one at a time through CamSetup. After each call the
        /// method waits for the expected file, pulling it in from a redirected location if NX wrote
        /// it elsewhere, then parses it once to derive Z limits and tool lengths. A missing file
        /// returns false and stops all further output.
        /// </summary>
        private bool ToRowPostExport(MachineTemplate machineTemplate)
        {
            //gbk编码
            byte[] bts = System.Text.Encoding.UTF8.GetBytes(machineTemplate.PostName);
            // The UTF-8 bytes of PostName are decoded with the system default code page, and the
            // result is passed only to NX as the post name; folder and file names keep the
            // original PostName.
            var postName = System.Text.Encoding.Default.GetString(bts); //UG是ANSI编码的，所以得转一下

            // Without a template, per-machine subfolders are the default.
            bool createSubfolders = Data.Template?.CreatePostSubfolders ?? true;
            string machineFolder;

            // Subfolder mode puts each machine's files in ProgramPath\<PostName>. A folder that
            // cannot be created stops this machine and, through ToProcess, all NC output.
            if (createSubfolders)
            {
                machineFolder = Path.Combine(Data.ProgramPath, machineTemplate.PostName);
                try
                {
                    if (!Directory.Exists(machineFolder))
                    {
                        Directory.CreateDirectory(machineFolder);
                    }
                }
                catch (Exception e)
                {
                    WringInfos.Add(string.Format(PostProcessRes.Create_Machine_Directory_Failed, machineFolder, e.Message + e.StackTrace));
                    return false;
                }
            }
            else
            {
                machineFolder = Data.ProgramPath;
            }

            foreach (var bill in Data.PostPart.PostBills)
            {
                if (!bill.Selected) continue;
                // The first non-AutoTool ProgramBill collects the output; if there is none, one is
                // created. Every machine therefore adds to the same bill and to its PostName list.
                var programBill = bill.ProgramBills.Where(b => !b.AutoTool).FirstOrDefault();
                if (programBill == null)
                {
                    programBill = GetNewProgramBill(Data.PostPart.ResId, bill);
                    bill.ProgramBills.Add(programBill);
                }

                programBill.ProgramUpdate = bill.ProgramUpdate;


                bool hasSelectedPrograms = false;
                foreach (var group in bill.GroupPostNXObjects)
                {
                    if (!group.Selected) continue;

                    foreach (var post in group.PostNXObjects)
                    {
                        if (!post.Selected) continue;
                        // Skipped operations are warned about for each machine, so with two
                        // machines the same operation is reported twice.
                        if ((Data.GougeCheck
                            || (Data.AutomaticBatchConfigChecks && Data.ToolCollisionCheck))
                            && !post.GougeCheckPassed)
                        {
                            WringInfos.Add(string.Format(PostProcessRes.Skip_NC_Output_Due_To_Overcut_Check, post.ProgramGroupName));
                            continue;
                        }

                        // Records that this machine produced output for the bill, which later adds
                        // the machine's name to PostName.
                        hasSelectedPrograms = true;

                        string fileName;
                        // Example with PostName M1, group OP10 and extension .nc: subfolder mode
                        // gives M1\OP10.nc under ProgramPath, and flat mode gives M1_OP10.nc
                        // directly in ProgramPath, so the machines do not overwrite each other's
                        // files.
                        if (createSubfolders)
                        {
                            fileName = post.ProgramGroupName + machineTemplate.Extension;
                        }
                        else
                        {
                            fileName = machineTemplate.PostName + "_" + post.ProgramGroupName + machineTemplate.Extension;
                        }
                        var file = Path.Combine(machineFolder, fileName);
                        // Redirect candidates are snapshotted before the old file is removed and
                        // NX runs, so the polling loop can tell a fresh file from a leftover one.
                        var postOutputCandidates = GetRedirectedPostOutputCandidates(machineTemplate, post, createSubfolders, file);
                        var previousPostOutputStates = CapturePostOutputFileStates(postOutputCandidates);

                        Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [ToRowPostExport] 输出 NC: {file}, Group={post.ProgramGroupName}, Machine={machineTemplate.PostName}");
                        //重复输出NC
                        if (File.Exists(file))//如果NC已存在,则删除
                        {
                            try
                            {
                                File.Delete(file);
                            }
                            catch (Exception)
                            {
                            }
                        }

                        //NX 后处理
                        TraceBatchStage("NX NC Postprocess BEGIN | 机床=" + machineTemplate.PostName + " | 程序=" + post.ProgramGroupName + " | 输出=" + file);
                        // One operation group is posted per call, with output units as the post
                        // defines them.
                        CamSetup.Postprocess(new CAMObject[] { post.NXNcGroup }, postName, file, CAMSetup.OutputUnits.PostDefined);//NC输出
                        TraceBatchStage("NX NC Postprocess END | 程序=" + post.ProgramGroupName);
                        // Polls up to 50 times at 100 ms, about five seconds. Each pass also looks
                        // for a new or changed file at a redirect candidate and moves it to the
                        // expected path. A successful move ends the wait; a failed move is logged
                        // and retried on the next pass.
                        var count = 0;
                        while (!File.Exists(file) && count < 50)
                        {
                            var relocatedSource = FindNewOrChangedPostOutput(postOutputCandidates, previousPostOutputStates);
                            if (!string.IsNullOrEmpty(relocatedSource))
                            {
                                if (TryRelocatePostOutput(relocatedSource, file, out var relocateError))
                                {
                                    Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [ToRowPostExport] Redirected NC moved: {relocatedSource} -> {file}");
                                    break;
                                }
                                Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [ToRowPostExport] Failed to move redirected NC: {relocatedSource} -> {file}, {relocateError}");
                            }
                            System.Threading.Thread.Sleep(100);
                            count++;
                        }

                        // If there is still no file, the path and a failure message are reported
                        // and the method returns false. Files already written for earlier
                        // operations and machines stay on disk.
                        if (!File.Exists(file))
                        {
                            Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [ToRowPostExport] NC文件输出失败: {file}");
                            WringInfos.Add(file);
                            WringInfos.Add(PostProcessRes.The_output_post_processing_file_failed);//"输出后置处理文件失败:"
                            return false;
                        }
                        Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [ToRowPostExport] NC文件输出成功: {file}, Size={new FileInfo(file).Length}");
                        //输出后计算该NC深度等
                        if (!post.Updateed)
                        {
                            // The file is tried as Fanuc absolute code first, then as incremental
                            // code, and with the HSM parser only if neither matches. The last
                            // calculator used supplies Max_z and Min_z; each is given the tool
                            // number and the bill's Z offset.
                            NcCodeCalc calc = new FanucNcCodeCalc(file, true, post.ToolNumber, bill.Z_Offset);
                            calc.Calc();
                            if (!calc.IsFanucG90)//Fanuc(FANUC Series 18i-MODEL B)	Fanuc0i(FANUC Series 0i)	Fanuc(FANUC Series16i)
                            {
                                calc = new IncreaseCodeCalc(file, true, post.ToolNumber, bill.Z_Offset);
                                calc.Calc();
                                if (!calc.IsFanucG91)//Mazatrol(Mazatrol 640M)增量
                                {
                                    calc = new HSMNcCodeCalc(file, true, post.ToolNumber, bill.Z_Offset);
                                    calc.Calc();
                                }
                            }
                            // The operation keeps Max_z rounded to 2 decimals and Min_z rounded to
                            // 3, while the group keeps unrounded extremes widened across its
                            // operations.
                            post.ZAxisigMaximum = Math.Round(calc.Max_z, 2);
                            post.ZAxisigMinimum = Math.Round(calc.Min_z, 3);
                            group.ZAxisigMaximum = Math.Max(group.ZAxisigMaximum, calc.Max_z);
                            group.ZAxisigMinimum = Math.Min(group.ZAxisigMinimum, calc.Min_z);
                            post.Updateed = true;
                            if (bill.ToolLengthUseDepth)
                            {
                                // In depth mode the tool length is the distance from the top of
                                // the part view box, shifted by the Z offset, down to the lowest
                                // Z, truncated and plus one. Example: WcsMaxZ 50, Z_Offset 0 and
                                // Min_z -12.4 give 62.4, cast to 62, then 63.
                                var sheetZ = bill.PartsViewBox.WcsMaxZ + bill.Z_Offset;
                                var depth = (int)(sheetZ - calc.Min_z) + 1;
                                post.ToolLength = depth;
                            }
                            else if(bill.IsElectorde || Data.MinTool)
                            {
                                // For electrodes or minimum tool length mode a computed minimum
                                // length wins; otherwise the depth of the lowest Z is used, so a
                                // ZAxisigMinimum of -25.4 gives 25.4, which is then rounded to 2
                                // decimals.
                                if (post.MinToolLength > 0)
                                {
                                    post.ToolLength = post.MinToolLength;
                                }
                                else
                                {
                                    post.ToolLength = Math.Abs(post.ZAxisigMinimum);
                                }
                                post.ToolLength = Math.Round(post.ToolLength, 2); 
                            }                            
                        }

                        // Each written file gets its own GUID and records the machine name, which
                        // ToDeleteLocalFiles later uses to find the machine folder.
                        var machineProgram = new MachineProgram
                        {
                            FileGui = Guid.NewGuid().ToString(),
                            MachineName = machineTemplate.PostName,
                        };

                        // The file content is tagged with the part's Mould_ID from its program
                        // attributes, not with ResId.
                        machineProgram.File = LocalFileManager.GetFileContent(file, Data.PostPart.ProgramAttribute.Mould_ID, FileInformationTypeEnum.Electrode_NC_Program_File);

                        //删除本地文件 放到上传 并获取guid后 清理
                        post.LocalNcFiles.Add(file);

                        // The path was kept on LocalNcFiles above so that flat-mode cleanup can
                        // delete exactly the files written; the operation is then marked as having
                        // a file and as posted.
                        post.MachinePrograms.Add(machineProgram);
                        post.FileExist = true;
                        post.IsPosted = true;
                    }
                }

                // PostName is a comma-separated, sorted set of machine names: an existing M2 plus
                // a new M1 becomes M1,M2, and a name already present is not added again. Machines
                // that output nothing for the bill are left out.
                if (hasSelectedPrograms)
                {
                    var postNames = programBill.PostName.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    if (!postNames.Contains(machineTemplate.PostName))
                    {
                        postNames.Add(machineTemplate.PostName);
                        postNames.Sort();
                        programBill.PostName = string.Join(",", postNames);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Lists the places where NX may have written the NC file instead of the expected path. The
        /// root is the parent of ProgramPath in subfolder mode and ProgramPath otherwise. Under it
        /// is a folder named after the owner part's file name without extension, or after its
        /// JournalIdentifier when no path is known. That folder and its machine subfolder are each
        /// tried with the plain group file name and with the expected file name, giving up to four
        /// paths. An exception leaves the list as built so far.
        /// </summary>
        private List<string> GetRedirectedPostOutputCandidates(MachineTemplate machineTemplate, PostNXObject post, bool createSubfolders, string expectedFile)
        {
            var candidates = new List<string>();
            try
            {
                string programName = Data?.PostPart?.OwnerPart?.FullPath; programName = string.IsNullOrEmpty(programName) ? string.Empty : Path.GetFileNameWithoutExtension(programName);
                if (string.IsNullOrEmpty(programName))
                {
                    programName = Data?.PostPart?.OwnerPart?.JournalIdentifier;
                }
                if (string.IsNullOrEmpty(programName))
                {
                    return candidates;
                }

                string productRoot = Data.ProgramPath;
                if (createSubfolders)
                {
                    var parent = Directory.GetParent(Data.ProgramPath);
                    if (parent != null)
                    {
                        productRoot = parent.FullName;
                    }
                }

                if (string.IsNullOrEmpty(productRoot))
                {
                    return candidates;
                }

                string fileName = post.ProgramGroupName + machineTemplate.Extension;
                string expectedFileName = Path.GetFileName(expectedFile);
                // Example: ProgramPath ending in Job\Out, part file Part7.prt, machine M1, group
                // OP10, .nc, subfolder mode. The root is Job, and the candidates are
                // Job\Part7\M1\OP10.nc and Job\Part7\OP10.nc; the expected-name variants are the
                // same here and collapse as duplicates.
                string resourceRoot = Path.Combine(productRoot, programName);
                string machineFolder = Path.Combine(resourceRoot, machineTemplate.PostName);

                AddPostOutputCandidate(candidates, Path.Combine(machineFolder, fileName), expectedFile);
                AddPostOutputCandidate(candidates, Path.Combine(machineFolder, expectedFileName), expectedFile);
                AddPostOutputCandidate(candidates, Path.Combine(resourceRoot, fileName), expectedFile);
                AddPostOutputCandidate(candidates, Path.Combine(resourceRoot, expectedFileName), expectedFile);
            }
            catch (Exception e)
            {
                Debug.WriteLine($"[GetRedirectedPostOutputCandidates] Failed to build candidates: {e.Message}{e.StackTrace}");
            }
            return candidates;
        }

        /// <summary>
        /// Normalises the candidate to a full path and drops it when it equals the expected file,
        /// so the wait loop never tries to move a file onto itself. Duplicates that differ only in
        /// case are also dropped, and invalid paths are ignored.
        /// </summary>
        private void AddPostOutputCandidate(List<string> candidates, string candidate, string expectedFile)
        {
            if (string.IsNullOrEmpty(candidate))
                return;

            try
            {
                string fullCandidate = Path.GetFullPath(candidate);
                string fullExpected = Path.GetFullPath(expectedFile);
                if (string.Equals(fullCandidate, fullExpected, StringComparison.OrdinalIgnoreCase))
                    return;

                if (!candidates.Any(p => string.Equals(p, fullCandidate, StringComparison.OrdinalIgnoreCase)))
                {
                    candidates.Add(fullCandidate);
                }
            }
            catch (Exception)
            {
            }
        }

        private Dictionary<string, PostOutputFileState> CapturePostOutputFileStates(List<string> files)
        {
            // Records existence, length and last write time for each candidate, keyed without
            // regard to case. A file that is missing or cannot be read gets Exists false, so any
            // file seen there later counts as new.
            var states = new Dictionary<string, PostOutputFileState>(StringComparer.OrdinalIgnoreCase);
            foreach (var file in files)
            {
                var state = new PostOutputFileState();
                try
                {
                    if (File.Exists(file))
                    {
                        var info = new FileInfo(file);
                        state.Exists = true;
                        state.Length = info.Length;
                        state.LastWriteTimeUtc = info.LastWriteTimeUtc;
                    }
                }
                catch (Exception)
                {
                }
                states[file] = state;
            }
            return states;
        }

        private string FindNewOrChangedPostOutput(List<string> files, Dictionary<string, PostOutputFileState> previousStates)
        {
            // Returns the first candidate, in list order, that exists now and either was absent
            // before or differs in length or last write time. A file unchanged since the snapshot
            // is ignored. Returns null when nothing qualifies.
            foreach (var file in files)
            {
                try
                {
                    if (!File.Exists(file))
                        continue;

                    var info = new FileInfo(file);
                    PostOutputFileState oldState;
                    if (!previousStates.TryGetValue(file, out oldState)
                        || !oldState.Exists
                        || oldState.Length != info.Length
                        || oldState.LastWriteTimeUtc != info.LastWriteTimeUtc)
                    {
                        return file;
                    }
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        private bool TryRelocatePostOutput(string sourceFile, string expectedFile, out string error)
        {
            // Moves a redirected NC file to the expected path and reports failure through the out
            // parameter instead of throwing.
            error = string.Empty;
            try
            {
                string destDir = Path.GetDirectoryName(expectedFile);
                if (!Directory.Exists(destDir))
                {
                    Directory.CreateDirectory(destDir);
                }

                // If the expected file has appeared in the meantime it takes precedence, and the
                // redirected file is left where it is.
                if (File.Exists(expectedFile))
                {
                    return true;
                }

                try
                {
                    // A failed move falls back to a copy with overwrite, followed by a best-effort
                    // delete of the source.
                    File.Move(sourceFile, expectedFile);
                }
                catch (Exception moveError)
                {
                    File.Copy(sourceFile, expectedFile, true);
                    if (!File.Exists(expectedFile))
                    {
                        throw new IOException("The redirected NC file was copied but the destination does not exist.", moveError);
                    }

                    try
                    {
                        File.Delete(sourceFile);
                    }
                    catch (Exception e)
                    {
                        Debug.WriteLine($"[TryRelocatePostOutput] Failed to delete source file: {e.Message}{e.StackTrace}");
                    }
                }

                if (!File.Exists(expectedFile))
                {
                    error = "The destination file does not exist after relocation.";
                    return false;
                }

                // Once the source is gone, empty folders left behind by the redirect are removed,
                // up to the redirect root.
                if (!File.Exists(sourceFile))
                {
                    TryDeleteEmptyRedirectDirectories(Path.GetDirectoryName(sourceFile), GetRedirectedPostOutputRoot());
                }
                return true;
            }
            catch (Exception e)
            {
                error = e.Message + e.StackTrace;
                return false;
            }
        }

        private string GetRedirectedPostOutputRoot()
        {
            // Gives the same root that GetRedirectedPostOutputCandidates builds from: ProgramPath
            // in flat mode, otherwise its parent, or ProgramPath itself when it has no parent.
            bool createSubfolders = Data.Template?.CreatePostSubfolders ?? true;
            if (!createSubfolders)
            {
                return Data.ProgramPath;
            }

            var parent = Directory.GetParent(Data.ProgramPath);
            return parent == null ? Data.ProgramPath : parent.FullName;
        }

        private void TryDeleteEmptyRedirectDirectories(string directory, string stopDirectory)
        {
            try
            {
                // Deletes empty directories from the given one upward. It stops at the first
                // missing or non-empty one and never deletes stopDirectory or anything outside it.
                if (string.IsNullOrEmpty(directory) || string.IsNullOrEmpty(stopDirectory)) return;

                string stopFull = Path.GetFullPath(stopDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                string currentFull = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                // The prefix test appends a separator, so a sibling such as Out2 is not treated as
                // inside Out; only strict descendants of the stop directory are deleted.
                while (!string.Equals(currentFull, stopFull, StringComparison.OrdinalIgnoreCase)
                    && currentFull.StartsWith(stopFull + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    if (!Directory.Exists(currentFull) || Directory.EnumerateFileSystemEntries(currentFull).Any())
                        break;

                    // The delete is non-recursive, so a directory that gained an entry since the
                    // check makes it throw, and the catch ends the cleanup.
                    Directory.Delete(currentFull, false);
                    var parent = Directory.GetParent(currentFull);
                    if (parent == null) break;
                    currentFull = parent.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine($"[TryDeleteEmptyRedirectDirectories] Failed to clean empty folders: {e.Message}{e.StackTrace}");
            }
        }

        private bool IsMachineMatchGroupType(MachineTemplate machineTemplate, PostBillTypeEnum groupType)
        {
            // Maps a bill's material type to the machine's capability flag: Steel to IsSteel, CU
            // to IsCopper and GR to IsGraphite. Any other type matches every machine.
            switch (groupType)
            {
                case PostBillTypeEnum.Steel:
                    return machineTemplate.IsSteel;

                case PostBillTypeEnum.CU:
                    return machineTemplate.IsCopper;

                case PostBillTypeEnum.GR:
                    return machineTemplate.IsGraphite;

                default:
                    return true;
            }
        }

        private bool UpdateToolDepths(GroupPostNXObject groupData, List<NcProgramDepthData> ToolDepths, double zOffset)
        {
            // Copies Z limits from NC depth data to the operations of a group, once per group
            // because of Updateed. With depth data, operations and depth entries are walked side
            // by side, and when one list is shorter its last item is kept for the remaining steps.
            // With no depth data, every operation takes the group's Z range.
            if (groupData.Updateed)
            {
                return true;
            }
            if (ToolDepths.Count > 0)
            {
                NcProgramDepthData ncToolDepthData = null;
                NcProgramDepthData lastDepthData = null;

                PostNXObject postData = null;
                PostNXObject lastPostData = null;

                var count = Math.Max(groupData.PostNXObjects.Count, ToolDepths.Count);
                int i = 0;
                while (i++ < count)
                {
                    if (groupData.PostNXObjects.Count > i)
                    {
                        postData = groupData.PostNXObjects[i];
                    }
                    if (ToolDepths.Count > i)
                    {
                        ncToolDepthData = ToolDepths[i];
                    }

                    // For electrode parts, a depth entry without a tool number aborts with a
                    // warning naming the operation's tool.
                    if (Data.PostPart.IsElectorde && ncToolDepthData.ToolNumber == 0)
                    {
                        WringInfos.Add(postData.ToolName + " " + PostProcessRes.There_is_no_tool_number_Please_check_the_tool_settings);
                        return false;
                    }

                    // There are three cases. The same tool as the current operation copies the
                    // range shifted by zOffset, plus HoleWorking. The same tool as the previously
                    // matched operation merges into that operation using Math.Max. The same tool
                    // as the previous depth entry copies that entry's range and makes this
                    // operation the merge target.
                    if (ncToolDepthData.ToolNumber == postData.ToolNumber)
                    {
                        postData.ZAxisigMaximum = ncToolDepthData.CutMaxZ + zOffset;
                        postData.ZAxisigMinimum = ncToolDepthData.CutMinZ + zOffset;
                        postData.HoleWorking = ncToolDepthData.HoleWorking;
                    }
                    else if (lastPostData != null && lastPostData.ToolNumber == ncToolDepthData.ToolNumber)
                    {
                        lastPostData.ZAxisigMaximum = Math.Max(lastPostData.ZAxisigMaximum, ncToolDepthData.CutMaxZ + zOffset);
                        lastPostData.ZAxisigMinimum = Math.Max(lastPostData.ZAxisigMinimum, ncToolDepthData.CutMinZ + zOffset);
                    }
                    else if (lastDepthData != null && lastDepthData.ToolNumber == postData.ToolNumber)
                    {
                        postData.ZAxisigMaximum = lastDepthData.CutMaxZ + zOffset;
                        postData.ZAxisigMinimum = lastDepthData.CutMinZ + zOffset;
                        postData.HoleWorking = lastDepthData.HoleWorking;
                        lastPostData = postData;
                    }
                    // The current entry becomes the previous one for the next step.
                    lastDepthData = ncToolDepthData;
                }
            }
            else
            {
                foreach (var postData in groupData.PostNXObjects)
                {
                    postData.ZAxisigMaximum = groupData.ZAxisigMaximum;
                    postData.ZAxisigMinimum = groupData.ZAxisigMinimum;
                }
            }
            // The group is marked updated on every successful path, so a second call returns at
            // once.
            groupData.Updateed = true;
            return true;
        }

        //快照图
        #region
        /// <summary>
        /// 捕获工件图片用于上传
        /// </summary>
        private void CapturePartImageForUpload()
        {
            // Takes a 400 by 400 isometric screenshot of the owner part, saves it as ResId.png in
            // ProgramPath and stores its path on each selected bill. The check repeats Start's
            // UploadImage guard.
            if (!Data.UploadImage) return;

            // The status object is created before SetDisPlay changes anything, so ToOrigianlState
            // in finally restores the state from before the screenshot, even after a failure.
            var originPartStatus = new OriginalPartStaus();
            try
            {
                PubTools.SetDisPlay(Data.PostPart.OwnerPart);

                var imageFile = Path.Combine(Data.ProgramPath, Data.PostPart.ResId + ".png");
                // An old image with the same name is removed first; a failed delete is ignored.
                if (File.Exists(imageFile))
                {
                    try
                    {
                        File.Delete(imageFile);
                    }
                    catch (Exception)
                    {
                    }
                }
                var screenImage = new NxScreenImage(400, 400, NXOpen.View.Canned.Isometric);
                screenImage.ModelingScreen("Isometric");
                screenImage.PngBitmap.Save(imageFile);
                screenImage.Destroy();

                // 将图片路径存储到所有选中的程序单
                foreach (var bill in Data.PostPart.PostBills)
                {
                    // Only selected bills get the path, and ToSaveBilling uploads the image only
                    // if the file still exists.
                    if (bill.Selected)
                        bill.PartImageFile = imageFile;
                }
            }
            catch (Exception e)
            {
                // A failure is only a warning; the run continues without an image.
                WringInfos.Add(string.Format(PostProcessRes.Part_Screenshot_Failed, Data.PostPart.ResId, e.Message + e.StackTrace));
            }
            finally
            {
                originPartStatus.ToOrigianlState();
            }
        }

        #endregion

        private DormeTia.Server.ProgramBill GetNewProgramBill(string resid, PostBill bill)
        {
            // Builds a new ProgramBill for a bill that has none. It takes the upload ResId,
            // ResName (falling back to BillName), the bill's cut time, update flag and NC remarks,
            // the creator name from the server config, and a new random BillGuid. BillId stays
            // null until a server lookup fills it, and the GUID is what FetchLatestBillIds tries
            // to match first.
            DormeTia.Server.ProgramBill billData = new DormeTia.Server.ProgramBill();

            billData.IsElectorde = bill.IsElectorde;

            billData.ResId = bill.GetUploadResId();
            if (!string.IsNullOrEmpty(bill.ResName))
            {
                billData.ResName = bill.ResName;
            }
            else
            {
                billData.ResName = bill.BillName;
            }
            billData.SymmerMethod = bill.GetSymmerMethod();
            billData.BillGuid = Guid.NewGuid().ToString();

            billData.Create = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
            billData.CreateAt = DateTime.Now;
            billData.CutTime = bill.TotalCutTime;
            billData.ProgramUpdate = bill.ProgramUpdate;
            billData.Remark = bill.NCRemarks;
            billData.BillId = null;
            billData.BillGuid = Guid.NewGuid().ToString();

            return billData;
        }

        private void ToBilling()
        {
            // Draws one sheet per selected bill. It first prepares shared state: cut time format,
            // background colour, work layer, view data and named modeling views. It then restores
            // the original part state and work view before creating sheets with views, dimensions
            // and the program table. Interactive runs finally switch NX to drafting.
            if (!Data.ShopDocumentation) { return; }

            // The CutTime column's format is changed on the template object itself, so the
            // one-decimal format (12.34 shown as 12.3) also applies to later uses of that
            // template.
            var cutTimeColumn = Data.Template.ProgramBillTableColumns.FirstOrDefault(c => c.Name == "CutTime");
            if (cutTimeColumn != null)
            {
                cutTimeColumn.FormatString = "F1";
            }


            // 设置程序单的背景颜色
            SetProgramBillBackColor();

            // Everything drawn afterwards goes to the template's drawing layer, which is made the
            // work layer.
            ufs.Layer.SetStatus(Data.Template.DrawingLayer, UFConstants.UF_LAYER_WORK_LAYER);
            
            // CalcView prepares each bill's view data, and CreateModelingViews saves named
            // modeling views from it; ImportView later finds those views by name.
            CalcView();//计算视图参数
            CreateModelingViews(Data.PostPart);
            // CreateModelingViews changes the work view's orientation, so the original state and
            // work view are restored before the sheets are made.
            Data.OriginalPartState?.ToOrigianlState();
            Data.OriginalPartState?.ToOrigianWorkView();

            foreach (var bill in Data.PostPart.PostBills)
            {
                if (!bill.Selected) continue;

                DrawingSheet drawingSheet = CreateDrawingSheet(bill.SheetName, Data.Template.FirstPageTemplateName, Data.Template.ProjectionAngle, SilentDrawing);
                // A null sheet occurs only in interactive mode, after the error has been shown;
                // the bill is then skipped without a drawing. In silent mode CreateDrawingSheet
                // throws instead.
                if (drawingSheet == null) continue;
                drawingSheet.Open();

                // These attributes tie the sheet to its bill and resource. The sheet is also added
                // to bill.Sheets, which the PDF export reads.
                PropertyTool.SetAttribute(drawingSheet, "BillName", bill.BillName);
                PropertyTool.SetAttribute(drawingSheet, "ProgramBillResId", bill.GetUploadResId());
                PropertyTool.SetAttribute(drawingSheet, "ProgramBillSheetBaseName", bill.SheetName);
                PropertyTool.SetAttribute(drawingSheet, "ResName", bill.ResName);
                PropertyTool.SetAttribute(drawingSheet, "ResId", bill.ParentPostPart.ResId);
                bill.Sheets.Add(drawingSheet);


                var viewList = new List<NXOpen.Drawings.DraftingView>();
                foreach (var viewD in bill.Views)
                {
                    NXOpen.Drawings.DraftingView draftingView = ImportView(drawingSheet, viewD);
                    viewList.Add(draftingView);

                    //视图标注
                    ViewDimension(viewD, draftingView);
                }
                // All imported views of the sheet are updated together after dimensioning.
                NXOpen.Session.GetSession().Parts.Work.DraftingViews.UpdateViews(viewList.ToArray());

                var selectedProgramTables = new List<SheetTableRowData>();
                foreach (var group in bill.GroupPostNXObjects)
                {
                    if (!group.Selected) continue;

                    selectedProgramTables.Add(group);
                    foreach (var post in group.PostNXObjects)
                    {
                        if (!post.Selected) continue;
                        // Unlike NC output, the table includes only operations that passed the
                        // gouge check, whether or not gouge checking was enabled for this run.
                        if (!post.GougeCheckPassed) continue;
                        selectedProgramTables.Add(post);
                    }
                }
                // ProgramBillTable receives the group and operation rows in order, each group
                // followed by its operations.
                var table = new ProgramBillTable(selectedProgramTables, Data.Template, bill, Data.ProgramPath);
                table.ToDrawing();
            }

            // Batch and silent runs stay in the current application; only interactive runs switch
            // to drafting without UI.
            if (!Data.BatchProcessing && !SilentDrawing)
            {
                NXOpenAPI.NoUI_ToUG_APP_DRAFTING();
            }
        }

        private void SetProgramBillBackColor()
        {
            // Applies the template's drawing background. With a positive colour id, monochrome
            // mode sets the monochrome background colour, and colour mode sets display colour 0 to
            // that id's RGB. The monochrome flag is applied in every case. Errors are written to
            // the NX log and do not stop the drawing.
            if (Data?.Template == null)
            {
                return;
            }

            //+ 将程序单设置为白色黑底
            NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
            if (workPart == null)
            {
                return;
            }

            try
            {
                NXOpen.Preferences.PartVisualizationColorSetting partVisualizationColorSetting =
                    workPart.Preferences.ColorSettingVisualization;

                //设置黑白颜色
                int colorId = Data.Template.DwgBackColorId;
                bool isMonochromeDisplay = Data.Template.IsMonochromeDisplay;

                if (colorId > 0)
                {
                    if (isMonochromeDisplay)
                    {
                        partVisualizationColorSetting.MonochromeBackgroundColor = colorId;
                    }
                    else
                    {
                        var systemColor = GalnoZo.Config.NxColorDialog.NxColorDataHelper.GetColorByid(colorId);
                        System.Drawing.Color c = systemColor.NxColor;
                        this.SetBackGroundColor(c.R, c.G, c.B);
                    }
                }

                //改成黑白显示
                partVisualizationColorSetting.MonochromeDisplay = isMonochromeDisplay;
            }
            catch (Exception e)
            {
                ValvaNia.Utils.PubTools.WriteNXLog($"[SetProgramBillBackColor] 设置程序单显示样式失败：{e}");
            }

        }

        /// <summary>
        /// 设置显示背景色，以下很重要，否则会导致后续生成pdf时不能恢复背景
        /// </summary>
        /// <param name="R"></param>
        /// <param name="G"></param>
        /// <param name="B"></param>
        private void SetBackGroundColor(byte R, byte G, byte B)
        {
            // Colour index 0 is set from the RGB bytes scaled to 0..1, so 255, 128, 0 becomes 1.0,
            // about 0.502 and 0.0; the colour table is then reloaded.
            UFSession ufSession = UFSession.GetUFSession();
            List<double> BackLight = new List<double>();
            BackLight.Add((double)R / 255);
            BackLight.Add((double)G / 255);
            BackLight.Add((double)B / 255);
            ufSession.Disp.SetColor(0, 0, "", BackLight.ToArray());
            // 加载颜色 
            ufSession.Disp.LoadColorTable();//函数 UF_DISP_load_color_table 需要 NX 4m2p3c 及以上版本才可用。 
        }

        /// <summary>
        /// 保存程序,并且获取程序单号
        /// </summary>
        /// <returns></returns>
        private GalnoZo.RunResult ToSaveBilling(bool upload, bool includeDrawingAnnexes)
        {
            // Builds program bill packets, saves them locally when needed and uploads them.
            // Electrode parts use one packet for all selected bills and leave out bills that
            // failed the gouge check. Other parts use one packet per bill, save failed bills
            // locally without uploading them, and collect part images. When includeDrawingAnnexes
            // and shop documentation are both on, each bill's PDF is exported first, and a failed
            // export returns -1 at once; for non-electrode parts, bills handled earlier in the
            // loop are already saved locally.
            var isElectorde = Data.PostPart.IsElectorde;
            var uploadData = new UploadData();
            if (isElectorde)
            {
                var programPacket = new ProgramBillPacket();
                programPacket.ResId = Data.PostPart.ResId;

                foreach (var bill in Data.PostPart.PostBills)
                {
                    if (!bill.Selected) continue;
                    if (bill.HasGougeCheckFailed) continue;
                    if (includeDrawingAnnexes && Data.ShopDocumentation)
                    {
                        if (!ExportSheetsToPdf(bill, Data.ProgramPath))
                            return new RunResult(-1, bill.BillName + " 程序单 PDF 导出失败，本次程序单保存/上传未完成，已保留本地文件。");
                    }

                    ProcessBillForPacket(bill, programPacket, includeDrawingAnnexes);
                }

                // Local copies are written when not uploading, or when the config keeps data files
                // after uploading.
                if (!upload || ConfigData.Config.KeepProgramDataFilesAfterUploading)
                {
                    LocalFileManager.SaveNcProgramBill(programPacket);
                }

                // For electrodes the packet is uploaded even if no bill was added to it.
                if (upload)
                {
                    uploadData.ProgramBillPackets = new List<ProgramBillPacket> { programPacket };
                }
            }
            else
            {
                var packets = new List<ProgramBillPacket>();
                var images = new List<DormeTia.Server.FileContent>();

                foreach (var bill in Data.PostPart.PostBills)
                {
                    if (!bill.Selected) continue;
                    // A bill that failed the gouge check is still packed and saved locally, but it
                    // is never uploaded and never contributes an image.
                    bool billUpload = upload && !bill.HasGougeCheckFailed;
                    if (includeDrawingAnnexes && Data.ShopDocumentation)
                    {
                        if (!ExportSheetsToPdf(bill, Data.ProgramPath))
                            return new RunResult(-1, bill.BillName + " 程序单 PDF 导出失败，本次程序单保存/上传未完成，已保留本地文件。");
                    }
                    var billProgramPacket = new ProgramBillPacket();
                    billProgramPacket.ResId = Data.PostPart.ResId;

                    ProcessBillForPacket(bill, billProgramPacket, includeDrawingAnnexes);

                    if (!billUpload || ConfigData.Config.KeepProgramDataFilesAfterUploading)
                    {
                        LocalFileManager.SaveNcProgramBill(billProgramPacket);
                    }

                    if (billUpload)
                    {
                        packets.Add(billProgramPacket);
                    }

                    //收集图片
                    if (billUpload && Data.UploadImage && !string.IsNullOrEmpty(bill.PartImageFile) && File.Exists(bill.PartImageFile))
                    {
                        // Images are attached under the part ResId and only for bills that are
                        // uploaded.
                        images.Add(LocalFileManager.GetFileContent(bill.PartImageFile, billProgramPacket.ResId, FileInformationTypeEnum.Electrode_SnapShot_Image_File));
                    }
                }

                if (upload && packets.Count > 0)
                {
                    uploadData.ProgramBillPackets = packets;
                    if (images.Count > 0) uploadData.FileDatas = images;
                }
            }

            // With local post-processing, missing file contents are reported as warnings, and the
            // upload still proceeds.
            if (upload && Data.Template != null && Data.Template.LocalPostProcessing)
            {
                ValidateLocalFilesBeforeUpload(uploadData);
            }

            if (upload && (uploadData.ProgramBillPackets != null || uploadData.FileDatas != null))
            {
                var uploadManager = new UploadManager();
                var programBills = new List<DormeTia.Server.ProgramBill>();
                // The distinct ProgramBill objects of all packets are gathered so that their
                // BillIds can be cleared if the upload fails or throws.
                foreach (var packet in uploadData.ProgramBillPackets ?? new List<ProgramBillPacket>())
                {
                    foreach (var billItem in packet.ProgramBills ?? new List<DormeTia.Server.ProgramBill>())
                    {
                        if (billItem != null && !programBills.Contains(billItem))
                            programBills.Add(billItem);
                    }
                }
                try
                {
                    var result = uploadManager.UploadBillsSync(uploadData);
                    if (result.Result < 0)
                    {
                        // A failed upload clears every BillId in the packets, including ones that
                        // were set before this call.
                        ClearProgramBillIds(programBills);
                    }
                    return result;
                }
                catch (Exception e)
                {
                    Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [ToSaveBilling] 上传异常: {e}");
                    ClearProgramBillIds(programBills);
                    // An exception becomes a -1 result carrying the innermost message.
                    return new RunResult(-1, e.GetBaseException().Message);
                }
            }
            else
                return new RunResult();
        }

        private void ClearProgramBillIds(IEnumerable<DormeTia.Server.ProgramBill> programBills)
        {
            // Sets BillId to null on every given ProgramBill and logs the ones that had a value.
            foreach (var programBill in programBills)
            {
                if (!string.IsNullOrWhiteSpace(programBill.BillId))
                {
                    Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [ToSaveBilling] 上传失败，清空可能失效的 BillId：{programBill.BillId}");
                }
                programBill.BillId = null;
            }
        }

        private void FetchLatestBillIds()
        {
            // Re-reads BillIds from the server for each selected bill. Each local ProgramBill is
            // matched first by BillGuid, then by BillId, and in both cases the server record must
            // be in the same scope (ResId, ResName and post names). A match overwrites BillId and,
            // when the server has one, BillGuid; no match keeps the local values. An exception
            // adds a warning and skips the remaining bills.
            if (Data.PostPart?.PostBills == null) return;
            try
            {
                var automationConfig = ConfigData.Config.DefaultAutomationServerConfig;
                foreach (var bill in Data.PostPart.PostBills)
                {
                    if (!bill.Selected) continue;

                    Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [FetchLatestBillIds] 查询 ResId={bill.BillName}");
                    var result = GalnoZo.Server.Server.ServerEntrance.GetProgramBills(bill.GetUploadResId(), automationConfig);
                    Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [FetchLatestBillIds] ResId={bill.BillName}, " +
                                  $"Result={result.Result}, TagCount={result.Tag?.Count}, ResultInfo={result.ResultInfo}");

                    // A failed or empty answer leaves this bill's ids untouched, and the loop
                    // moves on to the next bill.
                    if (result.Result >= 0 && result.Tag != null && result.Tag.Count > 0)
                    {
                        foreach (var programBill in bill.ProgramBills ?? new List<DormeTia.Server.ProgramBill>())
                        {
                            DormeTia.Server.ProgramBill serverBill = null;
                            if (!string.IsNullOrWhiteSpace(programBill.BillGuid))
                            {
                                serverBill = result.Tag.FirstOrDefault(item => string.Equals(item.BillGuid, programBill.BillGuid, StringComparison.OrdinalIgnoreCase)
                                    && IsSameProgramBillScope(programBill, item, bill.GetUploadResId()));
                            }
                            if (serverBill == null && !string.IsNullOrWhiteSpace(programBill.BillId))
                            {
                                serverBill = result.Tag.FirstOrDefault(item => string.Equals(item.BillId, programBill.BillId, StringComparison.OrdinalIgnoreCase)
                                    && IsSameProgramBillScope(programBill, item, bill.GetUploadResId()));
                            }

                            if (serverBill == null || string.IsNullOrWhiteSpace(serverBill.BillId))
                            {
                                Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [FetchLatestBillIds] 警告："
                                    + $"未找到 {programBill.ResId} 的精确服务端记录，保留当前 BillId="
                                    + (programBill.BillId ?? "[空]"));
                            }
                            else
                            {
                                if (!string.Equals(programBill.BillId, serverBill.BillId, StringComparison.OrdinalIgnoreCase))
                                {
                                    Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [FetchLatestBillIds] 按 BillGuid 强制同步 BillId："
                                        + (programBill.BillId ?? "[空]") + " -> " + serverBill.BillId);
                                }
                                programBill.BillId = serverBill.BillId;
                                if (!string.IsNullOrWhiteSpace(serverBill.BillGuid))
                                {
                                    programBill.BillGuid = serverBill.BillGuid;
                                }
                            }
                        }
                    }
                    else
                    {
                        Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [FetchLatestBillIds] 警告："
                            + "服务端未返回 " + bill.BillName + " 的程序单数据");
                    }
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [FetchLatestBillIds] 异常: {e}");
                WringInfos.Add(string.Format(PostProcessRes.Get_Latest_Document_Number_Failed, e.Message + e.StackTrace));
            }
        }

        private bool ValidateProgramBillIds()
        {
            // Collects every selected bill without a failed gouge check that has no ProgramBills,
            // or a ProgramBill without a BillId. Each is labelled by BillName or
            // BillName/PostName, for example Bill1/M1,M2. Duplicate labels are removed before the
            // message is built, and any entry makes the result false.
            if (Data.PostPart?.PostBills == null)
            {
                WringInfos.Add("没有可获取单据编号的程序单，已停止生成程序单图纸。");
                return false;
            }

            var missingBills = new List<string>();
            foreach (var bill in Data.PostPart.PostBills)
            {
                if (!bill.Selected || bill.HasGougeCheckFailed) continue;
                if (bill.ProgramBills == null || bill.ProgramBills.Count == 0)
                {
                    missingBills.Add(bill.BillName + "（无程序单数据）");
                    continue;
                }

                foreach (var programBill in bill.ProgramBills)
                {
                    if (programBill == null || string.IsNullOrWhiteSpace(programBill.BillId))
                    {
                        var postName = programBill?.PostName;
                        missingBills.Add(string.IsNullOrWhiteSpace(postName)
                            ? bill.BillName
                            : bill.BillName + "/" + postName);
                    }
                }
            }

            if (missingBills.Count == 0) return true;

            var message = "服务端保存完成后未能取得以下程序单的单据编号，已停止生成二维码图纸："
                + Environment.NewLine + string.Join(Environment.NewLine, missingBills.Distinct());
            WringInfos.Add(message);
            Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [ValidateProgramBillIds] {message}");
            return false;
        }

        private bool HasMissingProgramBillIds()
        {
            // A quick test that decides whether FetchLatestBillIds is needed. A missing bill list
            // counts as missing, so the fetch runs and ValidateProgramBillIds then reports it.
            if (Data.PostPart?.PostBills == null) return true;
            foreach (var bill in Data.PostPart.PostBills)
            {
                if (!bill.Selected || bill.HasGougeCheckFailed) continue;
                if (bill.ProgramBills == null || bill.ProgramBills.Count == 0) return true;
                if (bill.ProgramBills.Any(programBill => programBill == null || string.IsNullOrWhiteSpace(programBill.BillId)))
                    return true;
            }
            return false;
        }

        private bool IsSameProgramBillScope(DormeTia.Server.ProgramBill localBill, DormeTia.Server.ProgramBill serverBill, string expectedResId)
        {
            // Checks that a server record belongs to the same resource and name as the local bill,
            // both compared ignoring case. Post names are compared only when both sides have them:
            // every local name must appear in the server list, so a local M1 against a server
            // M1,M2 passes, while a local M1,M3 fails.
            if (localBill == null || serverBill == null
                || !string.Equals(serverBill.ResId, expectedResId, StringComparison.OrdinalIgnoreCase)
                || !string.Equals(serverBill.ResName, localBill.ResName, StringComparison.OrdinalIgnoreCase))
                return false;

            // 当前实现不同零件编号对应不同程序单，程序单中 PostName 可能为汇总值
            // （例如同一程序单内既有 AMC50 又有 YGM1）。此时不能要求服务端单个
            // ProgramBill.PostName 等于任一本次工序，否则会被漏文件校验误判为错误记录。
            if (string.IsNullOrWhiteSpace(localBill.PostName)
                || string.IsNullOrWhiteSpace(serverBill.PostName))
                return true;

            var serverPostNames = new HashSet<string>(
                serverBill.PostName.Split(',').Select(name => name.Trim()),
                StringComparer.OrdinalIgnoreCase);
            return localBill.PostName.Split(',')
                .All(name => serverPostNames.Contains(name.Trim()));
        }

        private void ValidateLocalFilesBeforeUpload(UploadData uploadData)
        {
            // Only warns: each machine program without loaded file content, each null annex and
            // each null image adds a message, and the caller uploads anyway.
            if (uploadData.ProgramBillPackets == null) return;
            foreach (var packet in uploadData.ProgramBillPackets)
            {
                foreach (var bill in packet.ProgramBills)
                {
                    foreach (var row in bill.ProgramRows)
                    {
                        foreach (var machineProgram in row.MachinePrograms)
                        {
                            if (machineProgram.File == null)
                            {
                                WringInfos.Add(string.Format(PostProcessRes.NC_File_Not_Loaded, row.ProgramGroupName));
                            }
                        }
                    }
                    foreach (var annex in bill.Annex)
                    {
                        if (annex == null)
                        {
                            WringInfos.Add(string.Format(PostProcessRes.Attachment_Not_Loaded, bill.ResId));
                        }
                    }
                }
            }

            if (uploadData.FileDatas != null)
            {
                foreach (var file in uploadData.FileDatas)
                {
                    if (file == null)
                    {
                        WringInfos.Add(PostProcessRes.Part_Image_Not_Loaded);
                    }
                }
            }
        }

        private bool ExportSheetsToPdf(PostBill bill, string outputPath)
        {
            // Exports all of the bill's sheets to one multi-page PDF and records its path as the
            // bill's only local annex; legacy mode delegates to the CGM route. It returns false
            // when there are no sheets, a sheet is unreadable, the export fails or the output file
            // is missing. Exceptions are logged and also give false.
            if (UseLegacyCgmPdfExport)
            {
                return ExportSheetsToPdfByCgm(bill, outputPath);
            }

            try
            {
                if (bill.Sheets == null || bill.Sheets.Count == 0) return false;

                List<DrawingSheet> exportedSheets = new List<DrawingSheet>();
                foreach (var sheet in bill.Sheets)
                {
                    try
                    {
                        // Reading the name tests that each sheet object is still usable; one
                        // unreadable sheet aborts the whole export.
                        string sheetName = sheet.Name;
                        exportedSheets.Add(sheet);
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Debug.WriteLine($"[ExportSheetsToPdf] 读取图纸名称失败: {e.Message}{e.StackTrace}");
                        return false;
                    }
                }

                if (exportedSheets.Count == 0)
                    return false;

                // LocalAnnexFiles is emptied before exporting, so after a failure it stays empty
                // and no PDF from an earlier export is attached.
                if (bill.LocalAnnexFiles == null)
                    bill.LocalAnnexFiles = new List<string>();
                else
                    bill.LocalAnnexFiles.Clear();

                var outcome = ValvaNia.ElectrodeInfo.ExportTools.ExportProgramBillPdf(
                    exportedSheets.ToArray(), outputPath, bill.BillName);
                if (!outcome.Success)
                {
                    System.Diagnostics.Debug.WriteLine($"[ExportSheetsToPdf] 多页 PDF 导出失败 {bill.BillName}: {outcome.Messages}");
                    return false;
                }

                // ExportProgramBillPdf returns the PDF path in Tag, and the path counts only if
                // the file exists on disk.
                var pdfPath = outcome.Tag as string;
                if (string.IsNullOrEmpty(pdfPath) || !File.Exists(pdfPath))
                    return false;

                bill.LocalAnnexFiles.Add(pdfPath);
                return true;
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine($"[ExportSheetsToPdf] 异常: {e.Message}{e.StackTrace}");
                return false;
            }
        }

        private bool ExportSheetsToPdfByCgm(PostBill bill, string outputPath)
        {
            // Legacy route: each non-null sheet is exported to a CGM named after the sheet in
            // outputPath, and the CGMs are merged into BillName.pdf. If merging fails, each CGM is
            // converted to its own PDF. The CGM files are deleted in every case.
            try
            {
                if (bill.Sheets == null || bill.Sheets.Count == 0) return false;

                if (bill.LocalAnnexFiles == null)
                {
                    bill.LocalAnnexFiles = new List<string>();
                }
                else
                {
                    bill.LocalAnnexFiles.Clear();
                }

                // 为每个图纸导出 CGM
                List<string> tempCgmFiles = new List<string>();
                foreach (var sheet in bill.Sheets)
                {
                    if (sheet == null) continue;

                    // 使用临时 CGM 文件路径，复用现有 ExportCGMs 方法
                    string sheetName;
                    try
                    {
                        sheetName = sheet.Name;
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Debug.WriteLine($"[ExportSheetsToPdfByCgm] 读取图纸名称失败: {e.Message}{e.StackTrace}");
                        return false;
                    }

                    // Paths are collected in sheet order, and the same null filter is applied to
                    // the sheet array below, so the two arrays line up.
                    string cgmFile = Path.Combine(outputPath, sheetName + ".cgm");
                    tempCgmFiles.Add(cgmFile);
                }

                if (tempCgmFiles.Count == 0) return false;

                TraceBatchStage("导出CGM BEGIN | 程序单=" + bill.BillName + " | 页数=" + tempCgmFiles.Count);
                // ExportCGMs gets a warning callback only in silent mode, so its messages reach
                // WringInfos only there.
                bool exportResult = ExportTools.ExportCGMs(
                    bill.Sheets.Where(s => s != null).ToArray(),
                    tempCgmFiles.ToArray(),
                    SilentDrawing ? (Action<string>)(message => WringInfos.Add(message)) : null);
                TraceBatchStage("导出CGM END | 结果=" + exportResult.ToString());

                bool pdfMerged = false;
                try
                {
                    // 将多个 CGM 合并为一个 PDF，文件名使用程序单名称
                    if (!exportResult)
                    {
                        return false;
                    }

                    // For a bill named B1, the merged file is B1.pdf in outputPath and holds all
                    // of the bill's sheets.
                    string pdfFile = Path.Combine(outputPath, bill.BillName + ".pdf");
                    TraceBatchStage("CGM转PDF BEGIN | 输出=" + pdfFile);
                    pdfMerged = CgmFile2PdfFile.ConvertCgmsToPdf(tempCgmFiles.ToArray(), pdfFile);
                    TraceBatchStage("CGM转PDF END | 结果=" + pdfMerged.ToString());

                    if (pdfMerged)
                    {
                        bill.LocalAnnexFiles.Add(pdfFile);
                    }
                    else
                    {
                        // Fallback: each CGM becomes a PDF with the same base name beside it.
                        // anyFailed stays true only while every conversion succeeds, so the result
                        // is true only when all sheets converted; otherwise the partial PDFs are
                        // removed from LocalAnnexFiles, though the files remain on disk.
                        bool anyFailed = true;
                        foreach (var cgmFile in tempCgmFiles)
                        {
                            string singlePdf = cgmFile.Substring(0, cgmFile.Length - ".cgm".Length) + ".pdf";
                            if (CgmFile2PdfFile.ConvertCgmToPdf(cgmFile, singlePdf))
                            {
                                bill.LocalAnnexFiles.Add(singlePdf);
                                pdfMerged = true;
                            }
                            else
                            {
                                anyFailed = false;
                            }
                        }
                        pdfMerged = anyFailed && pdfMerged;
                        if (!pdfMerged) bill.LocalAnnexFiles.Clear();
                    }

                    return pdfMerged;
                }
                finally
                {
                    // Temporary CGMs are removed even when the export fails; delete errors are
                    // ignored.
                    foreach (var cgmFile in tempCgmFiles)
                    {
                        try
                        {
                            if (File.Exists(cgmFile))
                            {
                                File.Delete(cgmFile);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine($"[ExportSheetsToPdfByCgm] 异常: {e.Message}{e.StackTrace}");
                return false;
            }
        }

        private void ProcessBillForPacket(PostBill bill, ProgramBillPacket programPacket, bool includeDrawingAnnexes)
        {
            // Adds every ProgramBill of the bill to the packet, after setting its ResId to the
            // bill's upload id and zeroing row flute lengths when the template blanks them.
            // Drawing files are attached only when includeDrawingAnnexes is true, and in update
            // mode with PDF upload disabled the PDFs are left out. Annexes are appended to any
            // that are already present.
            var programBills = bill.ProgramBills.ToList();
            foreach (var programBill in programBills)
            {
                programBill.ResId = bill.GetUploadResId();
                if (Data.Template?.LeaveToolFluteLengthBlankOnDrawing ?? false)
                {
                    foreach (var row in programBill.ProgramRows)
                        row.ToolFluteLength = 0;
                }

                Debug.WriteLine($"[{DateTime.Now:HH:mm:ss}] [ProcessBillForPacket] 组装 ProgramBill ResId={programBill.ResId}, BillId={(string.IsNullOrEmpty(programBill.BillId)? "[空]" : (programBill.BillId))}, Rows={programBill.ProgramRows?.Count}");
                programPacket.ProgramBills.Add(programBill);

                foreach (var file in includeDrawingAnnexes ? bill.LocalAnnexFiles : Enumerable.Empty<string>())
                {
                    if (Data.Update && Data.Template != null && !Data.Template.UploadProgramBillPdf
                        && file.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (programBill.Annex == null) programBill.Annex = new List<DormeTia.Server.FileContent>();
                    programBill.Annex.Add(LocalFileManager.GetFileContent(file, programPacket.ResId,
                        FileInformationTypeEnum.Electrode_DWG_Program_File));
                }
            }
        }

        private void ToDeleteLocalFiles()//删除本地文件
        {
            // Deletes the run's local files: the annex files of each selected bill and, for NC
            // output, either everything in each machine folder (subfolder mode) or exactly the
            // recorded NC files (flat mode). Machine folders come from the MachinePrograms of
            // operations in selected groups, so an operation without machine programs contributes
            // nothing. Folders are kept and delete errors are ignored.
            var localFiles = new List<string>();
            var machineFolders = new List<string>();
            bool createSubfolders = Data.Template?.CreatePostSubfolders ?? true;

            foreach (var bill in Data.PostPart.PostBills)
            {
                if (!bill.Selected) continue;

                localFiles.AddRange(bill.LocalAnnexFiles);

                foreach (var group in bill.GroupPostNXObjects)
                {
                    if (!group.Selected) continue;
                    foreach (var post in group.PostNXObjects)
                    {
                        foreach (var pro in post.MachinePrograms)
                        {
                            if (createSubfolders)
                            {
                                var machineFolder = Path.Combine(Data.ProgramPath, pro.MachineName);
                                if (!machineFolders.Contains(machineFolder))
                                {
                                    machineFolders.Add(machineFolder);
                                }
                            }
                            else
                            {
                                foreach (var ncFile in post.LocalNcFiles)
                                {
                                    if (!localFiles.Contains(ncFile))
                                    {
                                        localFiles.Add(ncFile);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            foreach (var machineFolder in machineFolders)
            {
                if (!Directory.Exists(machineFolder))
                    continue;

                // In subfolder mode every file in the machine folder is deleted, including files
                // this run did not write.
                foreach (var file in Directory.GetFiles(machineFolder))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception)
                    {
                    	
                    }
                }
            }

            foreach (var file in localFiles)
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception) { }
            }
        }

        private void CalcView()
        {
            // Each selected bill computes its own view data, which CreateModelingViews and
            // ToBilling then use through bill.Views.
            foreach (var bill in Data.PostPart.PostBills)
            {
                if (!bill.Selected) continue;
                bill.CalcView();
            }
        }

        public static DrawingSheet CreateDrawingSheet(string SheetName, string TemplateName, SheetProjectionAngle progectionAngle)
        {
            // Interactive overload: errors are shown in a message box and null is returned.
            return CreateDrawingSheet(SheetName, TemplateName, progectionAngle, false);
        }

        public static DrawingSheet CreateDrawingSheet(string SheetName, string TemplateName, SheetProjectionAngle progectionAngle, bool silent)
        {
            // Creates a 1:1 metric sheet from a template file whose path is GetBaseParentPath()
            // joined directly to TemplateName, so any separator must come from one of the two. The
            // projection angle enum is cast by value. The sheet is committed, the builder
            // destroyed, and a second builder commits the name again. In silent mode errors are
            // rethrown; otherwise a message box is shown and null is returned. The finally block
            // destroys whichever builder is still set.
            DraftingDrawingSheetBuilder builder = null;
            try
            {
                var workPart = NXOpen.Session.GetSession().Parts.Work;
                builder = workPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(null);
                builder.AutoStartViewCreation = false;
                builder.StandardMetricScale = DrawingSheetBuilder.SheetStandardMetricScale.S11;
                builder.MetricSheetTemplateLocation = PubTools.GetBaseParentPath() + TemplateName;
                builder.ScaleNumerator = 1;
                builder.ScaleDenominator = 1;
                builder.Units = DrawingSheetBuilder.SheetUnits.Metric;
                builder.Name = SheetName;
                builder.ProjectionAngle = (NXOpen.Drawings.DrawingSheetBuilder.SheetProjectAngle)progectionAngle; //第一视角
                var drawingSheet = builder.Commit() as DraftingDrawingSheet;

                builder.Destroy();
                // Setting builder to null keeps the finally block from destroying the first
                // builder a second time.
                builder = null;

                //重新获取,设置一下名称
                builder = workPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(drawingSheet);
                builder.Name = SheetName; //重置名称
                builder.Commit();

                return drawingSheet;
            }
            catch (Exception ex)
            {
                if (silent) throw;
                NXOpen.UI.GetUI().NXMessageBox.Show("Create Sheet", NXMessageBox.DialogType.Information, ex.Message + ex.StackTrace);
                return null;
            }
            finally
            {
                builder?.Destroy();
            }
        }

        /// <summary>
        /// 创建建模视图
        /// </summary>
        /// <param name="postPart"></param>
        private void CreateModelingViews(PostPart postPart)
        {
            // Names every view of the selected bills after its ViewType plus a running index,
            // sharing the name of the first recorded view of the same type when the matrices are
            // equal. Example: three views of type T with matrices A, A and B become T1, T1 and T2;
            // a fourth with B becomes T3, because only the first view of each type is compared.
            var viewList = new List<ViewData>();
            int viewIndex = 1;
            foreach (var bill in postPart.PostBills)
            {
                if (!bill.Selected) continue;
                foreach (var v in bill.Views)
                {
                    var sameTypeView = viewList.Where(lv => lv.ViewType == v.ViewType).FirstOrDefault();
                    if (sameTypeView != null && sameTypeView.ViewMatrix.Equals(v.ViewMatrix))
                    {
                        v.ViewName = sameTypeView.ViewName;
                    }
                    else
                    {
                        v.ViewName = v.ViewType.ToString() + viewIndex.ToString();
                        viewList.Add(v);
                        viewIndex++;
                    }
                }
            }

            // Each new name is then saved as a custom view of the work part. An existing view with
            // that name is deleted and recreated, unless it is the current work view, in which
            // case it is kept as it is.
            var curViews = postPart.OwnerPart.Views.GetCustomViews();
            Point3d origin = new Point3d(0, 0, 0);

            NXOpen.Tag viewTag = default;
            foreach (var v in viewList)
            {
                if (Array.IndexOf(curViews, v.ViewName) != -1)//如果存在视图
                {
                    ufs.View.AskTagOfViewName(v.ViewName, out viewTag);
                    ufs.View.AskWorkView(out NXOpen.Tag workViwTag);
                    if (workViwTag != viewTag)
                    {
                        ufs.View.Delete(viewTag);
                    }
                    else
                    {
                        continue;
                    }
                }
                //创建视图
                ModelingView modelingView = NXOpen.Session.GetSession().Parts.Work.ModelingViews.WorkView;
                // The work view is reoriented with the view matrix at scale 0.1 and saved under
                // the name, which changes the work view; ToBilling restores it afterwards.
                modelingView.SetRotationTranslationScale(v.ViewMatrix, origin, 0.1);
                NXOpen.Session.GetSession().Parts.Work.Views.SaveAsPreservingCase(modelingView, v.ViewName, true, true);
            }

        }

        private DraftingView ImportView(DrawingSheet drawingSheet, ViewData viewData)
        {
            // Places a saved modeling view on the sheet through UF. The view is found by the name
            // CreateModelingViews gave it, imported at (100, 100) with the bill's scale, then
            // moved to ViewCenterPoint. Isometric views get a solid hidden-line font, and the
            // view's erase objects are hidden in this view only.
            var workPart = NXOpen.Session.GetSession().Parts.Work;
            var modelingView = workPart.ModelingViews.FindObject(viewData.ViewName);

            var viewInfo = new NXOpen.UF.UFDraw.ViewInfo
            {
                view_scale = viewData.Scale,
                view_status = NXOpen.UF.UFDraw.ViewStatus.ActiveView,
                anchor_point = 0,
                inherit_boundary = false,
                transfer_annotation = true,
                arrangement_name = "",
                model_name = ""
            };
            UFSession ufSession = UFSession.GetUFSession();
            double[] anchorPoint = { 100, 100 };
            NXOpen.Tag baseViewTag = NXOpen.Tag.Null;
            ufSession.Draw.ImportView(drawingSheet.Tag, modelingView.Tag, anchorPoint, ref viewInfo, out baseViewTag);
            var baseView = NXObjectManager.Get(baseViewTag) as BaseView;

            if (viewData.ViewType == ViewTypeEnum.PartIsometricView)
            {
                baseView.Style.HiddenLines.HiddenlineFont = (NXOpen.Preferences.Font)0;                 //在操作->样式->隐藏边里面设置为实线

                baseView.Commit();
            }


            if (viewData.EraseObjects.Count > 0)
            {
                baseView.DependentDisplay.Erase(viewData.EraseObjects.ToArray());
            }

            ufSession.Draw.MoveView(baseViewTag, viewData.ViewCenterPoint);

            return baseView;
        }

        /// <summary>
        /// 为当前程序单创建建模视图
        /// </summary>
        /// <param name="bill"></param>
        private void CreateModelingViewsForBill(PostBill bill)
        {
            // Uses the same naming and saving as CreateModelingViews, but for one bill: existing
            // names are looked up in the bill's DisplayPart, while views are saved in the work
            // part.
            var viewList = new List<ViewData>();
            int viewIndex = 1;

            foreach (var v in bill.Views)
            {
                var sameTypeView = viewList.Where(lv => lv.ViewType == v.ViewType).FirstOrDefault();
                if (sameTypeView != null && sameTypeView.ViewMatrix.Equals(v.ViewMatrix))
                {
                    v.ViewName = sameTypeView.ViewName;
                }
                else
                {
                    v.ViewName = v.ViewType.ToString() + viewIndex.ToString();
                    viewList.Add(v);
                    viewIndex++;
                }
            }

            var curViews = bill.DisplayPart.Views.GetCustomViews();
            Point3d origin = new Point3d(0, 0, 0);

            NXOpen.Tag viewTag = default;
            foreach (var v in viewList)
            {
                if (Array.IndexOf(curViews, v.ViewName) != -1)
                {
                    ufs.View.AskTagOfViewName(v.ViewName, out viewTag);
                    ufs.View.AskWorkView(out NXOpen.Tag workViwTag);
                    if (workViwTag != viewTag)
                    {
                        ufs.View.Delete(viewTag);
                    }
                    else
                    {
                        continue;
                    }
                }

                //创建视图
                ModelingView modelingView = NXOpen.Session.GetSession().Parts.Work.ModelingViews.WorkView;
                modelingView.SetRotationTranslationScale(v.ViewMatrix, origin, 0.1);
                NXOpen.Session.GetSession().Parts.Work.Views.SaveAsPreservingCase(modelingView, v.ViewName, true, true);
            }
        }

        /// <summary>
        /// 导入视图 nxopen
        /// </summary>
        /// <param name="drawingSheet"></param>
        /// <param name="viewData"></param>
        /// <returns></returns>
        private DraftingView ImportViewNxOpen(DrawingSheet drawingSheet, ViewData viewData)
        {
            var workPart = NXOpen.Session.GetSession().Parts.Work;
            // Places a view through a BaseViewBuilder instead. The view is first committed at
            // (100, 100) with scale 1:(Scale×10), oriented by the X and Z rows of the matrix; a
            // second builder then moves it to ViewCenterPoint with scale 1:Scale, so a Scale of 2
            // goes from 1:20 to 1:2. Errors add a message and return null, and finally destroys
            // the last builder.
            BaseViewBuilder baseViewBuilder = workPart.DraftingViews.CreateBaseViewBuilder(null);
            ModelingView modelingView;
            BaseView draftingView;
            Point3d point = new Point3d(100, 100, 0);
            try
            {
                baseViewBuilder.Scale.Denominator = (viewData.Scale) * 10;
                baseViewBuilder.Scale.Numerator = 1;

                baseViewBuilder.Style.ViewStyleBase.Part = workPart;
                baseViewBuilder.Style.ViewStyleBase.PartName = workPart.FullPath;

                baseViewBuilder.Placement.Placement.SetValue(null, workPart.Views.WorkView, point);

                NXOpen.Point3d origin = new Point3d(0, 0, 0);
                var ZDirection = workPart.Directions.CreateDirection
                    (origin, new NXOpen.Vector3d(viewData.ViewMatrix.Zx, viewData.ViewMatrix.Zy, viewData.ViewMatrix.Zz), NXOpen.SmartObject.UpdateOption.AfterModeling);
                var XDirection = workPart.Directions.CreateDirection
                    (origin, new NXOpen.Vector3d(viewData.ViewMatrix.Xx, viewData.ViewMatrix.Xy, viewData.ViewMatrix.Xz), NXOpen.SmartObject.UpdateOption.AfterModeling);

                modelingView = workPart.ModelingViews.FindObject(viewData.ViewName);

                baseViewBuilder.Style.ViewStyleOrientation.Ovt.XDirection = XDirection;
                baseViewBuilder.Style.ViewStyleOrientation.Ovt.NormalDirection = ZDirection;
                baseViewBuilder.SelectModelView.SelectedView = modelingView;

                draftingView = baseViewBuilder.Commit() as BaseView;

                draftingView.Style.General.WireframeColorSource = NXOpen.Preferences.GeneralWireframeColorSourceOption.Part;
                if (viewData.ViewType == ViewTypeEnum.PartIsometricView)
                {
                    draftingView.Style.HiddenLines.HiddenlineFont = (NXOpen.Preferences.Font)0;                 //在操作->样式->隐藏边里面设置为实线
                }
                draftingView.Commit();
                baseViewBuilder.Destroy();

                Point3d point3D = new Point3d(viewData.ViewCenterPoint[0], viewData.ViewCenterPoint[1], viewData.ViewCenterPoint[2]);
                baseViewBuilder = workPart.DraftingViews.CreateBaseViewBuilder(draftingView);
                baseViewBuilder.Placement.Placement.SetValue(null, workPart.Views.WorkView, point3D);
                baseViewBuilder.Scale.Denominator = viewData.Scale;
                baseViewBuilder.Scale.Numerator = 1;

                draftingView = baseViewBuilder.Commit() as BaseView;

                return draftingView;
            }
            catch (Exception e)
            {
                WringInfos.Add("ImportViewNxOpen " + e.Message + e.StackTrace);
            }
            finally
            {
                baseViewBuilder?.Destroy();
            }

            return null;
        }

        /// <summary>
        /// 视图标注
        /// </summary>
        /// <param name="viewD"></param>
        /// <param name="draftingView"></param>
        private void ViewDimension(ViewData viewD, DraftingView draftingView)
        {
            //创建坐标系点和坐标系
            if (viewD.CoordinatePoint != null)
            {
                // A coordinate system is created at the view's coordinate point only when one
                // exists; the origin dimensions below use its tag.
                viewD.CoordinatePoint.CoordinateTag = DimensionHelper.CreateCorrdinate(viewD.CoordinatePoint.PointTag, draftingView.Name);
            }

            foreach (var dimension in viewD.DimensionObjects)
            {
                //两点间距离标注及原点标注
                if (dimension.IsCoordinate)//标注点到原点距离
                {
                    // Coordinate-type dimensions are measured from that coordinate system, while
                    // other dimensions need both of their objects and are skipped otherwise.
                    DimensionHelper.AddOriginDimension(viewD.CoordinatePoint.CoordinateTag, draftingView.Name, dimension, 3);
                }
                else if (dimension.Object1 != null && dimension.Object2 != null)//pmi没内容的跳过
                {
                    DimensionHelper.AddDimension(dimension, draftingView.Name, 3);
                }
            }

            foreach (var leaderNote in viewD.LeaderNoteObjects)
            {
                // Each leader note is bound to the drafting view before it is drawn.
                leaderNote.View = draftingView;
                DimensionHelper.DrawLeaderNote(leaderNote);
            }
        }
    }
}
