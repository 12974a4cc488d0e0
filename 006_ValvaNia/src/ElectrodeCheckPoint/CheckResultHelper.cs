/*
 * Builds, prints and exports measurement report drawings in NX for one barcode at a time. GetData
 * must run before ToDrawing. It closes any previous part, fetches electrode information, check
 * points and check results from the server, copies the electrode .prt into a working folder, opens
 * it as the work part and lets CheckResultData analyse it. ToDrawing then checks the loaded part,
 * computes view data, creates one drawing sheet per sheet entry with an imported model view,
 * leader notes and labels, optionally prints, and exports the sheets to PDF for optional upload.
 * The members share currentData and IsLocalPath, and IsAutomatic switches user feedback between
 * message boxes and the NX listing window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalnoZo;
using GalnoZo.Config;
using GalnoZo.Config.Measurement;
using GalnoZo.Server;
using static GalnoZo.Server.Server;
using GalnoZo.Utils;
using DormeTia;
using DormeTia.Server;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Drawings;
using static NXOpen.PrintBuilder;
using NXOpen.UF;
using ValvaNia.ElectrodeDrawing;
using System.Reflection;
using ValvaNia.Export;
using ValvaNia.Export.DataExportTools;
using ValvaNia.Upload;
using ValvaNia.PublicForm;

namespace ValvaNia.ElectrodeCheckPoint
{
    /// <summary>
    /// 电极检查点功能帮助类 ，主要处理功能逻辑
    /// </summary>
    public class CheckResultHelper
    {

        /// <summary>
        /// 所有加载的数据
        /// </summary>
        public List<CheckResultData> Datas = new List<CheckResultData>();
        /// <summary>
        /// 当前数据
        /// </summary>
        private CheckResultData currentData { get; set; }

        /// <summary>
        /// 是否自动化运行
        /// </summary>
        public bool IsAutomatic { get; set; }

        /// <summary>
        /// 是否自动打印全部页
        /// </summary>
        public bool IsAutoPrint { get; set; }
        /// <summary>
        /// 是否上传图档
        /// </summary>
        public bool IsUploadData { get; set; }

        /// <summary>
        /// 是否是按本地目录方式方式查询
        /// </summary>
        private bool IsLocalPath = false;

        /// <summary>
        /// 检测报告模板配置文件
        /// </summary>
        public MeasurementResultTepmlate ResultConfig { get; set; }

        /// <summary>
        /// 系统是否处理忙碌
        /// </summary>
        public bool IsBusy { get; set; }

        /// <summary>
        /// NX UF session used here for status-bar text and layer states.
        /// </summary>
        NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();
        public CheckResultHelper()
        {
            Datas = new List<CheckResultData>();
            // This configuration supplies SaveFilePath; the other report settings are read through
            // currentData.ResultConfig.
            ResultConfig = GalnoZo.Config.ConfigData.Config.DefaultElectrodeMeasurementResultConfig;
        }

        /// <summary>
        /// 生成图纸
        /// </summary>
        public void ToDrawing()
        {
            // Nothing is drawn until GetData has created currentData.
            if (currentData == null)
            {
                return;
            }
            // Only electrode data needs a loaded checkPart with attributes; other data types skip
            // these checks.
            if (currentData.ResultDataType == ResultDataEnum.Electrode)
            {
                if (currentData.checkPart == null)
                {
                    ShowMsn(ElectrodeCheckPointRes.ElectrodeAnalysisDataNotLoaded, false);
                    return;
                }
                if (currentData.checkPart.EleAttribute == null)
                {
                    ShowMsn(ElectrodeCheckPointRes.ElectrodeAttributeDataMissing, false);
                    return;
                }
            }

            // Set only after validation passes; the finally block resets it on every return inside
            // the try, including early ones.
            IsBusy = true;
            try
            {
                if (currentData.ResultDataType == ResultDataEnum.Electrode)
                {
                    string qrCodeId = currentData.checkPart.EleAttribute.Electorde_ID;
                    // The ID stored on the opened part must equal the PoleId fetched for the
                    // barcode, so a report is never drawn on a mismatched part.
                    if (qrCodeId != currentData.KeyId)
                    {
                        ShowMsn(string.Format(ElectrodeCheckPointRes.DrawingNumberMismatch, qrCodeId), false);
                        return;
                    }
                }
                //加载检测数据
                if (!currentData.CalcViewData())
                {
                    return;
                }
                //生成图纸
                if (!CreateDrawing())
                {
                    return;
                }
                //自动打印
                if (IsAutoPrint)
                {
                    PrintResult();
                }
                //上传
                ExportPdf();
            }
            catch (Exception e)
            {
                ShowMsn("CheckResultHelper ToDrawing " + e.Message + e.StackTrace, true);
            }
            finally
            {
                IsBusy = false;
            }
        }


        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="BarcodeId"></param>
        /// <returns></returns>
        public RunResult GetData(string BarcodeId)
        {
            RunResult result = new RunResult();
            // An empty barcode returns the result exactly as it was constructed, without touching
            // the loaded part.
            if (string.IsNullOrEmpty(BarcodeId)) return result;
            // ClearPrt returns false only when the manual-mode prompt is cancelled, and then the
            // current part stays open.
            if (!ClearPrt())//清除上次的图纸
            {
                return result;
            }
            //获取服务器的数据
            currentData = new CheckResultData();
            // Registered before the server calls, so a failed fetch still leaves it as currentData
            // for the next ClearPrt to remove.
            Datas.Add(currentData);

            RunResult<ElectrodeInformation> resultd = GalnoZo.Server.Server.ServerEntrance.GetElectrodeInformationByBarCode(BarcodeId.Trim(), ConfigData.Config.DefaultAutomationServerConfig);
            if (resultd.Result < 0)
            {
                result.Result = -1;
                result.ResultInfo = resultd.ResultInfo;
                return result;
            }
            // <IMS电极信息>
            ElectrodeInformation electrodeInfo = resultd.Tag;
            currentData.ElectrodeInfo = electrodeInfo;
            // For example, PoleId "E01" and PoleName "TOP" give "E01-TOP", which names the working
            // .prt copy; KeyId (the PoleId alone) names the source .prt.
            currentData.ElectrodeName = electrodeInfo.PoleId + "-" + electrodeInfo.PoleName;
            currentData.KeyId = electrodeInfo.PoleId;

            currentData.BarcodeId = electrodeInfo.BarcodeId;
            currentData.MouldId = electrodeInfo.MouldId;
            //获取检查类型
            result = LoadCheckType();
            if (result.Result < 0) return result;

            result = LoadElePrt();
            if (result.Result < 0) return result;
            ufs.Ui.SetStatus(ElectrodeCheckPointRes.DrawingDownloadCompleteOpening);
            if (PubTools.LoadPart(currentData.EleFile))
            {
                //获取电极图档
                currentData.ElePart = Session.GetSession().Parts.Work;
                if (currentData.ElePart == null)
                {
                    result.Result = -1;
                    result.ResultInfo = ElectrodeCheckPointRes.DrawingLoadFailedCannotGetWorkPart;
                    return result;
                }


                ufs.Ui.SetStatus(ElectrodeCheckPointRes.DrawingLoadCompleteReadingInfo);
                //加载电极数据
                result = currentData.CalcPart();
                if (result.Result < 0)
                {
                    return result;
                }
            }
            else
            {
                result.Result = -1;
                result.ResultInfo = ElectrodeCheckPointRes.DrawingLoadFailedCheckFile;
                return result;
            }
            
            // Even after a successful load, a barcode with no stored check results is reported as
            // failed.
            if (currentData.CheckResultAll == null || currentData.CheckResultAll.Count == 0)
            {
                result.Result = -1;
                result.ResultInfo = ElectrodeCheckPointRes.ElectrodeNotMeasuredNoReportData;
            }


            return result;
        }

        /// <summary>
        /// 加载检查类型
        /// </summary>
        private RunResult LoadCheckType()
        {

            RunResult result = new RunResult();
            if (currentData == null || currentData.ElectrodeInfo == null)
            {
                result.Result = -1;
                return result;
            }
            // Both queries are sent before either result is checked; check points are keyed by
            // PoleId and check results by BarcodeId.
            RunResult<List<CheckPoint>> resultchk = GalnoZo.Server.Server.ServerEntrance.GetCheckPoints(currentData.ElectrodeInfo.PoleId, ConfigData.Config.DefaultAutomationServerConfig);
            RunResult<List<ElectrodeCheckResult>> resultrst = GalnoZo.Server.Server.ServerEntrance.GetElectrodeCheckResults(currentData.ElectrodeInfo.BarcodeId, ConfigData.Config.DefaultAutomationServerConfig);
            if (resultchk.Result < 0)
            {
                result.Result = -1;
                result.ResultInfo = resultchk.ResultInfo;
                return result;
            }
            else
                currentData.EleCheckDatas = resultchk.Tag;
            if (resultrst.Result < 0)
            {
                result.Result = -1;
                result.ResultInfo = resultrst.ResultInfo;
                return result;
            }
            else
                currentData.CheckResultAll = resultrst.Tag;
            // An empty check-point list fails without a ResultInfo message.
            if (currentData.EleCheckDatas == null || currentData.EleCheckDatas.Count == 0)
            {
                result.Result = -1;
                return result;
            }

            //存在服务器记录检查的数据则重新加载出现检查弹出
            if (currentData.CheckResultAll != null && currentData.CheckResultAll.Count > 0)
            {
                // Check types are collected only when none is selected yet. Results typed A, B, A
                // give CheckTypes [A, B], and A is selected.
                if (string.IsNullOrEmpty(currentData.SelectCheckType))
                {
                    currentData.CheckTypes.Clear();
                    var lstch = (from cr in currentData.CheckResultAll
                                 select cr.CheckType).Distinct();
                    foreach (var ch in lstch)
                    {
                        currentData.CheckTypes.Add(ch);
                    }
                    currentData.SelectCheckType = lstch.First();
                }
            }
            else
            {
                result.Result = -1;
                result.ResultInfo = ElectrodeCheckPointRes.ElectrodeNotCheckedNoReport;
                return result;
            }


            return result;
        }

        /// <summary>
        /// 加载电极图纸数据
        /// </summary>
        /// <returns></returns>
        private RunResult LoadElePrt()
        {
            RunResult result = new RunResult();

            string branchPath = string.Empty;
            if (currentData.ResultDataType == ResultDataEnum.Electrode)
            {
                // The relative part is MouldId\folder\ with doubled backslashes collapsed. MouldId
                // "M1" and folder "Ele" give "<ReadOnlyFilePath>\M1\Ele\", and the source is
                // <KeyId>.prt inside it.
                branchPath = Path.Combine(currentData.ResultConfig.ReadOnlyFilePath, (currentData.MouldId + "\\" + currentData.ResultConfig.ElectrodeFolder + "\\").Replace("\\\\", "\\"));
            }
            else
            {
                branchPath = Path.Combine(currentData.ResultConfig.ReadOnlyFilePath, (currentData.MouldId + "\\" + currentData.ResultConfig.PartQCFolder + "\\").Replace("\\\\", "\\"));

            }
            string ifile = Path.Combine(branchPath, currentData.KeyId + ".prt");
            if (!File.Exists(ifile))
            {
                result.Result = -1;
                result.ResultInfo = ifile + ToolsRes.The_drawing_file_does_not_exist;
                return result;
            }

            // By default the copy goes to Temp under the application folder. If SaveFilePath
            // exists, it goes to SaveFilePath\MouldId instead, and IsLocalPath keeps the copy and
            // the PDFs from being deleted later.
            string fileResult = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", currentData.ElectrodeName + ".prt");
            if (!string.IsNullOrEmpty(ResultConfig.SaveFilePath) && Directory.Exists(ResultConfig.SaveFilePath))
            {
                fileResult = Path.Combine(ResultConfig.SaveFilePath, currentData.MouldId, currentData.ElectrodeName + ".prt");
                IsLocalPath = true;
            }

            try
            {
                FileInfo fileInfo = new FileInfo(fileResult);
                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }
                // Any earlier copy is removed before copying, so EleFile always points at a fresh
                // copy of the read-only source.
                if (File.Exists(fileResult))
                {
                    File.Delete(fileResult);
                }
                File.Copy(ifile, fileResult, true);
                currentData.EleFile = fileResult;
            }
            catch (Exception e)
            {
                // A copy failure is returned as a result with message and stack trace, not thrown.
                result.Result = -1;
                result.ResultInfo = "LoadElePrt " + e.Message + e.StackTrace;
            }
            return result;
        }

        /// <summary>
        /// 清除当前图
        /// </summary>
        public bool ClearPrt()
        {

            // With nothing loaded there is nothing to close, so the caller may continue.
            if (currentData == null)
            {
                return true;
            }
            Datas.Remove(currentData);
            // The prompt appears only in manual mode, when check results exist and UpdateState is
            // false; automatic runs never block on it.
            if (!IsAutomatic && !currentData.UpdateState && currentData.CheckResults != null && currentData.CheckResults.Count > 0)
            {
                DialogResult dr = MessageBox.Show("图档未上传是否关闭图档！", ToolsRes.Prompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                if (dr == DialogResult.Cancel)
                {
                    return false;
                }
            }
            global::NXOpen.Part workPart = Session.GetSession().Parts.Work;

            // The part is closed, and its working copy deleted unless it lives under SaveFilePath,
            // only when both a work part and ElePart exist; only then is currentData reset.
            if (workPart != null && currentData.ElePart != null)
            {
                currentData.ElePart.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.UseResponses, null);
                try
                {
                    if (File.Exists(currentData.EleFile) && !IsLocalPath)
                    {
                        File.Delete(currentData.EleFile);
                    }
                }
                catch (Exception) { }
                currentData = null;
            }
            return true;
        }

        /// <summary>
        /// 创建图纸
        /// </summary>
        private bool CreateDrawing()
        {
            // Cleared so printing and export handle only the sheets made in this run.
            currentData.CurDrwSheets.Clear();
            Session.GetSession().Parts.Work.ViewPreferences.General.Centerlines = false;
            ValvaNia.PublicForm.ProgressManager.SetProgress(ElectrodeDrawingRes.Drawing, ElectrodeDrawingRes.Drawing, 0, 0);

            try
            {
                // The drawing layer is made the work layer so sheet content lands on it;
                // LayerOpenColse later leaves this layer untouched.
                ufs.Layer.SetStatus(currentData.ResultConfig.DrawingLayer, NXOpen.UF.UFConstants.UF_LAYER_WORK_LAYER);

                int cur = 1;
                // Progress is reported as position over total, for example 1/3, 2/3, 3/3 for three
                // sheets.
                int cnt = currentData.Sheetds.Count;
                //初始化图幅信息
                foreach (var sheet in currentData.Sheetds)
                {
                    ValvaNia.PublicForm.ProgressManager.SetProgress(ElectrodeDrawingRes.Drawing, sheet.SheetName, cnt, cur);
                    SingleDrawing(sheet, currentData.ElectrodeInfo);
                    cur++;
                }
                // Only manual runs switch NX into the drafting application; automatic runs stay
                // headless.
                if (!IsAutomatic)
                {
                    ValvaNia.Utils.NXOpenAPI.NoUI_ToUG_APP_DRAFTING();
                }

            }
            catch (Exception e)
            {
                ShowMsn("CreateDrawing" + e.Message + e.StackTrace, true);
                return false;
            }
            finally
            {
                ValvaNia.PublicForm.ProgressManager.Close();
            }
            return true;
        }

        /// <summary>
        /// 单页图纸绘图
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="electrodeInfo"></param>
        private void SingleDrawing(CheckResultData.SheetData sheet, ElectrodeInformation electrodeInfo)
        {
            // Each sheet is created from the configured template with first-angle projection and
            // tagged with the selected check type and electrode name.
            DrawingSheet newSheet = CreateDrawingSheet(sheet.SheetName, currentData.ResultConfig.TemplateName, SheetProjectionAngle.First);

            //新增设置电极检查类型
            ValvaNia.Utils.PropertyTool.SetAttribute(newSheet, currentData.SelectCheckType, currentData.ElectrodeName);

            currentData.CurDrwSheets.Add(newSheet);
            List<DraftingView> draftingViews = new List<DraftingView>();

            // 检测试图
            LayerOpenColse(sheet.MainView);
            // Layers are set before import so the view shows only this view's layers, and
            // ImportView must run before the notes because they need CreatedNewView.
            draftingViews.Add(ImportView(newSheet, sheet.MainView));

            // 检测数据明细
            foreach (var item in sheet.LeaderNotes)
            {
                item.View = sheet.MainView.CreatedNewView;
                DimensionHelper.DrawSymbolLeaderNote(item);
            }
            SheetCreateLabels(sheet, electrodeInfo);
            Part workPart = Session.GetSession().Parts.Work;
            // The views are updated after all notes and labels are placed on the sheet.
            workPart.DraftingViews.UpdateViews(draftingViews.ToArray());
        }

        /// <summary>
        /// 位置当前视图图层
        /// </summary>
        /// <param name="viewD"></param>
        private void LayerOpenColse(CheckResultData.ViewData viewD)
        {
            // 视图显示图层
            for (int l = 1; l <= 256; l++)
            {
                // 图幅图层不处理
                if (l == currentData.ResultConfig.DrawingLayer)
                {
                    continue;
                }
                if (viewD.OpenLayers.Contains(l))
                    ufs.Layer.SetStatus(l, NXOpen.UF.UFConstants.UF_LAYER_ACTIVE_LAYER);
                else
                    ufs.Layer.SetStatus(l, NXOpen.UF.UFConstants.UF_LAYER_INACTIVE_LAYER);

            }
        }

        /// <summary>
        /// 导入视图
        /// </summary>
        /// <param name="newSheet"></param>
        /// <param name="viewD"></param>
        private DraftingView ImportView(DrawingSheet newSheet, CheckResultData.ViewData viewD)
        {
            Part workPart = Session.GetSession().Parts.Work;
            // The model view is looked up by the stored view name.
            ModelingView model = workPart.ModelingViews.FindObject(viewD.ViewName);
            UFDraw.ViewInfo viewInfo = default(UFDraw.ViewInfo);
            viewInfo.view_scale = viewD.Scale;
            viewInfo.view_status = UFDraw.ViewStatus.NewView;
            viewInfo.anchor_point = NXOpen.Tag.Null;
            viewInfo.inherit_boundary = false;
            viewInfo.transfer_annotation = true;
            viewInfo.arrangement_name = "";
            viewInfo.model_name = "";
            UFSession ufSession = UFSession.GetUFSession();
            // The view is imported at (100, 100) and moved to ViewCenterPoint after its style is
            // set.
            double[] pt = { 100, 100, 0 };
            Tag newView = Tag.Null;
            ufSession.Draw.ImportView(newSheet.Tag, model.Tag, pt, ref viewInfo, out newView);

            DraftingView v = NXOpen.Utilities.NXObjectManager.Get(newView) as DraftingView;
            viewD.CreatedNewView = v as BaseView;

            //隐藏线改为不显示
            if (viewD.HiddenlineFont || viewD.NxShadingRenderingStyle != NxShadingRenderingStyleOption.Wireframe)
            {
                if (viewD.HiddenlineFont)
                {
                    v.Style.HiddenLines.HiddenlineFont = global::NXOpen.Preferences.Font.Invisible;
                }
                v.Style.Shading.RenderingStyle = (NXOpen.Preferences.ShadingRenderingStyleOption)viewD.NxShadingRenderingStyle;
                v.Commit();
            }

            ufSession.Draw.MoveView(newView, viewD.ViewCenterPoint);

            return v;
        }

        /// <summary>
        /// 创建标注
        /// </summary>
        /// <param name="sheetD"></param>
        private void SheetCreateLabels(CheckResultData.SheetData sheetD, ElectrodeInformation electrodeInfo)
        {
            //因修改了全局的接口 需要重新拷贝出去再从新绘制 
            List<MeasurementResultLabel> viewLableses = PubClass.Clone<List<MeasurementResultLabel>>(currentData.ResultConfig.ViewLabels);

            MeasurementResultData mRD = new MeasurementResultData(electrodeInfo);
            foreach (MeasurementResultLabel mLabel in viewLableses)
            {
                //绘制自定义字段
                ViewLable vlable = null;
                // A Property label whose Name equals a MeasurementResultData property name gets
                // that property's value as its text and is drawn with no part. Other labels go to
                // CreateLabel, which reads Property labels from ElePart.
                if (mLabel.ViewLableType == ViewLableTypeEnum.Property)
                {
                    bool isNext = false;
                    PropertyInfo[] ppis = typeof(MeasurementResultData).GetProperties();

                    foreach (var ppi in ppis)
                    {
                        if (mLabel.Name == ppi.Name)
                        {
                            mLabel.Name = ppi.GetValue(mRD).ToString();
                            isNext = true;
                        }
                    }

                    if (isNext)
                    {
                        ReflectionTool.Clone<ViewLable>(mLabel, ref vlable);
                        DimensionHelper.AddNoteByObject(vlable, null);
                        continue;
                    }
                }

                ReflectionTool.Clone<ViewLable>(mLabel, ref vlable);
                CreateLabel(vlable, sheetD);
            }
        }

        /// <summary>
        /// 创建特定的Lable信息
        /// </summary>
        /// <param name="viewLable"></param>
        /// <param name="sheetD"></param>
        private void CreateLabel(ViewLable viewLable, CheckResultData.SheetData sheetD)
        {
            // Each type fills in its own text before drawing; TitleBlockInformation and unknown
            // types draw nothing.
            switch (viewLable.ViewLableType)
            {
                case ViewLableTypeEnum.Property:
                    DimensionHelper.AddNoteByObject(viewLable, currentData.ElePart);
                    break;
                case ViewLableTypeEnum.TitleBlockInformation:
                    break;
                case ViewLableTypeEnum.Date:
                    viewLable.Name = DateTime.Now.ToShortDateString();
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.PageNumber:
                    // For example, the second of five sheets shows "Page:2/5".
                    viewLable.Name = string.Format("Page:{0}/{1}", sheetD.PageNumber, currentData.Sheetds.Count); ;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.Mapper:
                    viewLable.Name = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                default:
                    break;
            }
        }
        #region 方法
        /// <summary>
        /// 创建Sheet
        /// </summary>
        public static DrawingSheet CreateDrawingSheet(string SheetName, string TemplateName, SheetProjectionAngle progectionAngle)
        {
            DraftingDrawingSheetBuilder dWorkSheetBuilder = null;
            try
            {
                Part workPart = Session.GetSession().Parts.Work;

                // The first builder creates the sheet from the template at metric 1:1; a second
                // builder opened on that sheet sets the name again.
                dWorkSheetBuilder = workPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(null);

                dWorkSheetBuilder.AutoStartViewCreation = false;
                dWorkSheetBuilder.StandardMetricScale = DrawingSheetBuilder.SheetStandardMetricScale.S11;
                // The template path is the base parent path with TemplateName appended directly,
                // with no separator added.
                dWorkSheetBuilder.MetricSheetTemplateLocation = PubTools.GetBaseParentPath() + TemplateName;
                dWorkSheetBuilder.ScaleNumerator = 1;
                dWorkSheetBuilder.ScaleDenominator = 1;
                dWorkSheetBuilder.Units = DrawingSheetBuilder.SheetUnits.Metric;
                dWorkSheetBuilder.Name = SheetName;
                dWorkSheetBuilder.ProjectionAngle = (DrawingSheetBuilder.SheetProjectAngle)progectionAngle;
                DraftingDrawingSheet dWorkSheet = dWorkSheetBuilder.Commit() as DraftingDrawingSheet;
                dWorkSheetBuilder.Destroy();

                dWorkSheetBuilder = workPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(dWorkSheet);
                dWorkSheetBuilder.Name = SheetName;
                dWorkSheetBuilder.Commit();

                return dWorkSheet;
            }
            catch (Exception exc)
            {
                // Errors are shown in an NX message box and null is returned instead of throwing.
                UI.GetUI().NXMessageBox.Show("Create Sheet", NXMessageBox.DialogType.Error, exc.Message + exc.StackTrace);
                return null;
            }
            finally
            {
                dWorkSheetBuilder.Destroy();
            }
        }
        #endregion

        #region 出图


        /// <summary>
        /// 打印生成的图纸
        /// </summary>
        public void PrintResult()
        {
            Part workPart = Session.GetSession().Parts.Work;
            if (workPart == null || currentData == null)
            {
                return;
            }
            else if (workPart.Tag != currentData.ElePart.Tag)
            {
                PubTools.SetWorkPart(currentData.ElePart);
            }
            if (currentData.CurDrwSheets.Count == 0)
            {
                ShowMsn(ToolsRes.There_are_no_drawings_Please_make_the_drawings_first, false);
                return;
            }
            string printerName = currentData.ResultConfig.DefaultPrinter;
            // With no configured printer, printing is skipped without a message.
            if (string.IsNullOrEmpty(printerName))
            {
                return;
            }
            //打印
            //判断打印纸张
            PaperSize paperSize = PaperSize.A3;
            // The first PaperSize name that equals the configured Paper string is used; anything
            // else keeps A3.
            foreach (var i in Enum.GetValues(typeof(PaperSize)))
            {
                if (i.ToString() == currentData.ResultConfig.Paper)
                {
                    paperSize = (PaperSize)i;
                    break;
                }
            }
            OrientationOption orientation = OrientationOption.Portrait;
            float width = currentData.ResultConfig.PageSize.Width;
            float height = currentData.ResultConfig.PageSize.Height;
            // A configured page taller than it is wide, such as 297 by 420, is sent as Landscape;
            // any other shape is sent as Portrait.
            if (height > width)
            {
                orientation = OrientationOption.Landscape;
            }
            else
            {
                orientation = OrientationOption.Portrait;
            }
            PubExportTools.ToExportPrint(currentData.CurDrwSheets.ToArray(), printerName, paperSize, orientation);
        }

        public void ExportPdf()
        {
            Part workPart = Session.GetSession().Parts.Work;
            if (workPart == null || currentData == null)
            {
                return;
            }
            else if (workPart.Tag != currentData.ElePart.Tag)
            {
                PubTools.SetWorkPart(currentData.ElePart);
            }
            if (currentData.CurDrwSheets.Count == 0)
            {
                ShowMsn(ToolsRes.There_are_no_drawings_Please_make_the_drawings_first, false);
                return;
            }
            List<FileContent> fileDatas = new List<FileContent>();
            List<string> filesCgm = new List<string>();
            foreach (DrawingSheet file in currentData.CurDrwSheets)
            {
                // Each sheet is opened, and its CGM path is the sheet name in the part's folder.
                file.Open();
                string cgmPath = Path.Combine(PubTools.GetPartPath(), file.Name + ".cgm");
                filesCgm.Add(cgmPath);
            }
            #region 导出CGM转PDF文件

            // All sheets are exported in one call; if that fails, no PDF is made and an empty list
            // may still go to upload.
            if (ExportTools.ExportCGMs(currentData.CurDrwSheets.ToArray(), filesCgm.ToArray()))
            {
                foreach (var cgm in filesCgm)
                {

                    string pdf = cgm.Replace(".cgm", ".pdf");
                    // Only PDFs that convert are queued for upload; the CGM is always deleted, and
                    // the PDF is kept only for a SaveFilePath copy.
                    if (CgmFile2PdfFile.ConvertCgmToPdf(cgm, pdf))
                    {
                        FileContent fileData = LocalFileManager.GetFileContent(pdf, currentData.ElectrodeInfo.MouldId, FileInformationTypeEnum.QC_PDF);
                        fileDatas.Add(fileData);
                    }
                    else
                        PubTools.ShowListingWindow(currentData.ElectrodeName + ".pdf " + ElectrodeDrawingRes.No_drawings);
                    File.Delete(cgm);
                    if (!IsLocalPath)
                    {
                        File.Delete(pdf);
                    }
                }
            }
            #endregion
            #region 图档上传
            //是否上传图档
            if (IsUploadData)
            {
                // The upload carries only this run's PDF contents.
                UploadData uploadData = new UploadData();
                uploadData.FileDatas = fileDatas;
                UploadManager uploadManager = new UploadManager();
                uploadManager.UploadBills(uploadData);
            }

            #endregion
        }
        #endregion

        /// <summary>
        /// 消息提示
        /// </summary>
        /// <param name="msn"></param>
        public void ShowMsn(string msn, bool IsError)
        {
            // In automatic mode every message goes to the listing window with the report prefix
            // and IsError is ignored; manual mode uses an error or information box.
            if (IsAutomatic)
            {
                PubTools.ShowListingWindow(ElectrodeCheckPointRes.Generating_the_measurement_report + msn);
            }
            else
            {
                if (IsError)
                    MessageBox.Show(msn, ToolsRes.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show(msn, ToolsRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
