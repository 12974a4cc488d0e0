/*
 * Sends electrode upload data to the automation server on a BackgroundWorker and reports failures
 * in a warning message box and the NX log. UploadBills and UploadBillsSync each call
 * InitBackgroundWorker, which replaces the shared backgroundWorker field with a new worker tied to
 * the progress form, and then add their own completion handler. BackgroundWorker_DoWork runs the
 * upload sections in a fixed order and returns the joined failure text as the worker result.
 * UpdateElectrodeBoom first checks on a separate worker whether the electrode is already listed on
 * the server for its mould, and only then re-uploads that single electrode through UploadBills.
 * After an upload with no failures, DeleteUploadedLocalDataFiles can remove the exported local
 * files, filtered by expected extension in AddLocalFile.
 */
using GalnoZo.Server;
using DormeTia;
using DormeTia.Server;
using ValvaNia.PublicForm;
using ValvaNia.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;



namespace ValvaNia.Upload
{
    public class UploadManager
    {
        /// <summary>
        /// Replaced on each InitBackgroundWorker call, so it refers to the worker of the most
        /// recent upload; a new call does not touch the handlers of an earlier worker.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Read once in the constructor and passed to every server call in this class.
        /// </summary>
        GalnoZo.Config.AutomationServerConfig server;
        public UploadManager()
        {
            server = GalnoZo.Config.ConfigData.Config.DefaultAutomationServerConfig;
          
        }
        /// <summary>
        /// 上传数据
        /// </summary>
        /// <param name="data"></param>
        public void UploadBills(UploadData data)
        {
            InitBackgroundWorker();
            // Runs on the thread that started the worker, after the handler InitBackgroundWorker
            // added to close the progress form. An exception yields its base message and a cancel
            // yields nothing. Otherwise it yields the string result from BackgroundWorker_DoWork,
            // where null or whitespace means every section succeeded.
            backgroundWorker.RunWorkerCompleted += (sender, e) =>
            {
                string info = e.Error != null
                    ? e.Error.GetBaseException().Message
                    : (e.Cancelled ? null : e.Result as string);
                if (!string.IsNullOrWhiteSpace(info))
                {
                    PubTools.WriteNXLog(info);
                    ShowBoomError(info);
                }
            };
            backgroundWorker.RunWorkerAsync(data);
        }

        /// <summary>
        /// 异形电极修改后只更新服务端 BOOM 的外形尺寸字段，不触发整单上传。
        /// </summary>
        public void UpdateElectrodeBoom(DormeTia.ElectrodeAttribute attribute)
        {
            // Without an electrode id there is nothing to match on the server, so the call ends
            // silently; a missing mould id below is reported because the server query needs it.
            if (attribute == null || string.IsNullOrWhiteSpace(attribute.Electorde_ID))
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(attribute.Mould_ID))
            {
                ShowBoomError("当前电极没有模具编号，已取消 BOOM 更新。");
                return;
            }

