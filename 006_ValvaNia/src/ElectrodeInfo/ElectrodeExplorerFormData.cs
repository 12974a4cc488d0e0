/*
 * Runs the export jobs for the electrode explorer window inside NX and holds the lists those jobs
 * work on. ToExportPDF turns every drawing sheet of the selected electrodes into a PDF and records
 * it in each electrode's coordinate record. ToExportPart works in two passes. The first pass
 * writes each selected electrode body to its own part and CAM part, and collects the electrodes
 * that succeed in SuccessElectrodes. The second pass makes each successful part the display part,
 * captures images and a JT file into ElectrodeGraphic, and then restores the display and closes
 * those parts. InitData must run before ToExportPart, because ToExportPart reads DisplayPart for
 * file locations and to restore the display.
 */
using GalnoZo.Config;
using DormeTia;
using DormeTia.Server;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Drawings;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ufs = NXOpen.UF.UFSession;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// Form数据模型
    /// </summary>
    public class ElectrodeExplorerFormData
    {
        /// <summary>
        /// ufis
        /// </summary>
        private NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();

        /// <summary>
        /// 导出选项数据
        /// </summary>
        public OperationSelection Operation { get; set; }
        /// <summary>
        /// 当前显示Part
        /// </summary>
        public Part DisplayPart { get; set; }
        /// <summary>
        /// 电极信息数据集合
        /// </summary>
        public List<ElectrodeInfoData> Electrodes { get; set; }
        /// <summary>
        /// 指向电极信息数据集合
        /// </summary>
        public List<ElectrodeInfoData> SelectElectrodes { get; set; }
        /// <summary>
        /// 生成电极的列表
        /// </summary>
        public List<ElectrodeInfoData> SuccessElectrodes { get; set; }
        /// <summary>
        /// 选择的电极信息
        /// </summary>
        public List<ElectrodeInfoData> SelectElectrodesTo { get; set; }
        /// <summary>
        /// 原始状态
        /// </summary>
        public OriginalPartStaus OriginalPartState { get; set; }

        /// <summary>
        /// Captures the display part current at the time of the call and a fresh OriginalPartStaus.
        /// ExportPart calls ToOrigianlState on that snapshot in its finally block, after it has
        /// changed blank and layer state.
        /// </summary>
        public void InitData()
        {
            DisplayPart = NXOpen.Session.GetSession().Parts.Display;
            OriginalPartState = new OriginalPartStaus();
        }

        /// <summary>
        /// 导出PDF
        /// </summary>
        /// <param name="tpBarProgress"></param>
        /// <param name="lable"></param>
        public void ToExportPDF(ToolStripProgressBar tpBarProgress, ToolStripStatusLabel lable)
        {
            #region 删除已存在的pdf文件          
            // Runs before the sheet count check, so existing PDFs are removed even when nothing
            // new is exported.
            DelPDFFile();
            #endregion

            // Collects every problem for each electrode so that one information window can show
            // them all at the end, instead of one window per electrode.
            var messagelist = new List<string>();
            // sheetTotal counts the sheets of all selected electrodes and is the progress maximum. For
            // example, 3 sheets plus 1 sheet gives 4, so the third sheet shows 3/4 75%.
            var sheetTotal = SelectElectrodes.Select(e => e.Sheets.Count).Sum();
            // With no sheets at all, the window shows a header message followed by every selected
            // electrode ID. The method returns without showing the progress bar or switching
            // application.
            if (sheetTotal == 0)
            {
                messagelist = SelectElectrodes.Select(e => e.Attribute.Electorde_ID).ToList();
                messagelist.Insert(0, ElectrodeExplorerRes.There_are_no_drawings);
                ShowInformationWinFrm.ShowInfo(messagelist.ToArray());
                return;
            }
            tpBarProgress.Visible = true;
            // i counts sheets across all electrodes rather than electrodes, so it runs against
            // sheetTotal.
            int i = 0;

            // Sheets are exported from the drafting application. The method switches back to
            // modeling after the loop.
            NXOpen.Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING");
            foreach (var item in SelectElectrodes)
            {
                // An electrode without sheets adds nothing to sheetTotal, so skipping it leaves
                // the progress count unchanged.
                if (item.Sheets.Count < 1)
                {
                    messagelist.Add(item.Attribute.Electorde_ID + ElectrodeExplorerRes.There_are_no_drawings);
                    AddLog(item.Attribute.Electorde_ID + " PDF", new OperationResult("No drawings"));
                    continue;
                }

                // The coordinate record is where the PDF contents are stored, so without it none
                // of the electrode's sheets are exported.
                if (item.ElectrodeCoordinate == null)
                {
                    messagelist.Add(item.ElectrodeId + ElectrodeExplorerRes.There_is_no_EDM_coordinate_data_);
                    PubTools.WriteNXLog($"Electrode {item.ElectrodeId} Coordinate is nothing");
                    continue;
                }

                foreach (var sheet in item.Sheets)
                {
                    i++;
                    SetBarProgressValue(tpBarProgress, lable, sheetTotal, i, ElectrodeExplorerRes.Export_PDF + " " + sheet.Name);
                    // Each sheet gets its own file, named from the sheet name rather than the
                    // electrode ID.
                    var pdfPath = LocalFileManager.GetElectrodeDrawingPdfFilePath(sheet.Name);

                    var result = ExportTools.ExportPdf(sheet, pdfPath);
                    // Only a reported success whose file really exists on disk is recorded; a
                    // failure is still logged below.
                    if (result.Success && System.IO.File.Exists(pdfPath))
                    {
                        var pdf_content = LocalFileManager.GetFileContent(pdfPath, item.Attribute.Mould_ID, FileInformationTypeEnum.PDF);
                        // ToList takes a copy of the matches before removal, so the PdfFiles
                        // collection is not changed while it is being enumerated. Removing
                        // same-named entries first keeps a re-export from adding a duplicate.
                        var pdf = item.ElectrodeCoordinate.PdfFiles.Where(p => p.FileName == pdf_content.FileName).ToList();
                        foreach (var p in pdf)
                        {
                            item.ElectrodeCoordinate.PdfFiles.Remove(p);
                        }
                        item.ElectrodeCoordinate.PdfFiles.Add(pdf_content);
                    }
                    AddLog(sheet.Name + " PDF", result);
                }
                // The record is stamped and saved once per electrode after all its sheets are
                // done, even if some of them failed.
                item.ElectrodeCoordinate.ModifyAt = DateTime.Now;
                LocalFileManager.SaveElectrodeCoordinate(item.ElectrodeCoordinate);
            }
            lable.Text = ElectrodeExplorerRes.PDF_export_tasks_have_been_completed;
            tpBarProgress.Visible = false;
            NXOpen.Session.GetSession().ApplicationSwitchImmediate("UG_APP_MODELING");
            if (messagelist.Count > 0)
            {
                ShowInformationWinFrm.ShowInfo(messagelist.ToArray());
            }
        }

        /// <summary>
        /// Deletes every file matching "&lt;electrode ID&gt;*.pdf" in the PDF folder of each
        /// selected electrode. The path built from the ID is only used to find that folder. A
        /// failed delete does not stop the others; all exception texts are gathered and shown in
        /// one message box.
        /// </summary>
        private void DelPDFFile()
        {
            var error = new StringBuilder();

            #region 删除已存在的pdf文件
            foreach (var item in SelectElectrodes)
            {
                var pdfPath = LocalFileManager.GetElectrodeDrawingPdfFilePath(item.Attribute.Electorde_ID);
                var fileInfo = new System.IO.FileInfo(pdfPath);
                // A missing folder means there is nothing to delete for this electrode.
                if (System.IO.Directory.Exists(fileInfo.DirectoryName))
                {
                    var files = System.IO.Directory.GetFiles(fileInfo.DirectoryName, $"{item.Attribute.Electorde_ID}*.pdf");
                    if (files == null || files.Length <= 0)
                    {
                        continue;
                    }

                    foreach (var file in files)
                    {
                        try
                        {
                            System.IO.File.Delete(file);
                        }
                        catch (Exception ex)
                        {
                            error.AppendLine(ex.ToString());
                        }
                    }
                }
            }
            #endregion

            if (error.Length > 0)
            {
                System.Windows.MessageBox.Show(error.ToString());
            }
        }


        /// <summary>
        /// 导出电极
        /// </summary>
        public void ToExportPart(OperationSelection operation, ToolStripStatusLabel lable)
        {
            // SuccessElectrodes is rebuilt on each run. Operation is stored because ExportPart and
            // GetCAMPartFilePath read OverwriteOldFile from it.
            SuccessElectrodes = new List<ElectrodeInfoData>();
            Operation = operation;
            foreach (var item in SelectElectrodes)
            {
                // ExportPart reads Graphic.Coordinates (origin point and matrix), so the
                // coordinates are calculated first.
                item.Graphic.CalcCoordinate();
                var result = ExportPart(item);
                AddLog(item.Attribute.Electorde_ID + " Part", result);
                if (result.Success)
                {
                    lable.Text = ElectrodeExplorerRes.Export_Part + " " + item.ElectrodeId;
                    SuccessElectrodes.Add(item);
                    // The image and JT steps write Picture, IsometricPicture and JtFile into
                    // ElectrodeGraphic, so it is created here if missing, carrying the electrode
                    // ID.
                    if (item.ElectrodeGraphic == null)
                    {
                        item.ElectrodeGraphic = new ElectrodeGraphicFiles();
                        item.ElectrodeGraphic.Electorde_ID = item.ElectrodeId;
                    }
                    // JMML property output runs only when the configuration flag is set, and only
                    // for electrodes whose part export succeeded.
                    if (ConfigData.Config.DefaultElectrodeBaseConfig.OutPropertyToJmml)
                    {
                        ElectrodePropertyToPowerMill electrodePropertyToPowerMill = new ElectrodePropertyToPowerMillJMML(item.ElectrodePart, item.Attribute);
                        var runresult = electrodePropertyToPowerMill.Main();
                        AddLog(item.Attribute.Electorde_ID + " jmml", new OperationResult(runresult.ResultInfo));
                    }
                    continue;
                }
                else
                {
                    // A failure is logged and reported right away, and the loop goes on to the
                    // next electrode. That electrode gets no image, JT or mtp file.
                    AddLog(item.Attribute.Electorde_ID + " prt", result);
                    ShowInformationWinFrm.ShowInfo(item.Attribute.Electorde_ID + ".prt " + result.Messages);
                }
            }

            // Second pass: the electrode part is made the display part so that the screen captures
            // show it. The output files are placed relative to the original DisplayPart's path and
            // journal identifier.
            foreach (var item in SuccessElectrodes)
            {
                PubTools.SetDisPlay(item.ElectrodePart);
                //保存图片
                lable.Text = $"Export Image {item.ElectrodeId}";
                var result = ExportImage(item, DisplayPart.FullPath, DisplayPart.JournalIdentifier);
                AddLog(item.Attribute.Electorde_ID + " Image", result);

                //保存JT
                lable.Text = $"Export JT {item.ElectrodeId}";
                result = ExportJt(item, DisplayPart.FullPath, DisplayPart.JournalIdentifier);
                AddLog(item.Attribute.Electorde_ID + " JT", result);

                // The mtp file is saved with whatever ElectrodeGraphic now holds, even if the
                // image or JT step failed.
                LocalFileManager.SaveElectrodeMtpFile(DisplayPart.FullPath, DisplayPart.JournalIdentifier, item.ElectrodeId, item.ElectrodeGraphic);
            }

            // The original display is restored before the electrode parts are closed.
            PubTools.SetDisPlay(DisplayPart);
            foreach (var item in SuccessElectrodes)
            {
                // The reference is cleared after closing, so the electrode holds no closed part.
                item.ElectrodePart.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.UseResponses, null);
                item.ElectrodePart = null;
            }

            lable.Text = ElectrodeExplorerRes.All_export_tasks_have_been_completed;
        }

        /// <summary>
        /// Writes one NX log line with the result's Messages text; the Success flag itself is not
        /// logged.
        /// </summary>
        private void AddLog(string id, OperationResult result)
        {
            PubTools.WriteNXLog($"Export electrode {id} / use time {result.Messages} milliseconds;");
        }

        /// <summary>
        /// 导出图片
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private OperationResult ExportImage(ElectrodeInfoData item, string ElectrodeMakePartPath, string ElectrodeMakePartName)
        {
            // This local snapshot hides the property of the same name. It is taken before the
            // layer changes below and restored in finally, whether capture succeeds or throws.
            OriginalPartStaus OriginalPartState = new OriginalPartStaus();
            try
            {
                #region 电极可见层

                // Layer 1 becomes the work layer, and the loop sets layers 2 to 256 inactive, so
                // only layer 1 content appears in the images.
                ufs.Layer.SetStatus(1, NXOpen.UF.UFConstants.UF_LAYER_WORK_LAYER);
                int l = 1;
                while (l <= 256)
                {
                    if (l == 1)
                    {
                        l++;
                        continue;
                    }
                    ufs.Layer.SetStatus(l, NXOpen.UF.UFConstants.UF_LAYER_INACTIVE_LAYER);
                    l++;
                }
                // Both captures are 200 by 200 pixels.
                var screen = new NxScreenImage(200, 200, NXOpen.View.Canned.Top);

                #endregion

                #region 对象TOP视图

                screen.ModelingScreen("Top");
                var fileName = LocalFileManager.GetElectrodeOtherFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, item.Attribute.Electorde_ID + ".png");
                var fileInfo = new System.IO.FileInfo(fileName);
                if (!System.IO.Directory.Exists(fileInfo.DirectoryName))
                {
                    System.IO.Directory.CreateDirectory(fileInfo.DirectoryName);
                }
                // A leftover PNG is removed first, ignoring errors; if it cannot be removed, the
                // Save below throws and the outer catch returns a failure.
                try
                {
                    if (System.IO.File.Exists(fileName))
                    {
                        System.IO.File.Delete(fileName);
                    }
                }
                catch (Exception)
                { }
                screen.PngBitmap.Save(fileName);
                // The image content is read into ElectrodeGraphic and the temporary file is
                // deleted, so the picture is kept only in the graphic record.
                item.ElectrodeGraphic.Picture = LocalFileManager.GetFileContent(fileName, item.Attribute.Mould_ID, FileInformationTypeEnum.Image);
                System.IO.File.Delete(fileName);
                #endregion

                #region 对象轴侧视图

                // The isometric capture follows the same steps as the top view but uses an
                // "Isometric" suffix in the file name.
                screen.ModelingScreen("Isometric");
                fileName = LocalFileManager.GetElectrodeOtherFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, item.Attribute.Electorde_ID + "Isometric.png");
                screen.PngBitmap.Save(fileName);
                item.ElectrodeGraphic.IsometricPicture = LocalFileManager.GetFileContent(fileName, item.Attribute.Mould_ID, FileInformationTypeEnum.Image);
                System.IO.File.Delete(fileName);

                #endregion

                return new OperationResult();
            }
            catch (Exception ex)
            {
                PubTools.WriteNXLog($"ExportImage:{ex.Message + ex.StackTrace};");
                return new OperationResult(ex.Message + ex.StackTrace);
            }
            finally
            {
                OriginalPartState.ToOrigianlState();
            }
        }

        /// <summary>
        /// 导出STP
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private OperationResult ExportStp(ElectrodeInfoData item, string ElectrodeMakePartPath, string ElectrodeMakePartName)
        {
            // Exports the saved electrode part file to STEP in a temporary file. On success it
            // copies the content into ElectrodeGraphic.StpFile and deletes the file; on failure
            // the file is left and the result is returned as is.
            try
            {
                string fileName = LocalFileManager.GetElectrodeOtherFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, item.Attribute.Electorde_ID + ".stp");
                var fileInfo = new System.IO.FileInfo(fileName);
                if (!System.IO.Directory.Exists(fileInfo.DirectoryName))
                {
                    System.IO.Directory.CreateDirectory(fileInfo.DirectoryName);
                }
                var result = ExportTools.ExportStp(item.ElectrodePart.FullPath, fileName);
                if (result.Success)
                {
                    item.ElectrodeGraphic.StpFile = LocalFileManager.GetFileContent(fileName, item.Attribute.Mould_ID, FileInformationTypeEnum.Stp);
                    System.IO.File.Delete(fileName);
                }
                return result;
            }
            catch (Exception ex)
            {
                PubTools.WriteNXLog($"ExportStp:{ex.Message + ex.StackTrace};");
                return new OperationResult(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 导出JT
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private OperationResult ExportJt(ElectrodeInfoData item, string ElectrodeMakePartPath, string ElectrodeMakePartName)
        {
            try
            {
                string fileName = LocalFileManager.GetElectrodeOtherFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, item.Attribute.Electorde_ID + ".JT");
                var fileInfo = new System.IO.FileInfo(fileName);
                if (!System.IO.Directory.Exists(fileInfo.DirectoryName))
                {
                    System.IO.Directory.CreateDirectory(fileInfo.DirectoryName);
                }
                // Reads from ElectrodePart.FullPath, so ExportPart must already have set
                // ElectrodePart and saved it.
                var result = ExportTools.ExportJT(item.ElectrodePart.FullPath, fileName);
                if (result.Success)
                {
                    // The content is kept in ElectrodeGraphic and the temporary JT file is
                    // deleted; after a failed export the file is not touched.
                    item.ElectrodeGraphic.JtFile = LocalFileManager.GetFileContent(fileName, item.Attribute.Mould_ID, FileInformationTypeEnum.Jt);
                    System.IO.File.Delete(fileName);
                }
                return result;
            }
            catch (Exception ex)
            {
                PubTools.WriteNXLog($"ExportJt:{ex.Message + ex.StackTrace};");
                return new OperationResult(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 导出Part
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private OperationResult ExportPart(ElectrodeInfoData item)
        {
            #region Part检查
            // Only the first body is exported; with no bodies the method fails before touching any
            // file.
            if (item.Graphic.Bodys.Count < 1)
            {
                return new OperationResult("No Bodys");
            }
            #endregion

            var workPart = NXOpen.Session.GetSession().Parts.Work;
            // The output path is derived from the current work part's path plus "<electrode
            // ID>.prt".
            var _FullPath = LocalFileManager.GetElectrodeExportPartFilePath(workPart.FullPath, item.Attribute.Electorde_ID + ".prt");
            // An existing target counts whether it is on disk or already loaded in the session.
            if (System.IO.File.Exists(_FullPath) || PubTools.GetPart(_FullPath) != null)
            {
                // With overwrite on, a loaded copy is closed and the file deleted, ignoring
                // errors; a leftover file then surfaces as an export failure further on.
                if (Operation.OverwriteOldFile)
                {
                    try
                    {
                        var FullPart = PubTools.GetPart(_FullPath);
                        if (FullPart != null)
                        {
                            FullPart.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.UseResponses, null);
                        }
                        System.IO.File.Delete(_FullPath);
                    }
                    catch (Exception)
                    { }
                }
                else
                {
                    // Without overwrite, the existing part is found or opened into ElectrodePart,
                    // but the method returns a failure, so ToExportPart does not add this
                    // electrode to SuccessElectrodes.
                    item.ElectrodePart = PubTools.GetPart(_FullPath);

                    if (item.ElectrodePart == null)
                    {
                        PartLoadStatus partLoadStatus;
                        item.ElectrodePart = NXOpen.Session.GetSession().Parts.Open(_FullPath, out partLoadStatus);
                    }
                    return new OperationResult(ElectrodeExplorerRes.The_file_already_exists_Please_delete_the_file_and_try_again);
                }
            }
            try
            {
                var fileInfo = new System.IO.FileInfo(_FullPath);
                if (!System.IO.Directory.Exists(fileInfo.DirectoryName))
                {
                    System.IO.Directory.CreateDirectory(fileInfo.DirectoryName);
                }
                #region 导出电极check

                //参考可见层导出
                if (item.Graphic.Bodys[0].IsBlanked)
                {
                    // Unblanks the body so that it can be exported. This change and the layer
                    // changes below are undone in finally through OriginalPartState.
                    ufs.Obj.SetBlankStatus(item.Graphic.Bodys[0].Tag, 0);
                }

                //设置工作层为可见层
                int nowWorkLayer;
                // The current work layer is remembered so that the loop below keeps it active as
                // well.
                ufs.Layer.AskWorkLayer(out nowWorkLayer);
                // Uses the first configured copy layer and falls back to 1 outside 1 to 255; for
                // example, 0 or 300 both become 1.
                var layer = ConfigData.Config.DefaultElectrodeBaseConfig.GetCopyElectrodeLayers().FirstOrDefault();
                if (layer < 1 || layer > 255)
                    layer = 1;

                if (nowWorkLayer != layer)
                {
                    ufs.Layer.SetStatus(layer, NXOpen.UF.UFConstants.UF_LAYER_WORK_LAYER);
                }

                //隐藏其他层
                int i = 1;
                // Sets layers 1 to 255 inactive, except the old work layer and the chosen layer;
                // layer 256 is not changed.
                while (i < 256)
                {
                    if (i == nowWorkLayer || i == layer)
                    {
                        i++;
                        continue;
                    }
                    ufs.Layer.SetStatus(i, NXOpen.UF.UFConstants.UF_LAYER_INACTIVE_LAYER);
                    i++;
                }
                #endregion

                #region 导出CAM部件

                //是否生成CAM部件
                string newCamPartPath = GetCAMPartFilePath(item, workPart.FullPath, Operation.OverwriteOldFile);

                // newCamPartPath is null when a CAM part already exists and overwrite is off.
                // errMsg carries the CAM step's message, which is logged and shown below.
                var result = ExportTools.ExportPart(item.Graphic.Bodys[0], _FullPath,
                    item.Graphic.Coordinates.OriginPoint, item.Graphic.Coordinates.PartM3x3, false,
                    newCamPartPath, item.Graphic.Attribute, out string errMsg);
                if (result.Success)
                {
                    // On success, Tag is treated as the CAM component. Its prototype part gets the
                    // electrode properties, is saved, becomes ElectrodePart, and the component is
                    // removed from the work part's assembly.
                    var componentCAMPart = result.Tag as NXOpen.Assemblies.Component;
                    var camPart = (Part)componentCAMPart.Prototype;
                    PropertyTool.SetProperty(item.Graphic.Attribute, camPart);
                    camPart.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);
                    item.ElectrodePart = camPart;
                    //Remove the component from the work part
                    NXOpen.Session.GetSession().Parts.Work.ComponentAssembly.RemoveComponent(componentCAMPart);
                }

                // The CAM log line and any message are produced only when a CAM path was handed to
                // the export.
                if (!string.IsNullOrEmpty(newCamPartPath))
                {
                    var partName = ConfigData.Config.ElectrodeExportCAMFolder;
                    AddLog(item.Attribute.Electorde_ID + " " + partName, new OperationResult(errMsg));
                    if (!string.IsNullOrEmpty(errMsg))
                    {
                        ShowInformationWinFrm.ShowInfo(item.Attribute.Electorde_ID + ".prt(" + partName + ") " + errMsg);
                    }
                }
                #endregion
                return result;
            }
            catch (Exception ex)
            {
                // Exceptions become a failed result; ToExportPart does the logging.
                return new OperationResult(ex.Message + ex.StackTrace);
            }
            finally
            {
                //恢复原始状态
                if (OriginalPartState != null)
                    OriginalPartState.ToOrigianlState();
            }
        }

        /// <summary>
        /// 获取CAM部件全路径
        /// </summary>
        private string GetCAMPartFilePath(ElectrodeInfoData item, string ElectrodeMakePartPath, bool OverwriteOldFile)
        {
            // Returns the path when no file exists there and no part with that path is open.
            // Returns null, after informing the user, when one exists and overwrite is off.
            // Otherwise it closes and deletes the existing one and returns the path.
            string pathfilename = LocalFileManager.GetElectrodeExportCAMFilePath(ElectrodeMakePartPath, item.Attribute.Electorde_ID + ".prt");
            try
            {
                // Errors while creating the folder are ignored here; a missing folder then shows
                // up in the export result.
                string folder = System.IO.Path.GetDirectoryName(pathfilename);
                if (!string.IsNullOrEmpty(folder) && !System.IO.Directory.Exists(folder))
                {
                    System.IO.Directory.CreateDirectory(folder);
                }
            }
            catch (Exception)
            {
            }
            if (!System.IO.File.Exists(pathfilename) && LocalFileManager.GetOpenedPartByPath(pathfilename) == null)
            {
                return pathfilename;
            }
            else if (!OverwriteOldFile)
            {
                // The configured CAM folder name is shown alongside the file name in the message.
                var partName = ConfigData.Config.ElectrodeExportCAMFolder;
                ShowInformationWinFrm.ShowInfo(item.Attribute.Electorde_ID + ".prt(" + partName + ") " +
                    ElectrodeExplorerRes.The_file_already_exists_Please_delete_the_file_and_try_again);
                return null;
            }
            else
            {
                #region 关闭并删除已存在的CAM部件
                try
                {
                    // Closing the open copy comes before deleting the file; failures in either
                    // step are ignored.
                    var openedPart = LocalFileManager.GetOpenedPartByPath(pathfilename);
                    if (openedPart != null)
                    {
                        openedPart.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.UseResponses, null);
                    }
                    System.IO.File.Delete(pathfilename);
                }
                catch (Exception)
                { }
                #endregion
            }
            return pathfilename;
        }

        /// <summary>
        /// 设置进度条
        /// </summary>
        /// <param name="tpBarProgress"></param>
        /// <param name="lbBarProgress"></param>
        /// <param name="maxNum"></param>
        /// <param name="value"></param>
        /// <param name="message"></param>
        private void SetBarProgressValue(ToolStripProgressBar tpBarProgress, ToolStripLabel lbBarProgress, int maxNum, int value, string message)
        {
            // Callers pass value no larger than maxNum and maxNum above zero, so percent stays between
            // 0 and 100. For example, 3 of 4 gives 75.
            var percent = (int)((double)value / maxNum * 100);
            // The label shows the count, the percent and the message, for example "3/4 75% "
            // followed by the message.
            var barText = $"{value}/{maxNum} {percent}% {message}";
            tpBarProgress.Value = percent;
            lbBarProgress.Text = barText;
        }
    }
}
