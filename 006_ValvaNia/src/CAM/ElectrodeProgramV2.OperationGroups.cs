/*
 * Manages CAM operations and program groups in the current NX work part for electrode programming:
 * deleting, moving and reordering operations, creating and ordering program folders, and adding
 * operations from a working scheme. Most methods act on the shared camSetup field.
 * OperationDelete, CreateNXGroupIfNotExists and AddOperationCore reassign it from the work part,
 * while the other methods read it as earlier calls left it. AddOperation and AddOperationToGroup
 * both lead to AddOperationCore. That method analyses the electrode body, ensures tools, updates
 * existing operations and generates missing ones, then orders step folders and calls
 * SortOperations. Most methods that change program order request a navigator refresh afterwards.
 */
using DormeTia;
using ValvaNia.CAM.Data;
using ValvaNia.CAM.Helper;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramV2
    {
        #region 操作管理功能

        /// <summary>
        /// 删除NX中的操作
        /// </summary>
        private bool OperationDelete(string operationName, Tag operationTag)
        {
            // Needs at least a tag or a name; with neither there is nothing to look up, so the
            // call reports failure rather than success.
            if (string.IsNullOrWhiteSpace(operationName) && operationTag == Tag.Null)
            {
                return false;
            }

            if (!TryGetWorkPart(out Part workPart, false))
            {
                ShowMessageSafe("当前没有有效的工作部件，无法删除工序。", NXMessageBox.DialogType.Error);
                return false;
            }

            CAMSetup currentCamSetup;
            try
            {
                // Reading CAMSetup is wrapped because it can throw; the error message then shows
                // the exception text and stack trace to the user.
                currentCamSetup = workPart.CAMSetup;
            }
            catch (Exception exception)
            {
                System.Diagnostics.Debug.WriteLine("读取当前工作部件 CAM 设置失败: " + exception);
                ShowMessageSafe("无法读取当前工作部件的 CAM 设置：" + exception.Message + exception.StackTrace, NXMessageBox.DialogType.Error);
                return false;
            }

            if (currentCamSetup == null)
            {
                ShowMessageSafe("当前工作部件没有 CAM 设置，无法删除工序。", NXMessageBox.DialogType.Error);
                return false;
            }

            // Stores the work part's setup in the shared field, so later calls such as
            // MoveOperationsToNXFolder or SortOperations act on this same part.
            camSetup = currentCamSetup;

            string requestedName = operationName?.Trim();
            ElectrodeProgramBugLogV2.WriteStep(
                "删除所选工序 | 工序=" + (requestedName ?? "<空>") +
                " | Tag=" + operationTag +
                " | 部件=" + SafePartName(workPart));

            MillOperation op;
            try
            {
                // Only MillOperation instances take part in the lookup; operations of other types
                // are never matched by tag or by name.
                MillOperation[] operations = camSetup.CAMOperationCollection
                    .ToArray()
                    .OfType<MillOperation>()
                    .ToArray();

                // The tag wins over the name: the name is used only when no tag was given or no
                // mill operation carries that tag.
                op = operationTag == Tag.Null
                    ? null
                    : operations.FirstOrDefault(operation => operation.Tag == operationTag);
                if (op == null && !string.IsNullOrWhiteSpace(requestedName))
                {
                    // Names match case-insensitively, so "ROUGH1" and "rough1" both count toward
                    // the duplicate check below.
                    MillOperation[] namedOperations = operations
                        .Where(operation => string.Equals(
                            operation.Name,
                            requestedName,
                            StringComparison.OrdinalIgnoreCase))
                        .ToArray();
                    // More than one match means the intended operation can't be told apart, so
                    // nothing is deleted and false is returned.
                    if (namedOperations.Length > 1)
                    {
                        ShowMessageSafe(
                            "有多个工序与“" + requestedName + "”同名，无法安全删除。",
                            NXMessageBox.DialogType.Error);
                        return false;
                    }

                    op = namedOperations.FirstOrDefault();
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Debug.WriteLine(
                    "读取待删除工序失败，工序=" + requestedName +
                    "，异常=" + exception);
                ShowMessageSafe("读取待删除工序失败：" + exception.Message + exception.StackTrace, NXMessageBox.DialogType.Error);
                return false;
            }

            // An operation that isn't found counts as already gone, so true is returned without a
            // navigator refresh.
            if (op == null)
            {
                return true;
            }

            try
            {
                OperationHelper.DeleteOperation(op);
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine("删除工序 " + op.Name + " 失败: " + e.Message + e.StackTrace);
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.Tip, NXOpen.NXMessageBox.DialogType.Error, "删除工序 " + op.Name + " 失败：" + e.Message + e.StackTrace);
                return false;
            }

            // The refresh is requested only after a delete that didn't throw.
            ElectrodeProgramCamNavigatorV2.RequestRefresh();
            return true;
        }

        /// <summary>
        /// 安全删除指定名称的 NX 操作（外部调用接口）
        /// </summary>
        public void SafeDeleteOperations(IEnumerable<string> operationNames)
        {
            // The result of each call is discarded, so one failing name doesn't stop the remaining
            // deletions.
            foreach (string name in operationNames)
            {
                OperationDelete(name);
            }
        }

        /// <summary>
        /// 将 NX 中的操作移动到指定文件夹（外部同步调用接口）
        /// </summary>
        public void MoveOperationsToNXFolder(IEnumerable<string> operationNames, string targetFolderName)
        {
            // An empty or null target returns before any lookup and without requesting a refresh.
            if (string.IsNullOrEmpty(targetFolderName)) return;

            foreach (string name in operationNames)
            {
                try
                {
                    // Uses the camSetup field as an earlier call left it; it is not refreshed
                    // here. A lookup or move that throws is logged, that name is skipped and the
                    // loop continues.
                    CAMObject op = camSetup.CAMOperationCollection.FindObject(name);
                    NCGroup group = camSetup.CAMGroupCollection.FindObject(targetFolderName);
                    if (op != null && group != null)
                    {
                        // Paste.Inside makes the operation a child of the target group in the
                        // program order view.
                        camSetup.MoveObjects(CAMSetup.View.ProgramOrder, new CAMObject[] { op }, group, CAMSetup.Paste.Inside);
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine("移动操作 " + name + " 到 " + targetFolderName + " 失败: " + ex.Message + ex.StackTrace);
                }
            }
            ElectrodeProgramCamNavigatorV2.RequestRefresh();
        }

        #endregion

        #region 程序组管理功能

        /// <summary>
        /// 将 NX 中的主文件夹移动到指定锚点文件夹之后（外部同步调用接口）
        /// </summary>
        public void MoveNXFolderAfter(string folderName, string anchorFolderName)
        {
            // Moving a folder relative to itself is skipped; the names are compared exactly, case
            // included.
            if (folderName == anchorFolderName) return;
            try
            {
                NCGroup group = camSetup.CAMGroupCollection.FindObject(folderName);
                NCGroup anchor = camSetup.CAMGroupCollection.FindObject(anchorFolderName);
                if (group != null && anchor != null)
                {
                    // Paste.After places the folder directly behind the anchor; any failure is
                    // silently ignored, yet a refresh is still requested below.
                    camSetup.MoveObjects(CAMSetup.View.ProgramOrder, new CAMObject[] { group }, anchor, CAMSetup.Paste.After);
                }
            }
            catch (Exception) { }
            ElectrodeProgramCamNavigatorV2.RequestRefresh();
        }

        public void MoveNXFolderBefore(string folderName, string anchorFolderName)
        {
            if (folderName == anchorFolderName) return;
            try
            {
                NCGroup group = camSetup.CAMGroupCollection.FindObject(folderName);
                NCGroup anchor = camSetup.CAMGroupCollection.FindObject(anchorFolderName);
                if (group != null && anchor != null)
                {
                    // Counterpart of MoveNXFolderAfter using Paste.Before, so the folder lands
                    // directly in front of the anchor.
                    camSetup.MoveObjects(CAMSetup.View.ProgramOrder, new CAMObject[] { group }, anchor, CAMSetup.Paste.Before);
                }
            }
            catch (Exception) { }
            ElectrodeProgramCamNavigatorV2.RequestRefresh();
        }

        /// <summary>
        /// 创建 NX 的 NCGroup（已存在则返回，外部同步调用接口）
        /// </summary>
        public NCGroup CreateNXGroupIfNotExists(string groupName, NCGroup parentGroup)
        {
            // Reassigns the shared field before checking it, so later callers see the setup this
            // call used.
            camSetup = EnsureCamSetup();
            if (camSetup == null)
            {
                throw new InvalidOperationException("当前工作部件无法初始化 CAM。");
            }

            // The parent must belong to the current work part's group collection; a group from
            // another part or a stale object raises an exception instead of being used as parent.
            if (parentGroup == null || !IsCurrentCamProgramGroup(parentGroup))
            {
                throw new InvalidOperationException("目标父程序组无效或不属于当前工作部件。");
            }

            try
            {
                // The create path runs only when FindObject throws; a lookup that returns normally
                // is handed back as is. A new group of type PROGRAM is created from the configured
                // template under parentGroup, then fetched again by name.
                return camSetup.CAMGroupCollection.FindObject(groupName);
            }
            catch (Exception)
            {
                camSetup.CAMGroupCollection.CreateProgram(parentGroup, config.AutoCamTemplateFileName, "PROGRAM", NCGroupCollection.UseDefaultName.False, groupName);
                return camSetup.CAMGroupCollection.FindObject(groupName);
            }
        }

        /// <summary>
        /// 获取同名称前缀下的最大编号（外部同步调用接口）
        /// </summary>
        public int GetMaxNXGroupNumber(string basePrefix)
        {
            // Starts at 0, so when no group matches, a caller adding one gets number 1.
            int maxNum = 0;
            try
            {
                foreach (NCGroup group in camSetup.CAMGroupCollection.ToArray().OfType<NCGroup>())
                {
                    // A name counts only when its whole remainder after the prefix parses as an
                    // int. For prefix "CH", "CH101" gives 101, while "CH" (empty suffix) and
                    // "CH1A" are skipped.
                    if (group.Name.StartsWith(basePrefix))
                    {
                        string suffix = group.Name.Substring(basePrefix.Length);
                        if (int.TryParse(suffix, out int num) && num > maxNum) maxNum = num;
                    }
                }
            }
            catch (Exception) { }
            // A failure part way through the scan returns the largest number seen so far.
            return maxNum;
        }

        /// <summary>
        /// 检查指定的操作名称在 NX 中是否已存在（外部同步调用接口）
        /// </summary>
        public bool OperationExistsInNX(string operationName)
        {
            try
            {
                // A lookup that throws is read as the operation not existing, so any error gives
                // false.
                return camSetup.CAMOperationCollection.FindObject(operationName) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 基于指定组名创建其父级主程序组下的副本子组，并返回新组名（外部同步调用接口）
        /// </summary>
        public string CreateCopySubGroupFolder(string sourceFolderName)
        {
            if (string.IsNullOrEmpty(sourceFolderName)) return null;

            // 移除名称末尾的数字后缀，获取基础前缀（例如：从 "CH101" 获得 "CH"）
            string basePrefix = Regex.Replace(sourceFolderName, @"\d+$", "");
            // A name without trailing digits leaves the prefix unchanged and can't be numbered, so
            // null is returned.
            if (basePrefix == sourceFolderName) return null;

            try
            {
                NCGroup sourceGroup = camSetup.CAMGroupCollection.FindObject(sourceFolderName);
                // If the source group can't be found, the exception or null dereference lands in
                // the catch below and null is returned.
                NCGroup parent = sourceGroup.GetParent();
                if (parent == null) return null;

                // Example: source "CH101" with CH101 and CH102 present gives maxNum 102 and new
                // name "CH103", created under the source's parent.
                int maxNum = GetMaxNXGroupNumber(basePrefix);
                string newGroupName = string.Format("{0}{1}", basePrefix, maxNum + 1);

                // The returned group is ignored and only the name goes back; any exception from
                // creation also yields null.
                CreateNXGroupIfNotExists(newGroupName, parent);
                return newGroupName;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        /// <summary>
        /// 将操作上移
        /// </summary>
        public void MoveOperationUp(string operationName, string previousOperationName)
        {
            string sourceError = null;
            string targetError = null;
            // The || short-circuits: when the first lookup fails the second isn't run, so
            // targetError stays null and the source error is shown.
            if (!TryFindCamOperation(operationName, out CAMObject operationObject, out sourceError) ||
                !TryFindCamOperation(previousOperationName, out CAMObject previousOperationObject, out targetError))
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.MoveFailed, NXMessageBox.DialogType.Warning,
                    string.IsNullOrWhiteSpace(sourceError) ? targetError : sourceError);
                return;
            }

            try
            {
                // Paste.Before puts the operation directly in front of its predecessor; the
                // navigator refresh happens only when the move succeeds.
                camSetup.MoveObjects(CAMSetup.View.ProgramOrder, new CAMObject[] { operationObject }, previousOperationObject, CAMSetup.Paste.Before);
                ElectrodeProgramCamNavigatorV2.RequestRefresh();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.MoveFailed, NXMessageBox.DialogType.Error,
                    "移动工序失败：" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 将操作下移
        /// </summary>
        public void MoveOperationDown(string operationName, string nextOperationName)
        {
            string sourceError = null;
            string targetError = null;
            if (!TryFindCamOperation(operationName, out CAMObject operationObject, out sourceError) ||
                !TryFindCamOperation(nextOperationName, out CAMObject nextOperationObject, out targetError))
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.MoveFailed, NXMessageBox.DialogType.Warning,
                    string.IsNullOrWhiteSpace(sourceError) ? targetError : sourceError);
                return;
            }

            try
            {
                // Same as MoveOperationUp but with Paste.After, placing the operation directly
                // behind the next one.
                camSetup.MoveObjects(CAMSetup.View.ProgramOrder, new CAMObject[] { operationObject }, nextOperationObject, CAMSetup.Paste.After);
                ElectrodeProgramCamNavigatorV2.RequestRefresh();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.MoveFailed, NXMessageBox.DialogType.Error,
                    "移动工序失败：" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Resolves a name against the shared camSetup and turns every failure into a user-facing
        /// message: a blank name, a null result, or an exception from FindObject with its message
        /// and stack trace appended.
        /// </summary>
        private bool TryFindCamOperation(string operationName, out CAMObject operation, out string error)
        {
            operation = null;
            error = null;

            if (string.IsNullOrWhiteSpace(operationName))
            {
                error = "工序名称为空，无法移动。";
                return false;
            }

            try
            {
                operation = camSetup.CAMOperationCollection.FindObject(operationName);
                if (operation == null)
                {
                    error = "工序 " + operationName + " 在 NX 中不存在，请先重新加载或生成后再移动。";
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                error = "工序 " + operationName + " 在 NX 中不存在，请先重新加载或生成后再移动。（" + ex.Message + ex.StackTrace + "）";
                return false;
            }
        }

        /// <summary>
        /// 添加操作
        /// </summary>
        public OperationBatchResultV2 AddOperation(
            WorkingScheme scheme,
            string ncGroupName = "PROGRAM",
            bool showFailureMessage = false)
        {
            try
            {
                // No explicit items and fallback allowed: the batch is derived from scheme
                // changes, and a missing group name may be replaced by PROGRAM.
                OperationBatchResultV2 result = AddOperationCore(scheme, ncGroupName, null, null, true);
                if (!result.IsSuccess && showFailureMessage)
                {
                    ShowBatchFailure("添加工序未完成", result);
                }

                // Both the normal and the exception path go through SetLastBatchResult, whose
                // value is what the caller receives.
                return SetLastBatchResult(result);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("添加电极操作异常: " + ex);
                OperationBatchResultV2 result = OperationBatchResultV2.Failure(
                    "添加电极操作已安全停止：" + ex.Message + ex.StackTrace);
                if (showFailureMessage)
                {
                    ShowBatchFailure("添加工序未完成", result);
                }

                return SetLastBatchResult(result);
            }
        }

        public OperationBatchResultV2 AddOperationToGroup(
            WorkingScheme scheme,
            NCGroup targetGroup,
            IEnumerable<OperationItemData> operationItems,
            bool showFailureMessage = false)
        {
            // Counts non-null items for the log line only; AddOperationCore does its own
            // filtering.
            int requestedCount = operationItems == null ? 0 : operationItems.Count(item => item != null);
            string targetGroupName = "<空>";
            try
            {
                // Reading Name from an NX object that no longer exists can throw, so the label
                // falls back to a placeholder instead of failing the call.
                if (targetGroup != null && !string.IsNullOrWhiteSpace(targetGroup.Name))
                {
                    targetGroupName = targetGroup.Name;
                }
            }
            catch (Exception)
            {
                targetGroupName = "<已失效>";
            }

            ElectrodeProgramBugLogV2.WriteStep(
                "添加工序到指定程序组 | 行数=" + requestedCount.ToString(CultureInfo.InvariantCulture) +
                " | 程序组=" + targetGroupName +
                " | 部件=" + SafePartName(Session.GetSession().Parts.Work));
            try
            {
                // No group name and no fallback: the given group must be valid, otherwise the
                // batch fails rather than landing in PROGRAM.
                OperationBatchResultV2 result = AddOperationCore(scheme, null, targetGroup, operationItems, false);
                ElectrodeProgramBugLogV2.WriteStep(
                    "添加工序结束 | 请求=" + result.RequestedCount.ToString(CultureInfo.InvariantCulture) +
                    " 成功=" + result.SucceededCount.ToString(CultureInfo.InvariantCulture) +
                    " 失败=" + result.Failures.Count().ToString(CultureInfo.InvariantCulture));
                if (!result.IsSuccess && showFailureMessage)
                {
                    ShowBatchFailure("添加工序未完成", result);
                }

                return SetLastBatchResult(result);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("向指定程序组添加电极操作异常: " + ex);
                OperationBatchResultV2 result = OperationBatchResultV2.Failure(
                    "添加电极操作已安全停止：" + ex.Message + ex.StackTrace);
                if (showFailureMessage)
                {
                    ShowBatchFailure("添加工序未完成", result);
                }

                return SetLastBatchResult(result);
            }
        }

        private OperationBatchResultV2 AddOperationCore(
            WorkingScheme scheme,
            string ncGroupName,
            NCGroup targetGroup,
            IEnumerable<OperationItemData> operationItems,
            bool allowProgramFallback)
        {
            // The checks run in a fixed order, and each returns a failure result before NX is
            // changed: scheme, electrode body, CAM setup, target group, analysis.
            if (scheme?.CurrentScheme == null)
            {
                return OperationBatchResultV2.Failure("加工方案无效，无法添加操作。");
            }

            RefreshElectrodeLayerBodies();
            // Picks the first solid body on the electrode layer; null entries and non-solid bodies
            // are skipped.
            Body bodyToUse = bodiesOnElectrodeLayer?.FirstOrDefault(body => body != null && body.IsSolidBody);
            if (bodyToUse == null)
            {
                return OperationBatchResultV2.Failure("当前工作部件中未找到可用的电极实体。");
            }

            camSetup = EnsureCamSetup();
            if (camSetup == null)
            {
                return OperationBatchResultV2.Failure("当前工作部件无法初始化 CAM。");
            }

            // The group is remembered by tag and name because it must be resolved again after tool
            // creation below, in case the reference has gone stale.
            NCGroup workingTargetGroup = targetGroup;
            Tag targetGroupTag = Tag.Null;
            string targetGroupName = null;
            if (workingTargetGroup != null)
            {
                if (!IsCurrentCamProgramGroup(workingTargetGroup))
                {
                    return OperationBatchResultV2.Failure(
                        "目标程序组已失效或不属于当前工作部件，请重新打开电极编程页面后再试。");
                }

                targetGroupTag = workingTargetGroup.Tag;
                targetGroupName = workingTargetGroup.Name;
            }
            else
            {
                try
                {
                    // Throwing here sends a blank name into the same catch as a failed lookup, so
                    // both follow the fallback rule.
                    if (string.IsNullOrWhiteSpace(ncGroupName))
                    {
                        throw new InvalidOperationException("未指定目标程序组。");
                    }

                    workingTargetGroup = camSetup.CAMGroupCollection.FindObject(ncGroupName);
                }
                catch (Exception)
                {
                    // Only AddOperation allows the PROGRAM fallback; AddOperationToGroup stops
                    // here.
                    if (!allowProgramFallback)
                    {
                        return OperationBatchResultV2.Failure(
                            "目标程序组不存在，已停止添加工序，未回退到 PROGRAM。");
                    }

                    try
                    {
                        workingTargetGroup = camSetup.CAMGroupCollection.FindObject("PROGRAM");
                    }
                    catch (Exception)
                    {
                        return OperationBatchResultV2.Failure(
                            "找不到目标程序组，也找不到预览程序组 PROGRAM。");
                    }
                }

                targetGroupTag = workingTargetGroup.Tag;
                targetGroupName = workingTargetGroup.Name;
            }

            // Analysis is reused when the cached electrode has the same body tag in the same part.
            // Otherwise the state is reset and the body analysed anew, failing when the datum or
            // floor plane is missing.
            if (!IsAnalysisForBody(bodyToUse))
            {
                ResetAnalysisState();
                dataAnalysis = new ElectrodeProgramAnalysisV2(bodyToUse);
                ElectrodeProgramData analyzedElectrode = dataAnalysis.Analysis();
                if (analyzedElectrode == null ||
                    analyzedElectrode.DatumPlan == null ||
                    analyzedElectrode.FloorPlan == null)
                {
                    string analysisFailure = dataAnalysis.LastError ?? "未能识别有效的基准面和底面。";
                    ResetAnalysisState();
                    return OperationBatchResultV2.Failure("电极分析失败：" + analysisFailure);
                }

                electrode = analyzedElectrode;
                electrodeAttribute = PropertyTool.GetProperty<ElectrodeAttribute>(bodyToUse);
                IsAnalysised = true;
            }

            // camHelper must be set before EnsureToolsForOperations, which uses it through
            // EnsureSingleTool.
            camHelper = new ElectrodeProgramHelperV2(scheme);
            // Without explicit items, the batch is the scheme's changes since the last creation
            // plus enabled items missing from NX, limited to enabled ones and de-duplicated. With
            // explicit items, only those still in CurrentScheme are kept, whatever their Generate
            // flag.
            List<OperationItemData> requestedOperations = operationItems == null
                ? scheme.GetChanges(scheme.CurrentScheme, scheme.LastCreateScheme)
                    .Concat(scheme.CurrentScheme.Where(item =>
                        item != null &&
                        item.Generate == OperationItemData.GenerateEnabled &&
                        !OperationExistsInNX(item.OperationName)))
                    .Where(item => item != null && item.Generate == OperationItemData.GenerateEnabled)
                    .Distinct()
                    .ToList()
                : operationItems
                    .Where(item => item != null && scheme.CurrentScheme.Contains(item))
                    .Distinct()
                    .ToList();
            // An empty batch returns NoChanges: no tool check, no generation, no MarkAsCreated.
            if (requestedOperations.Count == 0)
            {
                return OperationBatchResultV2.NoChanges();
            }

            EnsureToolsForOperations(requestedOperations, scheme);
            // If neither the stored name nor the stored tag resolves to a group of the current
            // setup, the batch stops before any operation is touched.
            workingTargetGroup = ResolveCurrentCamProgramGroup(targetGroupTag, targetGroupName);
            if (workingTargetGroup == null)
            {
                return OperationBatchResultV2.Failure(
                    "刀具更新后目标程序组已失效，请重新选择目标程序组后再试。");
            }

            OperationBatchResultV2 executionResult = new OperationBatchResultV2(true);
            List<OperationItemData> operationsToCreate = new List<OperationItemData>();

            // Operations already in NX are only reconfigured through SetScheme, and only missing
            // ones go to the generator. A failed update is recorded and the loop continues.
            foreach (OperationItemData item in requestedOperations)
            {
                if (!OperationExistsInNX(item.OperationName))
                {
                    operationsToCreate.Add(item);
                    continue;
                }

                try
                {
                    Operation operation = camSetup.CAMOperationCollection.FindObject(item.OperationName);
                    camHelper.SetScheme(operation, item);
                    executionResult.Add(OperationGenerationResultV2.Succeeded(item, operation, null, true));
                }
                catch (Exception exception)
                {
                    executionResult.Add(OperationGenerationResultV2.Failed(
                        item,
                        OperationGenerationStateV2.ConfigureFailed,
                        "已有 NX 工序参数更新失败：" + exception.Message + exception.StackTrace,
                        null,
                        false));
                }
            }

            // When every item already existed, the scheme is marked created only if every update
            // succeeded.
            if (operationsToCreate.Count == 0)
            {
                if (executionResult.IsSuccess)
                {
                    scheme.MarkAsCreated();
                }

                return executionResult;
            }

            // The generator gets the analysed electrode, the items to create and the resolved
            // group; its results merge into the same batch, so updates and creations are reported
            // together.
            EnsureTextConfig();
            ElectrodeProgramGeneratorV2 generator = new ElectrodeProgramGeneratorV2(electrode, scheme, operationsToCreate);
            generator.TextConfig = TextConfig;
            generator.NcGroup = workingTargetGroup;
            executionResult.Merge(generator.Generate());

            try
            {
                // Step folders are chained in display order, and empty names are dropped first.
                // For A, B, C this moves B after A, then C after B. Any exception here or in
                // SortOperations is swallowed, so ordering never fails the batch.
                List<string> stepGroupNames = scheme.DisplayStepGroups
                    .Select(g => g.DisplayName)
                    .Where(n => !string.IsNullOrEmpty(n))
                    .ToList();
                if (stepGroupNames.Count >= 2)
                {
                    for (int i = 1; i < stepGroupNames.Count; i++)
                    {
                        MoveNXFolderAfter(stepGroupNames[i], stepGroupNames[i - 1]);
                    }
                }
                SortOperations(scheme);
            }
            catch (Exception) { }

            // MarkAsCreated runs only for a fully successful batch; after any failure the scheme
            // is left unmarked.
            if (executionResult.IsSuccess)
            {
                scheme.MarkAsCreated();
            }

            return executionResult;
        }

        /// <summary>
        /// A group counts as current when its owning part is the work part and its tag is among the
        /// current setup's groups. A null camSetup, a null tag or any exception gives false.
        /// </summary>
        private bool IsCurrentCamProgramGroup(NCGroup group)
        {
            if (group == null || group.Tag == Tag.Null || camSetup == null)
            {
                return false;
            }

            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                if (workPart == null ||
                    group.OwningPart == null ||
                    group.OwningPart.Tag != workPart.Tag)
                {
                    return false;
                }

                return camSetup.CAMGroupCollection.ToArray()
                    .OfType<NCGroup>()
                    .Any(candidate => candidate != null && candidate.Tag == group.Tag);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private NCGroup ResolveCurrentCamProgramGroup(Tag groupTag, string groupName)
        {
            if (camSetup == null)
            {
                return null;
            }

            // The name is tried first, so a group recreated under the same name is found. The tag
            // is the fallback, and either result must still pass IsCurrentCamProgramGroup.
            if (!string.IsNullOrWhiteSpace(groupName))
            {
                try
                {
                    NCGroup groupByName = camSetup.CAMGroupCollection.FindObject(groupName);
                    if (IsCurrentCamProgramGroup(groupByName))
                    {
                        return groupByName;
                    }
                }
                catch (Exception)
                {
                }
            }

            if (groupTag == Tag.Null)
            {
                return null;
            }

            try
            {
                NCGroup groupByTag = NXObjectManager.Get(groupTag) as NCGroup;
                return IsCurrentCamProgramGroup(groupByTag) ? groupByTag : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// True only when the cached electrode body has the same tag as body and both belong to the
        /// same part as judged by IsSamePart; any exception gives false.
        /// </summary>
        private bool IsAnalysisForBody(Body body)
        {
            if (body == null || electrode?.ElectrodeBody == null)
            {
                return false;
            }

            try
            {
                return electrode.ElectrodeBody.Tag == body.Tag &&
                    IsSamePart(electrode.ElectrodeBody.OwningPart, body.OwningPart);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void EnsureToolsForOperations(List<OperationItemData> operations, WorkingScheme scheme)
        {
            // Null items are skipped; items that share a DefaultTool are each checked again.
            foreach (OperationItemData item in operations)
            {
                if (item == null) continue;

                string toolName = item.DefaultTool;
                EnsureSingleTool(toolName, scheme.ToolLibrary);
            }
        }

        private void EnsureSingleTool(string toolName, string toolLibrary)
        {
            try
            {
                // A non-null result means the tool is already available. An exception is treated
                // like a missing tool and falls through to creation.
                if (camHelper.ValidateToolNoStock(toolName) != null)
                {
                    return;
                }
            }
            catch (Exception) { }

            // The tool is created under the converted name from the scheme's library. The second
            // check's result and errors are ignored, so a creation that didn't take isn't reported
            // here.
            string convertedName = ToolNameHelperV2.ConvertToolName(toolName);
            CAMOperationMethod.CreateTool(convertedName, toolLibrary, 0, "LanrelorCamV1");

            try
            {
                camHelper.ValidateToolNoStock(toolName);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 同排序
        /// </summary>
        public void SortOperations(WorkingScheme scheme)
        {
            // Operations are keyed by name case-insensitively. Two NX operations whose names
            // differ only in case make ToDictionary throw, which ends the sort.
            var allOperations = camSetup.CAMOperationCollection.ToArray()
                .OfType<Operation>()
                .ToDictionary(op => op.Name, op => op, StringComparer.OrdinalIgnoreCase);

            var currentOps = scheme.CurrentScheme;
            // Keeps scheme order and drops items with no NX operation, so the loop visits NX
            // operations in the order the scheme lists them.
            var requestedOperations = currentOps
                .Where(item => allOperations.ContainsKey(item.OperationName))
                .Select(item => allOperations[item.OperationName])
                .ToList();

            foreach (var operation in requestedOperations)
            {
                // For a name listed twice in the scheme, FindIndex returns the first position, and
                // the anchor search starts from there.
                int currentIndex = currentOps.FindIndex(x =>
                    string.Equals(x.OperationName, operation.Name, StringComparison.OrdinalIgnoreCase));
                if (currentIndex < 0) continue;

                NCGroup operationParent = null;
                try
                {
                    operationParent = operation.GetParent(CAMSetup.View.ProgramOrder);
                }
                catch (Exception)
                {
                    continue;
                }
                if (operationParent == null) continue;

                Operation anchorOperation = null;
                // Walks back through earlier scheme items for the nearest one that exists in NX
                // under the same program-order parent; operations in other groups never become
                // anchors.
                for (int idx = currentIndex - 1; idx >= 0; idx--)
                {
                    string prevName = currentOps[idx].OperationName;
                    if (!allOperations.TryGetValue(prevName, out var prevOp)) continue;

                    NCGroup prevParent = null;
                    try
                    {
                        prevParent = prevOp.GetParent(CAMSetup.View.ProgramOrder);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (prevParent == null || prevParent.Tag != operationParent.Tag) continue;

                    anchorOperation = prevOp;
                    break;
                }

                // The first operation of each group in scheme order has no anchor and stays where
                // it is.
                if (anchorOperation == null)
                {
                    continue;
                }
                // Example: scheme A, B, C in one group with NX order C, A, B. A has no anchor, and
                // B already follows A. C does not follow B, so it moves behind B, giving A, B, C.
                if (IsOperationAfter(operation, anchorOperation))
                {
                    continue;
                }
                try
                {
                    // A failed move is ignored and the loop goes on with the next operation.
                    camSetup.MoveObjects(
                        CAMSetup.View.ProgramOrder,
                        new CAMObject[] { operation },
                        anchorOperation,
                        CAMSetup.Paste.After);
                }
                catch (Exception) { }
            }

            ElectrodeProgramCamNavigatorV2.RequestRefresh();
        }

        /// <summary>
        /// Scans the parent's members in order and returns true once the operation appears anywhere
        /// after the anchor, not only directly after it. An anchor missing from the list gives
        /// false, and so does any error, which makes SortOperations attempt a move.
        /// </summary>
        private bool IsOperationAfter(Operation operation, Operation anchor)
        {
            try
            {
                CAMObject[] members = operation.GetParent(CAMSetup.View.ProgramOrder).GetMembers();
                bool anchorSeen = false;
                foreach (var member in members)
                {
                    if (member.Tag == anchor.Tag)
                    {
                        anchorSeen = true;
                    }

                    if (anchorSeen && member.Tag == operation.Tag)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
