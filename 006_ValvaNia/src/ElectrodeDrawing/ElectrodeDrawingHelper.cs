/*
 * Generates electrode drawings in NX from a prepared MultiElectrodeDrawingData, then exports their
 * results. GoToDrawing drives one run in a fixed order: it sets drafting preferences, saves one
 * named modeling view per distinct view orientation, and restores the part. It then builds a
 * drawing sheet per electrode sheet with imported views, dimensions and labels, and optionally an
 * EDM list drawing. After that it exports CGM/PDF files and coordinate bills and uploads them, and
 * finally may save the part and write each workpiece body to its own PRT. Modeling views must
 * exist before sheets, because ImportView finds them by the ViewName that CreateModelingViews
 * writes back into each ViewData. The helper also keeps a per-instance name counter.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using DormeTia.Server;
using ValvaNia.ElectrodeBase;
using ValvaNia.ElectrodeInfo;
using ValvaNia.PublicForm;
using ValvaNia.Upload;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using UGDRAW = NXOpen.UF.UFDraw;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// Wraps one MultiElectrodeDrawingData for its lifetime; GoToDrawing is the entry point, and
    /// the other members are steps it calls in order. Run it once per helper, because generated
    /// view names rely on per-instance state.
    /// </summary>
    internal class ElectrodeDrawingHelper
    {
        #region  Fields
        /// <summary>
        /// Shared input and output: this class writes view names, created views, coordinate tags
        /// and the DrawingSheets lists back into it, and later steps read those values.
        /// </summary>
        private MultiElectrodeDrawingData data;
        private DrawingStyleSetting drawingStyleSetting;
        /// <summary>
        /// Sixteen hex characters from a GUID in "N" format, which has no hyphens. It is fixed per
        /// helper instance, so view names from separate runs in the same part do not collide.
        /// </summary>
        private readonly string viewRunId = Guid.NewGuid().ToString("N").Substring(0, 16);
        /// <summary>
        /// Incremented by NextModelingViewName and never reset, so the sequence is unique across
        /// every DrawingData handled by this instance.
        /// </summary>
        private int viewNameSequence;
        private UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// Captured when the helper is constructed; ExportWorkpiecePartsAfterDrawing uses its file
        /// path for the default export folder.
        /// </summary>
        private Part displayPart = NXOpen.Session.GetSession().Parts.Display;
        #endregion

        #region  Public Methods
        /// <summary>
        /// Builds the style helper from the drawing config up front; InitViewStyle and GoToDrawing
        /// then use it before and after drawing.
        /// </summary>
        public ElectrodeDrawingHelper(MultiElectrodeDrawingData _data)
        {
            data = _data;
            drawingStyleSetting = new DrawingStyleSetting(data.DrawingConfig);
        }


        public void GoToDrawing()
        {
            // Opens progress with zero totals as a busy indicator; the finally block closes it
            // even if any step throws.
            ValvaNia.PublicForm.ProgressManager.SetProgress(ElectrodeDrawingRes.Drawing, ElectrodeDrawingRes.Drawing, 0, 0);
            try
            {
                // Preferences are applied before any view or sheet is created, so everything made
                // later picks them up.
                InitViewStyle();
                // Modeling views for every DrawingData are saved before the part state is
                // restored, because CreateModelingViews moves the WCS to each DrawingData's own
                // origin and matrix.
                foreach (var dwgData in data.DrawingDatas)
                {
                    CreateModelingViews(dwgData);
                }
                data.OriginalPartState.ToOrigianlState();
                if (data.UseElectrodeDrawing)
                {
                    // Makes the configured drawing layer the work layer so new sheets and
                    // annotations land on it; LayerOpenColse skips this layer, so it stays the
                    // work layer through every view.
                    ufs.Layer.SetStatus(data.DrawingConfig.DrawingLayer, UFConstants.UF_LAYER_WORK_LAYER);
                    foreach (var dwgData in data.DrawingDatas)
                    {
                        // k restarts at 1 for each DrawingData, so the progress text counts sheets
                        // within that DrawingData only.
                        int k = 1;
                        int sheetCount = dwgData.Sheets.Count;
                        foreach (var sheet in dwgData.Sheets)
                        {
                            ValvaNia.PublicForm.ProgressManager.SetProgress(ElectrodeDrawingRes.Drawing, sheet.SheetName, sheetCount, k);
                            SingleDrawing(sheet);
                            k++;
                        }
                    }
                }
                if (data.UseEDMListDrawing)
                {
                    // The EDM list drawing runs after the electrode sheets, using the view names
                    // that CreateModelingViews assigned to the AsmListSheets.
                    var listDrawingHelper = new EDMListDrawingHelper(data);
                    listDrawingHelper.ToDrawingAsm();
                }
                // Runs even when no electrode sheet was drawn; in that case sheets have no
                // DrawingSheets and only coordinate bills are produced, with no PDFs.
                ExportCoordData();
                NXOpenAPI.ToUG_APP_DRAFTING();
                drawingStyleSetting.SetNxToolDwgBackColor();
                // Saves the work part and its components without closing it, and only when the
                // config asks for it.
                if (data.DrawingConfig.IsSaveFileAfterDrawingIsCompleted)
                    NXOpen.Session.GetSession().Parts.Work.Save(BasePart.SaveComponents.True, BasePart.CloseAfterSave.False);
                // Workpiece PRTs are exported only if at least one kind of drawing ran, because
                // the export needs coordinates from a sheet that produced a drawing sheet.
                if (data.ExportWorkpiecePrt && (data.UseElectrodeDrawing || data.UseEDMListDrawing))
                {
                    ExportWorkpiecePartsAfterDrawing();
                }
            }
            finally
            {
                ValvaNia.PublicForm.ProgressManager.Close();
            }
        }

        /// <summary>
        /// 出图完成后，按坐标系变换结果另存每个工件体 PRT。
        /// </summary>
        private void ExportWorkpiecePartsAfterDrawing()
        {
            // Failures are gathered here instead of stopping the loop, and they are shown together
            // in one warning box at the end.
            var errors = new List<string>();
            // Case-insensitive so that two bodies named, say, "Core" and "CORE" are reported as
            // duplicates rather than writing the same file twice.
            var fileNameSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // A body listed under several DrawingDatas is exported once, with the coordinates of
            // the first DrawingData that reaches it.
            var exportedBodyTags = new HashSet<NXOpen.Tag>();
            try
            {
                // A blank or whitespace-only config value counts as unset and falls back to a
                // "CMMPart" folder beside the display part's file.
                var exportDirectory = GalnoZo.Config.ConfigData.Config.ElectrodeDrawingWorkpieceExportDirectory?.Trim();
                if (string.IsNullOrEmpty(exportDirectory))
                {
                    // For a part that has never been saved the directory is empty, so the check
                    // below throws with a message asking for a full path or a save.
                    string partDirectory = Path.GetDirectoryName(displayPart.FullPath);
                    if (!string.IsNullOrEmpty(partDirectory))
                        exportDirectory = Path.Combine(partDirectory, "CMMPart");
                }
                // Relative paths are rejected, so exported files never depend on the process's
                // current directory.
                if (string.IsNullOrEmpty(exportDirectory) || !Path.IsPathRooted(exportDirectory))
                    throw new InvalidOperationException("请填写工件 PRT 导出目录的完整路径，或先保存当前图档。");

                // Body export runs in the modeling application without UI; the finally block
                // switches back to drafting even if an exception escapes.
                NXOpenAPI.NoUI_ToUG_APP_MODELING();
                foreach (var dwgData in data.DrawingDatas)
                {
                    // Takes coordinates from the first electrode sheet that produced a drawing
                    // sheet, otherwise from the first such asm list sheet; a DrawingData with
                    // neither is skipped.
                    var coordData = dwgData.Sheets.FirstOrDefault(sheet => sheet.DrawingSheets.Count > 0)?.SheetCoordinates
                        ?? dwgData.AsmListSheets.FirstOrDefault(sheet => sheet.DrawingSheets.Count > 0)?.SheetCoordinates;
                    if (coordData == null || dwgData.Workpiece?.PartsBodyTags == null)
                        continue;

                    foreach (var bodyTag in dwgData.Workpiece.PartsBodyTags)
                    {
                        // HashSet.Add returns false for a tag already seen, which skips repeats.
                        if (!exportedBodyTags.Add(bodyTag))
                            continue;
                        // Tags that no longer resolve to a Body are skipped silently.
                        if (!(NXObjectManager.Get(bodyTag) is Body body))
                            continue;

                        // For an occurrence body the prototype's name is used, so the file is
                        // named after the body in its own part; otherwise the body's own name is
                        // used.
                        string originalName = (body.Prototype as Body ?? body).Name;
                        // A trailing ".prt" is dropped in any case, so "Cavity.PRT" becomes
                        // "Cavity" and the file is written as "Cavity.prt".
                        string partName = originalName != null && originalName.EndsWith(".prt", StringComparison.OrdinalIgnoreCase)
                            ? originalName.Substring(0, originalName.Length - 4)
                            : originalName;
                        // Rejects names that are blank, have leading or trailing spaces, end with
                        // a dot, or contain characters Windows forbids in file names; for example
                        // " Core" or "Core." fails.
                        if (string.IsNullOrWhiteSpace(partName)
                            || partName != partName.Trim()
                            || partName.EndsWith(".", StringComparison.Ordinal)
                            || partName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                        {
                            errors.Add($"工件实体名称无效（Tag {bodyTag}）。");
                            continue;
                        }
                        // Checked after normalising, so "Core" and "Core.prt" also count as
                        // duplicates.
                        if (!fileNameSet.Add(partName))
                        {
                            errors.Add($"工件实体名称重复：{originalName}");
                            continue;
                        }

                        string filePath = Path.Combine(exportDirectory, partName + ".prt");
                        // The body is written to its own file using the sheet's origin point and
                        // 3x3 matrix; a failed result adds its messages to the error list and the
                        // loop goes on.
                        var result = ExportTools.ExportDrawingWorkpiecePart(
                            body,
                            filePath,
                            coordData.OriginPoint,
                            coordData.PartM3x3);
                        if (!result.Success)
                            errors.Add($"{originalName}：{result.Messages}");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as the missing-directory one above, becomes a single error
                // line; bodies written before it stay written.
                errors.Add(ex.Message);
            }
            finally
            {
                NXOpenAPI.NoUI_ToUG_APP_DRAFTING();
            }
            // The warning appears only when at least one error was recorded; success is silent.
            if (errors.Count > 0)
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning,
                    "出图后导出工件 PRT 失败：\n" + string.Join("\n", errors));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds one ElectrodeCoordinateBill per electrode sheet, attaching PDFs of that sheet's
        /// drawing sheets, and collects EDM list PDFs separately. It saves each bill locally and,
        /// if enabled, uploads everything in one call. It must run after the sheets are drawn,
        /// because it reads sheet.DrawingSheets.
        /// </summary>
        private void ExportCoordData()
        {
            // Distinct electrode attributes by Electorde_ID; if several sheets share an ID, the
            // first sheet's attribute is kept.
            var existsModels = new List<ElectrodeAttribute>();
            var electrodeCoords = new List<ElectrodeCoordinateBill>();
            // Holds only EDM list PDFs; electrode PDFs are attached to each bill's PdfFiles
            // instead.
            var fileDatas = new List<FileContent>();
            // Every PDF path produced in this run, handed to the upload so it can delete local
            // files if configured.
            var pdfLocalFiles = new List<string>(); 
            foreach (var dwgData in data.DrawingDatas)
            {
                int k = 1;
                int sheetCount = dwgData.Sheets.Count;
                foreach (var sheet in dwgData.Sheets)
                {
                    ValvaNia.PublicForm.ProgressManager.SetProgress(ElectrodeDrawingRes.Export_PDF, sheet.SheetName, sheetCount, k);
                    if (existsModels.Where(e => e.Electorde_ID == sheet.Attribute.Electorde_ID).Count() == 0)
                    {
                        existsModels.Add(sheet.Attribute);
                    }
                    ElectrodeCoordinateBill electrodeCoord = null;
                    if (electrodeCoord == null)
                    {
                        electrodeCoord = new ElectrodeCoordinateBill();
                    }
                    electrodeCoord.Electorde_ID = sheet.Attribute.Electorde_ID;
                    electrodeCoord.Creator = sheet.Attribute.Creator;
                    electrodeCoord.CreateAt = DateTime.Now;
                    // The component ID joins the workpiece component names with commas, so
                    // components "A" and "B" give "A,B".
                    var components = new List<string>();
                    components.AddRange(dwgData.Workpiece.ComponentNames);
                    var componentId = string.Join(",", components);
                    var coords = electrodeCoord.ElectrodeCoordinates.Where(e => e.ComponentId == componentId).ToList();
                    foreach (var c in coords)
                    {
                        electrodeCoord.ElectrodeCoordinates.Remove(c);
                    }
                    foreach (var c in sheet.ElectrodeCoordinates)
                    {
                        // Explicit double-to-decimal casts throw OverflowException for NaN,
                        // infinity or values beyond decimal range, which ends the whole export.
                        var coord = new ElectrodeCoordinateData()
                        {
                            Angle = (decimal)c.Angle,
                            PoleId = sheet.Attribute.Electorde_ID,
                            ComponentId = componentId,
                            SortId = c.ChamferNoteName,
                            Worker = sheet.Attribute.Creator,
                            WorkDate = DateTime.Now,
                            XAxis = (decimal)c.EndCenter.X,
                            YAxis = (decimal)c.EndCenter.Y,
                            ZAxis = (decimal)c.EndCenter.Z,
                            CoordinateHeight = (decimal)dwgData.Workpiece.SymmetryPartBox.WcsHeight,
                            MinHeight = (decimal)dwgData.Workpiece.SymmetryPartBox.WcsMaxZ
                        };
                        coord.ClampingDirection = c.EDMElectrodeFixtureDirection.ToString();
                        // Start coordinates and side direction are filled only for coordinates
                        // that have a StartCenter; otherwise those fields keep their defaults.
                        if (c.StartCenter != null)
                        {
                            coord.SXAxis = (decimal)c.StartCenter.X;
                            coord.SYAxis = (decimal)c.StartCenter.Y;
                            coord.SZAxis = (decimal)c.StartCenter.Z;
                            coord.SideDirection = c.EDMDirection;
                        }
                        // On a multi-body sheet, each coordinate is expanded by
                        // MultiBodyCoordinateCalc using the electrode object's multi-body
                        // attribute, and its Coords are stored instead of the single coord. A
                        // missing electrode object throws, and the exception leaves GoToDrawing.
                        if (sheet.MultiBodyElectrode != null)
                        {
                            if (c.ElectrodeNXObject == null)
                            {
                                throw new InvalidOperationException($"{sheet.Attribute.Electorde_ID} {c.ChamferNoteName}: missing electrode object for coordinate export.");
                            }
                            var attr = PropertyTool.GetProperty<MultiBodyElectrodeAttribute>(c.ElectrodeNXObject);
                            var calc = new MultiBodyCoordinateCalc(attr, coord);
                            calc.Calc();
                            electrodeCoord.ElectrodeCoordinates.AddRange(calc.Coords);

                        }
                        else
                        {
                            electrodeCoord.ElectrodeCoordinates.Add(coord);
                        }

                    }
                    // PDFs are made only when PDF export is on and this sheet actually produced
                    // drawing sheets.
                    if (data.ExportPDF && sheet.DrawingSheets.Count > 0)
                    {
                        List<string> localFilePaths = new List<string>();
                        foreach (var ds in sheet.DrawingSheets)
                        {
                            // One CGM path per drawing sheet, derived from the sheet name, in
                            // matching order for ExportCGMs.
                            var localFilePath = LocalFileManager.GetElectrodeDrawingCgmFilePath(ds.Name);//生成到本地文件夹
                            localFilePaths.Add(localFilePath);
                        }
                        // All drawing sheets of this electrode sheet are exported in one call; if
                        // it returns false, the bill is saved without PDFs.
                        if (ExportTools.ExportCGMs(sheet.DrawingSheets.ToArray(), localFilePaths.ToArray()))
                        {
                            foreach (var file in localFilePaths)
                            {
                                // The PDF path is the CGM path with ".cgm" replaced by ".pdf".
                                var pdfFilePath = file.Replace(".cgm", ".pdf");
                                var result = CgmFile2PdfFile.ConvertCgmToPdf(file, pdfFilePath);//转pdf
                                if (result)
                                {
                                    // The PDF is read into a FileContent tagged with the sheet's
                                    // mould ID.
                                    var fileContentPdf = LocalFileManager.GetFileContent(pdfFilePath, sheet.Attribute.Mould_ID, FileInformationTypeEnum.PDF);//转二进制数据                                   
                                    // Any earlier entry with the same file name is replaced, so a
                                    // bill holds at most one PDF per file name.
                                    var oldFiles = electrodeCoord.PdfFiles.Where(p => p.FileName == fileContentPdf.FileName).ToList();
                                    foreach (FileContent ole in oldFiles)
                                    {
                                        electrodeCoord.PdfFiles.Remove(ole);
                                    }
                                    electrodeCoord.PdfFiles.Add(fileContentPdf);
                                    pdfLocalFiles.Add(pdfFilePath);
                                }
                                else
                                {
                                    // A failed conversion is reported in the listing window and
                                    // the loop moves on to the next file.
                                    PubTools.ShowListingWindow($"{sheet.Attribute.Electorde_ID}.pdf {ElectrodeDrawingRes.No_drawings}");
                                }
                                // The CGM is deleted after each attempt, whether or not conversion
                                // succeeded.
                                System.IO.File.Delete(file);//删除本地文件
                            }
                        }
                    }
                    // Each bill is saved locally per sheet, including sheets that produced no PDF.
                    LocalFileManager.SaveElectrodeCoordinate(electrodeCoord);
                    electrodeCoords.Add(electrodeCoord);
                    k++;
                }
                // EDM list PDFs need both PDF export and the EDM list drawing, plus at least one
                // asm list sheet.
                if (data.ExportPDF && data.UseEDMListDrawing && dwgData.AsmListSheets != null && dwgData.AsmListSheets.Count > 0)
                {
                    foreach (var asmSheet in dwgData.AsmListSheets)
                    {
                        if (asmSheet.DrawingSheets == null || asmSheet.DrawingSheets.Count == 0)
                            continue;
                        var localFilePaths = new List<string>();
                        foreach (var ds in asmSheet.DrawingSheets)
                        {
                            var localFilePath = LocalFileManager.GetElectrodeDrawingCgmFilePath(ds.Name);
                            localFilePaths.Add(localFilePath);
                        }
                        if (ExportTools.ExportCGMs(asmSheet.DrawingSheets.ToArray(), localFilePaths.ToArray()))
                        {
                            foreach (var file in localFilePaths)
                            {
                                var pdfFilePath = file.Replace(".cgm", ".pdf");
                                if (CgmFile2PdfFile.ConvertCgmToPdf(file, pdfFilePath))
                                {
                                    // The model ID comes from Informaion.Mold_Number, then from
                                    // the first electrode sheet's Mould_ID, and otherwise stays
                                    // empty.
                                    var pdfSaveModelId = data.Informaion != null ? data.Informaion.Mold_Number : "";
                                    if (string.IsNullOrEmpty(pdfSaveModelId) && dwgData.Sheets.Count > 0)
                                    {
                                        pdfSaveModelId = dwgData.Sheets[0].Attribute.Mould_ID;
                                    }
                                    var fileContentPdf = LocalFileManager.GetFileContent(pdfFilePath, pdfSaveModelId, FileInformationTypeEnum.PDF);
                                    // Deduplicated by file name across all DrawingDatas, so a
                                    // later list PDF with the same name replaces an earlier one.
                                    var oldFiles = fileDatas.Where(p => p.FileName == fileContentPdf.FileName).ToList();
                                    foreach (FileContent ole in oldFiles)
                                    {
                                        fileDatas.Remove(ole);
                                    }
                                    fileDatas.Add(fileContentPdf);
                                    pdfLocalFiles.Add(pdfFilePath);
                                }
                                else
                                {
                                    PubTools.ShowListingWindow("EDM List " + ElectrodeDrawingRes.No_drawings);
                                }
                                System.IO.File.Delete(file);
                            }
                        }
                    }
                }
            }
            // 有电极坐标表或 AsmList PDF 时上传（无坐标表时电极侧可为空列表）
            if (data.UploadElectrodeData && (electrodeCoords.Count > 0 || fileDatas.Count > 0) && existsModels.Count > 0)
            {
                // Reached only when at least one electrode sheet exists, because existsModels
                // fills only from electrode sheets; EDM list PDFs alone are not uploaded.
                var um = new UploadManager();
                var uploadData = new UploadData();
                uploadData.ElectrodeCoordinates = electrodeCoords;
                uploadData.ElectrodePropertys = existsModels;
                uploadData.FileDatas = fileDatas;
                uploadData.PdfLocalFiles = pdfLocalFiles;
                uploadData.DeleteLocalExportFilesAfterUpload = data.DrawingConfig.DeleteLocalExportFilesAfterUpload;
                // With the function chain enabled the upload goes through UploadBillsSync;
                // otherwise it goes through UploadBills.
                if (GalnoZo.Config.ConfigData.Config.EnableFunctionChain)
                {
                    um.UploadBillsSync(uploadData);
                }
                else
                {
                    um.UploadBills(uploadData);
                }
            }
        }


        /// <summary>
        /// Assigns a modeling-view name to every ViewData of one DrawingData and saves one NX view
        /// per distinct pair of view type and matrix. For example, two sheets that each have an
        /// ElectrodeFrontView with equal matrices share one saved view. Deduplication covers
        /// electrode and asm list sheets of this DrawingData only.
        /// </summary>
        private void CreateModelingViews(ElectrodeDrawingData dwgData)
        {
            var workPart = NXOpen.Session.GetSession().Parts.Work;
            workPart.WCS.SetOriginAndMatrix(dwgData.PartPoint, dwgData.PartM3x3);//倾角加工的工件，UG视角需旋转,设置绝对坐标系
            var scaleNone = new Point3d(0, 0, 0);
            var createViews = new List<ViewData>();//已创建过的视图
            // Seeded with the part's existing custom view names, case-insensitively, so a
            // generated name never overwrites one of them.
            var existingViewNames = new HashSet<string>(workPart.Views.GetCustomViews(), StringComparer.OrdinalIgnoreCase);
            // Electrode sheets get names only when electrode drawing is on; asm list sheets are
            // always named, since the EDM list may still need them.
            if (data.UseElectrodeDrawing)
            {
                foreach (var sheetD in dwgData.Sheets)
                {
                    foreach (var viewD in sheetD.Views)
                    {
                        var createdView = createViews.FirstOrDefault(lv => lv.ElectrodeViewType == viewD.ElectrodeViewType && lv.ViewMatrix.Equals(viewD.ViewMatrix));
                        if (createdView != null)//如果前面已经有该视图
                        {
                            viewD.ViewName = createdView.ViewName;
                        }
                        else
                        {
                            viewD.ViewName = NextModelingViewName(viewD.ElectrodeViewType, existingViewNames);
                            createViews.Add(viewD);
                        }
                    }
                }
            }
            foreach (var sheetD in dwgData.AsmListSheets)
            {
                foreach (var viewD in sheetD.Views)
                {
                    var createdView = createViews.FirstOrDefault(lv => lv.ElectrodeViewType == viewD.ElectrodeViewType && lv.ViewMatrix.Equals(viewD.ViewMatrix));
                    if (createdView != null)
                    {
                        viewD.ViewName = createdView.ViewName;
                    }
                    else
                    {
                        viewD.ViewName = NextModelingViewName(viewD.ElectrodeViewType, existingViewNames);
                        createViews.Add(viewD);
                    }
                }
            }
            try
            {
                // The work view is reused for each saved view: it is rotated to the matrix with
                // zero translation and scale 0.1, then saved under the generated name with its
                // case kept.
                foreach (var viewD in createViews)
                {
                    var view = workPart.ModelingViews.WorkView;
                    view.SetRotationTranslationScale(viewD.ViewMatrix, scaleNone, 0.1);
                    workPart.Views.SaveAsPreservingCase(view, viewD.ViewName, true, true);
                }
            }
            finally
            {
                // Restores the original work view even if saving a view throws.
                data.OriginalPartState.ToOrigianWorkView();
            }
        }

        /// <summary>
        /// Returns a name of the form "ED{type in hex}_{run id}_{sequence in hex}"; for example,
        /// type 2 at sequence 10 gives "ED2_&lt;run id&gt;_A". If the name is already in the set,
        /// it takes the next sequence and tries again. Each returned name is added to the set.
        /// </summary>
        private string NextModelingViewName(ValvaNia.Entity.ViewTypeEnum viewType, HashSet<string> existingViewNames)
        {
            string viewName;
            do
            {
                viewNameSequence++;
                viewName = $"ED{((int)viewType):X}_{viewRunId}_{viewNameSequence:X}";
            }
            while (!existingViewNames.Add(viewName));
            return viewName;
        }

        /// <summary>
        /// Applies one of two presets to the work part. Without fine graphics it uses tolerance 10,
        /// faster quality and approximate fit. With fine graphics it uses tolerance 1, slower
        /// quality, exact fit, delayed view update and width-one visible and hidden lines. Both set
        /// the same annotation options, including the configured dimension precision. Errors are
        /// shown but not rethrown, so drawing continues with whatever was already applied.
        /// </summary>
        private void InitViewStyle()
        {
            drawingStyleSetting.InitNxToolDrawingStyle();
            if (!data.FineGraphics)
            {
                NXOpen.Drafting.PreferencesBuilder builder1 = null;
                try
                {
                    var oldPart = NXOpen.Session.GetSession().Parts.Work;
                    oldPart.ViewPreferences.General.Tolerance = 10;
                    oldPart.ViewPreferences.General.ViewQuality = NXOpen.Preferences.GeneralViewQualityOption.Faster;
                    oldPart.ViewPreferences.General.ViewRepresentation = NXOpen.Preferences.GeneralViewRepresentationOption.ApproxFit;
                    oldPart.ViewPreferences.General.LockmethodView = NXOpen.Preferences.GeneralViewLockmethodOption.No;
                    builder1 = oldPart.SettingsManager.CreatePreferencesBuilder();
                    builder1.AnnotationStyle.OrdinateStyle.DisplayZeroAtBaseline = false;
                    builder1.AnnotationStyle.DimensionStyle.DimensionValuePrecision = data.DrawingConfig.DimensionDecimalPlaces;
                    // Applies the table settings to all table sections.
                    builder1.TableSection.ApplyToAllSections = true;
                    builder1.AnnotationStyle.UnitsStyle.DisplayTrailingZeros = true;
                    builder1.AnnotationStyle.UnitsStyle.DecimalPointCharacter = NXOpen.Annotations.DecimalPointCharacter.Period;
                    builder1.Commit();
                }
                catch (Exception ex)
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show("Init View Style", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                }
                finally
                {
                    // The builder is destroyed whether Commit succeeded or threw.
                    builder1?.Destroy();
                }
            }
            else
            {
                NXOpen.Drafting.PreferencesBuilder builder2 = null;
                try
                {
                    var oldPart = NXOpen.Session.GetSession().Parts.Work;
                    oldPart.ViewPreferences.General.Tolerance = 1;
                    oldPart.ViewPreferences.General.ViewQuality = NXOpen.Preferences.GeneralViewQualityOption.Slower;
                    oldPart.ViewPreferences.General.ViewRepresentation = NXOpen.Preferences.GeneralViewRepresentationOption.Fit;
                    oldPart.ViewPreferences.General.LockmethodView = NXOpen.Preferences.GeneralViewLockmethodOption.Slow;
                    // View updates are delayed only in the fine preset; SingleDrawing still
                    // updates each sheet's views explicitly through UpdateViews once its views are
                    // placed.
                    oldPart.Preferences.Drafting.DelayViewUpdate = true;
                    builder2 = oldPart.SettingsManager.CreatePreferencesBuilder();
                    builder2.AnnotationStyle.OrdinateStyle.DisplayZeroAtBaseline = false;
                    builder2.AnnotationStyle.DimensionStyle.DimensionValuePrecision = data.DrawingConfig.DimensionDecimalPlaces;
                    builder2.TableSection.ApplyToAllSections = true;
                    builder2.AnnotationStyle.UnitsStyle.DisplayTrailingZeros = true;
                    builder2.AnnotationStyle.UnitsStyle.DecimalPointCharacter = NXOpen.Annotations.DecimalPointCharacter.Period;
                    //可见线和隐藏线宽度
                    builder2.ViewStyle.ViewStyleVisibleLines.VisibleWidth = NXOpen.Preferences.Width.One;
                    builder2.ViewStyle.ViewStyleHiddenLines.Width = NXOpen.Preferences.Width.One;

                    builder2.Commit();
                }
                catch (Exception ex)
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show("Init View Style", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                }
                finally
                {
                    builder2?.Destroy();
                }
            }
        }


        /// <summary>
        /// Builds one drawing sheet. If the sheet cannot be created it returns at once, and no
        /// views or labels are added. Per view, layers are set, then the view is imported, then it
        /// is dimensioned; this order matters because ViewDimension needs CreatedNewView, which
        /// ImportView sets. Labels come after all views, and the views are updated together at the
        /// end.
        /// </summary>
        private void SingleDrawing(SheetData sheet)
        {
            var newSheet = CreateDrawingSheet(sheet, data.DrawingConfig.ProjectionAngle);
            if (newSheet == null)
                return;
            // 设置标识属性
            var attr = new DrawingSheetAttribute();
            attr.Electorde_ID = sheet.Attribute.Electorde_ID;
            // The sheet attribute's creator is the configured default creator name, not the
            // electrode attribute's Creator.
            attr.Creator = GalnoZo.Config.ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
            attr.CreateAt = DateTime.Now;
            PropertyTool.SetProperty(attr, newSheet);

            // Later export steps read this list to find the sheets to turn into PDFs and to pick
            // the coordinates for workpiece export.
            sheet.DrawingSheets.Add(newSheet);//增加图纸
            var createdViews = new List<NXOpen.Drawings.DraftingView>();//已创建视图
            foreach (var viewD in sheet.Views)//开始添加视图
            {
                LayerOpenColse(viewD);
                createdViews.Add(ImportView(newSheet, viewD));
                ViewDimension(viewD);
            }
            SheetCreateLabels(sheet);
            NXOpen.Session.GetSession().Parts.Work.DraftingViews.UpdateViews(createdViews.ToArray());
        }

        /// <summary>
        /// 创建新图纸
        /// </summary>
        /// <param name="sheetD"></param>
        /// <param name="progectionAngle"></param>
        public NXOpen.Drawings.DrawingSheet CreateDrawingSheet(SheetData sheetD, SheetProjectionAngle progectionAngle)
        {
            // The sheet is made from the metric template at 1:1 scale. A second builder on the
            // committed sheet then applies the name again. The template path is the base parent
            // path concatenated directly with TemplateName. The projection angle is cast by
            // numeric value, so the two enums' values must line up. The first builder is destroyed
            // explicitly and the finally block destroys the second.
            NXOpen.Drawings.DraftingDrawingSheetBuilder builder1 = null;
            try
            {
                var workPart = NXOpen.Session.GetSession().Parts.Work;
                builder1 = workPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(null);
                builder1.AutoStartViewCreation = false;
                builder1.StandardMetricScale = DrawingSheetBuilder.SheetStandardMetricScale.TwoToOne;
                builder1.MetricSheetTemplateLocation = PubTools.GetBaseParentPath() + data.DrawingConfig.TemplateName;
                builder1.ScaleNumerator = 1;
                builder1.ScaleDenominator = 1;
                builder1.Units = DrawingSheetBuilder.SheetUnits.Metric;
                builder1.Name = sheetD.SheetName;
                builder1.ProjectionAngle = (NXOpen.Drawings.DrawingSheetBuilder.SheetProjectAngle)progectionAngle;
                var createSheet = builder1.Commit() as NXOpen.Drawings.DraftingDrawingSheet;
                builder1.Destroy();
                builder1 = workPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(createSheet);
                builder1.Name = sheetD.SheetName;
                builder1.Commit();
                return createSheet;
            }
            catch (Exception ex)
            {
                // Any failure shows an error box and returns null, and SingleDrawing then skips
                // this sheet.
                NXOpen.UI.GetUI().NXMessageBox.Show("Create Sheet", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                return null;
            }
            finally
            {
                builder1?.Destroy();
            }
        }

        /// <summary>
        /// Sets each of layers 1 to 256: a layer listed in OpenLayers becomes active and any other
        /// becomes inactive. The drawing layer is skipped so it stays the work layer. The state
        /// persists until the next view's call.
        /// </summary>
        private void LayerOpenColse(ViewData viewD)
        {
            for (int i = 1; i <= 256; i++)
            {
                if (i == data.DrawingConfig.DrawingLayer)
                    continue;
                if (viewD.OpenLayers.Contains(i))
                    ufs.Layer.SetStatus(i, UFConstants.UF_LAYER_ACTIVE_LAYER);
                else
                    ufs.Layer.SetStatus(i, UFConstants.UF_LAYER_INACTIVE_LAYER);
            }
        }

        /// <summary>
        /// Imports the named modeling view onto the sheet at a provisional point, then moves it to
        /// ViewCenterPoint. Erase objects and hidden components are blanked in the model during
        /// import, erased or hidden in the new drafting view, and then unblanked. As a result the
        /// model shows them again while the drawing view keeps them out.
        /// </summary>
        private NXOpen.Drawings.DraftingView ImportView(NXOpen.Drawings.DrawingSheet newSheet, ViewData viewD)
        {
            HideEraseObjects(viewD);//先隐藏不需要的物体
            //创建
            var workPart = NXOpen.Session.GetSession().Parts.Work;
            // Finds the view by the name CreateModelingViews assigned; the names must match
            // exactly.
            var modelingView = workPart.ModelingViews.FindObject(viewD.ViewName);
            var viewInfo = new UGDRAW.ViewInfo
            {
                view_scale = viewD.Scale,
                view_status = UGDRAW.ViewStatus.Selectable,
                anchor_point = Tag.Null,
                inherit_boundary = false,
                transfer_annotation = true,
                arrangement_name = "",
                model_name = "",
            };
            var ufSession = UFSession.GetUFSession();
            var modelPoint = new double[] { 100, 100, 0 };
            ufSession.Draw.ImportView(newSheet.Tag, modelingView.Tag, modelPoint, ref viewInfo, out Tag newViewTag);
            var newView = NXOpen.Utilities.NXObjectManager.Get(newViewTag) as NXOpen.Drawings.BaseView;
            viewD.CreatedNewView = newView;
            // The view style is changed and committed only when hidden lines should be invisible
            // or the shading is not wireframe. The shading option is cast by numeric value.
            if (viewD.HiddenlineFont || viewD.NxShadingRenderingStyle != NxShadingRenderingStyleOption.Wireframe)
            {
                if (viewD.HiddenlineFont)
                {
                    newView.Style.HiddenLines.HiddenlineFont = NXOpen.Preferences.Font.Invisible;
                }
                newView.Style.Shading.RenderingStyle = (NXOpen.Preferences.ShadingRenderingStyleOption)viewD.NxShadingRenderingStyle;
                newView.Commit();
            }
            EraseObjects(newView, viewD);
            ShowEraseObjects(viewD);
            ufSession.Draw.MoveView(newViewTag, viewD.ViewCenterPoint);
            return newView;
        }

        /// <summary>
        /// Blanks the same deduplicated set that ShowEraseObjects later unblanks, so every object
        /// blanked here is restored.
        /// </summary>
        private void HideEraseObjects(ViewData viewD)
        {
            var ufs = UFSession.GetUFSession();
            foreach (var item in GetDistinctEraseObjects(viewD))
            {
                ufs.Obj.SetBlankStatus(item.Tag, UFConstants.UF_OBJ_BLANKED);
            }
            foreach (var item in viewD.HideComponents)
            {
                ufs.Obj.SetBlankStatus(item.Tag, UFConstants.UF_OBJ_BLANKED);
            }
        }

        private void ShowEraseObjects(ViewData viewD)
        {
            var ufs = UFSession.GetUFSession();
            foreach (var item in GetDistinctEraseObjects(viewD))
            {
                ufs.Obj.SetBlankStatus(item.Tag, UFConstants.UF_OBJ_NOT_BLANKED);
            }
            foreach (var item in viewD.HideComponents)
            {
                ufs.Obj.SetBlankStatus(item.Tag, UFConstants.UF_OBJ_NOT_BLANKED);
            }
        }

        /// <summary>
        /// Hides components at the component level and erases the deduplicated objects from this
        /// drafting view only.
        /// </summary>
        private void EraseObjects(NXOpen.Drawings.BaseView NewView, ViewData viewD)
        {
            NewView.HideComponents(viewD.HideComponents.ToArray()); //消隐工件元素
            //消隐物体
            NewView.DependentDisplay.Erase(GetDistinctEraseObjects(viewD));
        }

        /// <summary>
        /// Drops nulls and keeps the first object for each Tag; for example, [a, null, a2, b] with
        /// a and a2 sharing a tag gives [a, b].
        /// </summary>
        private DisplayableObject[] GetDistinctEraseObjects(ViewData viewD)
        {
            return viewD.EraseObjects
                .Where(item => item != null)
                .GroupBy(item => item.Tag)
                .Select(group => group.First())
                .ToArray();
        }

        /// <summary>
        /// Adds annotations to the created view. The coordinate point is created first, because
        /// coordinate dimensions refer to its CoordinateTag. Other dimensions are added only when
        /// both objects are set. Leader notes are bound to the created view. Part and electrode
        /// front views also get an angle dimension from the parent sheet's line endpoints.
        /// </summary>
        private void ViewDimension(ViewData viewD)
        {
            if (viewD.CoordinatePoint != null)
            {
                viewD.CoordinatePoint.CoordinateTag = DimensionHelper.CreateCorrdinate(viewD.CoordinatePoint.PointTag, viewD.CreatedNewView.Name);
            }
            foreach (var dimData in viewD.DimensionObjects)
            {
                if (dimData.IsCoordinate)
                {
                    DimensionHelper.AddOriginDimension(viewD.CoordinatePoint.CoordinateTag, viewD.CreatedNewView.Name, dimData, data.DrawingConfig.DimensionDecimalPlaces);
                }
                else
                {
                    if (dimData.Object1 != null && dimData.Object2 != null)
                        DimensionHelper.AddDimension(dimData, viewD.CreatedNewView.Name, data.DrawingConfig.DimensionDecimalPlaces);
                }
            }
            foreach (var leaderNote in viewD.LeaderNoteObjects)
            {
                leaderNote.View = viewD.CreatedNewView;

                DimensionHelper.DrawLeaderNote(leaderNote);
            }
            
            if (viewD.ElectrodeViewType == ValvaNia.Entity.ViewTypeEnum.PartFrontView)
            {
                ViewAngleDimension(viewD, viewD.ParentSheetData.PartAngleCenterlineStart, viewD.ParentSheetData.PartAngleCenterlineEnd, viewD.ParentSheetData.PartAngleLineStart, viewD.ParentSheetData.PartAngleLineEnd);
            }
            else if (viewD.ElectrodeViewType == ValvaNia.Entity.ViewTypeEnum.ElectrodeFrontView)
            {
                ViewAngleDimension(viewD, viewD.ParentSheetData.ElectrodeAngleCenterlineStart, viewD.ParentSheetData.ElectrodeAngleCenterlineEnd, viewD.ParentSheetData.ElectrodeAngleLineStart, viewD.ParentSheetData.ElectrodeAngleLineEnd);
            }
        }

        /// <summary>
        /// Builds the two reference lines for an angle dimension while the drafting view is
        /// expanded, and stores them as Object1 (angle line) and Object2 (center line) before
        /// adding the dimension. If no angle dimension data exists it does nothing.
        /// </summary>
        private void ViewAngleDimension(ViewData viewD, Point3d centerLineStart, Point3d centerLineEnd, Point3d angleLineStart, Point3d angleLineEnd)
        {
            if (viewD.AngleDimensionObject == null)
                return;
            var workPart = data.DisplayPart;
            try
            {
                var angleDimensionData = viewD.AngleDimensionObject;
                viewD.CreatedNewView.Expand();
                // Each DimensionPoint starts at its line's start point, and its PointTag is then
                // replaced with the tag of the created line.
                var centerLine1 = new DimensionPoint(centerLineStart);
                var angleLine1 = new DimensionPoint(angleLineStart);
                var startCenterLinePoint = workPart.Curves.CreateLine(centerLineStart, centerLineEnd);
                startCenterLinePoint.Color = 186;//灰
                startCenterLinePoint.LineFont = NXOpen.DisplayableObject.ObjectFont.Centerline;
                startCenterLinePoint.LineWidth = NXOpen.DisplayableObject.ObjectWidth.One;
                startCenterLinePoint.RedisplayObject();
                var startAngleLinePoint = workPart.Curves.CreateLine(angleLineStart, angleLineEnd);
                startAngleLinePoint.Color = 186;//灰
                startAngleLinePoint.LineFont = NXOpen.DisplayableObject.ObjectFont.Centerline;
                startAngleLinePoint.LineWidth = NXOpen.DisplayableObject.ObjectWidth.One;
                startAngleLinePoint.RedisplayObject();
                centerLine1.PointTag = startCenterLinePoint.Tag;
                angleLine1.PointTag = startAngleLinePoint.Tag;
                angleDimensionData.Object1 = angleLine1;
                angleDimensionData.Object2 = centerLine1;
            }
            catch (Exception)
            {

            }
            finally
            {
                // Leaves the expanded view even if creating the lines threw.
                workPart.Views.UnexpandWork();
            }
            DimensionHelper.AddDimension(viewD.AngleDimensionObject, viewD.CreatedNewView.Name, data.DrawingConfig.DimensionDecimalPlaces);
        }

        /// <summary>
        /// Clones the configured labels for each sheet, because the change methods overwrite label
        /// names and those edits must not leak into the config or the next sheet. Multi-body
        /// renames run before the other changes.
        /// </summary>
        private void SheetCreateLabels(SheetData sheetD)
        {
            var viewLables = PubClass.Clone(data.DrawingConfig.ViewLabels);
            foreach (var vlable in viewLables)
            {
                if (sheetD.ExistMultiBody)//多体必单页
                    MultiBodyChange(sheetD, vlable);//修改为多体标签
                OtherAttributeChange(sheetD, vlable);//其他修改
                CreateLabel(vlable, sheetD);//创建标签
            }
        }

        /// <summary>
        /// Turns a few property labels into plain notes. Gap_Offset_Body becomes the localized
        /// spark-gap text when the attribute is true, and empty text otherwise. Design_Gap_Type
        /// becomes the display name of the matching DesignOffsetEnums field. Both become
        /// GenericNotes, so CreateLabel writes the Name as text.
        /// </summary>
        private void OtherAttributeChange(SheetData sheetD, ViewLable vlable)
        {
            var attr = sheetD.Attribute;
            switch (vlable.Name)
            {
                case "Gap_Offset_Body"://线切割放电间隙
                    if (attr.Gap_Offset_Body)
                    {
                        vlable.Name = ValvaNia.ElectrodeBase.CreateElectrodeBaseRes.Spark_gap_offset;
                    }
                    else
                    {
                        vlable.Name = string.Empty;
                    }
                    vlable.ViewLableType = ViewLableTypeEnum.GenericNotes;
                    break;
                case "Design_Gap_Type":
                    Type enumType = typeof(DesignOffsetEnums);
                    vlable.Name = PubClass.GetItemDispName(enumType.GetField(attr.Design_Gap_Type.ToString()));
                    vlable.ViewLableType = ViewLableTypeEnum.GenericNotes;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// For multi-body sheets, the Rough_Count and Semi_Finish_Count names are blanked on alien
        /// electrodes. Six property names gain a "_Multi" suffix, so the Property note created
        /// later uses that name. Any other name is unchanged.
        /// </summary>
        private void MultiBodyChange(SheetData sheetD, ViewLable vlable)
        {
            var attr = sheetD.Attribute;
            var mattr = sheetD.MultiBodyElectrode.MultiBodyAttribute;
            switch (vlable.Name)
            {
                case "Rough_Count":
                    if (attr.Object_Type == ObjectTypeEnum.AlienElectrode)
                        vlable.Name = "";
                    break;
                case "Semi_Finish_Count":
                    if (attr.Object_Type == ObjectTypeEnum.AlienElectrode)
                        vlable.Name = "";
                    break;
                case "Surface_Roughness":
                    vlable.Name = "Surface_Roughness_Multi";
                    break;
                case "Shake_Method":
                    vlable.Name = "Shake_Method_Multi";
                    break;
                case "Processing_Method":
                    vlable.Name = "Processing_Method_Multi";
                    break;
                case "Electrode_Shape":
                    vlable.Name = "Electrode_Shape_Multi";
                    break;
                case "Processing_Area":
                    vlable.Name = "Processing_Area_Multi";
                    break;
                case "EDM_Remaining_Height":
                    vlable.Name = "EDM_Remaining_Height_Multi";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Dispatches on the label type. Property and QR labels read from the first electrode
        /// object of the sheet. Most other types first fill Name with text and then add a free
        /// note. DrawingSavePath adds nothing.
        /// </summary>
        private void CreateLabel(ViewLable viewLable, SheetData sheetD)
        {
            switch (viewLable.ViewLableType)
            {
                case ViewLableTypeEnum.Property: //在图纸上添加属性标记
                    DimensionHelper.AddNoteByObject(viewLable, sheetD.ElectrodeNxObjects[0]);
                    break;
                case ViewLableTypeEnum.NumberQRCodde:
                    DimensionHelper.AddQRCode(viewLable, sheetD.ElectrodeNxObjects[0]);
                    break;
                case ViewLableTypeEnum.Date:
                    viewLable.Name = viewLable.FormatDate(DateTime.Now, "yyyy/M/d HH:mm:ss");
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.PageNumber:
                    // Gives for example "Page:2/5" for the second of five sheets in the same
                    // DrawingData.
                    viewLable.Name = string.Format("Page:{0}/{1}", sheetD.PageNumber, sheetD.ParentDrawingData.Sheets.Count);
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.Mapper:
                    viewLable.Name = GalnoZo.Config.ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.MoldParts:
                    // Component names each go on their own line, and a selected coordinate name is
                    // appended to the last one; for example, A and B with "C1" give "A" and
                    // "B_C1".
                    viewLable.Name = string.Join(Environment.NewLine, sheetD.ParentDrawingData.Workpiece.ComponentNames);
                    if (!string.IsNullOrWhiteSpace(sheetD.ParentDrawingData.SelectedCoordinateName))
                    {
                        viewLable.Name += "_" + sheetD.ParentDrawingData.SelectedCoordinateName;
                    }
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.Coordinate:
                    // The multi-workstation table is used only for a multi-station config on a
                    // multi-body sheet with more than one coordinate; every other case uses
                    // leader-note coordinate tables.
                    if (data.DrawingConfig.WorkstationType == WorkstationEnum.MultiStation && sheetD.MultiBodyElectrode != null && sheetD.ElectrodeCoordinates.Count > 1)
                    {
                        float pageWidth1 = data.DrawingConfig.PageSize.Width;
                        var multiWorkstationTable = new MultiWorkstationCoordTableHelp(sheetD.ElectrodeCoordinates, viewLable, data.DrawingConfig.DimensionDecimalPlaces, pageWidth1, data.DrawingConfig.MultiWorkstationCoordColumnLabels);
                        multiWorkstationTable.CreateTable();
                    }
                    else
                    {
                        var coordinateTable = new ElectrodeDrawCoordTableHelp(sheetD.ElectrodeCoordinates, viewLable, data.DrawingConfig.DimensionDecimalPlaces, data.DrawingConfig.CoordinateTableWidth);
                        coordinateTable.CreateTableLeaderNotes();
                    }
                    break;
                case ViewLableTypeEnum.PartPath:
                    viewLable.Name = sheetD.ParentDrawingData.DisplayPart.FullPath;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.DrawingSavePath:
                    break;
                case ViewLableTypeEnum.ElectrodeLayer:
                    viewLable.Name = sheetD.MainElectrodeLayer.ToString();
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.PartLayer:
                    viewLable.Name = string.Join(",", sheetD.ParentDrawingData.Workpiece.PartLayers.ToArray());
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.MultiBodiesElectrode:
                    AddMultiBodiesImage(viewLable, sheetD);
                    break;
                case ViewLableTypeEnum.WorkpieceSettingX:
                    viewLable.Name = sheetD.ParentDrawingData.WorkpieceRemarkData.RemarkX;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.WorkpieceSettingY:
                    viewLable.Name = sheetD.ParentDrawingData.WorkpieceRemarkData.RemarkY;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.WorkpieceSettingZ:
                    viewLable.Name = sheetD.ParentDrawingData.WorkpieceRemarkData.RemarkZ;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.GenericNotes:
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Places one bitmap per multi-body image in rows starting at the label position. Rows grow
        /// left when the label is in the right half of the sheet, and step downward when it is in
        /// the upper half. Image height is the font size, at least 1, and the gap is 8 percent of
        /// it, at least 2; a font size of 20 gives a gap of 2 and 50 gives 4. Margins are 5 from
        /// each side. The page defaults to 297 by 210 when no config is reachable.
        /// </summary>
        private void AddMultiBodiesImage(ViewLable viewLable, SheetData sheetD)
        {
            if (sheetD.MultiBodyElectrode == null)
                return;
            var generatedImagePaths = new List<string>();
            try
            {
                var imageDatas = GetMultiBodyImageDatas(sheetD);
                double sheetWidth = sheetD.ParentDrawingData?.DrawingConfig?.PageSize.Width ?? 297f;
                double sheetHeight = sheetD.ParentDrawingData?.DrawingConfig?.PageSize.Height ?? 210f;
                double imageHeight = Math.Max(viewLable.FontSize, 1d);
                double gap = Math.Max(imageHeight * 0.08d, 2d);
                bool rowGrowsLeft = viewLable.LabelPositionX >= sheetWidth / 2d;
                double rowDirection = viewLable.LabelPositionY >= sheetHeight / 2d ? -1d : 1d;
                double currentX = viewLable.LabelPositionX;
                double currentY = viewLable.LabelPositionY;
                double leftLimit = 5d;
                double rightLimit = sheetWidth - 5d;
                bool rightAnchoredDoubleWorkstation = false;
                bool isDoubleWorkstationPdf = sheetD.ParentDrawingData?.DrawingConfig?.WorkstationType == WorkstationEnum.MultiStation;
                // Multi-station drawings cap rows at 3 images when there are more than 6 images,
                // and at 2 otherwise; other drawings wrap only at the sheet limits.
                int imagesPerRow = isDoubleWorkstationPdf
                    ? (imageDatas.Count > 6 ? 3 : 2)
                    : int.MaxValue;
                var coordinateTableLabel = sheetD.ParentDrawingData?.DrawingConfig?.ViewLabels?
                    .FirstOrDefault(label => label.ViewLableType == ViewLableTypeEnum.Coordinate);
                // With a multi-station coordinate table, the images are tied to the table's
                // bounds. Rows start at the right limit, grow left and step down from the table
                // top; a top of 150 with height 20 and gap 2 puts the first row at 138 and the
                // next at 116.
                if (isDoubleWorkstationPdf && coordinateTableLabel != null && sheetD.ElectrodeCoordinates.Count > 1)
                {
                    MultiWorkstationCoordTableHelp.GetTableBounds(
                        coordinateTableLabel, sheetD.ElectrodeCoordinates.Count, (float)sheetWidth,
                        out leftLimit, out rightLimit, out double tableTopY,
                        sheetD.ParentDrawingData.DrawingConfig.MultiWorkstationCoordColumnLabels);
                    currentY = tableTopY - gap - imageHeight / 2d;
                    rowGrowsLeft = true;
                    rowDirection = -1d;
                    rightAnchoredDoubleWorkstation = true;
                }
                double previousWidth = 0d;
                int imagesInRow = 0;
                foreach (var item in imageDatas)
                {
                    // Images that fail to produce a file are skipped without taking a slot in the
                    // row.
                    item.CreateBmp();
                    var imagePath = item.BmpPath;
                    if (string.IsNullOrEmpty(imagePath) || !File.Exists(imagePath))
                        continue;
                    generatedImagePaths.Add(imagePath);
                    var imageWidth = GetDrawingImageWidth(imagePath, imageHeight);
                    if (imagesInRow == 0)
                    {
                        currentX = rightAnchoredDoubleWorkstation
                            ? rightLimit - imageWidth / 2d
                            : viewLable.LabelPositionX;
                    }
                    else
                    {
                        // The next centre is the previous centre plus or minus half of each width
                        // plus the gap; at X 200, previous width 30, width 20 and gap 2, growing
                        // right, it is 227, and it wraps if 237 exceeds the right limit.
                        double proposedCenterX = currentX + (rowGrowsLeft ? -(previousWidth / 2d + gap + imageWidth / 2d) : previousWidth / 2d + gap + imageWidth / 2d);
                        bool exceedsSheet = rowGrowsLeft
                            ? proposedCenterX - imageWidth / 2d < leftLimit
                            : proposedCenterX + imageWidth / 2d > rightLimit;
                        // A wrap resets X to the row start, moves Y by one image height plus the
                        // gap in the row direction, and starts the count again.
                        if (imagesInRow >= imagesPerRow || exceedsSheet)
                        {
                            currentX = rightAnchoredDoubleWorkstation
                                ? rightLimit - imageWidth / 2d
                                : viewLable.LabelPositionX;
                            currentY += rowDirection * (imageHeight + gap);
                            imagesInRow = 0;
                        }
                        else
                        {
                            currentX = proposedCenterX;
                        }
                    }

                    var imageViewLabel = new ViewLable();
                    // Each image gets its own copy of the label, so the shared label's position is
                    // never changed.
                    ReflectionTool.Clone(viewLable, ref imageViewLabel);
                    imageViewLabel.LabelPositionX = currentX;
                    imageViewLabel.LabelPositionY = currentY;
                    DimensionHelper.SheetImportImage(imageViewLabel, imagePath);
                    // Imported images are dropped from the cleanup list and stay on disk; only
                    // images that were generated but never imported are deleted in the finally
                    // block.
                    generatedImagePaths.Remove(imagePath);
                    previousWidth = imageWidth;
                    imagesInRow++;
                }
            }
            catch (Exception e)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("AddMultiBodiesImage ", NXMessageBox.DialogType.Error, e.Message + e.StackTrace);
            }
            finally
            {
                foreach (var imagePath in generatedImagePaths)
                {
                    if (File.Exists(imagePath))
                        File.Delete(imagePath);
                }
            }
        }

        /// <summary>
        /// Picks one electrode object per distinct WorkpiecePosition among MultiCompTypeLarge and
        /// AlienElectrode objects, keeping the first found. Objects whose attribute fails to load
        /// are skipped. With one position or none it returns just the sheet's own data. Otherwise
        /// it orders by position and reuses the sheet's data for its own position.
        /// </summary>
        private List<MultiBodyElectrodeData> GetMultiBodyImageDatas(SheetData sheetD)
        {
            var imageObjects = new Dictionary<int, NXOpen.NXObject>();
            foreach (var electrodeObject in sheetD.ElectrodeNxObjects)
            {
                if (electrodeObject == null)
                    continue;
                try
                {
                    var attr = PropertyTool.GetProperty<DormeTia.MultiBodyElectrodeAttribute>(electrodeObject);
                    if (attr == null || (attr.Object_Type != ObjectTypeEnum.MultiCompTypeLarge
                        && attr.Object_Type != ObjectTypeEnum.AlienElectrode))
                    {
                        continue;
                    }
                    if (!imageObjects.ContainsKey(attr.WorkpiecePosition))
                    {
                        imageObjects.Add(attr.WorkpiecePosition, electrodeObject);
                    }
                }
                catch (Exception)
                {
                }
            }

            if (imageObjects.Count <= 1)
            {
                return new List<MultiBodyElectrodeData> { sheetD.MultiBodyElectrode };
            }

            var imageDatas = new List<MultiBodyElectrodeData>();
            foreach (var item in imageObjects.OrderBy(item => item.Key))
            {
                var imageData = sheetD.MultiBodyElectrode.MultiBodyAttribute != null
                    && sheetD.MultiBodyElectrode.MultiBodyAttribute.WorkpiecePosition == item.Key
                    ? sheetD.MultiBodyElectrode
                    : CreateMultiBodyImageData(item.Value, sheetD.MultiBodyElectrode.SystemScale);
                if (imageData != null)
                    imageDatas.Add(imageData);
            }
            // Falls back to the sheet's own data when every extra object failed to build.
            return imageDatas.Count > 0 ? imageDatas : new List<MultiBodyElectrodeData> { sheetD.MultiBodyElectrode };
        }

        /// <summary>
        /// Builds image data for another electrode object and returns null if either attribute is
        /// missing or any step throws. A scale of zero or less becomes 1. For alien electrodes the
        /// spark gap types are split on commas with empties dropped, so "A,,B" gives A and B, and
        /// null gives an empty list.
        /// </summary>
        private MultiBodyElectrodeData CreateMultiBodyImageData(NXOpen.NXObject electrodeObject, double systemScale)
        {
            try
            {
                var attr = PropertyTool.GetProperty<DormeTia.MultiBodyElectrodeAttribute>(electrodeObject);
                var electrodeAttr = PropertyTool.GetProperty<ElectrodeAttribute>(electrodeObject);
                if (attr == null || electrodeAttr == null)
                    return null;

                var data = new MultiBodyElectrodeData(electrodeObject)
                {
                    IsDrawing = true,
                    MultiBodyAttribute = attr,
                    SystemScale = systemScale > 0d ? systemScale : 1d
                };
                data.ElectrodeData.Attribute = electrodeAttr;
                if (attr.Object_Type == ObjectTypeEnum.AlienElectrode)
                {
                    data.SparkGapTypes = (attr.Spark_Gap_Types ?? "")
                        .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                        .ToList();
                }
                return data;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Keeps the bitmap's aspect ratio at the given drawing height; 400 by 200 pixels at height
        /// 20 gives width 40, and a zero-height image is treated as square. The using block
        /// releases the file, which Image.FromFile keeps locked, so it can be deleted later.
        /// </summary>
        private double GetDrawingImageWidth(string filePath, double drawingHeight)
        {
            using (var image = Image.FromFile(filePath))
            {
                return image.Height > 0 ? drawingHeight * image.Width / image.Height : drawingHeight;
            }
        }

        #endregion
    }
}
