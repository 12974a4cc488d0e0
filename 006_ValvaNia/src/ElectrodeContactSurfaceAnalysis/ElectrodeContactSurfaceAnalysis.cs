/*
 * Runs the contact-surface check from start to finish. It records the part's original state and
 * collects the steel bodies, then builds one electrode drawing data set from them and opens a
 * dialog where the user sets options and edits the electrode list. On OK it gathers the sheets and
 * initializes the electrodes in lite mode. It then runs the helper chosen by the analysis type and
 * shows the helper's messages along with stage timings. The finally block disposes the dialog and
 * restores the recorded part state on every path: cancel, normal finish, or an exception.
 */
using ValvaNia.ElectrodeBase;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ValvaNia.ElectrodeContactSurfaceAnalysis
{
    /// <summary>
    /// 电极（曲面）贴合分析校核
    /// </summary>
    public class ElectrodeContactSurfaceAnalysis
    {
        /// <summary>
        /// 主入口函数
        /// </summary>
        public static void Main()
        {
            // Created before anything else so the finally block can return the session to this
            // state even if initialization throws.
            OriginalPartStaus os = new OriginalPartStaus();

            //分模零件体分析
            AnalysisSteelElectrodeDataInitrial copy = new AnalysisSteelElectrodeDataInitrial();
            copy.GetPartBodys();
            List<Tag> bodyTemps = copy.SteelBodyTags;

            // Declared outside the try so the finally block can dispose it.
            ElectrodeContactSurfaceAnalysisDialog workDlg = null;
            try
            {
                //封装数据
                ElectrodeContactSurfaceAnalysisData data = new ElectrodeContactSurfaceAnalysisData();

                //电极数部分
                MultiElectrodeDrawingData mData = new MultiElectrodeDrawingData();
                //单元体数据备份
                mData.OriginalPartState = os;

                // Contact surfaces are initialized before the dialog opens, because the dialog's
                // LoadData reads this data to build its tree.
                ElectrodeDrawingData workData = mData.GetNew();
                workData.Workpiece.PartsBodyTags = bodyTemps;

                //主要执行方法:
                workData.InitAllContactSurface();

                //数据
                data.ElectrodeData = workData;

                workDlg = new ElectrodeContactSurfaceAnalysisDialog();
                workDlg.Data = data;
                if (workDlg.Show() != NXOpen.Selection.Response.Ok)
                {                    
                    // Returning here still runs the finally block, so a cancelled dialog also
                    // disposes the dialog and restores the original state.
                    return;
                }

                var swInfo = Stopwatch.StartNew();
                var sw = Stopwatch.StartNew();
                //GetSheetParts
                var bGS = workData.GetSheetParts();
                sw.Stop();
                // Timings are converted from milliseconds to seconds with a fraction, for example
                // 1530 ms becomes 1.53.
                var tGS = sw.ElapsedMilliseconds / 1000.0;
                // When sheet gathering reports false, no electrodes are initialized, no helper
                // runs and no result window appears.
                if (bGS)
                {
                    sw.Restart();
                    //让电极分析无状态临时初始化 true
                    workData.IsLiteInit = true;
                    //InitAllElectrodes
                    workData.InitAllElectrodes();
                    sw.Stop();
                    var tIE = sw.ElapsedMilliseconds / 1000.0;

                    ElectrodeContactSurfaceAnalysisHelperBase ecsaHelper = null;
                    //精确模式
                    if (data.ContactFaceType == GalnoZo.ContactFaceTypeEnum.Accurate)
                    {
                        ecsaHelper = new ElectrodeContactSurfaceAnalysisHelperAccurate(data);
                    }
                    else
                    {
                        ecsaHelper = new ElectrodeContactSurfaceAnalysisHelperGeoDistance(data);
                    }
                    //电极贴合
                    sw.Restart();
                    ecsaHelper.Calc();
                    sw.Stop();
                    var tC = sw.ElapsedMilliseconds / 1000.0;

                    swInfo.Stop();
                    // swInfo was started right after the dialog closed, so the last figure covers
                    // everything from OK up to just before the result window.
                    ecsaHelper.WaringInformations.Add($"外围计时：GetSheetParts：{tGS}秒；InitAllElectrodes：{tIE}秒；Calc整体：{tC}秒；确定后至显示结果：{swInfo.ElapsedMilliseconds / 1000.0}秒");
                    ecsaHelper.WaringInformations.Add($"InitAllElectrodes 内部：InitElectrodes：{workData.InitElectrodesMs / 1000.0}秒；InitElectrodeBody：{workData.InitElectrodeBodyMs / 1000.0}秒");

                    ecsaHelper.ShowInfoFrm();
                }


            }
            catch (Exception ex)
            {
                // Failures in setup, the dialog or the analysis are shown with message and stack
                // trace, and the finally block still runs.
                UI.GetUI().NXMessageBox.Show("ElectrodeFittingSurfaceAnalysis", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
            finally
            {

                if (workDlg != null)
                    workDlg.Dispose();
                // The restore is timed separately, and only a restore slower than 500 ms is
                // reported in the listing window.
                var swos = Stopwatch.StartNew();
                os?.ToOrigianlState();
                swos.Stop();
                if (swos.ElapsedMilliseconds > 500)
                {
                    PubTools.ShowListingWindow($"恢复原始状态耗时：{swos.ElapsedMilliseconds / 1000.0}秒");
                }
            }
        }

    }
}
