/*
 * Runs two batch exports inside the NX session for the electrodes in SelectElectrodes. ToExportPDF
 * switches to drafting and writes a PDF for each drawing sheet. It then swaps each PDF record into
 * the electrode's coordinate record and saves that record, showing progress on the tool strip.
 * ToExportPart writes each electrode's first body to its own part file, then displays each
 * exported part to capture top and isometric PNGs and a JT file into ElectrodeGraphic, saves them,
 * restores the original display and closes the exported parts. InitData must run first, since it
 * captures DisplayPart and the OriginalPartState that ExportPart restores.
 */
using PelvaLio;
using GalnoZo.Config;
using DormeTia;
using DormeTia.Server;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Drawings;
using NXOpen.UF;
using NXOpen.View;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using File = System.IO.File;

namespace ValvaNia.ElectrodeInfo
{
    public class ElectrodeExplorerFormData
    {
        /// <summary>
        /// Set at the start of ToExportPart; ExportPart reads its OverwriteOldFile flag to choose
        /// between replacing and reusing an existing .prt file.
        /// </summary>
        public OperationSelection Operation { get; set; }
        /// <summary>
        /// Displayed part at InitData time; ToExportPart switches the display to each exported
        /// electrode and back to this part, and uses its FullPath and JournalIdentifier to place
        /// image, JT and graphic files.
        /// </summary>
        public Part DisplayPart { get; set; }
        public List<ElectrodeInfoData> Electrodes { get; set; }
        /// <summary>
        /// Never assigned in this class; both exports and DeletePdf iterate it, so the caller must
        /// fill it first.
        /// </summary>
        public List<ElectrodeInfoData> SelectElectrodes { get; set; }
        /// <summary>
        /// Recreated on every ToExportPart call; only the electrodes whose part export succeeded
        /// get images and a JT file, and only they are closed afterward.
        /// </summary>
        public List<ElectrodeInfoData> SuccessElectrodes { get; set; }
        public List<ElectrodeInfoData> SelectElectrodesTo { get; set; }
        /// <summary>
        /// Created in InitData; ExportPart calls ToOrigianlState on it in finally, and the
        /// null-conditional call skips that when InitData has not run.
        /// </summary>
        public OriginalPartStaus OriginalPartState { get; set; }
        private UFSession mUfSession;

        public ElectrodeExplorerFormData()
        {
            // Cached once per instance; ExportElctrodeImage and ExportPart change layer and blank
            // status through it.
            mUfSession = UFSession.GetUFSession();
        }

        public void InitData()
        {
            DisplayPart = Session.GetSession().Parts.Display;
            OriginalPartState = new OriginalPartStaus();
        }

