/*
 * Runs post-processing of a part in NX through two entry points: Main drives an interactive flow
 * with a dialog and message boxes, while ToPostProcessNoUI runs the same PostProcessHelper
 * pipeline for a given part without UI and returns warnings instead of showing them. Both build a
 * PostProcessData, set its template, call InitPart before anything else, then pass the data to
 * PostProcessHelper.Start. Their finally blocks ask the OriginalPartState captured in the data, if
 * any, to restore the part, so restoring also follows failures.
 */
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using ValvaNia.CAM;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// 后处理
    /// </summary>
    public class PostProcess
    {
        /// <summary>
        /// 后处理电极
        /// </summary>
        public static void Main()
        {
            PostProcessData postProcessData = new PostProcessData();
            // Interactive runs start from the configured default template.
            postProcessData.Template = ConfigData.Config.DefaultProgramBillTemplate;
            ElectrodeDrawing.DrawingStyleSetting drawingStyleSetting = new ElectrodeDrawing.DrawingStyleSetting(ConfigData.Config.DefaultElectrodeDrawingConfig);
            try
            {
                // Drawing style setup sits inside the try, so a failure there is shown in the
                // message box and still reaches the restore in finally.
                drawingStyleSetting.InitNxToolDrawingStyle();
                // A failed InitPart shows its warnings, only if there are any, and returns without
                // opening the dialog.
                if (!postProcessData.InitPart(null))
                {
                    if (postProcessData.WringInfos.Count > 0)
                    {
                        PubTools.ShowListingWindow(postProcessData.WringInfos.ToArray());
                    }
                    return;
                }
                PostProcessDialog postProcessDialog = new PostProcessDialog();
                postProcessDialog.Data = postProcessData;
                // Processing happens only when the dialog closes with OK; any other response ends
                // without a message.
                if (postProcessDialog.Show() == Selection.Response.Ok)
                {
                    PostProcessHelper postProcessHelper = new PostProcessHelper(postProcessData);
                    postProcessHelper.Start();
                    // A duplicate program bill is shown as an error box, and the warning list is
                    // still shown afterwards.
                    if (!string.IsNullOrEmpty(postProcessHelper.DuplicateProgramBillError))
                    {
                        UI.GetUI().NXMessageBox.Show("程序单重复", NXMessageBox.DialogType.Error, postProcessHelper.DuplicateProgramBillError);
                    }
                    if (postProcessHelper.WringInfos.Count > 0)
                    {
                        PubTools.ShowListingWindow(postProcessHelper.WringInfos.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including from Start, is shown with its stack trace rather than
                // rethrown.
                UI.GetUI().NXMessageBox.Show("PostProcess", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
            finally
            {
                // The null-conditional call skips restoring when no original state was recorded.
                postProcessData.OriginalPartState?.ToOrigianlState();
            }
        }

        /// <summary>
        /// 不带界面的后处理
        /// </summary>
        public static List<string> ToPostProcessNoUI(Part workPart, bool upload, bool? gougeCheck = null, bool? toolCollisionCheck = null, bool shopDocumentation = true)
        {
            PostProcessData postProcessData = new PostProcessData();
            // partTag only labels log lines: <空> for a null part, <Tag不可用> if reading Tag throws.
            string partTag = "<空>";
            try
            {
                if (workPart != null) partTag = workPart.Tag.ToString();
            }
            catch (Exception)
            {
                partTag = "<Tag不可用>";
            }
            ElectrodeProgramBugLogV2.WriteStep("批量后处理入口 | 部件Tag=" + partTag + " | 上传=" + upload +
                " | 过切检查=" + gougeCheck + " | 刀具碰撞检查=" + toolCollisionCheck + " | 车间文档=" + shopDocumentation);
            GalnoZo.Config.ProgramBillTemplateConfig targetTemplate;
            try
            {
                // 判断 workPart 是否有 Electorde_ID
                bool hasElectrodeId = false;
                try
                {
                    // A missing attribute and a throwing lookup both leave hasElectrodeId false.
                    var electrodeAttr = PropertyTool.GetProperty<DormeTia.ElectrodeAttribute>(workPart);
                    if (electrodeAttr != null && !string.IsNullOrEmpty(electrodeAttr.Electorde_ID))
                    {
                        hasElectrodeId = true;
                    }
                }
                catch (Exception)
                {
                    // 获取属性失败，保持不带ID
                }
                // 根据是否有 ID 确定目标程序单类型
                SheetProgramTemplateType targetType = hasElectrodeId ? SheetProgramTemplateType.Program : SheetProgramTemplateType.Program;
                // 单项还是往复
                var direction = ConfigData.Config.DefaultProgramBillDirection;
                // Template choice falls back in three steps: a config matching program type and
                // the default direction, then one matching type only, then the default template.
                targetTemplate = ConfigData.Config.ProgramBillTemplateConfigs.FirstOrDefault(t => t.ProgramType == targetType && t.ProgramTypeUnidirectional == direction)
                                 ?? ConfigData.Config.ProgramBillTemplateConfigs.FirstOrDefault(t => t.ProgramType == targetType)
                                 ?? ConfigData.Config.DefaultProgramBillTemplate;
                postProcessData.Template = targetTemplate;
                ElectrodeProgramBugLogV2.WriteStep("批量后处理 | InitPart BEGIN | 部件Tag=" + partTag);
                // On failure InitPart's warnings are returned at once; the finally block still
                // runs.
                if (!postProcessData.InitPart(workPart))
                {
                    ElectrodeProgramBugLogV2.WriteStep("批量后处理 | InitPart 返回失败 | 部件Tag=" + partTag);
                    return postProcessData.WringInfos;
                }
                ElectrodeProgramBugLogV2.WriteStep("批量后处理 | InitPart END | 部件Tag=" + partTag);
                // Null check options keep the existing values in postProcessData; shop
                // documentation follows the argument, packaging is forced on and generated files
                // are kept.
                if (gougeCheck != null) postProcessData.GougeCheck = gougeCheck.Value;
                if (toolCollisionCheck != null) postProcessData.ToolCollisionCheck = toolCollisionCheck.Value;
                postProcessData.ShopDocumentation = shopDocumentation;
                postProcessData.Package = true;
                postProcessData.DeleteFileAfterCompleted = false;
                PostProcessHelper postProcessHelper = new PostProcessHelper(postProcessData);
                ElectrodeProgramBugLogV2.WriteStep("批量后处理 | Start BEGIN | 部件Tag=" + partTag);
                // upload is passed through to Start; CompletedSuccessfully is only logged, and the
                // caller gets only the warning list.
                postProcessHelper.Start(upload);
                ElectrodeProgramBugLogV2.WriteStep("批量后处理 | Start END | 部件Tag=" + partTag + " | 完成=" + postProcessHelper.CompletedSuccessfully);
                return postProcessHelper.WringInfos;
            }
            catch (Exception ex)
            {
                ElectrodeProgramBugLogV2.WriteException("POST", "批量后处理异常 | 部件Tag=" + partTag, ex);
                // Exceptions become a one-item list with message and stack trace instead of
                // propagating.
                return new List<string> { ex.Message + ex.StackTrace };
            }
            finally
            {
                ElectrodeProgramBugLogV2.WriteStep("批量后处理 | 恢复原部件状态 BEGIN | 部件Tag=" + partTag);
                try
                {
                    // A restore failure is logged and rethrown, which replaces any list already
                    // being returned with that exception.
                    postProcessData.OriginalPartState?.ToOrigianlState();
                }
                catch (Exception ex)
                {
                    ElectrodeProgramBugLogV2.WriteException("POST", "恢复原部件状态异常 | 部件Tag=" + partTag, ex);
                    throw;
                }
                ElectrodeProgramBugLogV2.WriteStep("批量后处理 | 恢复原部件状态 END | 部件Tag=" + partTag);
            }
        }
    }
}