            try
            {
                DormeTia.ElectrodeAttribute snapshot = null;
                // The worker receives the object produced by ReflectionTool.Clone, not attribute
                // itself; a null result stops the update with a message.
                ReflectionTool.Clone(attribute, ref snapshot);
                if (snapshot == null)
                {
                    ShowBoomError("无法复制当前电极属性，已取消 BOOM 更新。");
                    return;
                }

                ElectrodeBoomRequest request = new ElectrodeBoomRequest
                {
                    Attribute = snapshot
                };

                // A local worker, not the shared backgroundWorker field, so the check has no
                // progress form; DoWork polls its cancellation flag before and after the server
                // query.
                BackgroundWorker checkWorker = new BackgroundWorker
                {
                    WorkerSupportsCancellation = true
                };
                checkWorker.DoWork += ElectrodeBoomCheckWorker_DoWork;
                // The lambda captures request, so the completion step reads the ExistsInServer and
                // ErrorInfo values that DoWork wrote to the same object.
                checkWorker.RunWorkerCompleted += (sender, e) => ElectrodeBoomCheckWorker_Completed(request, e);
                checkWorker.RunWorkerAsync(request);
            }
            catch (Exception ex)
            {
                // Only failures while starting the check land here; errors on the worker are
                // handled in ElectrodeBoomCheckWorker_Completed.
                ShowBoomError("启动异形电极 BOOM 更新失败：" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and reports back through the request: ErrorInfo for a
        /// failed query or exception, ExistsInServer for the lookup, and e.Cancel for cancellation.
        /// A normal return with ExistsInServer false ends the flow without an upload.
        /// </summary>
        private void ElectrodeBoomCheckWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            ElectrodeBoomRequest request = e.Argument as ElectrodeBoomRequest;
            if (request == null)
            {
                e.Result = "BOOM 更新参数为空。";
                return;
            }

            try
            {
                if (worker != null && worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // 电极 BOOM 复用 Pole 资源的模具需求存储。
                GalnoZo.RunResult<string> query = GalnoZo.Server.Server.ServerEntrance.GetMk_MouldResDemandIds(
                    "Pole",
                    request.Attribute.Mould_ID,
                    this.server);
                // A null result or a negative Result code counts as a failed check; the text goes
                // into ErrorInfo so the completion handler shows it.
                if (query == null || query.Result < 0)
                {
                    request.ErrorInfo = query == null
                        ? "检查服务端电极 BOOM 失败：服务端未返回结果。"
                        : "检查服务端电极 BOOM 失败：" + query.ResultInfo;
                    e.Result = request.ErrorInfo;
                    return;
                }

                // The match uses the trimmed id and ignores case, so a server id " e-01 " matches
                // a local "E-01". A null Tags list counts as not found, and a null id in it gives
                // null from id?.Trim(), which never equals the local id.
                request.ExistsInServer = query.Tags != null && query.Tags.Any(id =>
                    string.Equals(id?.Trim(), request.Attribute.Electorde_ID.Trim(), StringComparison.OrdinalIgnoreCase));

                if (worker != null && worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                if (!request.ExistsInServer)
                {
                    // 电极律本地尚未上传时没必要创建或更新服务端 BOOM，避免重复上传整单。
                    return;
                }
            }
            catch (Exception ex)
            {
                // An exception from the query or the matching becomes ErrorInfo instead of
                // escaping, so e.Error stays null in the completed handler for these cases.
                request.ErrorInfo = "检查服务端电极 BOOM 失败：" + ex.GetBaseException().Message;
                e.Result = request.ErrorInfo;
            }
        }

        /// <summary>
        /// Runs on the starting thread after the check worker finishes. The tests run in this
        /// order: a cancel or null request ends quietly, then ErrorInfo, then an unhandled worker
        /// exception, then the not-found case; only an electrode found on the server reaches the
        /// upload.
        /// </summary>
        private void ElectrodeBoomCheckWorker_Completed(ElectrodeBoomRequest request, RunWorkerCompletedEventArgs e)
        {
            // A set ErrorInfo, including a failed server check, is shown to the user and ends here.
            if (e.Cancelled || request == null)
            {
                return;
            }

            if (!string.IsNullOrWhiteSpace(request.ErrorInfo))
            {
                ShowBoomError(request.ErrorInfo);
                return;
            }

            if (e.Error != null)
            {
                ShowBoomError("检查服务端电极 BOOM 失败：" + e.Error.GetBaseException().Message);
                return;
            }

            if (!request.ExistsInServer)
            {
                return;
            }

            try
            {
                // 异形电极修改后只重传该电极自身，避免整个模具列表重复上传。
                UploadData data = new UploadData
                {
                    ElectrodePropertys = new List<ElectrodeAttribute> { request.Attribute }
                };
                // Only ElectrodePropertys is set, so BackgroundWorker_DoWork runs just the
                // electrode section, and every other section sees a null list and is skipped.
                UploadBills(data);
            }
            catch (Exception ex)
            {
                ShowBoomError("更新异形电极 BOOM 失败：" + ex.GetBaseException().Message);
            }
        }

        private static void ShowBoomError(string message)
        {
            MessageBox.Show(message, ToolsRes.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// 阻塞等待后台上传完成，并返回真实服务端结果。
        /// </summary>
        public GalnoZo.RunResult UploadBillsSync(UploadData data)
        {
            // Creates a new worker as UploadBills does; its progress-form close handler runs
            // before the handler added below.
            InitBackgroundWorker();

            // Stays the default-constructed RunResult when the worker finishes without a cancel,
            // an exception or a message, and that value is returned as the success result.
            GalnoZo.RunResult uploadResult = new GalnoZo.RunResult();
            using (ManualResetEvent completed = new ManualResetEvent(false))
            {
                backgroundWorker.RunWorkerCompleted += (sender, e) =>
                {
                    try
                    {
                        // A cancel, an exception and a message each map to Result -1; for an
                        // exception the text includes the base exception's stack trace, while
                        // UploadBills shows only the message.
                        if (e.Cancelled)
                        {
                            uploadResult = new GalnoZo.RunResult(-1, "上传已取消。");
                        }
                        else if (e.Error != null)
                        {
                            Exception error = e.Error.GetBaseException();
                            uploadResult = new GalnoZo.RunResult(-1, error.Message + error.StackTrace);
                        }
                        else
                        {
                            string resultInfo = e.Result as string;
                            if (!string.IsNullOrWhiteSpace(resultInfo))
                            {
                                uploadResult = new GalnoZo.RunResult(-1, resultInfo);
                            }
                        }
                    }
                    finally
                    {
                        // Set in finally so the wait loop below always ends, even if building the
                        // result throws.
                        completed.Set();
                        ProgressManager.CloseBackgroundWorkerForm();
                    }
                };

                backgroundWorker.RunWorkerAsync(data);
                // When this is called on the UI thread, BackgroundWorker posts RunWorkerCompleted
                // back to that thread, and a plain blocking wait would keep that handler from
                // running. Checking every 100 ms and calling Application.DoEvents lets the posted
                // handler run and set the event; other UI input is also processed during the wait.
                while (!completed.WaitOne(100))
                {
                    Application.DoEvents();
                }
            }

            // Only failures with text are logged; no message box is shown here, which leaves
            // display to the caller.
            if (uploadResult.Result < 0 && !string.IsNullOrEmpty(uploadResult.ResultInfo))
            {
                PubTools.WriteNXLog(uploadResult.ResultInfo);
            }

            return uploadResult;
        }

        /// <summary>
        /// Each call drops the reference to the previous worker and wires the new one to
        /// BackgroundWorker_DoWork and to ProgressManager with the caption "Uploading". Callers add
        /// their completion handler after this and before RunWorkerAsync.
        /// </summary>
        private void InitBackgroundWorker()
        {
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.WorkerSupportsCancellation = true;

            backgroundWorker.DoWork += BackgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += (sender, e) => PublicForm.ProgressManager.CloseBackgroundWorkerForm();
            PublicForm.ProgressManager.SetBackgroundWorker(backgroundWorker, "Uploading");
        }

        /// <summary>
        /// Runs the sections in this order: electrode list, coordinates, check records, part check
        /// records, material bills, program bills, program PDF annexes, graphic files, file data. A
        /// failure adds text to resultMessages and later sections still run, except after a program
        /// bill failure, which returns at once. Any collected text becomes e.Result; with none,
        /// local exports may be deleted.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<string> resultMessages = new List<string>();
            BackgroundWorker worker = sender as BackgroundWorker;
            // Cleared when the electrode list upload fails, which skips the material bill section
            // even if bills were supplied.
            bool uploadMaterialBills = true;
            if (e.Argument != null)
            {
                #region 电极信息
                GalnoZo.RunResult result = new GalnoZo.RunResult();
                UploadData data = e.Argument as UploadData;
                if (data.ElectrodePropertys != null)
                {

                    result = GalnoZo.Server.Server.ServerEntrance.UpdateElestrodeList(data.ElectrodePropertys, worker,server);
                    if (result == null || result.Result < 0)
                    {
                        uploadMaterialBills = false;
                        // Appends the distinct trimmed ids of the batch, ignoring case: "E1", "e1
                        // " and "E2" give "E1,E2". A batch whose ids are all blank adds no suffix.
                        string electrodeIds = string.Join(
                            ",",
                            data.ElectrodePropertys
                                .Where(x => x != null && !string.IsNullOrWhiteSpace(x.Electorde_ID))
                                .Select(x => x.Electorde_ID.Trim())
                                .Distinct(StringComparer.OrdinalIgnoreCase));
                        string message = ToolsRes.The_upload_of_the_electrode_BOM_failed
                            + (result == null ? "服务端未返回结果。" : result.ResultInfo)
                            + (electrodeIds.Length == 0 ? string.Empty : "；本批电极：" + electrodeIds);
                        resultMessages.Add(message);
                    }
                }
                // Cancellation is polled only here, after the electrode section. A cancel
                // requested later does not stop the remaining sections, but it does block the
                // local file deletion at the end.
                if (worker != null && worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                #endregion
                #region 坐标基准
                if (data.ElectrodeCoordinates != null)
                {
                    result = GalnoZo.Server.Server.ServerEntrance.UpdateElectrodeCoordinateBill(data.ElectrodeCoordinates, worker, server);
                    if (result.Result < 0)
                    {
                        resultMessages.Add(ToolsRes.The_coordinate_upload_failed + result.ResultInfo);
                    }
                }
                #endregion
                #region 检测记录
                if (data.CheckDataPackets != null)
                {
                    result = GalnoZo.Server.Server.ServerEntrance.UpdateCheckBill(data.CheckDataPackets, worker, server);
                    if (result.Result < 0)
                    {
                        resultMessages.Add(ToolsRes.Measurement_point_upload_failed + data.CheckDataPackets[0].Electorde_ID + result.ResultInfo);
                    }
                }
                #endregion
                #region 零件检测记录
                if (data.PartCheckDataPackets != null)
                {
                    result = GalnoZo.Server.Server.ServerEntrance.UpdatePartCheckBill(data.PartCheckDataPackets, worker, server);
                    if (result.Result < 0)
                    {
                        resultMessages.Add(ToolsRes.Measurement_point_upload_failed + data.PartCheckDataPackets[0].Part_ID + result.ResultInfo);
                    }
                }
                #endregion
                #region 材料清单
                if (data.ElectrodeMaterialBills != null && uploadMaterialBills)
                {
                    result = GalnoZo.Server.Server.ServerEntrance.UpdateElectrodeMaterialBill(data.ElectrodeMaterialBills, worker, server);
                    if (result == null || result.Result < 0)
                    {
                        resultMessages.Add(ToolsRes.The_upload_of_the_bill_of_materials_failed
                            + (result == null ? "服务端未返回结果。" : result.ResultInfo));
                    }
                    else
                    {
                        data.Uploaded = true;
                    }
                }
                #endregion
                #region 加工程序单
                if (data.ProgramBillPackets != null)
                {
                    result = GalnoZo.Server.Server.ServerEntrance.UpdateProgramBill(data.ProgramBillPackets, worker, server);
                    if (result.Result < 0)
                    {
                        resultMessages.Add(ToolsRes.The_NC_program_list_upload_failed + data.ProgramBillPackets[0].ResId + result.ResultInfo);
                        // Returning here skips the annex and file sections and the local file
                        // deletion; the messages gathered so far, including this one, form the
                        // result.
                        e.Result = string.Join(Environment.NewLine, resultMessages);
                        return;
                    }
                }
                #endregion
                #region 加工程序单PDF附件
                if (data.ProgramBillAnnexPackets != null)
                {
                    result = GalnoZo.Server.Server.ServerEntrance.UpdateAnnexProgramBill(data.ProgramBillAnnexPackets, worker, server);
                    if (result.Result < 0)
                    {
                        resultMessages.Add(ToolsRes.The_upload_of_the_NC_program_sheet_PDF_attachment_failed + data.ProgramBillAnnexPackets[0].ResId + result.ResultInfo);
                    }
                }
                #endregion
                #region 文件
                if (data.Files != null)
                {
                    result = GalnoZo.Server.Server.ServerEntrance.UpdateElectrodeGraphicFiles(data.Files, worker, server);
                    if (result.Result < 0)
                    {
                        resultMessages.Add(ToolsRes.The_upload_of_the_graphic_file_failed + result.ResultInfo);
                    }
                }
                if (data.FileDatas != null)
                {
                    result = GalnoZo.Server.Server.ServerEntrance.UploadFiles(data.FileDatas, worker, server);
                    if (result.Result < 0)
                    {
                        resultMessages.Add(ToolsRes.The_upload_of_the_graphic_file_failed + result.ResultInfo);
                    }
                }

                #endregion
            }

            // Deletion needs no failure message, a DeleteLocalExportFilesAfterUpload value of true
            // and no pending cancel; a null argument never deletes anything.
            if (resultMessages.Count > 0)
            {
                e.Result = string.Join(Environment.NewLine, resultMessages);
            }
            else if ((e.Argument as UploadData)?.DeleteLocalExportFilesAfterUpload == true
                && (worker == null || !worker.CancellationPending))
            {
                DeleteUploadedLocalDataFiles(e.Argument as UploadData);
            }
        }

        /// <summary>
        /// Collects the saved local paths of the uploaded records into one set, keyed by full path
        /// with case ignored so a file listed twice is deleted once. It then deletes each file that
        /// exists and logs every deletion or failure; a failed delete is logged and the loop moves
        /// on.
        /// </summary>
        private static void DeleteUploadedLocalDataFiles(UploadData uploadData)
        {
            if (uploadData == null)
            {
                return;
            }

            HashSet<string> localFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (uploadData.ElectrodeCoordinates != null)
            {
                foreach (ElectrodeCoordinateBill bill in uploadData.ElectrodeCoordinates)
                {
                    if (string.IsNullOrWhiteSpace(bill?.LastSavedPath))
                    {
                        continue;
                    }

                    // 坐标基准会被物理命名为 .coo；显式跳过旧记录中可能存在的恢复配置 .stp。
                    AddLocalFile(localFiles, bill.LastSavedPath, ".coo");
                }
            }

            if (uploadData.PdfLocalFiles != null)
            {
                foreach (string filePath in uploadData.PdfLocalFiles)
                {
                    AddLocalFile(localFiles, filePath, ".pdf");
                }
            }

            if (uploadData.CheckDataPackets != null)
            {
                foreach (CheckDataPacket packet in uploadData.CheckDataPackets)
                {
                    AddLocalFile(localFiles, packet?.LastSavedPath, ".cpt");
                }
            }

            if (uploadData.PartCheckDataPackets != null)
            {
                foreach (PartCheckDataPacket packet in uploadData.PartCheckDataPackets)
                {
                    AddLocalFile(localFiles, packet?.LastSavedPath, ".cpt");
                }
            }

            if (uploadData.ElectrodeMaterialBills != null)
            {
                foreach (ElectrodeMaterialBill bill in uploadData.ElectrodeMaterialBills)
                {
                    if (string.IsNullOrWhiteSpace(bill?.LastSavedPath))
                    {
                        continue;
                    }

                    AddLocalFile(localFiles, bill.LastSavedPath, ".mat");
                    // The workbook beside the bill is removed as well: "D:\out\M1.mat" also adds
                    // "D:\out\M1.xlsx".
                    AddLocalFile(localFiles, System.IO.Path.ChangeExtension(bill.LastSavedPath, ".xlsx"), ".xlsx");
                }
            }

            if (uploadData.SingleCamStpLocalFiles != null)
            {
                foreach (string filePath in uploadData.SingleCamStpLocalFiles)
                {
                    AddLocalFile(localFiles, filePath, ".stp");
                }
            }

            foreach (string localFile in localFiles)
            {
                try
                {
                    if (!System.IO.File.Exists(localFile))
                    {
                        continue;
                    }

                    System.IO.File.Delete(localFile);
                    PubTools.WriteNXLog("Deleted uploaded local file: " + localFile);
                }
                catch (Exception ex)
                {
                    PubTools.WriteNXLog("Failed to delete uploaded local file: " + localFile + ". " + ex.Message + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Adds the full path only when its extension equals expectedExtension with case ignored,
        /// so "A.COO" passes for ".coo". Blank paths are ignored and mismatches are logged.
        /// GetFullPath resolves a relative path against the current directory, and an invalid path
        /// is logged instead of thrown.
        /// </summary>
        private static void AddLocalFile(HashSet<string> localFiles, string filePath, string expectedExtension)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return;
            }

            try
            {
                if (!string.Equals(System.IO.Path.GetExtension(filePath), expectedExtension, StringComparison.OrdinalIgnoreCase))
                {
                    // 服务端记录的本地路径会与原始输出文件名分离；扩展名校验防止误删仿真、程序等原始工程文件。
                    PubTools.WriteNXLog("Skipped deleting an unexpected local file type: " + filePath);
                    return;
                }

                localFiles.Add(System.IO.Path.GetFullPath(filePath));
            }
            catch (Exception ex)
            {
                PubTools.WriteNXLog("Invalid uploaded local file path: " + filePath + ". " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Passed as the worker argument and captured by the completion lambda, so the check worker
        /// and ElectrodeBoomCheckWorker_Completed share one instance; DoWork writes ExistsInServer
        /// and ErrorInfo before the completion handler reads them.
        /// </summary>
        private sealed class ElectrodeBoomRequest
        {
            /// <summary>
            /// 异形电极属性快照，后台线程只使用该副本，避免直接访问仍在更新的 UI 数据对象。
            /// </summary>
            public DormeTia.ElectrodeAttribute Attribute { get; set; }

            /// <summary>
            /// 服务端是否已存在同一电极的 BOOM。
            /// </summary>
            public bool ExistsInServer { get; set; }

            /// <summary>
            /// 服务端查询或重传阶段产生的错误。
            /// </summary>
            public string ErrorInfo { get; set; }
        }
    }
}