        public void ToExportPDF(ToolStripProgressBar tpBarProgress, ToolStripStatusLabel lable)
        {
            DeletePdf();
            var errors = new List<string>();
            // Total sheets across all selected electrodes; it is the progress denominator in
            // SetTpBx, and zero ends the call here, so SetTpBx never divides by zero.
            int count = SelectElectrodes.Select(e => e.Sheets.Count).Sum();
            if (count == 0)
            {
                // With no sheets at all, every selected ID is listed under one header message, and
                // neither the application nor any file is touched.
                errors = SelectElectrodes.Select(e => e.Attribute.Electorde_ID).ToList();
                errors.Insert(0, ElectrodeExplorerRes.There_are_no_drawings);
                ShowInformationWinFrm.ShowInfo(errors.ToArray());
                return;
            }

            tpBarProgress.Visible = true;
            int index = 0;
            // PDF export runs in the drafting application; modeling is switched back on after the
            // loop.
            Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING");
            foreach (var item in SelectElectrodes)
            {
                if (item.Sheets.Count < 1)
                {
                    // Electrodes without sheets are reported in the final message and skipped;
                    // they add nothing to count, so index and count stay in step.
                    errors.Add(item.Attribute.Electorde_ID + ElectrodeExplorerRes.There_are_no_drawings);
                    WriteNXLog($"{item.Attribute.Electorde_ID} PDF", new OperationResult("No drawings"));
                    continue;
                }

                if (item.ElectrodeCoordinate == null)
                {
                    // PDF records are stored on ElectrodeCoordinate, so an electrode without one
                    // is reported and skipped before any of its sheets is exported.
                    errors.Add(item.ElectrodeId + ElectrodeExplorerRes.There_is_no_EDM_coordinate_data_);
                    PubTools.WriteNXLog($"Electrode {item.ElectrodeId} Coordinate is nothing");
                    continue;
                }

                foreach (var sheet in item.Sheets)
                {
                    // index counts sheets across all electrodes; for example, the third sheet
                    // overall in a 6-sheet batch shows 3/6 50%.
                    index++;
                    SetTpBx(tpBarProgress, lable, count, index, ElectrodeExplorerRes.Export_PDF + " " + sheet.Name);
                    string path = LocalFileManager.GetElectrodeDrawingPdfFilePath(sheet.Name);
                    var result = ExportTools.ExportPdf(sheet, path);
                    if (result.Success)
                    {
                        // Only a file actually on disk is read back; a reported success without
                        // the file leaves the coordinate's PDF list unchanged.
                        if (File.Exists(path))
                        {
                            var fileContect = LocalFileManager.GetFileContent(path, item.Attribute.Mould_ID, FileInformationTypeEnum.PDF);
                            // Every entry with the same FileName is removed before the new one is
                            // added, so re-exporting a sheet replaces its record rather than
                            // duplicating it.
                            var data = item.ElectrodeCoordinate.PdfFiles.Where(p => p.FileName == fileContect.FileName).ToList();
                            foreach (var old in data)
                            {
                                item.ElectrodeCoordinate.PdfFiles.Remove(old);
                            }

                            item.ElectrodeCoordinate.PdfFiles.Add(fileContect);
                        }
                    }

                    WriteNXLog($"{sheet.Name} PDF", result);
                }

                // The coordinate is stamped and saved once per electrode, after all its sheets,
                // even when some sheet exports failed.
                item.ElectrodeCoordinate.ModifyAt = DateTime.Now;
                LocalFileManager.SaveElectrodeCoordinate(item.ElectrodeCoordinate);
            }

            lable.Text = ElectrodeExplorerRes.PDF_export_tasks_have_been_completed;
            tpBarProgress.Visible = false;
            Session.GetSession().ApplicationSwitchImmediate("UG_APP_MODELING");
            if (errors.Count > 0)
            {
                ShowInformationWinFrm.ShowInfo(errors.ToArray());
            }
        }

        /// <summary>
        /// Clear the PDFS that match the electrode ID
        /// </summary>
        private void DeletePdf()
        {
            // Deletion failures are collected so that one file that cannot be deleted does not
            // stop the rest; all of them are shown together in one message box.
            var sb = new System.Text.StringBuilder();
            foreach (var item in SelectElectrodes)
            {
                // The path is built only to find the PDF directory; every file there whose name
                // starts with the electrode ID and ends in .pdf is deleted.
                string path = LocalFileManager.GetElectrodeDrawingPdfFilePath(item.Attribute.Electorde_ID);
                FileInfo fi = new FileInfo(path);
                if (Directory.Exists(fi.DirectoryName))
                {
                    var files = Directory.GetFiles(fi.DirectoryName, $"{item.Attribute.Electorde_ID}*.pdf");
                    if (files == null || files.Length <= 0) continue;
                    foreach (var file in files)
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch (Exception e)
                        {
                            sb.AppendLine(e.ToString());
                        }
                    }
                }
            }

            if (sb.Length > 0)
            {
                System.Windows.MessageBox.Show(sb.ToString());
            }
        }

