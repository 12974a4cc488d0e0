/*
 * Runs the EDM electrode drawing output in NX from start to finish. It first makes the displayed
 * part the work part and collects the electrodes into a MultiElectrodeDrawingData. It may switch
 * to the multi-station template, then splits the multi-body sheets and shows the settings dialog.
 * After the user confirms, it drops entries that fail the checks, runs the contact-surface
 * analysis if that option is set, and hands the data to ElectrodeDrawingHelper. The
 * OriginalPartStaus created before the try is shared with the data, which records layer changes in
 * it. The finally block restores that state on every exit, including the early returns.
 */
using System;
using System.Diagnostics;
using System.Linq;
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Entity;
using ValvaNia.ElectrodeContactSurfaceAnalysis;
using ValvaNia.ElectrodeInfo;
using ValvaNia.PublicForm;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Drawings;
using static NXOpen.Selection;
using Point = System.Drawing.Point;
namespace ValvaNia.ElectrodeDrawing
{
    public class ElectrodeDrawing
    {


        /// <summary>
        /// EDM 导体图纸输出
        /// </summary>
        public static void Main()
        {
            Part originalDis = Session.GetSession().Parts.Display;//获取当前显示部件
            Part originalWork = Session.GetSession().Parts.Work;//获取当前工作部件
            // Tags are compared instead of object references. When they differ, the display part
            // becomes the work part so every later read and write acts on what the user sees.
            if (originalDis.Tag != originalWork.Tag)  //如果当前显示部件和工作部件不是同一个部件
            {
                PubTools.SetWorkPart(originalDis);
            }
            // This is created outside the try so that the finally block can always reach it.
            var orginalState = new OriginalPartStaus();
            try
            {
                MultiElectrodeDrawingData multiData = new MultiElectrodeDrawingData();
                multiData.OriginalPartState = orginalState;
                //获取部件里所有符合编号规则的导体 创建图纸数据
                multiData.AddNew();

                // This must run after AddNew has filled DrawingDatas and MultiBodySheetDatas, and
                // before MultiBodySplitSheetData. The split chooses its branch from
                // DrawingConfig.WorkstationType, so the template chosen here affects how the split
                // works.
                AutoSwitchToMultiStationTemplate(multiData);

                multiData.MultiBodySplitSheetData();//分割单个部件里的多个
                // Shows any warnings gathered while collecting and splitting, then clears them.
                // The second call at the end therefore shows only warnings added later.
                multiData.ShowInfoFrm();

                var form = new ElectrodeDrawingDialog();
                // Takes the first entry. It is used here to check that something was selected, and
                // later as the default input for the contact-surface analysis.
                var SQLDrawingData = multiData.DrawingDatas.FirstOrDefault();
                ElectrodeContactSurfaceAnalysisData contactSurfaceData = new ElectrodeContactSurfaceAnalysisData();
                form.ContactSurfaceData = contactSurfaceData;
                form.Data = multiData;

                // If SQLDrawingData is null, the left operand is true and the || stops there. This
                // means Sheets.Count is never read on a null object.
                if (!(SQLDrawingData != null && SQLDrawingData.Sheets != null) || SQLDrawingData.Sheets.Count == 0)
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Information, ToolsRes.Please_select_electrodes);
                    return;
                }
                Response rs = form.Show(BlockDialog.DialogMode.Edit);
                if (rs != Response.Ok)//取消
                {
                    return;
                }
                if (multiData.DrawingDatas.Count == 0)
                {
                    return;
                }

                //计算导体表面接触面
                ElectrodeContactSurfaceAnalysisHelperBase electrodeContactSurfaceAnalysisHelper = null;
                // The timing covers the checks, the contact-surface analysis, the drawing output
                // and the test drawings. It is written to the NX log below.
                Stopwatch sw2_total = Stopwatch.StartNew();
                
                // CheckData removes entries that fail the centre or view checks. It returns false
                // when none remain, and no progress bar has been opened at that point.
                if (!multiData.CheckData())//位置检查
                {
                    return;
                }
                ProgressManager.SetProgress(ElectrodeDrawingRes.Drawing, ElectrodeDrawingRes.Drawing, 0, 0);
                if (multiData.UseContactSurface == true)
                {
                    contactSurfaceData.IsCheckInterference = multiData.IsElectrodeInterferenceCheck;
                    // With more than one station, a separate object from GetNew is initialised
                    // over all contact surfaces and electrodes, so the analysis does not use one
                    // station's data alone. With a single entry, the code falls back to the first
                    // remaining entry if CheckData removed the original one.
                    if (multiData.DrawingDatas.Count > 1)
                    {
                        SQLDrawingData = multiData.GetNew();
                        SQLDrawingData.InitAllContactSurface();
                        SQLDrawingData.InitAllElectrodes();
                    }
                    else if (!multiData.DrawingDatas.Contains(SQLDrawingData))
                    {
                        SQLDrawingData = multiData.DrawingDatas.FirstOrDefault();
                    }
                    contactSurfaceData.ElectrodeData = SQLDrawingData;

                    // Only Accurate selects the accurate helper; any other type uses the fast
                    // helper.
                    if (contactSurfaceData.ContactFaceType == ContactFaceTypeEnum.Accurate)
                    {
                        electrodeContactSurfaceAnalysisHelper = new ElectrodeContactSurfaceAnalysisHelperAccurate(contactSurfaceData);
                    }
                    else
                    {
                        electrodeContactSurfaceAnalysisHelper = new ElectrodeContactSurfaceAnalysisHelperFast(contactSurfaceData);
                    }
                    electrodeContactSurfaceAnalysisHelper.Calc();
                }

