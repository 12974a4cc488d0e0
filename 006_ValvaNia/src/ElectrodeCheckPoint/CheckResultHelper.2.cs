/*
 * Builds measurement report drawings for one electrode at a time inside NX. GetData takes a
 * barcode and closes the previous part through ClearPrt. It then loads electrode information,
 * check points and check results from the automation server, copies the electrode's .prt file from
 * a read-only share and opens it. ToDrawing then works on that same current record: it lays out
 * one drawing sheet per SheetData, each with a base view, leader notes and labels, optionally
 * prints, and exports the sheets to CGM and then PDF, optionally uploading them. GetData must
 * succeed before ToDrawing, and PrintResult and ExportPdf only act once CreateDrawing has filled
 * the record's sheet list.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia.Server;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Upload;
using GalnoZo.Config.Measurement;
using GalnoZo;
using System.Reflection;
using NXOpen.Utilities;
using ValvaNia.Export.DataExportTools;
using ValvaNia.PublicForm;

namespace ValvaNia.ElectrodeCheckPoint
{
    /// <summary>
    /// Keeps one current record in CurCheckResultData, and every drawing, print and export method
    /// reads it rather than taking it as a parameter.
    /// </summary>
    public class CheckResultHelper
    {
        /// <summary>
        /// Each GetData call appends the record it creates here, and ClearPrt removes the current
        /// record before it closes its part.
        /// </summary>
        public List<CheckResultData> Datas;

        /// <summary>
        /// Set by GetData. ClearPrt sets it back to null only when it actually closed a loaded
        /// part, so the record stays current if no work part was open.
        /// </summary>
        private CheckResultData CurCheckResultData { get; set; }

        /// <summary>
        /// When true, ShowMsn writes to the listing window instead of showing message boxes,
        /// ClearPrt skips the unsaved-upload confirmation, and CreateDrawing does not switch to the
        /// drafting application.
        /// </summary>
        public bool IsAutomatic { set; get; }

        

        /// <summary>
        /// When true, ToDrawing sends the sheets to the printer before exporting the PDFs.
        /// </summary>
        public bool IsAutoPrint { set; get; }

        /// <summary>
        /// When true, ExportPdf passes the PDF contents it collected to UploadManager, even when
        /// that list is empty.
        /// </summary>
        public bool IsUploadData { set; get; }
        /// <summary>
        /// Only SaveFilePath is read from this config. The read-only path, folders, template,
        /// drawing layer, printer and labels come from the record's own ResultConfig.
        /// </summary>
        public MeasurementResultTepmlate ResultConfig { set; get; }

        /// <summary>
        /// True only while ToDrawing runs, and cleared in its finally block, so early returns and
        /// exceptions also reset it.
        /// </summary>
        public bool IsBusy { set; get; }


        /// <summary>
        /// Becomes true once Down_ElePrt copies a part into the configured SaveFilePath, and
        /// nothing shown resets it. From then on, ClearPrt keeps the copied .prt files and
        /// ExportPdf keeps the PDFs for every later record handled by this helper.
        /// </summary>
        private bool isTemp;
        private NXOpen.UF.UFSession ufSession;
        public CheckResultHelper()
        {
            Datas = new List<CheckResultData>();
            isTemp = false;
            // Used for status-bar messages and for setting layer status.
            ufSession = NXOpen.UF.UFSession.GetUFSession();
            Datas = new List<CheckResultData>();
            ResultConfig = ConfigData.Config.DefaultElectrodeMeasurementResultConfig;
        }

        /// <summary>
        /// Does nothing when no record is loaded. Otherwise it runs view calculation, sheet
        /// creation, optional printing and PDF export in that order, and stops at the first step
        /// that reports failure. Exceptions are shown as errors.
        /// </summary>
        public void ToDrawing()
        {
            if (CurCheckResultData == null) { return; }
            IsBusy = true;
            try
            {

                // For data-transfer records, the Electorde_ID attribute of the opened part must
                // equal KeyId, the PoleId returned by the server. Otherwise the report would be
                // drawn from the wrong part, so the run stops with a prompt.
                if (CurCheckResultData.ResultDataType == ResultDataEnum.DataTransfer)
                {
                    string PoleID = CurCheckResultData.checkPart.EleAttribute.Electorde_ID;
                    if (PoleID != CurCheckResultData.KeyId)
                    {
                        ShowMsn(PoleID + " 打开的图档编号不一致！", false);
                        return;
                    }
                }

                // A false result ends the run without any message from this method.
                if (!CurCheckResultData.CalcViewData())
                {
                    return;
                }

                if (!CreateDrawing())
                {
                    return;
                }

                if (IsAutoPrint)
                {
                    PrintResult();
                }

                // Runs whether or not printing was requested.
                ExportPdf();

            }
            catch (Exception ex)
            {
                ShowMsn("CheckResultHelper ToDrawing" + ex.Message, true);
            }
            finally { IsBusy = false; }
        }

        /// <summary>
        /// Returns the RunResult without setting Result when the barcode is empty or when the user
        /// cancels closing the previous part. Any server, download or load failure returns Result
        /// -1, and the new record stays current and in Datas.
        /// </summary>
        public RunResult GetData(string BarcodeId)
        {
            RunResult runResult = new RunResult();

            if (string.IsNullOrEmpty(BarcodeId))
                return runResult;

            // Closing the previous part first keeps only one electrode part open and lets the user
            // refuse to drop results that were not uploaded.
            if (!ClearPrt())
            {
                return runResult;
            }

            CurCheckResultData = new CheckResultData();
            Datas.Add(CurCheckResultData);

            // 获取测量数据
            var getElectrodeInformationServerServiceResult = ServerEntrance.GetElectrodeInformationByBarCode(BarcodeId.Trim(), ConfigData.Config.DefaultAutomationServerConfig);
            if (getElectrodeInformationServerServiceResult.Result < 0)
            {
                runResult.Result = -1;
                runResult.ResultInfo = getElectrodeInformationServerServiceResult.ResultInfo;
                return runResult;
            }

            var ele = getElectrodeInformationServerServiceResult.Tag;

            CurCheckResultData.ElectrodeInfo = ele;
            // For example, PoleId "E01" and PoleName "CORE" give "E01-CORE". This name becomes the
            // local file name and is written onto every sheet.
            CurCheckResultData.ElectrodeName = ele.PoleId + "-" + ele.PoleName;
            // KeyId names the source file KeyId.prt and is the value ToDrawing compares against
            // the part attribute.
            CurCheckResultData.KeyId = ele.PoleId;
            CurCheckResultData.BarcodeId = ele.BarcodeId;
            CurCheckResultData.MouldId = ele.MouldId;
            // Must run before the download: it fills the check points and check results and
            // rejects electrodes that have no plan or no measurement.
            runResult = GetCheckType();
            if (runResult.Result < 0)
                return runResult;

            runResult = Down_ElePrt();
            if (runResult.Result < 0)
                return runResult;

            ufSession.Ui.SetStatus("图档下载完成!正在打开图档...");
            // If LoadPart returns false, ElePart stays unset, CalcPart is skipped, and only the
            // final check on CheckResultAll decides the result.
            if (PubTools.LoadPart(CurCheckResultData.EleFile))
            {
                // The freshly loaded part is expected to be the work part. A null work part ends
                // with Result -1.
                CurCheckResultData.ElePart = NXOpen.Session.GetSession().Parts.Work;
                if (CurCheckResultData.ElePart == null)
                {
                    runResult.Result = -1;
                    return runResult;
                }
                ufSession.Ui.SetStatus("图档加载完毕!正在读取图档信息...");
                runResult = CurCheckResultData.CalcPart();
                if (runResult.Result < 0)
                {
                    return runResult;
                }

            }

            if (CurCheckResultData.CheckResultAll == null || CurCheckResultData.CheckResultAll.Count == 0)
            {
                //此电极还没有测量
                runResult.Result = -1;
                runResult.ResultInfo = "电极未测量，没有报告数据！";
            }
            return runResult;
        }
        /// <summary>
        /// Both server requests are made before either result is checked, and a check-point failure
        /// is reported ahead of a check-result failure. Check results are keyed by barcode, while
        /// check points are keyed by PoleId.
        /// </summary>
        private RunResult GetCheckType()
        {
            RunResult runResult = new RunResult();
            if (CurCheckResultData == null
                || CurCheckResultData.ElectrodeInfo == null)
            {
                runResult.Result = -1;
                return runResult;
            }

            var getEleCheckServiceResult = ServerEntrance.GetCheckPoints(CurCheckResultData.ElectrodeInfo.PoleId, ConfigData.Config.DefaultAutomationServerConfig);
            var getCheckResultServiceResult = ServerEntrance.GetElectrodeCheckResults(
                CurCheckResultData.ElectrodeInfo.BarcodeId, ConfigData.Config.DefaultAutomationServerConfig);

            if (getEleCheckServiceResult.Result < 0)
            {
                runResult.Result = -1;
                runResult.ResultInfo = getEleCheckServiceResult.ResultInfo;
                return runResult;
            }
            CurCheckResultData.EleCheckDatas = getEleCheckServiceResult.Tag;

            if (getCheckResultServiceResult.Result < 0)
            {

                runResult.Result = -1;
                runResult.ResultInfo = getCheckResultServiceResult.ResultInfo;
                return runResult;
            }

            CurCheckResultData.CheckResultAll = getCheckResultServiceResult.Tag;

            // An empty check-point list returns -1 with no ResultInfo text.
            if (CurCheckResultData.EleCheckDatas == null || CurCheckResultData.EleCheckDatas.Count == 0)
            {
                //电极还未设置规划
                //此电极未检测
                runResult.Result = -1;
                return runResult;
            }

            if (CurCheckResultData.CheckResultAll != null && CurCheckResultData.CheckResultAll.Count > 0)
            {
                // If the record already has a selected type, both the type list and the selection
                // are left as they are.
                if (string.IsNullOrEmpty(CurCheckResultData.SelectCheckType))
                {
                    //获取此数据的检测类型
                    CurCheckResultData.CheckTypes.Clear();
                    // For results whose types are A, B and A, CheckTypes receives A and B, and
                    // SelectCheckType is the first element of that distinct sequence.
                    IEnumerable<string> types = CurCheckResultData.CheckResultAll.Select(cr => cr.CheckType).Distinct();
                    foreach (string ra in types)
                    {
                        CurCheckResultData.CheckTypes.Add(ra);
                    }
                    CurCheckResultData.SelectCheckType = types.First();
                }
            }
            else
            {
                //未检测
                runResult.Result = -1;
                runResult.ResultInfo = "电极未检测，没有检测报告！";
                return runResult;
            }

            return runResult;
        }
        /// <summary>
        /// 下载图档
        /// </summary>
        /// <returns></returns>
        private RunResult Down_ElePrt()
        {
            RunResult runResult = new RunResult();

            string path = string.Empty;
            if (CurCheckResultData.ResultDataType == ResultDataEnum.DataTransfer)
            {
                // Data-transfer records come from the electrode folder, and other records come
                // from the part QC folder. The Replace collapses doubled backslashes: with an
                // empty folder name and MouldId "M100", the text "M100\\" becomes "M100\".
                path = Path.Combine(
                        CurCheckResultData.ResultConfig.ReadOnlyFilePath,
                        ($"{CurCheckResultData.MouldId}\\{CurCheckResultData.ResultConfig.ElectrodeFolder}\\").Replace(@"\\", @"\")
                        );
            }
            else
            {
                path = Path.Combine(
                        CurCheckResultData.ResultConfig.ReadOnlyFilePath,
                        ($"{CurCheckResultData.MouldId}\\{CurCheckResultData.ResultConfig.PartQCFolder}\\").Replace(@"\\", @"\")
                        );
            }

            string sourceFile = Path.Combine(path, CurCheckResultData.KeyId + ".prt");
            if (!File.Exists(sourceFile))
            {
                runResult.Result = -1;
                runResult.ResultInfo = sourceFile + ToolsRes.The_drawing_file_does_not_exist;
                return runResult;
            }

            // By default the copy goes to Temp under the application folder, named after
            // ElectrodeName rather than KeyId.
            string DestinationFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", CurCheckResultData.ElectrodeName + ".prt");
            // A SaveFilePath that does not exist is not created. The Temp folder is used instead,
            // and isTemp stays unchanged.
            if (!string.IsNullOrEmpty(ResultConfig.SaveFilePath) && Directory.Exists(ResultConfig.SaveFilePath))
            {
                DestinationFile = Path.Combine(ResultConfig.SaveFilePath, CurCheckResultData.MouldId, CurCheckResultData.ElectrodeName + ".prt");
                isTemp = true;
            }

            try
            {
                FileInfo fileInfo = new FileInfo(DestinationFile);
                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }
                // An existing copy is deleted before overwriting, so a stale file of the same name
                // is replaced.
                if (File.Exists(DestinationFile))
                {
                    File.Delete(DestinationFile);
                }
                File.Copy(sourceFile, DestinationFile, true);
                CurCheckResultData.EleFile = DestinationFile;
            }
            catch (Exception ex)
            {
                // Any IO error becomes Result -1 with the message prefixed by "LoadElePrt".
                runResult.Result = -1;
                runResult.ResultInfo = "LoadElePrt " + ex.Message;
            }

            return runResult;
        }

        /// <summary>
        /// Returns false only when the user cancels the confirmation, in which case the part stays
        /// open. The record has already been removed from Datas at that point.
        /// </summary>
        public bool ClearPrt()
        {
            //清理当前的图档
            if (CurCheckResultData == null)
            {
                return true;
            }
            Datas.Remove(CurCheckResultData);

            // The prompt appears only in manual mode, when results exist and UpdateState shows
            // they were not uploaded.
            if (!IsAutomatic && !CurCheckResultData.UpdateState && CurCheckResultData.CheckResults != null && CurCheckResultData.CheckResults.Count > 0)
            {
                //如果不是自动模式下，且未上传
                DialogResult result = MessageBox.Show("图档未上传是否关闭图档！",
                    ToolsRes.Prompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                if (result == DialogResult.Cancel)
                {
                    return false;
                }
            }
            var FirstPart = NXOpen.Session.GetSession().Parts.Work;

            // The part is closed only when NX has a work part and the record holds a loaded part.
            // Closing uses the session's responses for modified parts.
            if (FirstPart != null && CurCheckResultData.ElePart != null)
            {
                CurCheckResultData.ElePart.Close(
                    NXOpen.BasePart.CloseWholeTree.False,
                    NXOpen.BasePart.CloseModified.UseResponses,
                    null);
                try
                {
                    // The local copy is removed only when it went to the Temp folder. Delete
                    // errors are ignored, so a locked file does not block the next barcode.
                    if (File.Exists(CurCheckResultData.EleFile) && !isTemp)
                    {
                        File.Delete(CurCheckResultData.EleFile);
                    }
                }
                catch (Exception)
                {


                }
                CurCheckResultData = null;
            }
            return true;

        }

        /// <summary>
        /// 创建图纸
        /// </summary>
        /// <returns></returns>
        private bool CreateDrawing()
        {

            // Clearing the list means print and export only see sheets created in this run.
            CurCheckResultData.CurDrwSheets.Clear();

            // Centerlines are turned off on the work part before any view is imported.
            NXOpen.Session.GetSession().Parts.Work.ViewPreferences.General.Centerlines = false;
            ValvaNia.PublicForm.ProgressManager.SetProgress(ElectrodeDrawing.ElectrodeDrawingRes.Drawing, ElectrodeDrawing.ElectrodeDrawingRes.Drawing, 0, 0);

            try
            {
                // The drawing layer is made active first, and SetLayers skips it, so sheet objects
                // stay visible.
                ufSession.Layer.SetStatus(CurCheckResultData.ResultConfig.DrawingLayer, NXOpen.UF.UFConstants.UF_LAYER_ACTIVE_LAYER);

                int i = 1;
                int max = CurCheckResultData.Sheetds.Count;
                foreach (CheckResultData.SheetData sheetdata in CurCheckResultData.Sheetds)
                {
                    ValvaNia.PublicForm.ProgressManager.SetProgress(ElectrodeDrawing.ElectrodeDrawingRes.Drawing, sheetdata.SheetName, max, i);
                    CreateSheet(sheetdata, CurCheckResultData.ElectrodeInfo);
                    i++;
                }

                // Only in manual mode does it switch NX to the drafting application so the user
                // sees the sheets.
                if (!IsAutomatic)
                {
                    NXOpenAPI.NoUI_ToUG_APP_DRAFTING();
                }
            }
            catch (Exception ex)
            {
                ShowMsn("CreateDrawing" + ex.Message, true);
                return false;
            }
            finally { ValvaNia.PublicForm.ProgressManager.Close(); }
            return true;
        }
        /// <summary>
        /// Order matters here. Layers are set before the view is imported, and leader notes are
        /// drawn only after CreateBaseView has stored the new view in CreatedNewView. The finished
        /// sheet joins CurDrwSheets for printing and export.
        /// </summary>
        private void CreateSheet(CheckResultData.SheetData SheetPara, ElectrodeInformation PoleInfo)
        {
            var sheet = CreateDrawingSheet(SheetPara.SheetName, CurCheckResultData.ResultConfig.TemplateName, SheetProjectionAngle.Third);

            // Writes the selected check type and electrode name onto the sheet through
            // PropertyTool.SetAttribute.
            ValvaNia.Utils.PropertyTool.SetAttribute(sheet, CurCheckResultData.SelectCheckType, CurCheckResultData.ElectrodeName);
            CurCheckResultData.CurDrwSheets.Add(sheet);

            List<NXOpen.Drawings.DraftingView> draftingViews = new List<NXOpen.Drawings.DraftingView>();

            SetLayers(SheetPara.MainView);
            draftingViews.Add(CreateBaseView(sheet, SheetPara.MainView));

            //绘图说明文字
            foreach (LeaderNoteObject note in SheetPara.LeaderNotes)
            {
                note.View = SheetPara.MainView.CreatedNewView;
                DimensionHelper.DrawSymbolLeaderNote(note);
            }

            ////添加页脚
            AddViewLables(SheetPara, PoleInfo);
            // Only the main base view of this sheet is updated.
            NXOpen.Session.GetSession().Parts.Work.DraftingViews.UpdateViews(draftingViews.ToArray());


        }
        /// <summary>
        /// Goes through layers 1 to 256. Layers listed in OpenLayers get work-layer status, all
        /// others become inactive, and the drawing layer is skipped so it keeps the active status
        /// CreateDrawing gave it.
        /// </summary>
        private void SetLayers(CheckResultData.ViewData viewInfo)
        {
            for (int i = 1; i <= 256; i++)
            {
                if (i == CurCheckResultData.ResultConfig.DrawingLayer)
                {
                    continue;
                }
                //设置图层
                if (viewInfo.OpenLayers.Contains(i))
                    ufSession.Layer.SetStatus(i, NXOpen.UF.UFConstants.UF_LAYER_WORK_LAYER);
                else
                    ufSession.Layer.SetStatus(i, NXOpen.UF.UFConstants.UF_LAYER_INACTIVE_LAYER);
            }
        }

        /// <summary>
        /// Finds the named modeling view in the work part and imports it onto the sheet at (100,
        /// 100, 0) with the configured scale, transferring annotations. It then moves the view to
        /// ViewCenterPoint. An unknown view name raises an exception, which CreateDrawing catches
        /// and reports.
        /// </summary>
        private NXOpen.Drawings.DraftingView CreateBaseView(NXOpen.Drawings.DrawingSheet sheet, CheckResultData.ViewData viewInfo)
        {
            NXOpen.Part work = NXOpen.Session.GetSession().Parts.Work;
            NXOpen.ModelingView modelingView
                = work.ModelingViews.FindObject(viewInfo.ViewName) as NXOpen.ModelingView;
            NXOpen.UF.UFDraw.ViewInfo UGViewInfo = new NXOpen.UF.UFDraw.ViewInfo();
            UGViewInfo.view_scale = viewInfo.Scale;
            UGViewInfo.view_status = NXOpen.UF.UFDraw.ViewStatus.ReferenceView;
            UGViewInfo.anchor_point = Tag.Null;
            UGViewInfo.inherit_boundary = false;
            UGViewInfo.transfer_annotation = true;
            UGViewInfo.arrangement_name = "";
            UGViewInfo.model_name = "";

            NXOpen.UF.UFSession theUfSession = NXOpen.UF.UFSession.GetUFSession();

            double[] origin = { 100, 100, 0 };
            Tag newView;
            theUfSession.Draw.ImportView(sheet.Tag, modelingView.Tag, origin, ref UGViewInfo, out newView);

            NXOpen.Drawings.BaseView baseView
                = NXOpen.Utilities.NXObjectManager.Get(newView) as NXOpen.Drawings.BaseView;
            viewInfo.CreatedNewView = baseView;
            // The style is changed and committed only when hidden lines should be invisible or
            // shading is not wireframe. A plain wireframe view keeps its imported style.
            if (viewInfo.HiddenlineFont || viewInfo.NxShadingRenderingStyle != NxShadingRenderingStyleOption.Wireframe)
            {
                if (viewInfo.HiddenlineFont)
                {
                    baseView.Style.HiddenLines.HiddenlineFont = NXOpen.Preferences.Font.Invisible;
                }
                baseView.Style.Shading.RenderingStyle = viewInfo.NxShadingRenderingStyle;
                baseView.Commit();
            }
            theUfSession.Draw.MoveView(newView, viewInfo.ViewCenterPoint);
            return baseView;
        }
        /// <summary>
        /// 添加图页的相关文字
        /// </summary>
        /// <param name="para"></param>
        private void AddViewLables(CheckResultData.SheetData SheetPara, ElectrodeInformation PoleInfo)
        {
            List<MeasurementResultLabel> labels = PubClass.Clone(CurCheckResultData.ResultConfig.ViewLabels);

            MeasurementResultData mt = new MeasurementResultData(PoleInfo);

            foreach (MeasurementResultLabel label in labels)
            {
                ViewLable tmp = null;
                if (label.ViewLableType == ViewLableTypeEnum.Name)
                {
                    bool IsClean = false;
                    //判断是不是 模板参数名称
                    PropertyInfo[] ps = typeof(MeasurementResultData).GetProperties();
                    // Matching is exact and case-sensitive against every public property of
                    // MeasurementResultData. For example, a label whose Name equals a property
                    // holding "M100" gets the text "M100".
                    foreach (PropertyInfo p in ps)
                    {
                        if (label.Name == p.Name)
                        {
                            label.Name = p.GetValue(mt).ToString();
                            IsClean = true;
                        }
                    }
                    // Labels resolved from a property are placed at once with no part and skip
                    // AddViewLable. All other labels go through the type switch below.
                    if (IsClean)
                    {
                        ReflectionTool.Clone(label, ref tmp);
                        DimensionHelper.AddNoteByObject(tmp, null);
                        continue;
                    }

                }
                ReflectionTool.Clone(label, ref tmp);
                AddViewLable(tmp, SheetPara);
            }
        }

        /// <summary>
        /// Name labels pass the electrode part to AddNoteByObject, while date, page and creator
        /// labels pass null. Quantity labels and any other type add nothing.
        /// </summary>
        private void AddViewLable(ViewLable label, CheckResultData.SheetData sheetPara)
        {
            switch (label.ViewLableType)
            {
                case ViewLableTypeEnum.Name:
                    DimensionHelper.AddNoteByObject(label, CurCheckResultData.ElePart);
                    break;
                case ViewLableTypeEnum.Quantity:
                    break;
                case ViewLableTypeEnum.Date:
                    // Uses the current culture's short date format.
                    label.Name = DateTime.Now.ToShortDateString();
                    DimensionHelper.AddNoteByObject(label, null);
                    break;
                case ViewLableTypeEnum.Page:
                    // Sheet 2 of a three-sheet report reads "Page:2/3".
                    label.Name = string.Format("Page:{0}/{1}", sheetPara.PageNumber, CurCheckResultData.Sheetds.Count);
                    DimensionHelper.AddNoteByObject(label, null);
                    break;
                case ViewLableTypeEnum.Creator:
                    label.Name = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
                    DimensionHelper.AddNoteByObject(label, null);
                    break;
            }
        }

        /// <summary>
        /// 创建图页
        /// </summary>
        public static NXOpen.Drawings.DrawingSheet CreateDrawingSheet(string SheetName, string TemplateName, SheetProjectionAngle progectionAngle)
        {
            NXOpen.Drawings.DraftingDrawingSheetBuilder sheetBuilder = null;
            try
            {
                NXOpen.Part work = NXOpen.Session.GetSession().Parts.Work;
                sheetBuilder = work.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(null);
                sheetBuilder.AutoStartViewCreation = false;
                sheetBuilder.StandardMetricScale = NXOpen.Drawings.DrawingSheetBuilder.SheetStandardMetricScale.S150;
                // The template name is appended directly to the base parent path, so it must carry
                // its own leading separator or subfolder.
                sheetBuilder.MetricSheetTemplateLocation = PubTools.GetBaseParentPath() + TemplateName;
                sheetBuilder.ScaleNumerator = 1.0;
                sheetBuilder.ScaleDenominator = 1.0;
                sheetBuilder.Units = NXOpen.Drawings.DrawingSheetBuilder.SheetUnits.Metric;
                sheetBuilder.Name = SheetName;
                sheetBuilder.ProjectionAngle = progectionAngle;
                NXOpen.Drawings.DraftingDrawingSheet sheet = sheetBuilder.Commit() as NXOpen.Drawings.DraftingDrawingSheet;
                sheetBuilder.Destroy();

                sheetBuilder = work.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(sheet);
                sheetBuilder.Name = SheetName;
                sheetBuilder.Commit();
                return sheet;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Create Sheet", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
                return null;
            }
            finally { sheetBuilder.Destroy(); }
        }

        /// <summary>
        /// 打印结果
        /// </summary>
        public void PrintResult()
        {
            NXOpen.Part FirstPart = NXOpen.Session.GetSession().Parts.Work;
            if (FirstPart == null || CurCheckResultData == null)
            {
                return;
            }
            if (FirstPart.Tag != CurCheckResultData.ElePart.Tag)
            {
                PubTools.SetWorkPart(CurCheckResultData.ElePart);
            }

            if (CurCheckResultData.CurDrwSheets.Count == 0)
            {
                ShowMsn(ToolsRes.There_are_no_drawings_Please_make_the_drawings_first, false);
                return;
            }

            string printerID = CurCheckResultData.ResultConfig.DefaultPrinter;
            if (string.IsNullOrEmpty(printerID))
            {
                return;
            }

            NXOpen.PrintBuilder.PaperSize paper = NXOpen.PrintBuilder.PaperSize.A4;
            // The configured paper name must match an NX paper-size enum name exactly. Otherwise
            // A4 is kept.
            foreach (object ses in Enum.GetValues(typeof(NXOpen.PrintBuilder.PaperSize)))
            {
                if (ses.ToString() == CurCheckResultData.ResultConfig.Paper)
                {
                    paper = (NXOpen.PrintBuilder.PaperSize)ses;
                    break;
                }
            }

            NXOpen.PrintBuilder.OrientationOption op = NXOpen.PrintBuilder.OrientationOption.Landscape;
            float width = CurCheckResultData.ResultConfig.PageSize.Width;
            float height = CurCheckResultData.ResultConfig.PageSize.Height;
            // Portrait is used only when the configured height exceeds the width: 210 by 297 gives
            // portrait, and a square page gives landscape.
            if (height > width)
            {
                op = NXOpen.PrintBuilder.OrientationOption.Portrait;
            }
            else
            {
                op = NXOpen.PrintBuilder.OrientationOption.Landscape;
            }

            PubExportTools.ToExportPrint(CurCheckResultData.CurDrwSheets.ToArray(), printerID, paper, op);
        }

        /// <summary>
        /// Same preconditions as PrintResult. Each sheet is opened and exported to a CGM named
        /// after it in the part's folder. Each CGM is then converted to a PDF beside it, and each
        /// converted PDF is read as a FileContent for the record's mould.
        /// </summary>
        public void ExportPdf()
        {
            NXOpen.Part FirstPart = NXOpen.Session.GetSession().Parts.Work;
            if (FirstPart == null || CurCheckResultData == null)
            {
                return;
            }
            if (FirstPart.Tag != CurCheckResultData.ElePart.Tag)
            {
                PubTools.SetWorkPart(CurCheckResultData.ElePart);
            }

            if (CurCheckResultData.CurDrwSheets.Count == 0)
            {
                ShowMsn(ToolsRes.There_are_no_drawings_Please_make_the_drawings_first, false);
                return;
            }

            List<FileContent> fileDatas = new List<FileContent>();
            string pdfText = string.Empty;
            List<string> cgmfiles = new List<string>();
            foreach (NXOpen.Drawings.DrawingSheet item in CurCheckResultData.CurDrwSheets)
            {
                item.Open();
                pdfText = Path.Combine(PubTools.GetPartPath(), item.Name + ".cgm");
                cgmfiles.Add(pdfText);
            }
            NXOpen.NXObject[] datas = CurCheckResultData.CurDrwSheets.ToArray();
            // If the batch CGM export fails, no PDFs are made, but the upload below still runs
            // when enabled.
            if (ValvaNia.ElectrodeInfo.ExportTools.ExportCGMs(datas, cgmfiles.ToArray()))
            {
                foreach (string item in cgmfiles)
                {
                    // Every ".cgm" in the path is replaced, so "Sheet1.cgm" becomes "Sheet1.pdf".
                    string pdfFile = item.Replace(".cgm", ".pdf");
                    if (CgmFile2PdfFile.ConvertCgmToPdf(item, pdfFile))
                    {
                        FileContent fileContent = ValvaNia.ElectrodeInfo.LocalFileManager.GetFileContent(pdfFile, CurCheckResultData.ElectrodeInfo.MouldId, FileInformationTypeEnum.询价);
                        fileDatas.Add(fileContent);
                    }
                    else
                    {
                        // A failed conversion is reported in the listing window, and that sheet is
                        // left out of the upload.
                        PubTools.ShowListingWindow(CurCheckResultData.ElectrodeName + ".pdf " + ElectrodeDrawingRes.No_drawings);
                    }
                    // The CGM is always removed. The PDF is kept only when files are being saved
                    // to SaveFilePath.
                    File.Delete(item);
                    if (!isTemp)
                    {
                        File.Delete(pdfFile);
                    }
                }
            }
            if (IsUploadData)
            {
                //测量结果上传
                UploadData ud = new UploadData();
                ud.FileDatas = fileDatas;
                UploadManager upload = new UploadManager();
                upload.UploadBills(ud);
            }
        }

        /// <summary>
        /// In automatic mode, messages go to the listing window with the report-generation prefix,
        /// whatever IsError says. In manual mode they appear in a message box with either an error
        /// or a prompt caption.
        /// </summary>
        public void ShowMsn(string msn, bool IsError)
        {
            if (IsAutomatic)
            {
                PubTools.ShowListingWindow(ElectrodeCheckPointRes.Generating_the_measurement_report + msn);
            }
            else
            {
                if (IsError)
                {
                    MessageBox.Show(msn, ValvaNia.Utils.ToolsRes.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show(msn, ValvaNia.Utils.ToolsRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }

        }

    }
}