        public void ToExportPart(OperationSelection operation,ToolStripStatusLabel lable)
        {
            // Reset on each run, so the image and JT pass and the closing pass see only this run's
            // successes.
            SuccessElectrodes = new List<ElectrodeInfoData>();
            Operation = operation;

            foreach (ElectrodeInfoData item in SelectElectrodes)
            {
                // Computes item.Graphic.Coordinates before ExportPart reads its OriginPoint and
                // PartM3x3.
                item.Graphic.CalcCoordinate();
                var result = ExportPart(item);
                WriteNXLog(item.Attribute.Electorde_ID + " Part", result);
                if (result.Success)
                {
                    lable.Text = ElectrodeExplorerRes.Export_Part + " " + item.ElectrodeId;
                    SuccessElectrodes.Add(item);
                    // ExportElctrodeImage and ExportJt write into ElectrodeGraphic, so each
                    // successful electrode needs one before the second pass.
                    if (item.ElectrodeGraphic == null)
                    {
                        item.ElectrodeGraphic = new ElectrodeGraphicFiles();
                        item.ElectrodeGraphic.Electorde_ID = item.ElectrodeId;
                    }
                    if (ConfigData.Config.DefaultElectrodeBaseConfig.OutPropertyToJmml)
                    {
                        // Optional JMML property output, switched by configuration, works from the
                        // exported part's FullPath.
                        var jmml = new ElectrodePropertyToPowerMillJMML(item.ElectrodePart.FullPath, item.Attribute);
                        var runResult = jmml.Main();
                        WriteNXLog(item.Attribute.Electorde_ID + " jmml", new OperationResult(runResult.ResultInfo));
                    }
                }
                else
                {
                    WriteNXLog(item.Attribute.Electorde_ID + " prt", result);
                    // Failed electrodes are logged and shown one at a time, and they take no part
                    // in the image, JT and closing passes below.
                    ShowInformationWinFrm.ShowInfo(item.Attribute.Electorde_ID + ".prt " + result.Messages);
                }
            }

            foreach (var item in SuccessElectrodes)
            {
                // Each successful electrode part is displayed before its screenshots are taken;
                // file paths stay keyed to the original DisplayPart, not to the displayed part.
                PubTools.SetDisPlay(item.ElectrodePart);
                lable.Text = $"Export Image {item.ElectrodeId}";
                var imageOperationResult = ExportElctrodeImage(item,DisplayPart.FullPath, DisplayPart.JournalIdentifier);
                WriteNXLog(item.Attribute.Electorde_ID + " Image", imageOperationResult);
                lable.Text = $"Export JT {item.ElectrodeId}";
                imageOperationResult = ExportJt(item, DisplayPart.FullPath, DisplayPart.JournalIdentifier);
                WriteNXLog(item.Attribute.Electorde_ID + " JT", imageOperationResult);
                // Saves the collected Picture, IsometricPicture and JtFile for this electrode
                // under the original part's path and journal identifier.
                LocalFileManager.SaveElectrodeMtpFile(DisplayPart.FullPath, DisplayPart.JournalIdentifier, item.ElectrodeId, item.ElectrodeGraphic);
            }

            // The display returns to the original part before any electrode part is closed, so
            // none of them is the displayed part when it is closed.
            PubTools.SetDisPlay(DisplayPart);
            foreach (var item in SuccessElectrodes)
            {
                item.ElectrodePart.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.CloseModified, null);
                // Clears the reference so later code does not reach a closed part.
                item.ElectrodePart = null;
            }