                //开始输出
                var helper = new ElectrodeDrawingHelper(multiData);
                helper.GoToDrawing();
                // Test drawings are produced for each remaining entry, after the main output.
                if (multiData.DrawingConfig.OutputTestDrawing)
                {
                    foreach (var item in multiData.DrawingDatas)
                    {
                        item.ElectrodeDrawingTest();
                    }
                }

                sw2_total.Stop();
                PubTools.WriteNXLog(string.Format("The GoTo Drawing time is {0} milliseconds;", sw2_total.ElapsedMilliseconds));
                
                //显示提醒接触面分析提醒信息
                electrodeContactSurfaceAnalysisHelper?.ShowInfoFrm();
                //显示提醒信息
                multiData?.ShowInfoFrm();
            }
            catch (Exception ex)
            {
                // The progress window is closed before the error box is shown. The message
                // includes the stack trace.
                ProgressManager.Close();
                NXOpen.UI.GetUI().NXMessageBox.Show("ElectrodeDrawing", NXOpen.NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
            finally
            {
                // Runs after a normal finish, after each early return, and after an exception.
                orginalState.ToOrigianlState();
            }
        }
        /// <summary>
        /// 根据导体选择情况，自动切换图纸模板源：A4_EDM_Multi（多工位）
        /// 关键词判断：选中了「某些」导体 -> A4_EDM_Multi
        /// </summary>
        private static void AutoSwitchToMultiStationTemplate(MultiElectrodeDrawingData multiData)
        {
            // Any exception here is swallowed, so a failed switch leaves the current template in
            // place and the main flow continues.
            try
            {
                bool hasWorkStation = false;

                // 通过是否存在 WorkpiecePosition 属性来判定“某些”导体（多工位）
                var firstData = multiData.DrawingDatas.FirstOrDefault();
                // The first entry's sheets are checked first and the multi-body sheets only if
                // nothing was found there. Each loop stops at the first sheet that has a station.
                if (firstData != null && firstData.Sheets != null)
                {
                    foreach (var sheet in firstData.Sheets)
                    {
                        if (SheetHasWorkStation(sheet))
                        {
                            hasWorkStation = true;
                            break;
                        }
                    }
                }
                if (!hasWorkStation && multiData.MultiBodySheetDatas != null)
                {
                    foreach (var sheet in multiData.MultiBodySheetDatas)
                    {
                        if (SheetHasWorkStation(sheet))
                        {
                            hasWorkStation = true;
                            break;
                        }
                    }
                }

                if (!hasWorkStation)
                {
                    return;
                }

                // The template is found by its exact configured name. If no configuration has that
                // name, nothing changes.
                var multiStationTemplate = ConfigData.Config.ElectrodeDrawingConfigs.FirstOrDefault(c => c != null && c.Name == "A4_EDM_Multi");
                if (multiStationTemplate == null)
                {
                    return;
                }

                // Each existing entry is updated as well, because GetNew copied DrawingConfig into
                // each entry when it was created; without this, those entries would keep the old
                // template.
                multiData.DrawingConfig = multiStationTemplate;
                foreach (var d in multiData.DrawingDatas)
                {
                    if (d != null)
                    {
                        d.DrawingConfig = multiStationTemplate;
                    }
                }
            }
            catch (Exception)
            {
                // 忽略切换失败：不影响主流程
            }
        }

        /// <summary>
        /// Returns true when any non-null electrode object on the sheet carries the
        /// WorkpiecePosition attribute. A null sheet or a null object list gives false.
        /// </summary>
        private static bool SheetHasWorkStation(SheetData sheet)
        {
            if (sheet == null || sheet.ElectrodeNxObjects == null)
            {
                return false;
            }

            foreach (var nxObj in sheet.ElectrodeNxObjects)
            {
                if (nxObj == null) continue;
                if (PropertyTool.CheckPropertyExist(nxObj, "WorkpiecePosition"))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
