/*
 * Exports a batch of electrodes from the open NX session as PDF drawings, electrode part files,
 * STP, JT and PNG files, and can then pass the results to an upload manager. ToExport runs up to
 * three passes in order: drawings, then part export followed by STP, image and JT output, then
 * single CAM STP files. Each pass is switched on by the boolean settings, and a failure adds to a
 * shared error list rather than stopping the run. The exporters change layers, the WCS and the
 * displayed part, so ToExport puts the original display and work part back after the 3D pass.
 */
using ValvaNia.ElectrodeInfo;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Drawings;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// Holds the dialog's export choices and carries out the export with them: set the flags and
    /// Electrodes, then call ToExport. An instance can be reused, because ToExport clears the CAM
    /// error list it drains at the end of each run.
    /// </summary>
    public class ExportDialogData
    {
        #region 导出设置参数
        /// <summary>
        /// ToExport replaces this with the session's display part at its start. Output paths for
        /// STP, image, JT, MTP and single CAM STP files come from this captured part, even while
        /// each electrode part is on display.
        /// </summary>
        public Part DisplayPart { get; set; }

        /// <summary>
        /// When true, ToExport also writes each electrode's STP and hands the collected
        /// coordinates, attributes, graphic files and local paths to the upload manager at the end.
        /// Together with configuration, it also decides whether the MTP file is saved.
        /// </summary>
        public bool Upload { get; set; } = false;

        /// <summary>
        /// Turns on the drawing pass, which ToExport skips whenever ExportPartOnly is set.
        /// </summary>
        public bool ExportPDF { get; set; } = false;

        /// <summary>
        /// Runs the part pass with STP, image and JT output for each created part. It also decides
        /// which list the single CAM STP pass walks: the created parts when true, every electrode
        /// when false.
        /// </summary>
        public bool Export3D { get; set; } = false;

        /// <summary>
        /// The constructor replaces this initial value with the configured default.
        /// </summary>
        public bool SingleCAMStp { get; set; } = false;

        /// <summary>
        /// Lets ExportPart and GetCAMPartFilePath close and delete an existing file at the target
        /// path instead of reporting that it already exists.
        /// </summary>
        public bool OverwriteOldFile { get; set; } = false;

        public bool IsPDF { get; set; } = false;

        /// <summary>
        /// 仅导出电极 Part，不导出立体文件，也不上传服务器。
        /// </summary>
        public bool ExportPartOnly { get; set; } = false;

        /// <summary>
        /// 自定义导出文件夹路径（如桌面）。为空则使用默认导出路径。
        /// </summary>
        public string ExportFolderPath { get; set; } = null;
        /// <summary>
        /// The electrodes to export. ToExport fills each item's ElectrodePart, ElectrodeGraphic and
        /// coordinate data as it goes, and clears ElectrodePart again after the part is used. A
        /// null or empty list ends the export with a message.
        /// </summary>
        public List<ElectrodeInfoData> Electrodes { get; set; }
        #endregion

        #region 全局变量
        /// <summary>
        /// Collects CAM part problems found by ExportPart and GetCAMPartFilePath during one run.
        /// ToExport appends them to its error list and then clears this list, so the next run
        /// starts empty.
        /// </summary>
        private readonly List<string> camExportErrInfos = new List<string>();
        /// <summary>
        /// NX UF session used by the exporters for layer, blank and object calls.
        /// </summary>
        private UFSession ufs = UFSession.GetUFSession();

        #endregion

        /// <summary>
        /// Reads the single CAM STP and part-only defaults from configuration, so these two flags
        /// start from the saved settings rather than false.
        /// </summary>
        public ExportDialogData()
        {
            SingleCAMStp = GalnoZo.Config.ConfigData.Config.ExportSingleCAMStp;
            ExportPartOnly = GalnoZo.Config.ConfigData.Config.ExportPartOnly;
        }

        /// <summary>
        /// Runs the whole export for Electrodes and needs an open display part. When one electrode
        /// fails, the error is logged and collected and the loop moves on, so one bad electrode
        /// does not stop the rest. The error listing, closing the progress window and the optional
        /// upload follow the passes.
        /// </summary>
        public void ToExport()
        {
            if (Electrodes == null || Electrodes.Count == 0)
            {
                UI.GetUI().NXMessageBox.Show("电极导出", NXMessageBox.DialogType.Information,
                    "没有可导出的电极。请先创建电极，或点击【添加】按钮重新读取电极列表。");
                return;
            }

            DisplayPart = Session.GetSession().Parts.Display;
            if (DisplayPart == null)
            {
                UI.GetUI().NXMessageBox.Show("电极导出", NXMessageBox.DialogType.Warning,
                    "当前没有显示部件，无法导出。请先打开电极图档后再执行导出。");
                return;
            }

            // These three stay null when their pass does not run, and the upload data then
            // receives null for them.
            List<DormeTia.Server.ElectrodeCoordinateBill> electrodeCoordinates = null;
            List<DormeTia.ElectrodeAttribute> electrodePropertys = null;
            List<DormeTia.Server.ElectrodeGraphicFiles> graphicFiles = null;
            List<string> pdfLocalFiles = new List<string>();
            List<string> SingleCamStpFiles = new List<string>();
            List<string> errorInfos = new List<string>();
            int prorssTotal = Electrodes.Count;
            int prorssCompleted = 0;
            List<ElectrodeInfoData> exportedPartsForAssembly;

            // Drawing pass: switches NX to drafting and removes old PDFs for every electrode. For
            // each electrode it then writes one CGM per drawing sheet, converts each CGM to PDF
            // and records the PDF on the electrode's coordinate bill.
            if (ExportPDF && !ExportPartOnly)
            {
                electrodeCoordinates = new List<DormeTia.Server.ElectrodeCoordinateBill>();
                electrodePropertys = new List<DormeTia.ElectrodeAttribute>();
                Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING");
                // Runs before the loop, so stale PDFs named after an electrode ID are gone before
                // any new one is written.
                DelPDFFile(Electrodes);
                prorssCompleted = 0;
                foreach (ElectrodeInfoData item in Electrodes)
                {
                    ++prorssCompleted;
                    PublicForm.ProgressManager.SetProgress(ElectrodeExplorerRes.Export_PDF, item.Attribute.Electorde_ID, prorssTotal, prorssCompleted);

                    // The attribute is added before the coordinate check, so an electrode that is
                    // skipped for a missing coordinate still appears in the uploaded attribute
                    // list.
                    electrodePropertys.Add(item.Attribute);
                    if (item.ElectrodeCoordinate == null)
                    {
                        Utils.PubTools.WriteNXLog(string.Format("Electrode {0} Coordinate is nothing", item.ElectrodeId));
                        errorInfos.Add(item.Attribute.Electorde_ID + ElectrodeDrawingRes.No_drawings);
                        continue;
                    }
                    // An electrode with no sheets is reported but not skipped: it goes through the
                    // steps below with empty sheet and path arrays.
                    if (item.Sheets.Count == 0)
                    {
                        Utils.PubTools.WriteNXLog(string.Format("Electrode {0} No drawings", item.ElectrodeId));
                        errorInfos.Add(item.Attribute.Electorde_ID + ElectrodeDrawingRes.No_drawings);
                    }
                    List<string> cgmFilePaths = new List<string>();
                    foreach (DrawingSheet sheet in item.Sheets)
                    {
                        string cgmFilePath = LocalFileManager.GetElectrodeDrawingCgmFilePath(sheet.Name);
                        cgmFilePaths.Add(cgmFilePath);
                    }
                    NXObject[] sheetarry = item.Sheets.ToArray();
                    // CGMs for all of the electrode's sheets are exported in one call. If that
                    // call fails, no PDF step runs and the electrode goes straight on to the
                    // coordinate save below.
                    if (ElectrodeInfo.ExportTools.ExportCGMs(sheetarry, cgmFilePaths.ToArray()))
                    {
                        foreach (string cgmFilePath in cgmFilePaths)
                        {
                            // The PDF sits at the CGM path with ".cgm" replaced, e.g. ...\E1_1.cgm
                            // becomes ...\E1_1.pdf.
                            string pdfFilePath = cgmFilePath.Replace(".cgm", ".pdf");

                            if (Utils.CgmFile2PdfFile.ConvertCgmToPdf(cgmFilePath, pdfFilePath))
                            {

                                DormeTia.Server.FileContent fileContentPdf = LocalFileManager.GetFileContent(pdfFilePath, item.Attribute.Mould_ID, DormeTia.FileInformationTypeEnum.PDF);

                                // Any PDF entry with the same file name is removed before the new
                                // one is added, so exporting a sheet again replaces its entry
                                // instead of adding a duplicate.
                                List<DormeTia.Server.FileContent> removeItems = item.ElectrodeCoordinate.PdfFiles.Where(p => p.FileName == fileContentPdf.FileName).ToList();

                                foreach (DormeTia.Server.FileContent fileContent in removeItems)
                                {
                                    item.ElectrodeCoordinate.PdfFiles.Remove(fileContent);
                                }
                                item.ElectrodeCoordinate.PdfFiles.Add(fileContentPdf);
                                pdfLocalFiles.Add(pdfFilePath);
                            }
                            else
                            {
                                errorInfos.Add(item.Attribute.Electorde_ID + ".pdf " + ElectrodeDrawingRes.No_drawings);
                            }
                            // The CGM is not kept after the conversion attempt, whether or not the
                            // conversion succeeded.
                            File.Delete(cgmFilePath);
                        }
                    }
                    // The bill is stamped and saved locally even when some sheets failed, so it
                    // reflects this export run.
                    item.ElectrodeCoordinate.ModifyAt = DateTime.Now;
                    LocalFileManager.SaveElectrodeCoordinate(item.ElectrodeCoordinate);
                    electrodeCoordinates.Add(item.ElectrodeCoordinate);
                }
                // Empty lists are turned into null here and below, so the upload step receives
                // null rather than an empty list.
                if (electrodeCoordinates.Count == 0)
                {
                    electrodeCoordinates = null;
                }
                if (electrodePropertys.Count == 0)
                {
                    electrodePropertys = null;
                }
            }

            // Filled only by the full 3D pass. It stays empty in part-only mode and when the 3D
            // pass is skipped, which the single CAM STP pass relies on.
            exportedPartsForAssembly = new List<ElectrodeInfoData>();

            // Part pass: switches to modeling and calls ExportPart for each electrode. ExportPart
            // writes or finds the electrode's own part and sets item.ElectrodePart.
            if (Export3D || ExportPartOnly)
            {
                graphicFiles = new List<DormeTia.Server.ElectrodeGraphicFiles>();
                Session.GetSession().ApplicationSwitchImmediate("UG_APP_MODELING");
                foreach (ElectrodeInfoData item in Electrodes)
                {
                    ++prorssCompleted;
                    PublicForm.ProgressManager.SetProgress(ElectrodeExplorerRes.Export_Part, item.Attribute.Electorde_ID, prorssTotal, prorssCompleted);
                    // Under Assemble, ExportPart only looks up the part that is already open.
                    // Otherwise it writes a new part file.
                    OperationResult opResult = ExportPart(item, OverwriteOldFile);
                    AddLog(item.Attribute.Electorde_ID + " Part", opResult);
                    // Part-only mode closes the new part at once under Layer and never adds it to
                    // the list for STP/JT/images.
                    if (ExportPartOnly)
                    {
                        if (!opResult.Success)
                        {
                            AddLog(item.Attribute.Electorde_ID + " prt", opResult);
                            errorInfos.Add(item.Attribute.Electorde_ID + ".prt " + opResult.Messages);
                        }
                        else if (item.ElectrodePart != null && GalnoZo.Config.ConfigData.Config.ElectrodeManagementType == GalnoZo.Config.ElectrodeManagementTypeEnum.Layer)
                        {
                            item.ElectrodePart.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.DontCloseModified, null);
                            item.ElectrodePart = null;
                        }
                    }
                    else
                    {
                        if (opResult.Success)
                        {
                            // ElectrodeGraphic gathers the part, STP, JT and image file contents
                            // for upload. It is created here with the electrode ID if it is still
                            // null, so the later exporters can assign to it.
                            if (item.ElectrodeGraphic == null)
                            {
                                item.ElectrodeGraphic = new DormeTia.Server.ElectrodeGraphicFiles();
                                item.ElectrodeGraphic.Electorde_ID = item.ElectrodeId;
                            }
                            // When configuration asks for it, the electrode attributes are written
                            // for PowerMill through the JMML writer. A negative Result counts as a
                            // failure.
                            if (GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig.OutPropertyToJmml && item.ElectrodePart != null)
                            {
                                ElectrodePropertyToPowerMill electrodePropertyToPowerMill = new ElectrodePropertyToPowerMillJMML(item.ElectrodePart, item.Attribute);
                                GalnoZo.RunResult runResult = electrodePropertyToPowerMill.Main();
                                AddLog(item.Attribute.Electorde_ID + " jmml", new OperationResult(runResult.ResultInfo));
                                if (runResult.Result < 0)
                                {
                                    errorInfos.Add(item.Attribute.Electorde_ID + " .jmml " + runResult.ResultInfo);
                                }
                            }
                        }
                        else
                        {
                            AddLog(item.Attribute.Electorde_ID + " prt", opResult);
                            errorInfos.Add(item.Attribute.Electorde_ID + ".prt " + opResult.Messages);
                        }
                        // Only electrodes that ended up with a part go on to the STP, image and JT
                        // step.
                        if (item.ElectrodePart != null)
                        {
                            exportedPartsForAssembly.Add(item);
                        }
                    }
                }
                // Second loop over the created parts. Each electrode part is made the display
                // before its exports, because ExportImage and ExportJt read the session's work
                // part. The outputs are gathered into ElectrodeGraphic.
                if (!ExportPartOnly)
                {
                    prorssTotal = exportedPartsForAssembly.Count;
                    prorssCompleted = 0;
                    foreach (ElectrodeInfoData item in exportedPartsForAssembly)
                    {
                        ++prorssCompleted;
                        PublicForm.ProgressManager.SetProgress(ElectrodeExplorerRes.Export_and_save_data, item.Attribute.Electorde_ID, prorssTotal, prorssCompleted);
                        Utils.PubTools.SetDisPlay(item.ElectrodePart);
                        OperationResult opResult;
                        if (Upload == true)
                        {
                            // Paths come from the captured DisplayPart, not from the electrode
                            // part that is now on display.
                            opResult = ExportStpAbsCmd(item, DisplayPart.FullPath, DisplayPart.JournalIdentifier);
                            AddLog(item.Attribute.Electorde_ID + " Stp", opResult);
                            if (!opResult.Success) errorInfos.Add(item.Attribute.Electorde_ID + ".Stp " + opResult.Messages);
                        }
                        opResult = ExportImage(item, DisplayPart.FullPath, DisplayPart.JournalIdentifier);
                        AddLog(item.Attribute.Electorde_ID + " Image", opResult);
                        if (!opResult.Success) errorInfos.Add(item.Attribute.Electorde_ID + " Image " + opResult.Messages);

                        opResult = ExportJt(item, DisplayPart.FullPath, DisplayPart.JournalIdentifier);
                        AddLog(item.Attribute.Electorde_ID + " JT", opResult);
                        if (!opResult.Success) errorInfos.Add(item.Attribute.Electorde_ID + ".JT " + opResult.Messages);

                        if (Upload == false || GalnoZo.Config.ConfigData.Config.KeepMTPFilesAfterUploading == true)
                        {
                            //保存MTP文件
                            LocalFileManager.SaveElectrodeMtpFile(DisplayPart.FullPath, DisplayPart.JournalIdentifier, item.ElectrodeId, item.ElectrodeGraphic);
                        }

                        // Added whatever the STP, image and JT results were.
                        graphicFiles.Add(item.ElectrodeGraphic);

                        // Only Layer closes the part. ElectrodePart is cleared in every case so
                        // the item no longer refers to it.
                        if (GalnoZo.Config.ConfigData.Config.ElectrodeManagementType == GalnoZo.Config.ElectrodeManagementTypeEnum.Layer)
                        {
                            item.ElectrodePart.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.DontCloseModified, null);
                        }
                        item.ElectrodePart = null;
                    }
                }
                // Restores the original part as display and work part, because the loop above left
                // the last electrode part on display.
                Utils.PubTools.SetDisPlay(DisplayPart);
                Utils.PubTools.SetWorkPart(DisplayPart);
            }

            // Single CAM STP pass: writes one oriented STP per electrode and records the path of
            // each success for upload.
            if (SingleCAMStp && !ExportPartOnly)
            {
                // Uses the parts gathered by the 3D pass when that pass ran, otherwise every
                // electrode.
                List<ElectrodeInfoData> singleItems = Export3D ? exportedPartsForAssembly : Electrodes;
                prorssTotal = singleItems.Count;
                prorssCompleted = 0;
                foreach (ElectrodeInfoData item in singleItems)
                {
                    ++prorssCompleted;
                    PublicForm.ProgressManager.SetProgress(ElectrodeExplorerRes.Export_and_save_data, item.Attribute.Electorde_ID, prorssTotal, prorssCompleted);
                    // Without the 3D pass, ExportPart never computed the coordinates, so they are
                    // computed here before ExportSingleCAMStpAbsCmd reads them.
                    if (!Export3D)
                    {
                        item.Graphic.CalcCoordinate();
                    }
                    OperationResult opResult = ExportSingleCAMStpAbsCmd(item, DisplayPart.FullPath);
                    AddLog(item.Attribute.Electorde_ID + " Part", opResult);
                    if (!opResult.Success)
                    {
                        errorInfos.Add(ElectrodeDrawingRes.Single_CAM_Stp + item.Attribute.Electorde_ID + ".stp " + opResult.Messages);
                    }
                    else
                    {
                        // The path is rebuilt with the same call that ExportSingleCAMStpAbsCmd
                        // used, so it points at the file that was just written.
                        SingleCamStpFiles.Add(LocalFileManager.GetElectrodeExportSingleCAMStpFilePath(DisplayPart.FullPath, item.Attribute.Electorde_ID + ".stp"));
                    }
                }
            }

            // CAM part errors go after the errors from the passes. The list is cleared so a later
            // call on the same instance does not repeat them.
            if (camExportErrInfos.Count > 0)
            {
                errorInfos.AddRange(camExportErrInfos);
                camExportErrInfos.Clear();
            }
            if (errorInfos.Count > 0)
            {
                Utils.PubTools.ShowListingWindow(string.Join(Environment.NewLine, errorInfos));
            }
            // The progress window is closed before the upload starts.
            PublicForm.ProgressManager.Close();
            // Part-only mode skips the upload even when Upload is set. The function-chain setting
            // chooses UploadBillsSync over UploadBills.
            if (Upload && !ExportPartOnly)
            {
                ValvaNia.Upload.UploadData uploadData = new ValvaNia.Upload.UploadData();
                uploadData.ElectrodeCoordinates = electrodeCoordinates;
                uploadData.ElectrodePropertys = electrodePropertys;
                uploadData.Files = graphicFiles;
                uploadData.PdfLocalFiles = pdfLocalFiles;
                uploadData.SingleCamStpLocalFiles = SingleCamStpFiles;
                uploadData.DeleteLocalExportFilesAfterUpload = GalnoZo.Config.ConfigData.Config.DeleteLocalExportFilesAfterUpload;
                ValvaNia.Upload.UploadManager uploadManager = new ValvaNia.Upload.UploadManager();
                if (GalnoZo.Config.ConfigData.Config.EnableFunctionChain)
                {
                    uploadManager.UploadBillsSync(uploadData);
                }
                else
                {
                    uploadManager.UploadBills(uploadData);
                }
            }
        }

        /// <summary>
        /// Deletes a file and retries up to five times on IOException, for example while another
        /// process still holds the file. The waits grow as 200 × attempt ms: 200, 400, 600 and 800
        /// ms after attempts one to four, 2000 ms in all. After the fifth failure the file is kept
        /// and the failure logged. An UnauthorizedAccessException is logged and ends the retries at
        /// once. Other exceptions reach the caller.
        /// </summary>
        private static void DeleteTemporaryExportFile(string filePath)
        {
            for (int attempt = 1; attempt <= 5; attempt++)
            {
                try
                {
                    File.Delete(filePath);
                    return;
                }
                catch (IOException ex)
                {
                    if (attempt < 5)
                    {
                        Thread.Sleep(200 * attempt);
                    }
                    else
                    {
                        Utils.PubTools.WriteNXLog(string.Format("电极导出临时文件删除失败，已尝试 {0} 次，文件已保留：{1}; {2}", 5, filePath, ex));
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    Utils.PubTools.WriteNXLog(string.Format("电极导出临时文件删除无权限，文件已保留：{0}; {1}", filePath, ex));
                    return;
                }
            }
        }

        /// <summary>
        /// Writes the electrode part as a JT file, stores its content in
        /// item.ElectrodeGraphic.JtFile and then removes the local JT. OriginalPartStaus puts the
        /// layer and part state back in finally, whatever the outcome. Exceptions are logged and
        /// returned as a failed result.
        /// </summary>
        private OperationResult ExportJt(ElectrodeInfoData item, string ElectrodeMakePartPath, string ElectrodeMakePartName)
        {
            var originalPartStaus = new Utils.OriginalPartStaus();
            try
            {
                string jtFilePath = LocalFileManager.GetElectrodeOtherFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, item.Attribute.Electorde_ID + ".JT");
                if (string.IsNullOrEmpty(jtFilePath))
                {
                    return new OperationResult(item.Attribute.Electorde_ID + ".JT 导出失败：导出路径为空（电极图档路径或名称为空）。");
                }
                // The bodies of the current work part decide the layer setup. The JT itself is
                // written from the saved file at item.ElectrodePart.FullPath.
                Part part = Session.GetSession().Parts.Work;
                if (part == null)
                {
                    return new OperationResult(item.Attribute.Electorde_ID + ".JT 导出失败：当前没有工作部件。请先打开电极图档后再导出。");
                }
                FileInfo fileInfo = new FileInfo(jtFilePath);
                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }
                List<int> layers = new List<int>();
                foreach (var body in part.Bodies.ToArray())
                {
                    layers.Add(body.Layer);
                }
                // Only when some body lies on layer 1 does layer 1 become the work layer and
                // layers 2 to 256 become inactive. Otherwise the layer states stay as they are.
                if (layers.Contains(1))
                {
                    ufs.Layer.SetStatus(1, UFConstants.UF_LAYER_WORK_LAYER);
                    for (int i = 1; i <= 256; i++)
                    {
                        if (i == 1)
                        {

                        }
                        else
                            ufs.Layer.SetStatus(i, UFConstants.UF_LAYER_INACTIVE_LAYER);
                    }
                }
                OperationResult operationResult = ElectrodeInfo.ExportTools.ExportJT(item.ElectrodePart.FullPath, jtFilePath);
                if (operationResult.Success)
                {
                    item.ElectrodeGraphic.JtFile = LocalFileManager.GetFileContent(jtFilePath, item.Attribute.Mould_ID, DormeTia.FileInformationTypeEnum.Jt);
                    // The content is read into the graphic record first. After a short pause, the
                    // local JT goes through the retrying delete.
                    Thread.Sleep(100);
                    DeleteTemporaryExportFile(jtFilePath);
                }
                return operationResult;
            }
            catch (Exception ex)
            {
                Utils.PubTools.WriteNXLog(string.Format("ExportJt:{0};", ex.Message + ex.StackTrace));
                return new OperationResult(ex.Message + ex.StackTrace);
            }
            finally
            {
                originalPartStaus.ToOrigianlState();
            }
        }

        /// <summary>
        /// Takes two 600 by 600 PNG screenshots of the modeling view: one in the configured
        /// orientation and one isometric. They are stored in item.ElectrodeGraphic.Picture and
        /// IsometricPicture, and each local file is deleted once read. Uses the same layer setup as
        /// ExportJt and restores the part state in finally.
        /// </summary>
        private OperationResult ExportImage(ElectrodeInfoData item, string ElectrodeMakePartPath, string ElectrodeMakePartName)
        {
            var originalPartStaus = new Utils.OriginalPartStaus();
            try
            {
                Part part = Session.GetSession().Parts.Work;
                if (part == null)
                {
                    return new OperationResult(item.Attribute.Electorde_ID + " Image 导出失败：当前没有工作部件。请先打开电极图档后再导出。");
                }
                List<int> layers = new List<int>();
                foreach (var body in part.Bodies.ToArray())
                {
                    layers.Add(body.Layer);
                }
                if (layers.Contains(1))
                {
                    ufs.Layer.SetStatus(1, UFConstants.UF_LAYER_WORK_LAYER);
                    for (int i = 1; i <= 256; i++)
                    {
                        if (i == 1)
                        {

                        }
                        else
                            ufs.Layer.SetStatus(i, UFConstants.UF_LAYER_INACTIVE_LAYER);
                    }
                }
                View.Canned canned;
                string orientation;
                // Tfriso selects an isometric main picture, and any other setting gives a top
                // view. The second shot below is always isometric, so with Tfriso both pictures
                // have the same orientation.
                bool uploadIsometric = GalnoZo.Config.ConfigData.Config.Uploadelectrodethumbnail == DormeTia.UploadelectrodethumbnailEnum.Tfriso;
                if (uploadIsometric)
                {
                    canned = View.Canned.Isometric;
                    orientation = "Isometric";
                }
                else
                {
                    canned = View.Canned.Top;
                    orientation = "Top";
                }
                Utils.NxScreenImage nxScreenImage = new Utils.NxScreenImage(600, 600, canned);
                nxScreenImage.ModelingScreen(orientation);
                string pngFilePath = LocalFileManager.GetElectrodeOtherFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, item.Attribute.Electorde_ID + ".png");
                if (string.IsNullOrEmpty(pngFilePath))
                {
                    return new OperationResult(item.Attribute.Electorde_ID + ".png 导出失败：导出路径为空（电极图档路径或名称为空）。");
                }
                FileInfo exportFileInfo = new FileInfo(pngFilePath);
                if (!Directory.Exists(exportFileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(exportFileInfo.DirectoryName);
                }
                // A leftover PNG is removed first. Any failure to remove it is ignored.
                try
                {
                    if (File.Exists(pngFilePath))
                    {
                        File.Delete(pngFilePath);
                    }
                }
                catch (Exception)
                {
                }
                nxScreenImage.PngBitmap.Save(pngFilePath);
                item.ElectrodeGraphic.Picture = LocalFileManager.GetFileContent(pngFilePath, item.Attribute.Mould_ID, DormeTia.FileInformationTypeEnum.Image);
                File.Delete(pngFilePath);

                // The same NxScreenImage is reused for the isometric shot, which is saved as
                // <ID>Isometric.png, e.g. E1Isometric.png.
                nxScreenImage.ModelingScreen("Isometric");
                pngFilePath = LocalFileManager.GetElectrodeOtherFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, item.Attribute.Electorde_ID + "Isometric.png");
                if (string.IsNullOrEmpty(pngFilePath))
                {
                    return new OperationResult(item.Attribute.Electorde_ID + "Isometric.png 导出失败：导出路径为空（电极图档路径或名称为空）。");
                }
                nxScreenImage.PngBitmap.Save(pngFilePath);
                item.ElectrodeGraphic.IsometricPicture = LocalFileManager.GetFileContent(pngFilePath, item.Attribute.Mould_ID, DormeTia.FileInformationTypeEnum.Image);
                File.Delete(pngFilePath);
                return new OperationResult();
            }
            catch (Exception ex)
            {
                Utils.PubTools.WriteNXLog(string.Format("ExportImage:{0};", ex.Message + ex.StackTrace));
                return new OperationResult(ex.Message + ex.StackTrace);
            }
            finally
            {
                originalPartStaus.ToOrigianlState();
            }
        }
        /// <summary>
        /// Writes one log line whose second placeholder receives result.Messages.
        /// </summary>
        private void AddLog(string id, OperationResult result)
        {
            Utils.PubTools.WriteNXLog(string.Format("Export electrode {0} / use time {1} milliseconds;", id, result.Messages));
        }
        /// <summary>
        /// Writes or finds the electrode's part and records its file in
        /// item.ElectrodeGraphic.PartFile. Checks run in order: null item, null Attribute, null
        /// Graphic, then the management type. Outside Assemble, it computes the coordinates, writes
        /// the first body to &lt;ID&gt;.prt along with a CAM part, saves the new part and keeps it
        /// in item.ElectrodePart. CAM problems are also queued in camExportErrInfos.
        /// </summary>
        private OperationResult ExportPart(ElectrodeInfoData item, bool OverwriteOldFile)
        {
            if (item == null)
            {
                return new OperationResult("电极数据为空，已跳过。");
            }
            if (item.Attribute == null)
            {
                return new OperationResult("电极缺少电极属性（Attribute 为空），无法导出。请重新读取电极属性后再导出。");
            }
            if (item.Graphic == null)
            {
                return new OperationResult(item.ElectrodeId + " 缺少图形数据（Graphic 为空），无法导出。");
            }
            // Under Assemble no file is written. The electrode part must already be open under
            // "<ID>.prt", and its current file is taken as the part file.
            if (GalnoZo.Config.ConfigData.Config.ElectrodeManagementType == GalnoZo.Config.ElectrodeManagementTypeEnum.Assemble)
            {
                string electrodePartFileName = item.Attribute.Electorde_ID + ".prt";
                item.ElectrodePart = Utils.PubTools.GetPart(electrodePartFileName);
                if (item.ElectrodePart == null)
                {
                    return new OperationResult(item.Attribute.Electorde_ID + " 电极未打开");
                }
                else
                {
                    item.ElectrodeGraphic.PartFile = LocalFileManager.GetFileContent(item.ElectrodePart.FullPath, item.Attribute.Mould_ID, DormeTia.FileInformationTypeEnum.电极MU);
                    return new OperationResult();
                }
            }

            try
            {
                // Coordinates are computed first, because their origin and matrix are passed to
                // the part export below.
                item.Graphic.CalcCoordinate();
            }
            catch (Exception ex)
            {
                return new OperationResult(item.Attribute.Electorde_ID + ".prt " + ex.Message + ex.StackTrace);
            }

            if (item.Graphic.Bodys == null || item.Graphic.Bodys.Count < 1)
            {
                return new OperationResult(item.Attribute.Electorde_ID + " 没有可导出的实体（Bodys 为空），请确认电极体已在当前部件中正确创建。");
            }

            Part electrodMakePart = Session.GetSession().Parts.Work;
            if (electrodMakePart == null)
            {
                return new OperationResult(item.Attribute.Electorde_ID + " 导出失败：当前没有工作部件，无法确定导出目录。请先打开电极图档后再导出。");
            }
            string electrodePartFilePath;
            // A custom folder such as the desktop takes precedence. Both branches pass the name
            // <ID>.prt, e.g. E1.prt.
            if (!string.IsNullOrEmpty(ExportFolderPath))
            {
                electrodePartFilePath = System.IO.Path.Combine(ExportFolderPath, item.Attribute.Electorde_ID + ".prt");
            }
            else
            {
                electrodePartFilePath = LocalFileManager.GetElectrodeExportPartFilePath(electrodMakePart.FullPath, item.Attribute.Electorde_ID + ".prt");
            }
            if (string.IsNullOrEmpty(electrodePartFilePath))
            {
                return new OperationResult(item.Attribute.Electorde_ID + " 导出失败：导出路径为空。请检查导出文件夹配置。");
            }
            // The target counts as taken if the file exists or a part with that path is open. With
            // overwrite, any open part at that path is closed even if modified, the file is
            // deleted with errors ignored, and the export goes on.
            if (File.Exists(electrodePartFilePath) || Utils.PubTools.GetPart(electrodePartFilePath) != null)
            {
                if (OverwriteOldFile)
                {
                    try
                    {
                        Part ps = Utils.PubTools.GetPart(electrodePartFilePath);
                        if (ps != null)
                        {
                            ps.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.CloseModified, null);
                        }
                        File.Delete(electrodePartFilePath);
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    return new OperationResult(ElectrodeExplorerRes.The_file_already_exists_Please_delete_the_file_and_try_again);
                }
            }
            try
            {
                FileInfo fileInfo = new FileInfo(electrodePartFilePath);
                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }
                // Only Bodys[0] is exported, and it is unblanked first if it is hidden.
                if (item.Graphic.Bodys[0].IsBlanked == true)
                {
                    ufs.Obj.SetBlankStatus(item.Graphic.Bodys[0].Tag, UFConstants.UF_OBJ_NOT_BLANKED);
                }
                int workLayer = -1;
                ufs.Layer.AskWorkLayer(out workLayer);
                // The export layer is the first configured copy-electrode layer, forced into 1 to
                // 255. An empty list gives 0 through FirstOrDefault, which becomes 1. A value of
                // 300 also becomes 1.
                int exportLayer = GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig.GetCopyElectrodeLayers().FirstOrDefault();
                if (exportLayer < 1 || exportLayer > 255) exportLayer = 1;
                if (workLayer != exportLayer)
                {
                    ufs.Layer.SetStatus(exportLayer, UFConstants.UF_LAYER_WORK_LAYER);
                }
                // Makes every layer from 1 to 255 except the export layer inactive before the part
                // is written.
                for (int i = 1; i < 256; i++)
                {
                    if (i == exportLayer)
                    {

                    }
                    else
                        ufs.Layer.SetStatus(i, UFConstants.UF_LAYER_INACTIVE_LAYER);
                }
                // Null when a CAM file already exists and overwrite is off. The part export then
                // receives no CAM path.
                string camFilePath = GetCAMPartFilePath(item, electrodMakePart.FullPath, OverwriteOldFile);
                // Returns the created component in Tag. rmt carries text that is logged below and
                // queued as a CAM error when it is not empty.
                ElectrodeInfo.OperationResult operationResult = ElectrodeInfo.ExportTools.ExportPart(item.Graphic.Bodys[0], electrodePartFilePath, item.Graphic.Coordinates.OriginPoint, item.Graphic.Coordinates.PartM3x3, false, camFilePath, item.Graphic.Attribute, out string rmt);
                if (operationResult.Success)
                {
                    // The new part is reached through the component's prototype. Attributes are
                    // copied onto it and it is saved without closing. The component is then
                    // removed from the work part's assembly.
                    Component component = operationResult.Tag as Component;
                    if (component == null)
                    {
                        return new OperationResult(item.Attribute.Electorde_ID + ".prt 导出失败：NX 未返回组件对象。");
                    }
                    Part ePart = (Part)component.Prototype;
                    if (ePart == null)
                    {
                        return new OperationResult(item.Attribute.Electorde_ID + ".prt 导出失败：新建的 Part 原型为空。");
                    }
                    Utils.PropertyTool.SetProperty(item.Graphic.Attribute, ePart);

                    ePart.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);
                    item.ElectrodePart = ePart;
                    item.ElectrodeGraphic.PartFile = LocalFileManager.GetFileContent(electrodePartFilePath, item.Attribute.Mould_ID, DormeTia.FileInformationTypeEnum.电极MU);
                    Session.GetSession().Parts.Work.ComponentAssembly.RemoveComponent(component);
                }
                // The CAM result is checked whenever a CAM path was passed, even if the part
                // export itself failed.
                if (string.IsNullOrEmpty(camFilePath) == false)
                {
                    string electrodeExportCAMFolder = GalnoZo.Config.ConfigData.Config.ElectrodeExportCAMFolder;
                    AddLog(item.Attribute.Electorde_ID + " " + electrodeExportCAMFolder, new OperationResult(rmt));
                    if (string.IsNullOrEmpty(rmt) == false)
                    {
                        camExportErrInfos.Add(item.Attribute.Electorde_ID + ".prt(" + electrodeExportCAMFolder + ") " + rmt);
                    }
                }
                return operationResult;
            }
            catch (Exception ex)
            {
                return new OperationResult(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the CAM part path for the electrode. If that file already exists on disk or is
        /// open and overwrite is off, it queues an error and returns null. With overwrite, an open
        /// part at the path is closed even if modified and the file deleted, errors ignored, and
        /// the same path returned. Failures to create the directory are ignored too.
        /// </summary>
        private string GetCAMPartFilePath(ElectrodeInfoData item, string ElectrodeMakePartPath, bool OverwriteOldFile)
        {
            string electrodeCAMPartFilePath = LocalFileManager.GetElectrodeExportCAMFilePath(ElectrodeMakePartPath, item.Attribute.Electorde_ID + ".prt");
            try
            {
                string directoryName = System.IO.Path.GetDirectoryName(electrodeCAMPartFilePath);
                if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }
            }
            catch (Exception)
            {
            }
            if (!File.Exists(electrodeCAMPartFilePath) && LocalFileManager.GetOpenedPartByPath(electrodeCAMPartFilePath) == null)
            {
                return electrodeCAMPartFilePath;
            }
            else if (!OverwriteOldFile)
            {
                camExportErrInfos.Add(item.Attribute.Electorde_ID + ".prt(" + GalnoZo.Config.ConfigData.Config.ElectrodeExportCAMFolder + ") " + ElectrodeExplorerRes.The_file_already_exists_Please_delete_the_file_and_try_again);
                return null;
            }
            else
            {
                try
                {
                    Part ps = LocalFileManager.GetOpenedPartByPath(electrodeCAMPartFilePath);
                    if (ps != null)
                    {
                        ps.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.CloseModified, null);
                    }
                    File.Delete(electrodeCAMPartFilePath);
                }
                catch (Exception)
                {
                }
                return electrodeCAMPartFilePath;
            }
        }

        /// <summary>
        /// Writes an STP of the electrode shape for upload. A copy of the layer-1 body is moved
        /// into absolute coordinates, written to a temporary part in the system temp folder, and
        /// that part is converted to STP. The STP content goes into item.ElectrodeGraphic.StpFile,
        /// and both local files are then deleted.
        /// </summary>
        private OperationResult ExportStpAbsCmd(ElectrodeInfoData item, string ElectrodeMakePartPath, string ElectrodeMakePartName)
        {
            try
            {
                string electroStpFilePath = LocalFileManager.GetElectrodeOtherFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, item.Attribute.Electorde_ID + ".stp");
                if (string.IsNullOrEmpty(electroStpFilePath))
                {
                    return new OperationResult(item.Attribute.Electorde_ID + ".stp 导出失败：导出路径为空（电极图档路径或名称为空）。");
                }
                FileInfo fileInfo = new FileInfo(electroStpFilePath);
                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }
                OperationResult operationResult = new OperationResult();

                // Middle type 八面 takes the bounding-box center as origin. Any other type has its
                // origin found from datum faces.
                Body body = GetCopyBodyBaseToABS(item.Attribute.MiddleType != DormeTia.MiddleTypeEnum.八面);
                if (body == null)
                {
                    return new OperationResult("Stp non body");
                }
                Matrix3x3 matrix = Utils.CalcTools.GetAbsMatrix();
                ufs.Layer.SetStatus(1, UFConstants.UF_LAYER_WORK_LAYER);

                // A GUID without hyphens gives a unique name of 32 hex characters plus .prt, so
                // repeated exports do not collide.
                string script = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", "") + ".prt");
                operationResult = ElectrodeInfo.ExportTools.ExportPart(body, script, new Point3d(0, 0, 0), matrix, true);
                if (operationResult.Success)
                {
                    Component component = operationResult.Tag as Component;
                    if (component == null || component.Prototype == null)
                    {
                        operationResult.Messages = item.Attribute.Electorde_ID + " Stp Error: NX 未返回组件对象";
                        return operationResult;
                    }
                    Part temp_Part = (Part)component.Prototype;
                    // The temporary part is saved and closed before conversion, and its component
                    // is then removed from the work part.
                    temp_Part.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.True);
                    Session.GetSession().Parts.Work.ComponentAssembly.RemoveComponent(component);
                }
                else
                {
                    operationResult.Messages = item.Attribute.Electorde_ID + " Stp Error";
                    return operationResult;
                }
                if (Utils.PrtFile2StpFile.ConvertPrtToStp(script, electroStpFilePath, item.Attribute.Electorde_ID + ".log", string.Empty))
                {
                    item.ElectrodeGraphic.StpFile = LocalFileManager.GetFileContent(electroStpFilePath, item.Attribute.Mould_ID, DormeTia.FileInformationTypeEnum.Stp);
                    Thread.Sleep(100);
                    DeleteTemporaryExportFile(electroStpFilePath);
                }
                else
                {
                    operationResult.Messages = item.Attribute.Electorde_ID + " Stp Error";
                }
                // The temporary part is deleted whichever way the conversion went.
                if (File.Exists(script))
                {
                    DeleteTemporaryExportFile(script);
                }

                return operationResult;
            }
            catch (Exception ex)
            {
                Utils.PubTools.WriteNXLog(string.Format("ExportStp:{0};", ex.Message + ex.StackTrace));
                return new OperationResult(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes the CAM-ready STP for one electrode into the single CAM STP folder. The WCS is
        /// set to the electrode's coordinate system and the first body is copied. The copy is
        /// turned so its longer side is the length, then by the configured extra rotation, and is
        /// exported to a temporary part and converted. The STP is kept for upload, and only the
        /// temporary part is deleted.
        /// </summary>
        private OperationResult ExportSingleCAMStpAbsCmd(ElectrodeInfoData item, string ElectrodeMakePartPath)
        {
            try
            {
                string electroStpFilePath = LocalFileManager.GetElectrodeExportSingleCAMStpFilePath(ElectrodeMakePartPath, item.Attribute.Electorde_ID + ".stp");
                if (string.IsNullOrEmpty(electroStpFilePath))
                {
                    return new OperationResult(item.Attribute.Electorde_ID + ".stp 导出失败：导出路径为空。请检查电极图档路径。");
                }
                if (DisplayPart == null || item.Graphic == null || item.Graphic.Coordinates == null || item.Graphic.Bodys == null || item.Graphic.Bodys.Count == 0)
                {
                    return new OperationResult(item.Attribute.Electorde_ID + " 单CAM Stp 导出失败：缺少显示部件、电极坐标或电极实体。");
                }
                FileInfo fileInfo = new FileInfo(electroStpFilePath);
                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }
                OperationResult operationResult = new OperationResult();
                Point3d origin = item.Graphic.Coordinates.OriginPoint;
                var matrix = item.Graphic.Coordinates.PartM3x3;
                // The box measurements and rotations below work in this WCS, so it must be set
                // before the copy is measured.
                DisplayPart.WCS.SetOriginAndMatrix(origin, matrix);
                // Copying with zero offsets leaves a duplicate in the same place for the
                // transforms below to work on.
                List<Tag> copyTags = Utils.BodyTools.MoveBodytag(item.Graphic.Bodys[0].Tag, new double[3], new double[3], Utils.TransformObject.TransTypeEnum.copy);
                if (copyTags == null || copyTags.Count == 0)
                {
                    return new OperationResult("Stp non body");
                }
                Tag tag = copyTags[0];
                ufs.Obj.SetLayer(tag, 1);
                ufs.Layer.SetStatus(1, UFConstants.UF_LAYER_WORK_LAYER);
                Utils.Data.DetailedBox detailedBox = new Utils.Data.DetailedBox(tag, Tag.Null);
                // Sizes are compared after rounding to one decimal. Length 20.0 and width 35.0
                // trigger a 90° turn about the WCS Z axis through the origin. Sizes 30.04 and
                // 29.96 both round to 30.0 and cause no turn.
                if (Math.Round(detailedBox.WcsLength, 1) < Math.Round(detailedBox.WcsWidth, 1))
                {
                    Utils.TransformObject transformObject = new Utils.TransformObject(copyTags.ToArray(), Utils.TransformObject.TransTypeEnum.move, 0);
                    transformObject.Rotation(new double[3] { origin.X, origin.Y, origin.Z }, new double[3] { matrix.Zx, matrix.Zy, matrix.Zz }, 90);
                }
                // Configured extra turn: Left is -90, Back 180, Right 90, and any other value
                // leaves the copy as it is.
                int clockwiseRotation = 0;
                switch (GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig.ExportElectordeRotatesClockwise)
                {
                    case GalnoZo.Config.ExportElectordeRotatesClockwiseEnum.Left:
                        clockwiseRotation = -90; break;
                    case GalnoZo.Config.ExportElectordeRotatesClockwiseEnum.Back:
                        clockwiseRotation = 180; break;
                    case GalnoZo.Config.ExportElectordeRotatesClockwiseEnum.Right:
                        clockwiseRotation = 90; break;
                }
                if (clockwiseRotation != 0)
                {
                    var transObject_jt = new Utils.TransformObject(copyTags.ToArray(), Utils.TransformObject.TransTypeEnum.move, 0);
                    transObject_jt.Rotation(new double[3] { origin.X, origin.Y, origin.Z }, new double[3] { matrix.Zx, matrix.Zy, matrix.Zz }, clockwiseRotation);
                }
                Body body = ufs.GetObjectManager().GetTaggedObject(tag) as Body;
                string script = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", "") + ".prt");
                // The temporary part uses the electrode origin and matrix, unlike ExportStpAbsCmd,
                // which uses the absolute origin and matrix.
                operationResult = ElectrodeInfo.ExportTools.ExportPart(body, script, origin, matrix, true);
                if (operationResult.Success)
                {
                    Component component = operationResult.Tag as Component;
                    if (component == null || component.Prototype == null)
                    {
                        operationResult.Messages = item.Attribute.Electorde_ID + " Stp Error: NX 未返回组件对象";
                        return operationResult;
                    }
                    Part temp_Part = (Part)component.Prototype;
                    temp_Part.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.True);
                    Session.GetSession().Parts.Work.ComponentAssembly.RemoveComponent(component);
                }
                else
                {
                    operationResult.Messages = item.Attribute.Electorde_ID + " Stp Error";
                    return operationResult;
                }
                if (!Utils.PrtFile2StpFile.ConvertPrtToStp(script, electroStpFilePath, item.Attribute.Electorde_ID + ".log", string.Empty))
                {
                    operationResult.Messages = item.Attribute.Electorde_ID + " Stp Error";
                }
                if (File.Exists(script))
                {
                    File.Delete(script);
                }
                return operationResult;
            }
            catch (Exception ex)
            {
                Utils.PubTools.WriteNXLog(string.Format("ExportStp:{0};", ex.Message + ex.StackTrace));
                return new OperationResult(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 返回一个复制到绝对坐标系的自定义实体
        /// </summary>
        /// <returns></returns>
        private Body GetCopyBodyBaseToABS(bool datumMiddle)
        {
            Utils.PubTools.SetAbsoluteCoordinate();
            Body body = null;
            Part workPart = Session.GetSession().Parts.Work;
            if (workPart == null)
            {
                return null;
            }
            // After SetAbsoluteCoordinate, the first body found on layer 1 of the work part is the
            // one copied. If no body is on layer 1, the method returns null.
            foreach (var body1 in workPart.Bodies.ToArray())
            {
                if (body1.Layer == 1)
                {
                    body = body1;
                    break;
                }
            }
            if (body == null)
            {
                return null;
            }
            // Bounding-box origin: X and Y at the box center and Z at its top. MinX -10 with
            // length 40 gives X 10, and MinY 5 with width 20 gives Y 15.
            double[] origin = null;
            if (!datumMiddle)
            {
                var boxer = new Utils.Data.DetailedBox(body.Tag, Tag.Null);
                origin = new double[3] { boxer.WcsMinX + boxer.WcsLength / 2, boxer.WcsMinY + boxer.WcsWidth / 2, boxer.WcsMaxZ };
            }
            else
            {
                origin = AnalyzeDatumFaces(body);
            }
            var matrix = new double[3];
            // The body is copied using the computed origin and a zero three-element array. The
            // first resulting tag is returned as a Body, or null if the copy gave none.
            List<Tag> objTags = Utils.BodyTools.MoveBodytags(new List<Tag>() { body.Tag }, origin, matrix, 0, Utils.TransformObject.TransTypeEnum.copy);
            if (objTags.Count > 0)
            {
                return NXObjectManager.Get(objTags[0]) as Body;
            }
            return null;
        }
        /// <summary>
        /// 分析出实体的原点
        /// </summary>
        /// <param name="eleBody"></param>
        private double[] AnalyzeDatumFaces(Body eleBody)
        {
            // Datum faces are found by attribute, on planar faces only, in four groups: XY_MinX
            // faces; XY_MaxX faces, held in the XZ list; faces marked with any X or Y min or max;
            // and ZMax faces. A face can land in more than one list.
            List<Tag> datumFaceXYTags = new List<Tag>();
            List<Tag> datumFaceXZTags = new List<Tag>();
            List<Tag> datumFaceMaxMinTags = new List<Tag>();
            List<Tag> defaultZMaxMinTags = new List<Tag>();
            bool XYface__Y_Is_zero = false;

            foreach (Face face in eleBody.GetFaces())
            {
                if (face.SolidFaceType != Face.FaceType.Planar) continue;
                if (Utils.PropertyTool.CheckPropertyExist(face, GalnoZo.DatumFaceEnum.XY_MinX.ToString()))
                {
                    datumFaceXYTags.Add(face.Tag);
                }
                else if (Utils.PropertyTool.CheckPropertyExist(face, GalnoZo.DatumFaceEnum.XY_MaxX.ToString()))
                {
                    datumFaceXZTags.Add(face.Tag);
                }
                if (Utils.PropertyTool.CheckPropertyExist(face, GalnoZo.DatumFaceEnum.XMax.ToString())
                        || Utils.PropertyTool.CheckPropertyExist(face, GalnoZo.DatumFaceEnum.XMin.ToString())
                        || Utils.PropertyTool.CheckPropertyExist(face, GalnoZo.DatumFaceEnum.YMax.ToString())
                        || Utils.PropertyTool.CheckPropertyExist(face, GalnoZo.DatumFaceEnum.YMin.ToString()))
                {
                    datumFaceMaxMinTags.Add(face.Tag);
                }
                if (Utils.PropertyTool.CheckPropertyExist(face, GalnoZo.DatumFaceEnum.ZMax.ToString()))
                {
                    defaultZMaxMinTags.Add(face.Tag);
                }
            }
            // If the normal of any XY datum face has Z component 1 after rounding to five places
            // (0.999999 rounds to 1), the XY and XZ faces are boxed. Otherwise the ZMax and X/Y
            // min/max faces are.
            foreach (var tag in datumFaceXYTags)
            {
                var faceData = new Utils.Data.FaceData(tag);
                if (Math.Round(faceData.Direction[2], 5) == 1)
                {
                    XYface__Y_Is_zero = true;
                }
            }
            List<Utils.Data.DetailedBox> datumDetailedBoxs = new List<Utils.Data.DetailedBox>();
            if (XYface__Y_Is_zero)
            {
                foreach (Tag tag in datumFaceXYTags)
                {
                    datumDetailedBoxs.Add(new Utils.Data.DetailedBox(tag, Tag.Null));
                }
                foreach (Tag tag in datumFaceXZTags)
                {
                    datumDetailedBoxs.Add(new Utils.Data.DetailedBox(tag, Tag.Null));
                }
            }
            else
            {
                foreach (Tag tag in defaultZMaxMinTags)
                {
                    datumDetailedBoxs.Add(new Utils.Data.DetailedBox(tag, Tag.Null));
                }
                foreach (Tag tag in datumFaceMaxMinTags)
                {
                    datumDetailedBoxs.Add(new Utils.Data.DetailedBox(tag, Tag.Null));
                }
            }
            // Without at least one XY and one XZ face, the collected boxes are not used. The
            // body's box center at its top is returned instead, as for 八面 bodies.
            if (datumFaceXYTags.Count < 1 || datumFaceXZTags.Count < 1)
            {
                var boxer = new Utils.Data.DetailedBox(eleBody.Tag, Tag.Null);
                return new double[3] { boxer.WcsMinX + boxer.WcsLength / 2, boxer.WcsMinY + boxer.WcsWidth / 2, boxer.WcsMaxZ };
            }
            // The merged datum box gives X and Y at its center and Z at its top. A side that
            // rounds to 0.0 at one decimal, e.g. length 0.04, uses its minimum coordinate instead
            // of adding half the length.
            var dbox = Utils.CalcTools.MinMergerBaseDetailedBox(datumDetailedBoxs.ToArray());
            double centerX = Math.Round(dbox.WcsLength, 1) != 0 ? dbox.WcsLength / 2 : 0;
            double centerY = Math.Round(dbox.WcsWidth, 1) != 0 ? dbox.WcsWidth / 2 : 0;
            double centerZ = Math.Round(dbox.WcsHeight, 1) != 0 ? dbox.WcsHeight / 2 : 0;
            // The point is converted to absolute and back to WCS, so the caller receives WCS
            // coordinates, as in the bounding-box branch.
            var abspoin = Utils.CalcTools.GetAbsPoint(new double[3] { dbox.WcsMinX + centerX, dbox.WcsMinY + centerY, dbox.WcsMaxZ });
            Point3d origin = new Point3d(abspoin[0], abspoin[1], abspoin[2]);
            return Utils.CalcTools.GetWCSPoint(origin);

        }

        /// <summary>
        /// 删除pdf
        /// </summary>
        private static void DelPDFFile(List<ElectrodeInfoData> Electrodes)
        {
            // Deletion errors are collected and shown together in one WPF message box after all
            // electrodes have been processed.
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            foreach (ElectrodeInfoData item in Electrodes)
            {
                string pdfFilePath = LocalFileManager.GetElectrodeDrawingPdfFilePath(item.Attribute.Electorde_ID);
                FileInfo fileInfo = new FileInfo(pdfFilePath);
                if (Directory.Exists(fileInfo.DirectoryName))
                {
                    // Removes every PDF in the drawing folder whose name starts with the electrode
                    // ID, e.g. E1.pdf and E1_Sheet2.pdf for ID E1. An electrode whose folder does
                    // not exist is skipped.
                    string[] FileNames = Directory.GetFiles(fileInfo.DirectoryName, string.Format("{0}*.pdf", item.Attribute.Electorde_ID));
                    if (FileNames != null && FileNames.Length > 0)
                    {

                        foreach (string path in FileNames)
                        {
                            try
                            {
                                File.Delete(path);
                            }
                            catch (Exception ex)
                            {
                                stringBuilder.AppendLine(ex.ToString());
                            }
                        }
                    }
                }
            }
            if (stringBuilder.Length > 0)
            {
                System.Windows.MessageBox.Show(stringBuilder.ToString());
            }
        }


    }
}