            lable.Text = ElectrodeExplorerRes.All_export_tasks_have_been_completed;
        }

        private void WriteNXLog(string taskName, OperationResult result)
        {
            // Puts the task name and result.Messages into one fixed-format NX log line.
            PubTools.WriteNXLog($"Export electrode {taskName} / use time {result.Messages} milliseconds;");
        }

        /// <summary>
        /// 获取图片
        /// </summary>
        /// <param name="partPath">prt路径</param>
        /// <param name="journalIdentified">文件时间戳</param>
        private OperationResult ExportElctrodeImage(ElectrodeInfoData item, string partPath, string journalIdentified)
        {
            // Created before any layer change, so finally can call ToOrigianlState whether the
            // capture succeeds or throws.
            OriginalPartStaus originalPartStaus = new OriginalPartStaus();
            try
            {
                // Layer 1 becomes the work layer, and the loop sets the other layers from just
                // above the minimum up to the maximum inactive, skipping 1, to hide them from the
                // captures.
                mUfSession.Layer.SetStatus(1, UFConstants.UF_LAYER_WORK_LAYER);
                for (int i = UFConstants.UF_LAYER_MIN_LAYER + 1; i <= UFConstants.UF_LAYER_MAX_LAYER; i++)
                {
                    if (i == 1) continue;
                    mUfSession.Layer.SetStatus(i, UFConstants.UF_LAYER_INACTIVE_LAYER);
                }

                // A 200 by 200 capture, taken first from the Top view and then from the Isometric
                // view.
                var screen = new NxScreenImage(200, 200);
                screen.ModelingScreen("Top");
                string filePath = LocalFileManager.GetElectrodeOtherFilePath(partPath, journalIdentified,
                    item.Attribute.Electorde_ID + ".png");
                var file = new FileInfo(filePath);
                if (!Directory.Exists(file.DirectoryName))
                    Directory.CreateDirectory(file.DirectoryName);
                try
                {
                    // A stale top image is removed first; any failure to delete it is ignored.
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }
                catch (Exception)
                {
                }

                screen.PngBitmap.Save(filePath);
                // The PNG content is stored in ElectrodeGraphic and the file on disk is deleted;
                // the isometric image repeats these save, read and delete steps under an Isometric
                // suffix.
                item.ElectrodeGraphic.Picture = LocalFileManager.GetFileContent(filePath, item.Attribute.Mould_ID,
                    FileInformationTypeEnum.Picture);
                File.Delete(filePath);
                screen.ModelingScreen("Isometric");
                filePath = LocalFileManager.GetElectrodeOtherFilePath(partPath, journalIdentified,
                    item.Attribute.Electorde_ID + "Isometric.png");
                screen.PngBitmap.Save(filePath);
                item.ElectrodeGraphic.IsometricPicture = LocalFileManager.GetFileContent(filePath,
                    item.Attribute.Mould_ID,
                    FileInformationTypeEnum.Picture);
                File.Delete(filePath);
                return new OperationResult();
            }
            catch (Exception e)
            {
                // Any exception is logged and returned as an OperationResult carrying the message
                // instead of reaching ToExportPart.
                PubTools.WriteNXLog(string.Format("ExportImage:{0};", e.Message));
                return new OperationResult(e.Message);
            }
            finally
            {
                originalPartStaus.ToOrigianlState();
            }
        }
        /// <summary>
        /// 获取STP
        /// </summary>
        /// <param name="partPath">prt路径</param>
        /// <param name="journalIdentified">文件时间戳</param>
        private OperationResult ExportStp(ElectrodeInfoData item, string partPath, string journalIdentified)
        {
            try
            {
                // Writes a STEP file next to the other electrode files from the part's FullPath;
                // on success its content goes to StpFile and the file is deleted, otherwise the
                // result is returned as it is.
                string filePath = LocalFileManager.GetElectrodeOtherFilePath(partPath, journalIdentified,
                    item.Attribute.Electorde_ID + ".stp");
                var file = new FileInfo(filePath);
                if (!Directory.Exists(file.DirectoryName))
                    Directory.CreateDirectory(file.DirectoryName);
                var result = ExportTools.ExportStp(item.ElectrodePart.FullPath, filePath);
                if (result.Success)
                {
                    item.ElectrodeGraphic.StpFile = LocalFileManager.GetFileContent(filePath, item.Attribute.Mould_ID,
                        FileInformationTypeEnum.StpFile);
                    File.Delete(filePath);
                }

                return result;
            }
            catch (Exception e)
            {
                PubTools.WriteNXLog(string.Format("ExportStp:{0};", e.Message));
                return new OperationResult(e.Message);
            }
        }
        /// <summary>
        /// 获取JT
        /// </summary>
        /// <param name="partPath">prt路径</param>
        /// <param name="journalIdentified">文件时间戳</param>
        private OperationResult ExportJt(ElectrodeInfoData item, string partPath, string journalIdentified)
        {
            try
            {
                // Same steps as ExportStp, but the .JT content is stored in JtFile.
                string filePath = LocalFileManager.GetElectrodeOtherFilePath(partPath, journalIdentified,
                    item.Attribute.Electorde_ID + ".JT");
                var file = new FileInfo(filePath);
                if (!Directory.Exists(file.DirectoryName))
                    Directory.CreateDirectory(file.DirectoryName);
                var result = ExportTools.ExportJT(item.ElectrodePart.FullPath, filePath);
                if (result.Success)
                {
                    item.ElectrodeGraphic.JtFile = LocalFileManager.GetFileContent(filePath, item.Attribute.Mould_ID,
                        FileInformationTypeEnum.JPG);
                    File.Delete(filePath);
                }

                return result;
            }
            catch (Exception e)
            {
                PubTools.WriteNXLog(string.Format("ExportJt:{0};", e.Message));
                return new OperationResult(e.Message);
            }
        }

        private OperationResult ExportPart(ElectrodeInfoData item)
        {
            // Only Bodys[0] is exported below, so an electrode with no bodies fails here, before
            // the try block, and its finally does not run.
            if (item.Graphic.Bodys.Count < 1) return new OperationResult("No Bodys");

            Part originalWorkPart = Session.GetSession().Parts.Work;
            // The target path comes from the current work part's FullPath plus the electrode ID.
            string filePath = LocalFileManager.GetElectrodeExportPartFilePath(originalWorkPart.FullPath, item.Attribute.Electorde_ID + ".prt");
            // A target counts as existing when the file is on disk or a part with that path is
            // already loaded.
            if (File.Exists(filePath) ||
                PubTools.GetPart(filePath) != null)
            {
                if (Operation.OverwriteOldFile)
                {
                    // Overwrite closes any loaded copy and deletes the file; errors are swallowed
                    // and the export goes on.
                    try
                    {
                        Part oldPart = PubTools.GetPart(filePath);
                        if (oldPart != null)
                        {
                            oldPart.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.CloseModified, null);
                        }

                        File.Delete(filePath);
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    // Without overwrite, the existing part is reused as ElectrodePart, opened from
                    // disk if it is not loaded, and the file-exists message is returned without
                    // exporting or restoring state.
                    item.ElectrodePart = PubTools.GetPart(filePath);
                    if (item.ElectrodePart == null)
                    {
                        PartLoadStatus status;
                        item.ElectrodePart = Session.GetSession().Parts.Open(filePath, out status);
                    }

                    return new OperationResult(ElectrodeExplorerRes.The_file_already_exists_Please_delete_the_file_and_try_again);
                }
            }

            try
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(filePath);
                if (!Directory.Exists(fi.DirectoryName))
                    Directory.CreateDirectory(fi.DirectoryName);
                // A blanked first body is unblanked before export.
                if (item.Graphic.Bodys[0].IsBlanked)
                {
                    mUfSession.Obj.SetBlankStatus(item.Graphic.Bodys[0].Tag, UFConstants.UF_OBJ_NOT_BLANKED);
                }

                // The work layer is read before any change; it and the copy layer are the only
                // layers the loop below leaves untouched.
                mUfSession.Layer.AskWorkLayer(out int work);
                int copyLayer = ConfigData.Config.DefaultElectrodeBaseConfig.CopyElectrodeCamLayer;
                // A configured layer below UF_LAYER_MIN_LAYER or above 255 falls back to 1; for
                // example, a configured 300 becomes 1.
                if (copyLayer < UFConstants.UF_LAYER_MIN_LAYER || copyLayer > 255)
                {
                    copyLayer = 1;
                }

                if (work != copyLayer)
                {
                    mUfSession.Layer.SetStatus(copyLayer, UFConstants.UF_LAYER_WORK_LAYER);
                }

                for (int i = UFConstants.UF_LAYER_MIN_LAYER; i < UFConstants.UF_LAYER_MAX_LAYER; i++)
                {
                    if (i == work || i == copyLayer) continue;
                    mUfSession.Layer.SetStatus(i, UFConstants.UF_LAYER_INACTIVE_LAYER);
                }

                // Exports the first body with the electrode's computed origin and 3x3 matrix; on
                // success the result's Tag is a Component of the new part.
                var result = ExportTools.ExportPart(item.Graphic.Bodys[0], filePath,item.Graphic.Coordinates.OriginPoint,item.Graphic.Coordinates.PartM3x3);
                if (result.Success)
                {
                    // The component's prototype part gets the electrode attributes, is saved and
                    // kept in ElectrodePart, then the component is removed from the work assembly
                    // while the part itself stays loaded.
                    Component com = result.Tag as Component;
                    Part cPart = (Part)com.Prototype;
                    PropertyTool.SetProperty(item.Graphic.Attribute, cPart);
                    cPart.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);
                    item.ElectrodePart = cPart;
                    Session.GetSession().Parts.Work.ComponentAssembly.RemoveComponent(com);
                }

                return result;
            }
            catch (Exception e)
            {
                return new OperationResult(e.Message);
            }
            finally
            {
                // Restores the state captured at InitData after the try, on success and on failure
                // alike.
                OriginalPartState?.ToOrigianlState();
            }
        }

        private void SetTpBx(ToolStripProgressBar a, ToolStripLabel b, int c, int d, string e)
        {
            // Percent is d divided by c, scaled to 100 and truncated; for example, d=3 and c=8
            // give 37 and the label 3/8 37% followed by e. c must be nonzero, which ToExportPDF
            // ensures.
            var value = (int)(((double)d / (double)c) * 100);
            var mv = $"{d}/{c} {value}% {e}";
            a.Value = value;
            b.Text = mv;
        }
    }
}
