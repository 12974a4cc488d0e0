/*
 * Lets the user pick electrodes in an NX Block Styler dialog, then regenerates and uploads only
 * their drawing PDFs. Main fills an ElectrodeOnlyUpdatePdfData with the electrodes found in the
 * session and shows the dialog. While it is open, the add and delete buttons keep the data's
 * electrode list and the tree nodes in step through a node-to-electrode map. On OK, ToExport
 * exports each electrode's sheets to CGM and converts them to PDF, then optionally adds
 * assembly-list PDFs. The results go to an UploadManager either as coordinate bills or as loose
 * files. Main's finally block closes the progress window and restores the captured part state even
 * when a step throws.
 */
using PelvaLio;
using GalnoZo;
using DormeTia;
using DormeTia.Server;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Upload;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Drawings;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;


namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// 仅更新并上传电极图纸 PDF。
    /// </summary>
    public static class ElectrodeOnlyUpdatePdf
    {
        public static void Main()
        {
            // Kept outside the try so the finally block can reach it; it stays null if electrode
            // lookup throws, and the null-conditional call then skips restoring a state that was
            // never captured.
            OriginalPartStaus orgStatus = null;
            try
            {
                ElectrodeOnlyUpdatePdfDialog dialog = new ElectrodeOnlyUpdatePdfDialog();
                dialog.Data = new ElectrodeOnlyUpdatePdfData();

                // The initial electrode list comes from the same lookup the add button uses later,
                // so the tree starts with everything currently found.
                dialog.Data.Electrodes = ElectrodeInfoEntrance.GetElectrodeGraphicDatas();
                // Captures the part state after the lookup and before the dialog and export, which
                // may switch application and change the work state; the finally block puts it
                // back.
                orgStatus = new OriginalPartStaus();
                NXOpen.Selection.Response response = dialog.Show();
                if (response == NXOpen.Selection.Response.Ok)
                {
                    // Runs only on OK; cancel or close leaves the data unused.
                    dialog.Data.ToExport();
                }
            }
            catch (Exception ex)
            {
                // Logging is wrapped on its own so a failure in the log writer cannot stop the
                // error box below from appearing.
                try
                {
                    PubTools.WriteNXLog("ElectrodeOnlyUpdatePdf 入口异常：" + ex);
                }
                catch (Exception)
                {
                }
                NXOpen.UI.GetUI().NXMessageBox.Show("ElectrodeOnlyUpdatePdf", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
            finally
            {
                // Also closes a progress window that ToExport may have left open if it threw
                // partway through.
                PublicForm.ProgressManager.Close();
                orgStatus?.ToOrigianlState();
            }
        }
    }


    /// <summary>
    /// Block Styler dialog that lists electrodes in a tree and lets the user add or remove them;
    /// all export options are shown but locked.
    /// </summary>
    public class ElectrodeOnlyUpdatePdfDialog : Base.DialogBase
    {
        /// <summary>
        /// Passed to TreeManager as the key for the tree's column settings, which Cancel_cb saves.
        /// </summary>
        private const string CustomizeGuiKey = "9a2c7d4e-3f1b-4a8c-9e6d-2b5f0c8a1e7d";
        #region UI

        private Base.TreeManager<object> treeManager;
        private NXOpen.BlockStyler.Tree tree_controlElectrodes;
        private NXOpen.BlockStyler.Table table;
        private NXOpen.BlockStyler.Toggle togglePDF;       //PDF
        private NXOpen.BlockStyler.Toggle toggleSingleCAMStp;
        private NXOpen.BlockStyler.Toggle toggle3D;        //3D
        private NXOpen.BlockStyler.Toggle toggleOverwrite; //OverwriteOldFile
        private NXOpen.BlockStyler.Toggle toggleUpload;//Upload
        private NXOpen.BlockStyler.Toggle togglePart;
        private NXOpen.BlockStyler.FolderSelection nativeFolderBrowser0;
        private NXOpen.BlockStyler.Button buttonAdd;
        private NXOpen.BlockStyler.Button buttonDelete;

        public ElectrodeOnlyUpdatePdfData Data { get; set; }

        protected override byte[] DlxResource
        {
            get { return PelvaLio.Properties.Resources.ExportPDFDialog; }
        }

        protected override System.Resources.ResourceManager DlxLableResource
        {
            get { return ElectrodeDrawingRes.ResourceManager; }
        }

        /// <summary>
        /// Pins the export options to upload PDF only, with no 3D, no STEP, no part export, no
        /// overwrite and no folder, whatever the toggles show. ToExport therefore runs with these
        /// values.
        /// </summary>
        public override int apply_cb()
        {
            Data.Upload = true;
            Data.ExportPDF = true;
            Data.Export3D = false;
            Data.SingleCAMStp = false;
            Data.ExportPartOnly = false;
            Data.OverwriteOldFile = false;
            Data.ExportFolderPath = string.Empty;
            return 0;
        }

        /// <summary>
        /// Rebuilds the tree each time the dialog appears; the map is cleared first so stale nodes
        /// from an earlier showing cannot point at electrodes.
        /// </summary>
        public override void dialogShown_cb()
        {
            nodeDataMap.Clear();
            List<Base.ColumnInfo> columns = new List<Base.ColumnInfo>();
            Base.ColumnInfo Name = new Base.ColumnInfo("ElectrodeId", "Electrode", 200, 0);
            columns.Add(Name);

            treeManager = new Base.TreeManager<object>(tree_controlElectrodes, CustomizeGuiKey, columns.ToArray());
            treeManager.DisplayIcon = "Mt_Electrode_Create";
            foreach (ElectrodeInfo.ElectrodeInfoData item in Data.Electrodes)
            {
                // A node is recorded only when creation succeeds, so an electrode without a node
                // stays in Data.Electrodes but cannot be deleted from the tree.
                NXOpen.BlockStyler.Node node = treeManager.CreateNode(null, null, item, 0, true);
                if (node != null)
                {
                    nodeDataMap[node] = item;
                }
            }

            // Each toggle shows the value apply_cb will force and is disabled, so what the user
            // sees matches what will run.
            togglePDF.GetProperties().SetLogical("Value", true);
            togglePDF.GetProperties().SetLogical("Enable", false);

            toggle3D.GetProperties().SetLogical("Value", false);
            toggle3D.GetProperties().SetLogical("Enable", false);

            toggleSingleCAMStp.GetProperties().SetLogical("Value", false);
            toggleSingleCAMStp.GetProperties().SetLogical("Enable", false);

            togglePart.GetProperties().SetLogical("Value", false);
            togglePart.GetProperties().SetLogical("Enable", false);

            toggleOverwrite.GetProperties().SetLogical("Value", false);
            toggleOverwrite.GetProperties().SetLogical("Enable", false);

            toggleUpload.GetProperties().SetLogical("Value", true);
            toggleUpload.GetProperties().SetLogical("Enable", false);

            nativeFolderBrowser0.GetProperties().SetLogical("Enable", false);
        }

        /// <summary>
        /// Looks up controls by their ids in the dialog layout; the ids must match the layout
        /// resource or the casts fail.
        /// </summary>
        public override void initialize_cb()
        {
            tree_controlElectrodes = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_controlElectrodes");
            table = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table");
            togglePDF = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("togglePDF");
            toggleSingleCAMStp = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleSingleCAMStp");
            toggle3D = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggle3D");
            toggleOverwrite = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleOverwrite");
            toggleUpload = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleUpload");
            togglePart = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("togglePart");
            nativeFolderBrowser0 = (NXOpen.BlockStyler.FolderSelection)theDialog.TopBlock.FindBlock("nativeFolderBrowser0");
            buttonAdd = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonAdd");
            buttonDelete = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDelete");
        }

        /// <summary>
        /// Handles only the two buttons; any other block change is ignored. Exceptions are shown
        /// rather than rethrown, so the dialog stays open.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == buttonAdd)
                {
                    AddElectrodeNodes();
                }
                else if (block == buttonDelete)
                {
                    DeleteElectrodeNodes();
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }

        /// <summary>
        /// 从 NX 当前装配中添加新电极节点。
        /// </summary>
        private void AddElectrodeNodes()
        {
            try
            {
                List<ElectrodeInfo.ElectrodeInfoData> foundElectrodes = ElectrodeInfo.ElectrodeInfoEntrance.GetElectrodeGraphicDatas();
                if (foundElectrodes == null || foundElectrodes.Count == 0)
                {
                    theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, "未找到可用电极。");
                    return;
                }

                // Ids are taken from the list as it stands before this call; entries without an
                // Attribute are left out of both sides of the comparison.
                HashSet<string> existingIds = new HashSet<string>(
                    Data.Electrodes
                        .Where(e => e != null && e.Attribute != null)
                        .Select(e => e.ElectrodeId));

                List<ElectrodeInfo.ElectrodeInfoData> newElectrodes = foundElectrodes
                    .Where(e => e != null && e.Attribute != null && !existingIds.Contains(e.ElectrodeId))
                    .ToList();

                if (newElectrodes.Count == 0)
                {
                    theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, "没有可添加的新电极。");
                    return;
                }

                foreach (ElectrodeInfo.ElectrodeInfoData item in newElectrodes)
                {
                    // The electrode is added to the data list and to the map together, so a later
                    // delete can find and remove it.
                    Data.Electrodes.Add(item);
                    NXOpen.BlockStyler.Node node = treeManager.CreateNode(null, null, item, 0, true);
                    if (node != null)
                    {
                        nodeDataMap[node] = item;
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error, "添加电极失败：" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 删除选中的电极节点，同时从 Data.Electrodes 中移除对应数据。
        /// </summary>
        private void DeleteElectrodeNodes()
        {
            // Removes each selected node and, where the map knows it, the matching electrode from
            // Data.Electrodes, so ToExport never sees deleted rows.
            try
            {
                NXOpen.BlockStyler.Node[] selectedNodes = tree_controlElectrodes.GetSelectedNodes();
                if (selectedNodes == null || selectedNodes.Length == 0)
                {
                    theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, "请先选择要删除的电极。");
                    return;
                }

                foreach (NXOpen.BlockStyler.Node node in selectedNodes)
                {
                    // The map is read before DeleteNode, while the node is still valid. A node
                    // missing from the map is still removed from the tree.
                    if (nodeDataMap.ContainsKey(node))
                    {
                        Data.Electrodes.Remove(nodeDataMap[node]);
                        nodeDataMap.Remove(node);
                    }
                    tree_controlElectrodes.DeleteNode(node);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error, "删除电极失败：" + ex.Message + ex.StackTrace);
            }
        }

        public override int Cancel_cb()
        {
            // Saves the tree's column layout before the base class closes the dialog.
            treeManager.SaveColumnLayout(true);
            return base.Cancel_cb();
        }
        #endregion

        #region 电极管理
        /// <summary>
        /// Links each tree node to the electrode it displays. Deletion needs it to remove the right
        /// list entry, because the tree alone does not give the data object back.
        /// </summary>
        private Dictionary<NXOpen.BlockStyler.Node, ElectrodeInfo.ElectrodeInfoData> nodeDataMap
            = new Dictionary<NXOpen.BlockStyler.Node, ElectrodeInfo.ElectrodeInfoData>();
        #endregion


    }

    /// <summary>
    /// Holds the chosen electrodes and export options. ToExport turns them into PDFs and an upload.
    /// </summary>
    public class ElectrodeOnlyUpdatePdfData
    {
        public List<ElectrodeInfo.ElectrodeInfoData> Electrodes { get; set; }
        public bool Export3D { get; set; }
        public bool SingleCAMStp { get; set; }
        public bool OverwriteOldFile { get; set; }
        public bool ExportPartOnly { get; set; }
        public string ExportFolderPath { get; set; }
        public bool Upload { get; set; } = true;
        public bool ExportPDF { get; set; } = true;
        public bool IncludeEdmListPdf { get; set; } = true;

        /// <summary>
        /// Skips electrodes that are null, have no Attribute or have no sheets. `step` names the
        /// current stage so that a single catch can report where things stopped.
        /// </summary>
        public void ToExport()
        {
            List<ElectrodeCoordinateBill> coordinateBills = null;
            List<FileContent> filesAll = new List<FileContent>();
            List<string> pdfLocalFiles = new List<string>();
            List<string> errInfos = new List<string>();
            // A null Electrodes list is treated as empty, so the warning below is shown instead of
            // an exception.
            List<ElectrodeInfo.ElectrodeInfoData> validElectrodes = (Electrodes ?? new List<ElectrodeInfo.ElectrodeInfoData>())
                .Where(e => e != null && e.Attribute != null && e.Sheets != null && e.Sheets.Count > 0)
                .ToList();

            if (validElectrodes.Count == 0)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, "没有图纸可上传更新！");
                return;
            }

            string step = "准备";
            try
            {
                step = "切换到制图模块";
                // CGM export of drawing sheets needs the drafting application, so the switch comes
                // before any export.
                Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING");
                step = "清理旧的本地PDF";
                // Old PDFs for these electrodes are deleted first, so leftovers from an earlier
                // run cannot be picked up as new output.
                DelLocalPdf(validElectrodes);
                coordinateBills = new List<ElectrodeCoordinateBill>();
                int total = validElectrodes.Count;
                int index = 0;

                foreach (ElectrodeInfo.ElectrodeInfoData item in validElectrodes)
                {
                    index++;
                    step = "导出电极PDF：" + item.Attribute.Electorde_ID;
                    PublicForm.ProgressManager.SetProgress(ElectrodeInfo.ElectrodeExplorerRes.Export_PDF,
                        item.Attribute.Electorde_ID, total, index);
                    // An electrode whose sheets all fail produces an empty list. It is skipped
                    // here, and the conversion errors are already in errInfos.
                    List<FileContent> pdfContents = ExportPdfFiles(item, errInfos);
                    if (pdfContents.Count == 0)
                    {
                        continue;
                    }

                    AddPdfLocalFiles(pdfLocalFiles, pdfContents);
                    if (item.ElectrodeCoordinate != null)
                    {
                        foreach (FileContent fc in pdfContents)
                        {
                            // Replaces entries with the same file name instead of adding
                            // duplicates. Example: PdfFiles holds an older E1.pdf and the new
                            // content is also E1.pdf, so the old entry is removed and the list
                            // ends with one E1.pdf.
                            item.ElectrodeCoordinate.PdfFiles.RemoveAll(p => p.FileName == fc.FileName);
                            item.ElectrodeCoordinate.PdfFiles.Add(fc);
                        }
                        // The coordinate bill is stamped and saved locally before it is queued, so
                        // the local copy matches what is uploaded.
                        item.ElectrodeCoordinate.ModifyAt = DateTime.Now;
                        ElectrodeInfo.LocalFileManager.SaveElectrodeCoordinate(item.ElectrodeCoordinate);
                        coordinateBills.Add(item.ElectrodeCoordinate);
                    }
                    else
                    {
                        // 没有对应的 ElectrodeCoordinate 时，作为文件列表上传
                        filesAll.AddRange(pdfContents);
                    }
                }

                if (coordinateBills.Count == 0)
                {
                    // An empty bill list becomes null so that the upload check below sees "no
                    // bills" the same way whether none existed or none were produced.
                    coordinateBills = null;
                }

                if (IncludeEdmListPdf)
                {
                    step = "导出EDM总装列表PDF";
                    List<FileContent> edmPdf = ExportEdmListPdf(validElectrodes, errInfos);
                    // Assembly-list PDFs have no coordinate bill, so they always go with the loose
                    // files.
                    filesAll.AddRange(edmPdf);
                    AddPdfLocalFiles(pdfLocalFiles, edmPdf);
                }
            }
            catch (Exception ex)
            {
                // One exception ends the whole loop, so later electrodes are not exported. The
                // message records the stage reached.
                errInfos.Add(string.Format("PDF更新失败[{0}]：{1}", step, ex.Message + ex.StackTrace));
                try
                {
                    PubTools.WriteNXLog(string.Format("ElectrodeOnlyUpdatePdf 失败[{0}]：{1}", step, ex));
                }
                catch (Exception)
                {
                }
            }

            if (errInfos.Count > 0)
            {
                PubTools.ShowListingWindow(string.Join(Environment.NewLine, errInfos));
            }
            // Progress closes before upload, so the upload step starts without the export progress
            // window.
            PublicForm.ProgressManager.Close();

            if (!this.Upload)
            {
                return;
            }

            UploadData uploadData = new UploadData();
            uploadData.ElectrodeCoordinates = coordinateBills;
            // An empty file list is passed as null, which the check below treats as nothing to
            // send.
            uploadData.FileDatas = filesAll.Count > 0 ? filesAll : null;
            uploadData.PdfLocalFiles = pdfLocalFiles;
            // Whether local exports are deleted after upload comes from the electrode drawing
            // configuration, not from this dialog.
            uploadData.DeleteLocalExportFilesAfterUpload = GalnoZo.Config.ConfigData.Config.DefaultElectrodeDrawingConfig.DeleteLocalExportFilesAfterUpload;

            if (uploadData.ElectrodeCoordinates == null && uploadData.FileDatas == null)
            {
                PubTools.ShowListingWindow("没有可上传的PDF文件！");
            }
            else
            {
                UploadManager uploadManager = new UploadManager();
                // The configuration flag decides whether UploadBillsSync or UploadBills is called.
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
        /// Maps each produced PDF to its path in the local drawing folder by file name without
        /// extension. Example: FileName "E1_A.pdf" becomes GetElectrodeDrawingPdfFilePath("E1_A").
        /// Blank or null names are skipped.
        /// </summary>
        private static void AddPdfLocalFiles(List<string> localFiles, IEnumerable<FileContent> pdfFiles)
        {
            foreach (FileContent fileContent in pdfFiles)
            {
                if (string.IsNullOrWhiteSpace(fileContent?.FileName))
                {
                    continue;
                }
                localFiles.Add(LocalFileManager.GetElectrodeDrawingPdfFilePath(
                    Path.GetFileNameWithoutExtension(fileContent.FileName)));
            }
        }

        /// <summary>
        /// Builds one CGM path per sheet from the sheet name and exports all sheets in one call.
        /// Each CGM is then converted to a PDF beside it, for example S1.cgm to S1.pdf. If the
        /// batch export returns false, an empty list comes back with no error entry.
        /// </summary>
        private List<FileContent> ExportPdfFiles(ElectrodeInfo.ElectrodeInfoData item, List<string> errInfos)
        {
            List<FileContent> pdfContents = new List<FileContent>();
            if (item.Sheets == null || item.Sheets.Count == 0)
            {
                return pdfContents;
            }

            List<string> cgmPaths = new List<string>();
            foreach (DrawingSheet sheet in item.Sheets)
            {
                cgmPaths.Add(LocalFileManager.GetElectrodeDrawingCgmFilePath(sheet.Name));
            }

            NXObject[] nxObjects = item.Sheets.ToArray();
            string[] createCGMPath = cgmPaths.ToArray();
            if (ExportTools.ExportCGMs(nxObjects, createCGMPath))
            {
                foreach (string cgmPath in cgmPaths)
                {
                    string pdfPath = cgmPath.Replace(".cgm", ".pdf");
                    if (CgmFile2PdfFile.ConvertCgmToPdf(cgmPath, pdfPath))
                    {
                        // Each PDF is tagged with the electrode's Mould_ID. Content that comes
                        // back null is dropped without an error.
                        FileContent content = LocalFileManager.GetFileContent(pdfPath, item.Attribute.Mould_ID, FileInformationTypeEnum.PDF);
                        if (content != null)
                        {
                            pdfContents.Add(content);
                        }
                    }
                    else
                    {
                        // A failed conversion is reported under the electrode ID rather than the
                        // sheet name, so several failing sheets of one electrode give repeated
                        // lines.
                        errInfos.Add(item.Attribute.Electorde_ID + ".pdf " + ElectrodeDrawingRes.No_drawings);
                    }

                    // Each CGM is deleted after its conversion attempt, whether it succeeded or
                    // failed.
                    File.Delete(cgmPath);
                }
            }

            return pdfContents;
        }

        /// <summary>
        /// Picks the displayed part's sheets whose name contains "ASM" (a case-sensitive match) and
        /// exports them the same way as electrode sheets. It returns an empty list when no part is
        /// displayed or no such sheet exists.
        /// </summary>
        private List<FileContent> ExportEdmListPdf(List<ElectrodeInfo.ElectrodeInfoData> validElectrodes, List<string> errInfos)
        {
            List<FileContent> fileContents = new List<FileContent>();
            Part displayPart = Session.GetSession().Parts.Display;
            if (displayPart == null)
            {
                return fileContents;
            }

            List<DrawingSheet> edmSheets = new List<DrawingSheet>();
            foreach (DrawingSheet sheet in displayPart.DrawingSheets.ToArray())
            {
                if (sheet.Name != null && sheet.Name.Contains("ASM"))
                {
                    edmSheets.Add(sheet);
                }
            }

            if (edmSheets.Count == 0)
            {
                return fileContents;
            }

            // The mold number comes from the project information. If that is missing or empty, it
            // falls back to the first valid electrode's Mould_ID; the caller guarantees at least
            // one such electrode.
            string moldNumber = string.Empty;
            ElectrodeProjectInformaion projectInfo = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();
            if (projectInfo != null)
            {
                moldNumber = projectInfo.Mold_Number;
            }
            if (string.IsNullOrEmpty(moldNumber) && validElectrodes.Count > 0)
            {
                moldNumber = validElectrodes[0].Attribute.Mould_ID;
            }

            List<string> cgmPaths = new List<string>();
            foreach (DrawingSheet sheet in edmSheets)
            {
                cgmPaths.Add(LocalFileManager.GetElectrodeDrawingCgmFilePath(sheet.Name));
            }

            NXObject[] nxObjects = edmSheets.ToArray();
            string[] createCGMPath = cgmPaths.ToArray();
            if (ExportTools.ExportCGMs(nxObjects, createCGMPath))
            {
                foreach (string cgmPath in cgmPaths)
                {
                    string pdfPath = cgmPath.Replace(".cgm", ".pdf");
                    if (CgmFile2PdfFile.ConvertCgmToPdf(cgmPath, pdfPath))
                    {
                        FileContent content = LocalFileManager.GetFileContent(pdfPath, moldNumber, FileInformationTypeEnum.PDF);
                        if (content != null)
                        {
                            fileContents.Add(content);
                        }
                    }
                    else
                    {
                        // These sheets have no electrode, so a failure is reported under the
                        // sheet's file name.
                        errInfos.Add(Path.GetFileNameWithoutExtension(cgmPath) + ".pdf " + ElectrodeDrawingRes.No_drawings);
                    }

                    File.Delete(cgmPath);
                }
            }

            return fileContents;
        }

        /// <summary>
        /// For each electrode, deletes every PDF in its drawing folder whose name starts with the
        /// electrode ID. Electrodes whose folder does not exist are skipped.
        /// </summary>
        private void DelLocalPdf(List<ElectrodeInfo.ElectrodeInfoData> electrodes)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (ElectrodeInfo.ElectrodeInfoData item in electrodes)
            {
                string path = LocalFileManager.GetElectrodeDrawingPdfFilePath(item.Attribute.Electorde_ID);
                FileInfo fileInfo = new FileInfo(path);
                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    continue;
                }

                // The pattern adds a wildcard after the ID, so multi-sheet outputs such as E1.pdf
                // and E1_2.pdf are all removed, not just the exact file.
                string[] candidates = Directory.GetFiles(fileInfo.DirectoryName, string.Format("{0}*.pdf", item.Attribute.Electorde_ID));
                if (candidates == null || candidates.Length == 0)
                {
                    continue;
                }

                foreach (string cgmPath in candidates)
                {
                    try
                    {
                        File.Delete(cgmPath);
                    }
                    catch (Exception ex)
                    {
                        // A failed delete is collected and the loop continues, so one locked file
                        // does not stop the others from being cleared.
                        stringBuilder.AppendLine(ex.ToString());
                    }
                }
            }

            if (stringBuilder.Length > 0)
            {
                // All deletion failures are shown together in one message box after the loop.
                System.Windows.Forms.MessageBox.Show(stringBuilder.ToString());
            }
        }
    }
}
