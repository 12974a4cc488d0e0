/*
 * Exports the selected electrodes from NX in up to three flag-driven phases, then optionally hands
 * the results to an upload. ToExport first turns drawing sheets into PDFs through temporary CGM
 * files. It then writes a part file per electrode and, from each created part, a STEP file, two
 * PNG views and a JT file, and finally writes standalone CAM STEP files. The helpers share the
 * electrode's ElectrodePart and ElectrodeGraphic, which ExportPart fills and the later exporters
 * read. Callers must set Electrodes before calling ToExport. Every failure becomes a line in one
 * message table shown at the end.
 */
namespace ValvaNia.ElectrodeDrawing
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using GalnoZo;
    using GalnoZo.Config;
    using DormeTia;
    using DormeTia.Server;
    using ValvaNia.ElectrodeInfo;
    using ValvaNia.PublicForm;
    using ValvaNia.Upload;
    using ValvaNia.Utils;
    using ValvaNia.Utils.Data;
    using NXOpen;
    using NXOpen.Assemblies;
    using NXOpen.UF;
    using NXOpen.Utilities;

    /// <summary>
    /// 导出对话框数据
    /// </summary>
    public class ExportDialogData
    {
        /// <summary>
        /// Gets or sets the display part.
        /// </summary>
        /// <value>The display part.</value>
        public Part DisplayPart { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [upload].
        /// </summary>
        /// <value><c>true</c> if [upload]; otherwise, <c>false</c>.</value>
        public bool Upload { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [export PDF].
        /// </summary>
        /// <value><c>true</c> if [export PDF]; otherwise, <c>false</c>.</value>
        public bool ExportPDF { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [export3 D].
        /// </summary>
        /// <value><c>true</c> if [export3 D]; otherwise, <c>false</c>.</value>
        public bool Export3D { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [single CAM STP].
        /// </summary>
        /// <value><c>true</c> if [single CAM STP]; otherwise, <c>false</c>.</value>
        public bool SingleCAMStp { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [overwrite old file].
        /// </summary>
        /// <value><c>true</c> if [overwrite old file]; otherwise, <c>false</c>.</value>
        public bool OverwriteOldFile { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is PDF.
        /// </summary>
        /// <value><c>true</c> if this instance is PDF; otherwise, <c>false</c>.</value>
        public bool IsPDF { get; set; }

        /// <summary>
        /// Gets or sets the electrodes.
        /// </summary>
        /// <value>The electrodes.</value>
        public List<ElectrodeInfoData> Electrodes { get; set; }

        /// <summary>
        /// One UF session handle shared by every helper for layer, blanking and object calls.
        /// </summary>
        UFSession ufSession = UFSession.GetUFSession();

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportDialogData"/> class.
        /// </summary>
        public ExportDialogData()
        {
            // New instances take the single CAM STEP setting from configuration, so the dialog
            // starts from the configured default and the caller may override it before ToExport.
            SingleCAMStp = ConfigData.Config.ExportSingleCAMStp;
        }

        /// <summary>
        /// To the export.
        /// </summary>
        public void ToExport()
        {
            // 获取当前显示的部件
            this.DisplayPart = Session.GetSession().Parts.Display;
            // These three lists stay null unless their phase runs, and the upload then receives
            // null for that part of the data.
            List<ElectrodeCoordinateBill> electrodeCoordinateBills = null;
            List<ElectrodeAttribute> electrodeAttributes = null;
            List<ElectrodeGraphicFiles> electrodeGraphicFiles = null;
            // Collects one human-readable failure line per problem across all phases; it is shown
            // once in a listing window before any upload.
            List<string> table = new List<string>();

            // count and index drive the progress bar and are reset per phase; count is reassigned
            // once only electrodes with a part remain.
            int count = this.Electrodes.Count, index = 0;

            if (this.ExportPDF)
            {
                electrodeCoordinateBills = new List<ElectrodeCoordinateBill>();
                electrodeAttributes = new List<ElectrodeAttribute>();
                // 生成电极图纸时把UG_APP_MODELING切换到UG_APP_DRAFTING这样导出的图像为彩色的图形
                Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING");
                // Old PDFs for these electrodes are removed first, so stale sheets from earlier
                // exports are not left next to the new ones.
                DeleteHistoryPdf(this.Electrodes);
                index = 0;
                foreach (var item in this.Electrodes)
                {
                    index++;
                    ProgressManager.SetProgress(ElectrodeExplorerRes.Export_PDF, $"{item.Attribute.Electorde_ID}", count, index);
                // 电极属性
                electrodeAttributes.Add(item.Attribute);

                    // Without a coordinate bill there is nowhere to record the PDFs, so the
                    // electrode is reported and skipped entirely, and no bill is saved for it.
                    if (item.ElectrodeCoordinate == null)
                    {
                        PubTools.WriteNXLog(string.Format("Electrode {0} Coordinate is nothing", item.ElectrodeId));
                        table.Add($"{item.Attribute.Electorde_ID}{ElectrodeDrawingRes.No_drawings}");
                        continue;
                    }

                    // No sheets is reported, but processing continues, so the coordinate bill is
                    // still time-stamped and saved below.
                    if (item.Sheets.Count == 0)
                    {
                        PubTools.WriteNXLog(string.Format("Electrode {0} No drawings", item.ElectrodeId));
                        table.Add($"{item.Attribute.Electorde_ID}{ElectrodeDrawingRes.No_drawings}");
                    }

                    List<string> paths = new List<string>();
                    string path;
                    foreach (var sheet in item.Sheets)
                    {
                        // One CGM path per sheet, in sheet order, so paths[i] belongs to Sheets[i]
                        // in the ExportCGMs call.
                        path = LocalFileManager.GetElectrodeDrawingCgmFilePath(sheet.Name);
                        paths.Add(path);
                    }

                    if (ExportTools.ExportCGMs(item.Sheets.ToArray(), paths.ToArray()))
                    {
                        string pdfPath;
                        foreach (var cgmPath in paths)
                        {
                            // Replace changes every ".cgm" in the path, e.g. "E1_A.cgm" becomes
                            // "E1_A.pdf" in the same folder.
                            pdfPath = cgmPath.Replace(".cgm", ".pdf");
                            if (CgmFile2PdfFile.ConvertCgmToPdf(cgmPath, pdfPath))
                            {
                                FileContent content = LocalFileManager.GetFileContent(pdfPath,
                                    item.Attribute.Mould_ID,
                                    FileInformationTypeEnum.PdfDrawings);
                                // Entries with the same file name are removed before adding, so
                                // re-exporting a sheet replaces its PDF record instead of
                                // duplicating it.
                                var deles = item.ElectrodeCoordinate.PdfFiles.Where(p => p.FileName == content.FileName).ToList();
                                foreach (var d in deles)
                                {
                                    item.ElectrodeCoordinate.PdfFiles.Remove(d);
                                }
                                item.ElectrodeCoordinate.PdfFiles.Add(content);
                            }
                            else
                            {
                                // A failed conversion is reported per sheet, but the electrode's
                                // bill is still saved with whatever PDFs did succeed.
                                table.Add(item.Attribute.Electorde_ID + ".pdf " +
                                    ElectrodeDrawingRes.No_drawings);
                            }

                            // The intermediate CGM is deleted whether or not the conversion
                            // succeeded.
                            File.Delete(cgmPath);
                        }
                    }

                    item.ElectrodeCoordinate.ModifyAt = DateTime.Now;
                    LocalFileManager.SaveElectrodeCoordinate(item.ElectrodeCoordinate);
                    electrodeCoordinateBills.Add(item.ElectrodeCoordinate);
                }

                // Empty collections are turned into null so the upload carries null rather than an
                // empty list.
                if (electrodeCoordinateBills.Count == 0)
                {
                    electrodeCoordinateBills = null;
                }

                // Because attributes are added for every electrode, this becomes null only when
                // Electrodes is empty.
                if (electrodeAttributes.Count == 0)
                {
                    electrodeAttributes = null;
                }
            }
            
            // Holds only electrodes that ended up with an opened part; the later STEP/image/JT
            // pass and the single CAM pass iterate over this list.
            List<ElectrodeInfoData> electrodeData = new List<ElectrodeInfoData>();
            if (this.Export3D)
            {
                electrodeGraphicFiles = new List<ElectrodeGraphicFiles>();
                // 生成电极3D时名把UG_APP_DRAFTING切换到UG_APP_MODELING
                Session.GetSession().ApplicationSwitchImmediate("UG_APP_MODELING");
                index = 0;
                // 生成部件
                foreach (var item in this.Electrodes)
                {
                    index++;
                    ProgressManager.SetProgress(ElectrodeExplorerRes.Export_Part, $"{item.Attribute.Electorde_ID}", count, index);
                    // Coordinates are recalculated before ExportPart, which uses
                    // Graphic.Coordinates for the part's origin and orientation.
                    item.Graphic.CalcCoordinate();
                    OperationResult result = this.ExportPart(item, this.OverwriteOldFile);
                    this.WriteTime(item.Attribute.Electorde_ID + " Part", result);

                    // Membership depends on ElectrodePart, not on result.Success, so any electrode
                    // left holding a part goes on to the second pass.
                    if (item.ElectrodePart != null)
                    {
                        electrodeData.Add(item);
                    }

                    if (result.Success)
                    {
                        // The graphic-files record is created on first success and keyed by the
                        // electrode id; the later exporters write their file contents into it.
                        if (item.ElectrodeGraphic == null)
                        {
                            item.ElectrodeGraphic = new ElectrodeGraphicFiles();
                            item.ElectrodeGraphic.Electorde_ID = item.ElectrodeId;
                        }

                        if (ConfigData.Config.DefaultElectrodeBaseConfig.OutPropertyToJmml)
                        {
                            // When configured, a JMML property file is produced from the saved
                            // part file and its outcome is only logged, not added to the table.
                            ElectrodePropertyToPowerMill electrodeToPm = new ElectrodePropertyToPowerMillJMML(item.ElectrodePart.FullPath, item.Attribute);
                            var runResult = electrodeToPm.Main();
                            this.WriteTime(item.Attribute.Electorde_ID + " jmml", new OperationResult(runResult.ResultInfo));
                        }
                    }
                    else
                    {
                        this.WriteTime(item.Attribute.Electorde_ID + " prt", result);
                        table.Add(item.Attribute.Electorde_ID + ".prt " + result.Messages);
                    }
                }

                // Second pass: each electrode part in turn becomes the display part so the image,
                // STEP and JT come from that part.
                count = electrodeData.Count;
                index = 0;
                foreach (var item in electrodeData)
                {
                    index++;
                    ProgressManager.SetProgress(ElectrodeExplorerRes.Export_and_save_data, $"{item.Attribute.Electorde_ID}", count, index);
                    PubTools.SetDisPlay(item.ElectrodePart);
                    OperationResult result;
                    if (Upload)
                    {
                        // 导出电极Stp
                        result = this.ExportStp(item, this.DisplayPart.FullPath, this.DisplayPart.JournalIdentifier);
                        this.WriteTime(item.Attribute.Electorde_ID + " Stp", result);
                        if (!result.Success)
                            table.Add(item.Attribute.Electorde_ID + ".Stp " + result.Messages);
                    }

                    // 导出电极图像
                    result = this.ExportImage(item, this.DisplayPart.FullPath, this.DisplayPart.JournalIdentifier);
                    this.WriteTime(item.Attribute.Electorde_ID + " Image", result);
                    if (!result.Success)
                        table.Add(item.Attribute.Electorde_ID + " Image " + result.Messages);

                    // 导出电极JT
                    result = this.ExportJT(item, this.DisplayPart.FullPath, this.DisplayPart.JournalIdentifier);
                    this.WriteTime(item.Attribute.Electorde_ID + " JT", result);
                    if (!result.Success)
                        table.Add(item.Attribute.Electorde_ID + ".JT " + result.Messages);

                    // The MTP record is stored locally when nothing is uploaded, or when the
                    // configuration asks to keep it after uploading.
                    if (!Upload || ConfigData.Config.KeepMTPFilesAfterUploading)
                    {
                        LocalFileManager.SaveElectrodeMtpFile(this.DisplayPart.FullPath, this.DisplayPart.JournalIdentifier, item.ElectrodeId, item.ElectrodeGraphic);
                    }

                    // Added even when some of the STEP/image/JT exports failed; those file slots
                    // simply stay unset.
                    electrodeGraphicFiles.Add(item.ElectrodeGraphic);
                    // Only in Assembly mode was the part opened by ExportPart, so only then is it
                    // closed; in PartWindow mode the user's already-open part stays open.
                    if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Assembly)
                    {
                        item.ElectrodePart.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.UseResponses, null);
                    }

                    // Clearing the reference keeps a later run from treating this electrode as
                    // having an open part.
                    item.ElectrodePart = null;
                }

                // Restores both display and work part to the part captured at the start, since the
                // loop above changed the display for each electrode.
                PubTools.SetDisPlay(DisplayPart);

                PubTools.SetWorkPart(this.DisplayPart);
            }

            if (SingleCAMStp)
            {
                // With Export3D only electrodes that got a part are exported; otherwise all
                // electrodes are, and their coordinates must be computed here because the 3D phase
                // did not do it.
                List<ElectrodeInfoData> singleData = this.Export3D ? electrodeData : this.Electrodes;
                count = singleData.Count;
                index = 0;
                foreach (var item in singleData)
                {
                    index++;
                    ProgressManager.SetProgress(ElectrodeExplorerRes.Export_and_save_data, $"{item.Attribute.Electorde_ID}", count, index);
                    if (!Export3D)
                    {
                        item.Graphic.CalcCoordinate();
                    }
                    OperationResult stpResult = this.ExportSingleStp(item, this.DisplayPart.FullPath);
                    this.WriteTime(item.Attribute.Electorde_ID + " Part", stpResult);
                    if (!stpResult.Success)
                    {
                        table.Add(ElectrodeDrawingRes.Single_CAM_Stp + item.Attribute.Electorde_ID + ".stp " + stpResult.Messages);
                    }
                }
            }

            // The listing window appears only when at least one failure was collected.
            if (table.Count > 0)
            {
                PubTools.ShowListingWindow(string.Join(Environment.NewLine, table));
            }

            ProgressManager.Close();

            // The upload bundles whatever the phases produced; a list from a phase that did not
            // run is null.
            if (Upload)
            {
                UploadData data = new UploadData();
                data.ElectrodeCoordinates = electrodeCoordinateBills;
                data.ElectrodePropertys = electrodeAttributes;
                data.Files = electrodeGraphicFiles;
                UploadManager uploadManager = new UploadManager();
                uploadManager.UploadBills(data);
            }
        }

        /// <summary>
        /// 导出值Jt文件
        /// </summary>
        /// <param name="item">电极数据</param>
        /// <param name="path">Nx文件路径</param>
        /// <param name="identifier">Nx文件编码</param>
        /// <returns>返回导出结果</returns>
        private OperationResult ExportJT(ElectrodeInfoData item, string path, string identifier)
        {
            try
            {
                // The JT file goes into the local folder derived from the original part path and
                // identifier, named after the electrode id.
                string jtPath = LocalFileManager.GetElectrodeOtherFilePath(path, identifier, item.Attribute.Electorde_ID + ".JT");
                FileInfo fileInfo = new FileInfo(jtPath);

                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }

                // The JT is produced from the electrode part file on disk, so it reflects the
                // state saved by ExportPart.
                OperationResult result = ExportTools.ExportJT(item.ElectrodePart.FullPath, jtPath);

                if (result.Success)
                {
                    // The file content is read before deletion; the pause before File.Delete gives
                    // the exporter time to release the file, per the existing note.
                    item.ElectrodeGraphic.JtFile = LocalFileManager.GetFileContent(jtPath, item.Attribute.Mould_ID, FileInformationTypeEnum.Jt);
                    // 睡0.1s释放端口占用
                    Thread.Sleep(100);
                    File.Delete(jtPath);
                }

                return result;
            }
            catch (Exception ee)
            {
                // Exceptions are logged and returned as a result carrying the message, so one
                // electrode's failure does not stop the export loop.
                PubTools.WriteNXLog(string.Format("ExportJt:{0};", ee.Message));
                return new OperationResult(ee.Message);
            }
        }

        /// <summary>
        /// 导出值电极图像
        /// </summary>
        /// <param name="item">电极数据</param>
        /// <param name="path">Nx文件路径</param>
        /// <param name="identifier">Nx文件编码</param>
        /// <returns>返回导出结果</returns>
        private OperationResult ExportImage(ElectrodeInfoData item, string path, string identifier)
        {
            // Captures the part's current state before the layer changes; the finally block
            // restores it on both success and failure.
            OriginalPartStaus orignalState = new OriginalPartStaus();

            try
            {
                // Layer 1 gets status 1 and layers 2 to 256 get status 4, so the screenshots are
                // driven by layer 1's contents.
                ufSession.Layer.SetStatus(1, 1);
                for (int i = 2; i <= 256; i++)
                {
                    ufSession.Layer.SetStatus(i, 4);
                }

                // A 200 by 200 image set up for the Top view; the same object is reused for the
                // isometric capture.
                NxScreenImage img = new NxScreenImage(200, 200, View.Canned.Top);
                img.ModelingScreen("Top");
                string imagePath = LocalFileManager.GetElectrodeOtherFilePath(path, identifier, item.Attribute.Electorde_ID + ".png");
                FileInfo fileInfo = new FileInfo(imagePath);

                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }

                // A leftover image from an earlier run is removed first, and failure to delete it
                // is ignored so Save gets its chance to overwrite.
                try
                {
                    if (File.Exists(imagePath))
                    {
                        File.Delete(imagePath);
                    }
                }
                catch (Exception)
                {
                }

                img.PngBitmap.Save(imagePath);

                // Content is read into ElectrodeGraphic before the local PNG is deleted; the
                // upload works from this content, not the file.
                item.ElectrodeGraphic.Picture = LocalFileManager.GetFileContent(imagePath, item.Attribute.Mould_ID, FileInformationTypeEnum.Picture);

                File.Delete(imagePath);

                img.ModelingScreen("Isometric");

                // The isometric image uses a separate name, "<id>Isometric.png", in the same
                // folder and is not pre-deleted like the top view.
                imagePath = LocalFileManager.GetElectrodeOtherFilePath(path, identifier, item.Attribute.Electorde_ID + "Isometric.png");
                img.PngBitmap.Save(imagePath);
                item.ElectrodeGraphic.IsometricPicture = LocalFileManager.GetFileContent(imagePath, item.Attribute.Mould_ID, FileInformationTypeEnum.Picture);

                File.Delete(imagePath);

                return new OperationResult();
            }
            catch (Exception ee)
            {
                PubTools.WriteNXLog(string.Format("ExportImage:{0};", ee.Message));
                return new OperationResult(ee.Message);
            }
            finally
            {
                orignalState.ToOrigianlState();
            }
        }

        /// <summary>
        /// 显示耗时
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="result">操作结果</param>
        private void WriteTime(string name, OperationResult result)
        {
            // Logs the result's Messages text under the "use time ... milliseconds" wording, so
            // the logged figure is whatever Messages holds.
            PubTools.WriteNXLog(string.Format("Export electrode {0} / use time {1} milliseconds;", name, result.Messages));
        }

        /// <summary>
        /// 导出电极
        /// </summary>
        /// <param name="item">电极数据</param>
        /// <param name="overwrite">若为真则覆盖文件</param>
        /// <returns>返回操作结果</returns>
        private OperationResult ExportPart(ElectrodeInfoData item, bool overwrite)
        {
            // An electrode with no bodies is rejected before any file or layer change.
            if (item.Graphic.Bodys.Count < 1)
            {
                return new OperationResult("No Bodys");
            }

            // In PartWindow mode no file is written: the part named "<id>.prt" must already be
            // open, and its file is only recorded for upload.
            if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.PartWindow)
            {
                string name = item.Attribute.Electorde_ID + ".prt";
                item.ElectrodePart = PubTools.GetPart(name);
                if (item.ElectrodePart == null)
                {
                    return new OperationResult("电极未打开");
                }

                item.ElectrodeGraphic.PartFile = LocalFileManager.GetFileContent(item.ElectrodePart.FullPath, item.Attribute.Mould_ID, FileInformationTypeEnum.Part);
                return new OperationResult();
            }
            else
            {
                // Otherwise the part file is created beside the current work part, using a path
                // derived from its full path.
                Part work = Session.GetSession().Parts.Work;

                string pathStr = LocalFileManager.GetElectrodeExportPartFilePath(work.FullPath, item.Attribute.Electorde_ID + ".prt");
                // A name clash is detected both on disk and among loaded parts, since either would
                // block writing the new part.
                if (File.Exists(pathStr) || PubTools.GetPart(pathStr) != null)
                {
                    if (overwrite)
                    {
                        // Overwriting closes any loaded copy before deleting the file; errors are
                        // swallowed, so a file that could not be removed surfaces later as an
                        // export failure.
                        try
                        {
                            Part prt = PubTools.GetPart(pathStr);
                            if (prt != null)
                            {
                                prt.Close(BasePart.CloseWholeTree.False,
                                    BasePart.CloseModified.CloseModified, null);
                            }

                            File.Delete(pathStr);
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
                    FileInfo fileInfo = new FileInfo(pathStr);
                    if (!Directory.Exists(fileInfo.DirectoryName))
                    {
                        Directory.CreateDirectory(fileInfo.DirectoryName);
                    }

                    // Only the first body is exported, and it is unblanked first so a hidden body
                    // still gets exported.
                    if (item.Graphic.Bodys[0].IsBlanked)
                    {
                        this.ufSession.Obj.SetBlankStatus(item.Graphic.Bodys[0].Tag, UFConstants.UF_OBJ_NOT_BLANKED);
                    }

                    int workLayer;
                    this.ufSession.Layer.AskWorkLayer(out workLayer);

                    // The configured copy layer is clamped to 1–255; e.g. 0 or 300 both fall back
                    // to layer 1.
                    int cLayer = ConfigData.Config.DefaultElectrodeBaseConfig.CopyElectrodeCamLayer;
                    if (cLayer < 1 || cLayer > 255)
                    {
                        cLayer = 1;
                    }

                    // The copy layer gets status 1 unless it already is the work layer, which is
                    // left as it is.
                    if (workLayer != cLayer)
                    {
                        this.ufSession.Layer.SetStatus(cLayer, 1);
                    }

                     // Every other layer from 1 to 255 except the work and copy layers gets status
                     // 4; layer 256 is not touched here.
                     for (int i = 1; i < 256; i++)
                    {
                       if (i == workLayer || i == cLayer)
                            continue;
                        ufSession.Layer.SetStatus(i, 4);
                    }

                    // The body is written with the electrode's own origin and orientation matrix,
                    // so the new part is positioned in electrode coordinates.
                    OperationResult result = ExportTools.ExportPart(item.Graphic.Bodys[0], pathStr, item.Graphic.Coordinates.OriginPoint, item.Graphic.Coordinates.PartM3x3);
                    if (result.Success)
                    {
                        // On success the result's Tag holds the component that was added to the
                        // work assembly; its prototype is the new part.
                        Component comp = result.Tag as Component;
                        Part part = (Part)comp.Prototype;

                        PropertyTool.SetProperty(item.Graphic.Attribute, part);
                        // Attributes are copied onto the new part and it is saved but kept open,
                        // because the second pass in ToExport still needs it.
                        part.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);

                        item.ElectrodePart = part;
                        item.ElectrodeGraphic.PartFile = LocalFileManager.GetFileContent(pathStr, item.Attribute.Mould_ID, FileInformationTypeEnum.Part);

                        // The temporary component is removed from the work assembly so the source
                        // assembly is left without it; the saved part remains loaded.
                        Session.GetSession().Parts.Work.ComponentAssembly.RemoveComponent(comp);
                    }

                    return result;
                }
                catch (Exception ee)
                {
                    return new OperationResult(ee.Message);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// 导出电极Stp
        /// </summary>
        /// <param name="item">电极数据</param>
        /// <param name="path">Nx文件路径</param>
        /// <param name="identifier">Nx文件编码</param>
        /// <returns>返回操作结果</returns>
        private OperationResult ExportStp(ElectrodeInfoData item, string path, string identifier)
        {
            try
            {
                string stpPath = LocalFileManager.GetElectrodeOtherFilePath(path, identifier, item.Attribute.Electorde_ID + ".stp");
                FileInfo fileInfo = new FileInfo(stpPath);

                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }

                OperationResult result = new OperationResult();

                // Non-cavity electrodes use the datum-based reference point and cavity electrodes
                // the box centre-top; GetBody looks at bodies of the current work part.
                Body body = this.GetBody(item.Attribute.MiddleType != MiddleTypeEnum.Cavity);
                if (body == null)
                {
                    return new OperationResult("Stp non body");
                }

                // The body is exported with the absolute matrix and a zero origin, in contrast to
                // ExportPart, which uses the electrode's own coordinates.
                Matrix3x3 matrix = CalcTools.GetAbsMatrix();

                this.ufSession.Layer.SetStatus(1, 1);
                // A throw-away part file with a random dash-free GUID name in the temp folder
                // serves as input to the STEP converter.
                string filePathk = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", "") + ".prt");
                result = ExportTools.ExportPart(body, filePathk, new Point3d(), matrix, true);
                if (result.Success)
                {
                    Component comp = result.Tag as Component;
                    Part part = (Part)comp.Prototype;
                    // This part is saved and closed at once because only its file is needed for
                    // conversion.
                    part.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.True);

                    Session.GetSession().Parts.Work.ComponentAssembly.RemoveComponent(comp);
                }
                else
                {
                    result.Messages = item.Attribute.Electorde_ID + " Stp Error";
                    return result;
                }

                // The STEP file is read into ElectrodeGraphic and then deleted locally after a
                // short pause, as in ExportJT.
                if (PrtFile2StpFile.ConvertPrtToStp(filePathk, stpPath, $"{item.Attribute.Electorde_ID}.log", string.Empty))
                {
                    item.ElectrodeGraphic.StpFile = LocalFileManager.GetFileContent(stpPath, item.Attribute.Mould_ID, FileInformationTypeEnum.Stp);
                    Thread.Sleep(100);
                    File.Delete(stpPath);
                }
                else
                {
                    result.Messages = item.Attribute.Electorde_ID + " Stp Error";
                }

                // The temporary part file is removed whether or not the conversion succeeded.
                if (File.Exists(filePathk))
                {
                    File.Delete(filePathk);
                }

                return result;
            }
            catch (Exception ee)
            {
                PubTools.WriteNXLog(string.Format("ExportStp:{0};", ee.Message));
                return new OperationResult(ee.Message);
            }
        }

        /// <summary>
        /// 导出单个电极Stp
        /// </summary>
        /// <param name="item">电极数据</param>
        /// <param name="path">Nx文件路径</param>
        /// <returns>返回操作结果</returns>
        private OperationResult ExportSingleStp(ElectrodeInfoData item, string path)
        {
            try
            {
                // Standalone CAM STEP files go to their own folder and, unlike ExportStp, are kept
                // on disk after conversion.
                string stpPath = LocalFileManager.GetElectrodeExportSingleCAMStpFilePath(path, item.Attribute.Electorde_ID + ".stp");
                FileInfo fileInfo = new FileInfo(stpPath);

                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }

                OperationResult result = new OperationResult();
                Point3d org = item.Graphic.Coordinates.OriginPoint;
                Matrix3x3 matrix = item.Graphic.Coordinates.PartM3x3;

                // 将工作坐标系设置到电极的绝对坐标系上
                DisplayPart.WCS.SetOriginAndMatrix(org, matrix);

                // 几何体的复制和移动
                List<Tag> tags = BodyTools.MoveBodytag(item.Graphic.Bodys[0].Tag, new double[] { 0d, 0d, 0d }, new double[] { 0d, 0d, 0d }, TransformObject.TransTypeEnum.copy); // 移动体
                if (tags == null || tags.Count == 0)
                {
                    return new OperationResult("Stp non body");
                }

                Tag tag = tags[0];
                // 从图层1开始处理几何体
                ufSession.Obj.SetLayer(tag, 1);
                ufSession.Layer.SetStatus(1, 1);

                DetailedBox detail = new DetailedBox(tag, Tag.Null);

                //电极的长度不大于电极的宽度
                if (Math.Round(detail.WcsLength, 1) < Math.Round(detail.WcsWidth, 1))
                {
                    TransformObject to = new TransformObject(tags.ToArray(), TransformObject.TransTypeEnum.move, 0);
                    to.Rotation(new double[] { org.X, org.Y, org.Z }, new double[] { matrix.Zx, matrix.Zy, matrix.Zz }, 90);
                }

                //电极导出旋转
                var rotatesClockwise = ConfigData.Config.DefaultElectrodeBaseConfig.ExportElectordeRotatesClockwise;
                // The configured extra rotation maps Clockwise to -90°, Rotator to 180° and
                // CountClockwise to +90°; any other value keeps 0 and skips rotation.
                var was = 0d;
                switch (rotatesClockwise)
                {
                    //顺时针旋转90
                    case ExportElectordeRotatesClockwiseEnum.Clockwise:
                        was = -90d;
                        break;
                    //顺时针旋转180
                    case ExportElectordeRotatesClockwiseEnum.Rotator:
                        was = 180d;
                        break;
                    //逆时针旋转90
                    case ExportElectordeRotatesClockwiseEnum.CountClockwise:
                        was = 90d;
                        break;
                }
                if (was != 0)
                {
                    // The rotation axis is again the electrode Z direction through its origin, so
                    // the body stays in place and only turns.
                    TransformObject to = new TransformObject(tags.ToArray(), TransformObject.TransTypeEnum.move, 0);
                    to.Rotation(new double[] { org.X, org.Y, org.Z }, new double[] { matrix.Zx, matrix.Zy, matrix.Zz }, was);
                }

                Body body = ufSession.GetObjectManager().GetTaggedObject(tag) as Body;
                string filePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", "") + ".prt");
                // Exported with the electrode origin and matrix, so the STEP is expressed in the
                // electrode's coordinate system.
                result = ExportTools.ExportPart(body, filePath, org, matrix, true);
                if (result.Success)
                {
                    Component comp = result.Tag as Component;
                    Part part = (Part)comp.Prototype;
                    part.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.True);

                    Session.GetSession().Parts.Work.ComponentAssembly.RemoveComponent(comp);
                }
                else
                {
                    result.Messages = item.Attribute.Electorde_ID + " Stp Error";
                    return result;
                }

                // On conversion failure the message is replaced with "<id> Stp Error"; the
                // temporary part file is deleted either way.
                if (!PrtFile2StpFile.ConvertPrtToStp(filePath, stpPath, $"{item.Attribute.Electorde_ID}.log", string.Empty))
                {
                    result.Messages = item.Attribute.Electorde_ID + " Stp Error";
                }

                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                return result;
            }
            catch (Exception ee)
            {
                PubTools.WriteNXLog(string.Format("ExportStp:{0};", ee.Message));
                return new OperationResult(ee.Message);
            }
        }

        /// <summary>
        /// Export绝对坐标系中的Body
        /// </summary>
        /// <param name="isNoMove">是否不移动</param>
        /// <returns>返回一个Body</returns>
        private Body GetBody(bool isNoMove)
        {
            // The WCS is reset to absolute first, so the DetailedBox values and the move point are
            // in absolute terms.
            PubTools.SetAbsoluteCoordinate();
            Body body = null;
            // Picks the first body found on layer 1 of the work part; any other bodies are
            // ignored.
            foreach (var item in Session.GetSession().Parts.Work.Bodies.ToArray())
            {
                if (item.Layer == 1)
                {
                    body = item;
                    break;
                }
            }

            if (body == null)
            {
                return null;
            }

            double[] movePoints = null;
            
            // 模腔 移动坐标到，宽度的1/2 长度的1/2 高度的顶端
            if (!isNoMove)
            {
                // Cavity case: the reference is the bounding box centre in X and Y at its top Z,
                // e.g. MinX 10, Length 40 gives X 30.
                DetailedBox detail = new DetailedBox(body.Tag, Tag.Null);
                movePoints = new double[3] { detail.WcsMinX + (detail.WcsLength / 2), detail.WcsMinY + (detail.WcsWidth / 2), detail.WcsMaxZ };
            }
            else
            {
                movePoints = GetMinRrectangularCoordinate(body);
            }

            double[] box = new double[3];
            // A copy of the body is moved using the reference point, and the first tag returned
            // becomes the body to export; an empty result yields null.
            List<Tag> tags = BodyTools.MoveBodytags(new List<Tag>() { body.Tag }, movePoints, box, 0, TransformObject.TransTypeEnum.copy); // 移动体
            if (tags.Count > 0)
            {
                return NXObjectManager.Get(tags[0]) as Body;
            }
            else
                return null;
        }

        /// <summary>
        /// Get能包围实体且最小的立方体数据
        /// </summary>
        /// <param name="body">body对象.</param>
        /// <returns>返回点数组</returns>
        private double[] GetMinRrectangularCoordinate(Body body)
        {
            List<Tag> tag1 = new List<Tag>();
            List<Tag> tag2 = new List<Tag>();
            List<Tag> tag3 = new List<Tag>();
            List<Tag> tag4 = new List<Tag>();

            bool downDatum = false;

            // Only planar faces are considered, sorted by datum attribute: primary (tag1),
            // left/right (tag2), front/side types (tag3) and pit base (tag4).
            foreach (Face item in body.GetFaces())
            {
                if (item.SolidFaceType != Face.FaceType.Planar)
                {
                    continue;
                }

                // A face with a primary attribute is not also checked for left/right because of
                // the else-if; the front/side and pit-base checks run independently.
                if (PropertyTool.CheckPropertyExist(item, DatumFaceEnum.PrimaryFace.ToString()))
                {
                    tag1.Add(item.Tag);
                }
                else if (PropertyTool.CheckPropertyExist(item, DatumFaceEnum.LeftRightDatum.ToString()))
                {
                    tag2.Add(item.Tag);
                }

                if (PropertyTool.CheckPropertyExist(item, DatumFaceEnum.FrontDatum.ToString()) ||
                    PropertyTool.CheckPropertyExist(item, DatumFaceEnum.SideDatum.ToString()) ||
                    PropertyTool.CheckPropertyExist(item, DatumFaceEnum.MiddleFrontDatum.ToString()) ||
                    PropertyTool.CheckPropertyExist(item, DatumFaceEnum.MiddleSideDatum.ToString()))
                {
                    tag3.Add(item.Tag);
                }

                if (PropertyTool.CheckPropertyExist(item, DatumFaceEnum.PitBaseDatum.ToString()))
                {
                    tag4.Add(item.Tag);
                }
            }

            // The datum faces point downward when any primary face's direction has a Z component
            // of exactly 1 at five decimal places.
            foreach (var item in tag1)
            {
                FaceData data = new FaceData(item);
                if (Math.Round(data.Direction[2], 5) == 1d)
                {
                    downDatum = true;
                }
            }

            List<DetailedBox> details = new List<DetailedBox>();

            // Downward datums use the primary and left/right faces for the reference box;
            // otherwise the pit-base and front/side faces are used.
            if (downDatum)
            {
                foreach (var item in tag1)
                {
                    details.Add(new DetailedBox(item, Tag.Null));
                }

                foreach (var item in tag2)
                {
                    details.Add(new DetailedBox(item, Tag.Null));
                }
            }
            else
            {
                foreach (var item in tag4)
                {
                    details.Add(new DetailedBox(item, Tag.Null));
                }

                foreach (var item in tag3)
                {
                    details.Add(new DetailedBox(item, Tag.Null));
                }
            }

            // Without at least one primary and one left/right face, the faces gathered above are
            // ignored and the centre-top of the whole body's box is returned.
            if (tag1.Count < 1 || tag2.Count < 1)
            {
                DetailedBox detail = new DetailedBox(body.Tag, Tag.Null);
                double[] box = new double[3] { detail.WcsMinX + (detail.WcsLength / 2), detail.WcsMinY + (detail.WcsWidth / 2), detail.WcsMaxZ };
                return box;
            }

            // The selected face boxes are merged into one box, whose extents give the reference
            // point.
            DetailedBox detailAll = CalcTools.MinMergerBaseDetailedBox(details.ToArray());

            // An extent that rounds to 0.0 at one decimal (e.g. 0.04) contributes no half offset,
            // so X or Y falls on the box minimum.
            double x = (Math.Round(detailAll.WcsLength, 1) == 0 ? 0 : (detailAll.WcsLength / 2));
            double y = (Math.Round(detailAll.WcsWidth, 1) == 0 ? 0 : detailAll.WcsWidth / 2);
            double z = (Math.Round(detailAll.WcsHeight, 1) == 0 ? 0 : detailAll.WcsHeight / 2);
            // X and Y are the merged box centre, Z its top; the point is turned into absolute and
            // then back into WCS coordinates for the move.
            double[] points = CalcTools.GetAbsPoint(new double[3] { detailAll.WcsMinX + x, detailAll.WcsMinY + y, detailAll.WcsMaxZ });

            Point3d point3D = new Point3d(points[0], points[1], points[2]);

            return CalcTools.GetWCSPoint(point3D);
        }

        /// <summary>
        /// 删除匹配的历史PDF
        /// </summary>
        /// <param name="elcs"> 电极信息数据</param>
        private static void DeleteHistoryPdf(List<ElectrodeInfoData> elcs)
        {
            StringBuilder stringBlster = new StringBuilder();
            foreach (var item in elcs)
            {
                // Only the folder of the electrode's PDF path is used; the wildcard then catches
                // every sheet PDF whose name starts with the electrode id.
                string cgmPath = LocalFileManager.GetElectrodeDrawingPdfFilePath(item.Attribute.Electorde_ID);
                FileInfo fileInfo = new FileInfo(cgmPath);
                if (Directory.Exists(fileInfo.DirectoryName))
                {
                    // The pattern "<id>*.pdf" also matches other ids with the same prefix, e.g. id
                    // "E1" matches "E10.pdf".
                    string[] pdfPaths = Directory.GetFiles(fileInfo.DirectoryName, string.Format("{0}*.pdf", item.Attribute.Electorde_ID));
                    if (pdfPaths != null && pdfPaths.Length > 0)
                    {
                        foreach (var cgmPath2 in pdfPaths)
                        {
                            try
                            {
                                File.Delete(cgmPath2);
                            }
                            catch (Exception ee)
                            {
                                // Failed deletions are collected, so one locked file does not stop
                                // the rest, and they are reported together in a single message
                                // box.
                                stringBlster.AppendLine(ee.ToString());
                            }
                        }
                    }
                }
            }

            if (stringBlster.Length > 0)
            {
                MessageBox.Show(stringBlster.ToString());
            }
        }
    }
}
