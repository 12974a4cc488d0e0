/*
 * These are the entry points for making electrode check points in NX. Main passes the displayed
 * part and the default probe stylus to CheckPoint. CheckPoint sets up an ElectordeCheckPointPart
 * from a clone of the default template, loads its saved check points and analyzes it. It then
 * shows the dialog until the input is accepted or the user cancels, saves to file, and always
 * disposes the dialog and destroys the part object. CheckPointNoUI does the same set-up without a
 * dialog or file, builds the check point data and runs CheckDataSort. Instead of destroying the
 * part object, it adds it to the caller's list. Results use 1 for success, -1 for failure with a
 * message, and -2 for a manual request.
 */
using GalnoZo;
using NXOpen;
using NXOpen.BlockStyler;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeCheckPoint
{
    public class ElectordeCheckPoint
    {
        public static void Main()
        {
            // No result is returned here, since Main is void.
            if (!Utils.PubTools.CheckWorkPrtExist()) { return; }
            Part part = Session.GetSession().Parts.Display;
            // The RunResult is ignored, because CheckPoint has already shown any message.
            CheckPoint(part, GalnoZo.Config.ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.DefaultProbeStylus, false);
        }

        /// <summary>
        /// 电极检查点
        /// </summary>
        /// <param name="part">工件</param>
        /// <param name="Main_Measuring_Needle_Name">主测量针名</param>
        /// <param name="manual_Check_Point">是否手动检查点生成</param>
        public static RunResult CheckPoint(Part part, string Main_Measuring_Needle_Name, bool manual_Check_Point)
        {
            ElectordeCheckPointPart ectordeCheckPointPart = null;
            ElectrodeCheckPointDialog electrodeCheckPoint = null;
            try
            {
                //初始化各类参数
                ectordeCheckPointPart = new ElectordeCheckPointPart(part);
                // Each run gets its own copy of the template, not the shared default instance.
                ectordeCheckPointPart.CheckPointConfig = (GalnoZo.Config.ElectrodeCheckPointTemplate)GalnoZo.Config.ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.Clone();
                ectordeCheckPointPart.MainProbeStylus = Main_Measuring_Needle_Name;
                ectordeCheckPointPart.IsManualCheckPoint = manual_Check_Point;
                //打开检查点文件
                ectordeCheckPointPart.OpenCheckPointFromFile();
                ectordeCheckPointPart.Analyze();
                // The warnings are shown in a message box and returned as -1. The finally block
                // still cleans up.
                if (!ectordeCheckPointPart.IsLoadDataFinish)
                {
                    var msg = part.JournalIdentifier + string.Join(System.Environment.NewLine, ectordeCheckPointPart.WarningInfos);
                    NXOpen.UI.GetUI().NXMessageBox.Show(Utils.ToolsRes.Prompt,
                        NXMessageBox.DialogType.Warning, msg);
                    return new RunResult(-1, msg);
                }
                #region UI
                //检查点变更UI查看
                ectordeCheckPointPart.UISingleCheckPoint();
                electrodeCheckPoint = new ElectrodeCheckPointDialog();
                electrodeCheckPoint.Data = new ElectrodeCheckPointData(ectordeCheckPointPart);
                // The dialog is shown again each time CheckData rejects the input.
                while (true)
                {
                    BlockDialog.DialogMode dialogMode = BlockDialog.DialogMode.Edit;
                    //执行界面显示
                    if (electrodeCheckPoint.Show(dialogMode) != NXOpen.Selection.Response.Ok)
                    {
                        // On cancel, SaveCheckPointToFile is skipped, and the finally block still
                        // disposes the dialog and destroys the part object.
                        return new RunResult();
                    }
                    #region 界面输入数据检查验证
                    if (electrodeCheckPoint.Data.CheckData())
                    {
                        break;
                    }
                    #endregion
                }
                #endregion
                ectordeCheckPointPart.SaveCheckPointToFile();
            }
            catch (System.Exception Exception)
            {
                UI.GetUI().NXMessageBox.Show("ElectordeCheckPoint CheckPoint",
                    NXMessageBox.DialogType.Error, Exception.Message);
                // The error is shown and also returned, so callers get -1 with the exception text.
                return new RunResult(-1, Exception.Message);
            }
            finally
            {
                if (electrodeCheckPoint != null) { electrodeCheckPoint.Dispose(); }
                if (ectordeCheckPointPart != null) { ectordeCheckPointPart.Destroy(); }
            }
            // Reached only when the dialog was confirmed and the save succeeded.
            return new RunResult(1, string.Join(System.Environment.NewLine, ectordeCheckPointPart.WarningInfos));
        }

        /// <summary>
        /// 电极检查点免UI
        /// </summary>
        /// <param name="part">工件</param>
        /// <param name="Main_Measuring_Needle_Name">主测量针名</param>
        /// <param name="manual_Check_Point">是否手动检查点生成</param>
        public static RunResult CheckPointNoUI(NXOpen.Part part, string Main_Measuring_Needle_Name,
            bool manual_Check_Point, ref List<ElectordeCheckPointPart> electordeCheckPointParts)
        {
            // The list is created when null, so the finally block below always has somewhere to
            // add the part object.
            if (electordeCheckPointParts == null) { electordeCheckPointParts = new List<ElectordeCheckPointPart>(); }
            ElectordeCheckPointPart ectordeCheckPointPart = null;
            List<string> infos = new List<string>();
            try
            {
                if (manual_Check_Point)
                {
                    // Manual check points need the dialog, so this returns -2 before a part object
                    // exists, and nothing is added to the list.
                    return new RunResult(-2, ElectrodeBase.CreateElectrodeBaseRes.Manual_Check_Point);
                }
                //初始化各类参数
                ectordeCheckPointPart = new ElectordeCheckPointPart(part);
                ectordeCheckPointPart.CheckPointConfig = (GalnoZo.Config.ElectrodeCheckPointTemplate)GalnoZo.Config.ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.Clone();
                ectordeCheckPointPart.MainProbeStylus = Main_Measuring_Needle_Name;
                ectordeCheckPointPart.IsManualCheckPoint = manual_Check_Point;
                ectordeCheckPointPart.Analyze();
                if (!ectordeCheckPointPart.IsLoadDataFinish)
                {
                    var msg = part.JournalIdentifier + string.Join(System.Environment.NewLine, ectordeCheckPointPart.WarningInfos);
                    infos.Add(msg);
                    return new RunResult(-1, string.Join(System.Environment.NewLine, infos));
                }
                ectordeCheckPointPart.CreateCheckPointData();
                // With no shape points, the result is -1 carrying the warnings without the journal
                // identifier prefix.
                if (ectordeCheckPointPart.ElectrodeShapePoints.Count == 0)
                {
                    return new RunResult(-1, string.Join(System.Environment.NewLine, ectordeCheckPointPart.WarningInfos));
                }
                // When CheckDataSort fails, the failure message is the journal identifier plus
                // PromptInfoation.
                if (!ectordeCheckPointPart.CheckDataSort())
                {
                    infos.Add(part.JournalIdentifier + System.Environment.NewLine + ectordeCheckPointPart.PromptInfoation);
                    return new RunResult(-1, string.Join(System.Environment.NewLine, infos));
                }
            }
            catch (System.Exception Exception)
            {
                infos.Add(part.JournalIdentifier + System.Environment.NewLine + Exception.Message);
                return new RunResult(-1, string.Join(System.Environment.NewLine, infos));
            }
            finally
            {
                // Every part object that was built is added to the list, whether the run
                // succeeded, failed or threw, so the caller receives all of them.
                if (ectordeCheckPointPart != null) { electordeCheckPointParts.Add(ectordeCheckPointPart); }
            }
            // Success returns 1 with the collected warnings joined by newlines.
            return new RunResult(1, string.Join(System.Environment.NewLine, ectordeCheckPointPart.WarningInfos));
        }
    }
}
