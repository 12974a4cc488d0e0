/*
 * Handles every control change in the electrode programming dialog from one callback that
 * dispatches on the block that changed. Most branches read or write the working scheme
 * (_workingScheme), the program model (_electrodeProgram) and its sparkGapConfig, then redraw the
 * program tree with RefreshNodeShow. The completion branch (buttonApply) takes one of four routes.
 * It hands off to the batch flow, completes a loaded program incrementally, creates operations
 * from the scheme, or renumbers the existing rough groups and rebuilds the finish operations under
 * an undo mark that is rolled back on any early exit. buttonStart re-enters this callback with
 * buttonApply and then reads _lastProjectCompletionSucceeded to decide whether post-processing may
 * follow. Branches that do not return early end at a shared check that restores an emptied
 * electrode ID field from _originalElectrodeId.
 */
using GalnoZo.CAM;
using GalnoZo.Config;
using GalnoZo.Utils;
using MtCAM = ValvaNia.CAM;
using ValvaNia.Base;
using ValvaNia.CAM.Data;
using ValvaNia.Entity;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramDialogV2 : DialogBase
    {
        /// <summary>
        /// Styler update callback dispatching on the block that changed. It returns 0 except when
        /// the auto scheme or tool library is missing, in which case it returns -1.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // Switching tabs only re-lays out the right-hand detail area. No scheme or CAM
                // data is read or written in this branch.
                if (block == tabControl1)
                {
                    RefreshRightTabDetailLayout();
                }
                else if (block == buttonAnalyze)
                {
                    // Analyze runs, and control then falls through to the electrode ID check at
                    // the end, like every branch here that does not return early.
                    Analyze();
                }
                else if (block == buttonAuto)
                {
                    // The auto scheme is matched by exact name from the template configuration. A
                    // missing scheme makes the callback return -1.
                    var autoScheme = camConfig.ManufacturingSchemes
                        .FirstOrDefault(a => a.Name == ConfigData.Config.DefaultElectrodeProgramTemplate.AutoScheme);
                    // The lookup uses string ==, which is case-sensitive and ordinal. A scheme
                    // whose name differs only in case from the configured AutoScheme is not found.
                    if (autoScheme == null)
                    {
                        theUI.NXMessageBox.Show(ElectrodeProgramRes.Error, NXMessageBox.DialogType.Error, ElectrodeProgramRes.AutoSchemeNotFound);
                        return -1;
                    }

                    // Auto generation runs only while the working scheme is empty. Clicking again
                    // on a filled scheme does nothing.
                    if (_workingScheme.CurrentScheme.Count == 0)
                    {
                        // A null library ends auto generation with -1 before the program, the
                        // scheme or the CAM part is changed. No message is shown from this branch
                        // in that case.
                        GalnoZo.CAM.ToolLibrary selectedLibrary = GetSelectedToolLibraryForScheme();
                        if (selectedLibrary == null)
                        {
                            return -1;
                        }

                        // The missing-tool set is computed against the same library object whose
                        // name is stored on the next lines. The disabling step and the warning
                        // below therefore both refer to the library the scheme is initialised
                        // with.
                        HashSet<string> missingTools = GetMissingSchemeTools(autoScheme, selectedLibrary);
                        _electrodeProgram.ToolLibraryName = selectedLibrary.Name;
                        _workingScheme.ToolLibrary = selectedLibrary.Name;
                        // The working scheme is replaced by a fresh item list built from the auto
                        // scheme and the library name just stored. Any earlier contents are
                        // irrelevant here, because this block runs only when the scheme was empty.
                        _workingScheme.CurrentScheme = OperationItemData.Init(autoScheme, _workingScheme.ToolLibrary);
                        // Items are grouped by OperationStep, so each step value gets one
                        // StepGroup. LINQ GroupBy keeps groups in the order in which each step
                        // first appears in CurrentScheme. Every item is cast to
                        // OperationApplication to read its step, so an item of any other type
                        // throws and the outer catch reports it.
                        _workingScheme.DisplayStepGroups = _workingScheme.CurrentScheme.GroupBy(item => ((OperationApplication)item).OperationStep)
                            .Select(group => new StepGroup(group.Key, group.ToList())).ToList();
                        // Items whose tools are missing from the chosen library are disabled
                        // before the preview is created, so they are not built.
                        DisableItemsWithMissingTools(_workingScheme.CurrentScheme, missingTools);

                        // The preview is built from the whole working scheme, including the items
                        // that were just disabled. Its result is kept for the skipped-operation
                        // report and for the scan-height decision further down.
                        OperationBatchResultV2 autoResult = _electrodeProgram.CreatePreviewOperation(_workingScheme, true, true, true);
                        // Completion buttons are enabled only if at least one item has Generate ==
                        // 2 after the preview.
                        SetCompletionButtonsEnabled(_workingScheme.CurrentScheme.Any(item => item != null && item.Generate == OperationItemData.GenerateEnabled));
                        // Adding groups is allowed once an auto scheme exists. The completion
                        // buttons follow the Generate state set on the line above instead.
                        buttonAddGroup.Enable = true;
                        // The tree is redrawn before the missing-tool warning and the
                        // skipped-operation report appear, so those messages are shown over the
                        // new scheme.
                        RefreshNodeShow();
                        WarnMissingSchemeTools(selectedLibrary, missingTools);
                        HandleSkippedOperations(autoResult);
                        // The scan height is taken from the top rough operation only when the
                        // preview succeeded and created at least one operation.
                        if (autoResult.IsSuccess && autoResult.SuccessfulOperations.Any())
                        {
                            // SyncScanningHeightFromTopRough is skipped when the preview failed or
                            // produced no operations. In that case the scanning height field keeps
                            // its previous value.
                            SyncScanningHeightFromTopRough();
                        }
                    }
                }
                else if (block == enumToolLibrary)
                {
                    // The program and the working scheme keep the same library name, because later
                    // generation reads it from the scheme.
                    this._electrodeProgram.ToolLibraryName = enumToolLibrary.ValueAsString;
                    this._workingScheme.ToolLibrary = enumToolLibrary.ValueAsString;
                }
                else if (block == stringSparkGap)
                {
                }
                else if (block == buttonPrevious)
                {
                    // 上一个电极
                    this.RequestElectrodeNavigation(this._electrodeProgram.electrodeState.CurrentIndex - 1);
                }
                else if (block == buttonNext)
                {
                    // 下一个电极
                    this.RequestElectrodeNavigation(this._electrodeProgram.electrodeState.CurrentIndex + 1);
                }
                else if (block == buttonApply)
                {
                    // Scheme-editing mode blocks completion in this dialog. The message tells the
                    // user to confirm and save the machining scheme first, then start foreground
                    // generation from the batch window.
                    if (SchemeEditingOnly)
                    {
                        theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, "请先确定保存加工方案，再返回批量窗口点击前台生成。");
                        return 0;
                    }

                    // Both flags are cleared before any work, so buttonStart can read
                    // _lastProjectCompletionSucceeded as this run's result after it calls this
                    // callback itself.
                    _lastProjectCompletionSucceeded = false;
                    SingleCompletionRequested = false;
                    // With several electrodes, no CAM data is changed here. The page state is
                    // saved and the dialog closes with Ok, and the batch flow does the completion.
                    if (_electrodeProgram.electrodeState.ElectrodeList.Count > 1)
                    {
                        // Persisting first means the batch flow that takes over after the dialog
                        // closes sees this page's settings for the current electrode.
                        PersistCurrentPageState();
                        BatchCompletionRequested = true;
                        StartDialogExitTimer(DialogResultEnum.Ok);
                        return 0;
                    }

                    String cleanupError;
                    // The operation navigator must release its nodes before the CAM collection is
                    // changed. If that fails, nothing is modified.
                    if (!ElectrodeProgramCamNavigatorV2.TryHideNavigatorForCamMutation(out cleanupError))
                    {
                        // The message says the completion stopped because old nodes in the
                        // operation navigator could not be released, and it appends cleanupError.
                        // No flag or CAM object has been changed at this point.
                        theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Error, "完成项目已停止：无法释放工序导航器旧节点。" + cleanupError);
                        return 0;
                    }
                    // The standard buttons are disabled before the busy state is claimed. The
                    // outer finally re-enables them and ends the busy state once the body has run.
                    SetDialogStandardButtonsEnabled(false);
                    // This returns without doing anything when a completion is already running.
                    if (!this._executionState.TryBeginCompletingProject())
                    {
                        return 0;
                    }

                    // The log line records which route is taken. The mode text reads "loaded
                    // program incremental" when IsLoadedGeneratedProgram is set and "new or
                    // rebuild" otherwise. The work part name is added.
                    ElectrodeProgramLogV2.Write("PROJECT", "完成项目开始 | 模式=" + (this._loadedProgramService.IsLoadedGeneratedProgram ? "已加载程序增量" : "新建或重建") + " | 部件=" + SafeWorkPartName());
                    try
                    {
                        // A program that was loaded already generated takes the incremental path.
                        // Page state is persisted and SingleCompletionRequested is set only if
                        // that path reports success.
                        if (this._loadedProgramService.IsLoadedGeneratedProgram)
                        {
                            // _lastProjectCompletionSucceeded was cleared before this call, so it
                            // can be true on the next line only if
                            // CompleteLoadedProgramIncrementally sets it during this run.
                            int incrementalResult = this.CompleteLoadedProgramIncrementally();
                            if (this._lastProjectCompletionSucceeded)
                            {
                                PersistCurrentPageState();
                                SingleCompletionRequested = true;
                            }
                            this.ButtonEnable(true);
                            this.SetGroupButton(true);
                            // The incremental route returns from inside the try. The outer finally
                            // still ends the busy state and re-enables the standard buttons. The
                            // persist block after that finally is not reached, which is why it is
                            // repeated just above.
                            return incrementalResult;
                        }

                    // 检查当前是否已有粗加工预览工序
                    Operation[] ops = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.ToArray();
                    // The path is chosen from the first operation with a non-empty name only. If
                    // it carries "-<R>", the existing rough preview is reused and only the finish
                    // operations are rebuilt. Otherwise, or when the last batch failed, everything
                    // is created from the scheme.
                    Operation firstOperation = ops?.FirstOrDefault(operation => operation != null && !string.IsNullOrEmpty(operation.Name));
                    // A failed last batch forces the full create route even when the first
                    // operation name looks like a rough preview, so a broken preview is never
                    // reused.
                    bool hasBatchFailure = _electrodeProgram.CurrentOperationBatchFailed;
                    if (hasBatchFailure || firstOperation == null || !firstOperation.Name.Contains($"-{ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName}"))
                    {
                        // The three toggles are passed in the order allow generation, gouge check,
                        // tool collision check. The gouge-check branch near the end of this
                        // callback forces collision check off whenever gouge check is off.
                        CreateOperationScheme scheme = new CreateOperationScheme(
                            this.toggleAllowGeneration.Value,
                            this.toggleGougeCheck.Value,
                            this.toggleToolCollisionCheck.Value
                        );
                        // 生成工序
                        _electrodeProgram.stockType = StockTypeMap[this.enumProcessingMethod.ValueAsString];
                        // stockType is set just before this call, so creation uses the processing
                        // method that is currently shown. StockTypeMap is indexed directly by the
                        // display string, so a method string without an entry throws and the outer
                        // catch reports it.
                        OperationBatchResultV2 sparkResult = _electrodeProgram.CreateOperation(this._workingScheme, scheme, true);
                        // On failure the failed operations stay in the part but are unchecked, and
                        // the buttons are re-enabled. _lastProjectCompletionSucceeded remains
                        // false, so a pending post-process request is not followed.
                        if (!sparkResult.IsSuccess)
                        {
                            this.TurnOffFailedOperationChecks(sparkResult);
                            this.ButtonEnable(true);
                            this.SetGroupButton(true);
                            this.SetCompletionButtonsEnabled(true);
                            this.RefreshNodeShow();
                            this.HandleSkippedOperations(sparkResult);
                            // The message tells the user that this completion did not succeed,
                            // that the failed operations were kept and unchecked, and that the
                            // template should be fixed and the operations re-checked before trying
                            // again.
                            theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, "本次完成项目未成功，失败工序已保留并取消勾选，请修复模板后重新勾选再试。");
                            return 0;
                        }

                        // The skipped-operation report is shown on success too, before the scheme
                        // is rebuilt from the operations that now exist in the part.
                        HandleSkippedOperations(sparkResult);

                        // 更新Ops列表和groups
                        ops = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.ToArray();

                        ElectrodeProgramLogV2.Write("PROJECT", "完成项目：保留预览 PROGRAM 组 | 部件=" + SafeWorkPartName());
                        // The navigator refresh is requested after the new operations exist and
                        // before the scheme is rebuilt from them.
                        ElectrodeProgramCamNavigatorV2.RequestRefresh();

                        // 查找并获取最新的组
                        var rGroups = new Dictionary<string, List<OperationItemData>>();
                        var fGroups = new Dictionary<string, List<OperationItemData>>();

                        // Both prefixes are the electrode ID, a dash and the configured group
                        // name. For example, an ID of 200 with rough group name "program" gives
                        // "200-program", which also matches subgroups such as "200-program1".
                        String roughPrefixV2 = EleProperty.Electorde_ID + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName;
                        String finishPrefixV2 = EleProperty.Electorde_ID + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.FinishOperationGroupName;
                        // Operations whose program-order parent cannot be read, or have no parent,
                        // are skipped.
                        foreach (var operation in ops)
                        {
                            NXOpen.CAM.NCGroup parentGroup = null;
                            try
                            {
                                // The parent is read in the program-order view, so the
                                // dictionaries are keyed by program groups, not by tool or
                                // geometry groups.
                                parentGroup = operation.GetParent(NXOpen.CAM.CAMSetup.View.ProgramOrder);
                            }
                            catch (Exception)
                            {
                                continue;
                            }
                            if (parentGroup == null) continue;

                            // The rough prefix is tested first, so an operation is collected into
                            // at most one of the two dictionaries.
                            var dict = CamProgramGroupNameMatcherV2.HasPrefix(parentGroup.Name, roughPrefixV2) ? rGroups
                                     : CamProgramGroupNameMatcherV2.HasPrefix(parentGroup.Name, finishPrefixV2) ? fGroups
                                     : null;

                            if (dict != null)
                            {
                                string currentGroupName = parentGroup.Name;
                                // An existing scheme item with the same operation name is reused
                                // and refreshed from the CAM operation, so its other settings are
                                // kept. New operations get a fresh item.
                                var existingItem = _workingScheme.CurrentScheme.FirstOrDefault(x => x.OperationName == operation.Name);
                                OperationItemData item;

                                if (existingItem != null)
                                {
                                    item = existingItem;

                                }
                                else
                                {
                                    // 创建新的 OperationItemData
                                    item = new OperationItemData();
                                }

                                // GetParamaters fills the item from the CAM operation, whether the
                                // item is new or reused. For a reused item, the fields it reads
                                // are overwritten with the values now stored in the operation.
                                GetParamaters(operation, item);


                                // The key is the exact parent group name. Operations in the same
                                // subgroup therefore end up in one list, in the order they appear
                                // in ops.
                                if (!dict.ContainsKey(currentGroupName))
                                    dict[currentGroupName] = new List<OperationItemData>();

                                dict[currentGroupName].Add(item);
                            }
                        }

                        // 优先使用 R 组，如果没有 R 组则用 F 组
                        var groupsToRebuild = rGroups.Count > 0 ? rGroups : fGroups;
                        // If neither rough nor finish groups were found, DisplayStepGroups keeps
                        // its earlier contents, and only the created and success marks below
                        // change.
                        if (groupsToRebuild.Count > 0)
                        {
                            _workingScheme.DisplayStepGroups = new List<StepGroup>();
                            // Groups are sorted by their trailing number instead of by string. For
                            // example, …<R>2 sorts before …<R>10, and a name without trailing
                            // digits sorts as 0.
                            foreach (var kvp in groupsToRebuild.OrderBy(k =>
                            {
                                // 提取末尾数字
                                var match = Regex.Match(k.Key, @"\d+$");
                                // The key selector parses only the trailing digit run. With keys
                                // "<ID>-<R>10", "<ID>-<R>2" and "<ID>-<R>", the order is
                                // "<ID>-<R>" (0), then "<ID>-<R>2", then "<ID>-<R>10".
                                return match.Success ? int.Parse(match.Value) : 0;
                            }))
                            {
                                // The group's step type is taken from its first item. Lists are
                                // created only when an item is added, so they are never empty.
                                var stepType = kvp.Value[0].OperationStep;
                                var group = new StepGroup(stepType, kvp.Value);
                                // DisplayName holds the real CAM group name. The renumbering route
                                // matches display groups against subgroup names through this
                                // field.
                                group.DisplayName = kvp.Key; // 存储实际组名
                                _workingScheme.DisplayStepGroups.Add(group);
                            }
                            // The flat list is rebuilt right after DisplayStepGroups is replaced,
                            // as everywhere else in this callback where groups change.
                            _workingScheme.RebuildFlatList();
                        }

                        // The electrode is marked created by index first and then marked
                        // successful further down, only after the tree refresh and the switch into
                        // loaded-program mode have run.
                        _electrodeProgram.electrodeState.MarkCreated(_electrodeProgram.electrodeState.CurrentIndex);
                        _workingScheme.MarkAsCreated();

                        RefreshNodeShow();
                        // This is called only on the successful create route, after the tree has
                        // been redrawn from the rebuilt groups.
                        TryEnterLoadedGeneratedProgramMode();

                        // Setting this flag lets the code after the outer finally persist page
                        // state and request single completion. It also lets buttonStart go on to
                        // post-processing.
                        _lastProjectCompletionSucceeded = true;
                        _electrodeProgram.electrodeState.MarkSuccess(_electrodeProgram.electrodeState.CurrentIndex);
                    }
                    else
                    {
                        // 预览已有粗加工组: 这里把 R 组重编号, 并按当前模板重建 F 工序。
                        Session.UndoMarkId markBeforeRebuild = theSession.SetUndoMark(Session.MarkVisibility.Invisible, "rebuild-finish-operations-v2");
                        // rebuildSucceeded is set only on the last successful step. Every return
                        // in between leaves it false and triggers UndoToMark.
                        bool rebuildSucceeded = false;
                        try
                        {
                            String eleIdV2 = this.EleProperty?.Electorde_ID;
                            // An empty electrode ID stops the rebuild before any CAM change. The
                            // finally block still undoes to the mark, which has nothing to revert,
                            // and deletes it. _lastProjectCompletionSucceeded stays false.
                            if (string.IsNullOrEmpty(eleIdV2))
                            {
                                return 0;
                            }

                            // camSetup is read again after the bulk deletion below, and the later
                            // group lookups use the new value.
                            CAMSetup camSetup = theSession.Parts.Work.CAMSetup;
                            // 按固定组名精确查找粗加工组
                            String rGroupNameV2 = eleIdV2 + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName;
                            NXOpen.CAM.NCGroup rOperationGroupV2;
                            try
                            {
                                // A failed lookup of the R group is reported to the user. The
                                // return then triggers the rollback to the mark.
                                rOperationGroupV2 = camSetup.CAMGroupCollection.FindObject(rGroupNameV2);
                            }
                            catch (Exception)
                            {
                                theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.RoughFolderNotFound);
                                return 0;
                            }

                            // 收集 R 下所有子组 (例如 "200-program-1")
                            var rSubGroupsV2 = new List<NXOpen.CAM.NCGroup>();
                            // Only subgroups whose name starts with the R group name are
                            // collected. Operations placed directly under the R group are not
                            // renumbered or copied.
                            foreach (var member in rOperationGroupV2.GetMembers())
                            {
                                // Pattern matching filters out operations placed directly under
                                // the R group and keeps only groups whose names start with the R
                                // group name.
                                if (member is NXOpen.CAM.NCGroup subGroup
                                    && CamProgramGroupNameMatcherV2.HasPrefix(subGroup.Name, rGroupNameV2))
                                {
                                    rSubGroupsV2.Add(subGroup);
                                }
                            }

                            // 删除空的 R 组
                            var emptyRGroups = new List<NXOpen.CAM.NCGroup>();
                            // Empty R subgroups are removed in one update, and the list is then
                            // rebuilt from the R group, so later steps never see a deleted group.
                            foreach (var r in rSubGroupsV2)
                            {
                                // A subgroup counts as empty only when GetMembers returns no
                                // members at all, so a subgroup that holds only nested groups is
                                // kept.
                                if (r.GetMembers().Length == 0)
                                {
                                    emptyRGroups.Add(r);
                                }
                            }
                            if (emptyRGroups.Count > 0)
                            {
                                theSession.UpdateManager.AddObjectsToDeleteList(emptyRGroups.ToArray());
                                // The deletion runs under its own invisible mark. That mark is
                                // created after markBeforeRebuild, so undoing to the outer mark
                                // also restores the deleted groups.
                                theSession.UpdateManager.DoUpdate(theSession.SetUndoMark(Session.MarkVisibility.Invisible, "delete-empty-r-folders"));

                                // 重新获取剩余的R组
                                rSubGroupsV2 = new List<NXOpen.CAM.NCGroup>();
                                foreach (var member in rOperationGroupV2.GetMembers())
                                {
                                    if (member is NXOpen.CAM.NCGroup subGroup
                                        && CamProgramGroupNameMatcherV2.HasPrefix(subGroup.Name, rGroupNameV2))
                                    {
                                        rSubGroupsV2.Add(subGroup);
                                    }
                                }
                            }

                            // 第一步：收集所有R组和其中的工序
                            var allRGroupsV2 = new List<NXOpen.CAM.NCGroup>(rSubGroupsV2);
                            // Only direct operation members of each subgroup are collected, in
                            // subgroup and member order. That order fixes the temporary names
                            // below.
                            var allOpsV2 = new List<NXOpen.CAM.Operation>();

                            foreach (var r in rSubGroupsV2)
                            {
                                foreach (var op in r.GetMembers())
                                {
                                    if (op is NXOpen.CAM.Operation operation)
                                    {
                                        allOpsV2.Add(operation);
                                    }
                                }
                            }

                            // 第二步：先给所有组临时重命名
                            int gTempIdx = 1;
                            // Groups get unique temporary names first, then operations, and only
                            // then final names. No final name is set while another group or
                            // operation in the set still carries it. For example, subgroups
                            // <ID>-<R>1 and <ID>-<R>3 that must become <ID>-<R>2 and <ID>-<R>1
                            // never hold the same name at once.
                            foreach (var r in allRGroupsV2)
                            {
                                string tempName = "TEMP_F_" + gTempIdx;
                                r.SetName(tempName);
                                gTempIdx++;
                            }

                            // 第三步：临时重命名所有工序
                            var tempOpNameMapV2 = new Dictionary<string, string>();
                            int tempIdx = 1;
                            foreach (var op in allOpsV2)
                            {
                                string oldName = op.Name;
                                string tempName = "TEMP_OP_" + tempIdx;
                                // The map records each original operation name against its
                                // temporary name, so the fifth step can recover the original name
                                // from the temporary one.
                                tempOpNameMapV2[oldName] = tempName;
                                op.SetName(tempName);
                                tempIdx++;
                            }

                            // 第四步：重命名所有组为目标名称
                            int groupIdx = 1;
                            // R subgroups are numbered 1..n in member order. For example,
                            // <ID>-<R>2 and <ID>-<R>5 become <ID>-<R>1 and <ID>-<R>2.
                            foreach (var r in allRGroupsV2)
                            {
                                string targetGroupName = eleIdV2 + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName + groupIdx;
                                r.SetName(targetGroupName);
                                groupIdx++;
                            }

                            // 第五步：将每组内的工序还原成最终名字（加 -program)
                            int opCounter = 1;
                            // opCounter is not reset per subgroup, so numbering runs across all R
                            // subgroups. With two operations in the first subgroup and one in the
                            // second, the operations become …-<R>1, …-<R>2 and …-<R>3.
                            foreach (var r in rSubGroupsV2)
                            {
                                // 复制成员列表，避免在遍历时修改集合
                                var members = new List<NXOpen.CAM.Operation>();
                                foreach (var member in r.GetMembers())
                                {
                                    if (member is NXOpen.CAM.Operation operation)
                                    {
                                        members.Add(operation);
                                    }
                                }

                                foreach (var op in members)
                                {
                                    // The original name is found by a reverse lookup on the map
                                    // value. An operation that was not given a temporary name in
                                    // the third step has no entry and is skipped, keeping its
                                    // current name.
                                    string currentName = op.Name;
                                    // 找到当前临时名对应的旧名
                                    string oldName = tempOpNameMapV2.FirstOrDefault(x => x.Value == currentName).Key;
                                    // Each name is rebuilt from its original base, so its old
                                    // number is discarded. For example, "CAV-<R>7" with opCounter
                                    // 2 first loses "-<R>7" (matched ignoring case) to give "CAV",
                                    // then becomes "CAV-<R>2".
                                    if (oldName == null) continue;

                                    // 提取核心名：移除末尾的 -program<数字>
                                    string baseName = Regex.Replace(oldName, $"-{ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName}\\d+$", "", RegexOptions.IgnoreCase);

                                    // 生成目标工序名
                                    string targetOpName = baseName + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName + opCounter;

                                    // 在当前父组内重命名（保持父组结构）
                                    op.SetName(targetOpName);

                                    // 同步方案中的工序名
                                    OperationItemData savedParams = _workingScheme.CurrentScheme.FirstOrDefault(x => x.OperationName == oldName);
                                    // The matching scheme entry is renamed as well, so scheme
                                    // items keep pointing at their CAM operations after
                                    // renumbering.
                                    if (savedParams != null)
                                    {
                                        savedParams.OperationName = targetOpName;
                                    }

                                    // The counter advances only for operations that were renamed.
                                    // Skipped operations do not use up a number.
                                    opCounter++;
                                }
                            }

                            // 第六步：更新display name
                            foreach (var stepGroup in _workingScheme.DisplayStepGroups)
                            {
                                if (!string.IsNullOrEmpty(stepGroup.DisplayName))
                                {
                                    int shift = 1;
                                    foreach (var subGroup in rSubGroupsV2)
                                    {
                                        var matchingStepGroup = _workingScheme.DisplayStepGroups
                                            .FirstOrDefault(g => g.DisplayName == subGroup.Name);
                                        if (matchingStepGroup != null)
                                        { matchingStepGroup.DisplayName = eleIdV2 + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName + shift; }
                                        shift++;
                                    }
                                }
                            }

                            // The refresh is requested after all group and operation renames,
                            // before the subgroup count is checked.
                            ElectrodeProgramCamNavigatorV2.RequestRefresh();

                            // This check runs after renaming. With no R subgroups there is nothing
                            // to copy, and the return rolls back the empty-group deletion as well.
                            if (rSubGroupsV2.Count == 0)
                            {
                                theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.NoSubFolderUnderR);
                                return 0;
                            }

                            // -------------------------------------------------
                            // 第 7 步：在 F 底下建 F 子组，用新 SPARKGAP 重建
                            // -------------------------------------------------
                            String fParentNameV2 = eleIdV2 + "-F";
                            // The "<ID>-F" parent is created under the parent of the R group, so
                            // it sits beside R rather than inside it.
                            NXOpen.CAM.NCGroup fOperationGroupV2 = rOperationGroupV2.GetParent();

                            // F 父组：find 或 create
                            NXOpen.CAM.NCGroup fSparkChild = _camProgramService.GetOrCreateNCGroup(camSetup, fOperationGroupV2, fParentNameV2);

                            // The F parent name uses the literal suffix "-F", while the F
                            // subgroups below use the configured finish group name. This first
                            // listing of the F parent's subgroups is replaced after the expected
                            // subgroups are created, so those are part of the keep-or-delete
                            // decision.
                            List<NXOpen.CAM.NCGroup> existingFGroups = fSparkChild.GetMembers().OfType<NXOpen.CAM.NCGroup>().ToList();

                            // Names are compared ignoring case, so an existing F subgroup that
                            // differs from the expected name only in case is kept, not deleted.
                            var preservedFGroupNamesV2 = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                            // The log marks the start of the deletion of old finish operations and
                            // the rebuild of the F subgroups.
                            ElectrodeProgramLogV2.Write("PROJECT", "完成项目：开始删除旧 F 工序并重建 F 子组 | 部件=" + SafeWorkPartName());

                            foreach (var rSub in rSubGroupsV2)
                            {
                                // 预期的 F 子组名 = R 子组名换前缀 (R->F)
                                string expectedFName = rSub.Name.Replace($"-{ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName}", $"-{ConfigData.Config.DefaultElectrodeProgramTemplate.FinishOperationGroupName}");
                                // Each expected F name is the R subgroup name with "-<R>" replaced
                                // by "-<F>". For example, <ID>-<R>2 gives <ID>-<F>2.
                                // String.Replace changes every occurrence of "-<R>" in the name,
                                // not only the last one.
                                preservedFGroupNamesV2.Add(expectedFName);
                                // Each expected F subgroup is created here if it is missing,
                                // before the cleanup runs. The cleanup only empties these
                                // subgroups and never deletes them.
                                _camProgramService.GetOrCreateNCGroup(camSetup, fSparkChild, expectedFName);
                            }

                            // 更新已有的 F 组成员列表
                            existingFGroups = fSparkChild.GetMembers().OfType<NXOpen.CAM.NCGroup>().ToList();

                            // ========== 批量删除 (减少 NX 刷新次数) ==========
                            List<NXOpen.TaggedObject> objectsToDelete = new List<NXOpen.TaggedObject>();
                            // The tag set is shared by both branches below, so an operation
                            // reached as a direct member and again through recursion is queued
                            // once.
                            HashSet<NXOpen.Tag> deleteTags = new HashSet<NXOpen.Tag>();

                            // Expected F groups are kept and only their direct operations are
                            // queued for deletion. Every other F group is queued together with all
                            // of its nested members.
                            foreach (var g in existingFGroups)
                            {
                                if (preservedFGroupNamesV2.Contains(g.Name))
                                {
                                    foreach (var op in g.GetMembers().OfType<NXOpen.CAM.Operation>())
                                    {
                                        // deleteTags prevents an object from being queued twice
                                        // when it is reached through more than one path.
                                        if (deleteTags.Add(op.Tag))
                                        {
                                            objectsToDelete.Add(op);
                                        }
                                    }

                                    continue;
                                }

                                var allMembers = new List<NXOpen.TaggedObject>();
                                // For an obsolete group, every nested member is gathered
                                // recursively and queued before the group itself.
                                this.GetAllMembersRecursive(g, allMembers);
                                foreach (NXOpen.TaggedObject member in allMembers)
                                {
                                    if (member != null && deleteTags.Add(member.Tag))
                                    {
                                        objectsToDelete.Add(member);
                                    }
                                }

                                // 不再需要的 F 组本身也一并删除
                                if (deleteTags.Add(g.Tag))
                                {
                                    objectsToDelete.Add(g);
                                }
                            }

                            // With nothing queued, no update runs and the earlier references to
                            // camSetup, the R group and the F parent stay in use.
                            if (objectsToDelete.Count > 0)
                            {
                                // All deletions go through a single update. Afterwards the CAM
                                // setup and both parent groups are looked up again by name,
                                // because references taken before the deletion are not reused.
                                theSession.UpdateManager.AddObjectsToDeleteList(objectsToDelete.ToArray());
                                theSession.UpdateManager.DoUpdate(theSession.SetUndoMark(Session.MarkVisibility.Invisible, "clear-f-operations-and-obsolete-groups"));
                                camSetup = theSession.Parts.Work.CAMSetup;
                                rOperationGroupV2 = camSetup.CAMGroupCollection.FindObject(rGroupNameV2);
                                fSparkChild = camSetup.CAMGroupCollection.FindObject(fParentNameV2);
                                // If either parent group can no longer be found, the rebuild
                                // stops. The finally block then performs the rollback the message
                                // refers to.
                                if (rOperationGroupV2 == null || fSparkChild == null)
                                {
                                    // The message says the program groups became invalid after the
                                    // bulk cleanup of finish operations and that the completion
                                    // has been rolled back.
                                    theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Error, "批量清理 F 工序后程序组失效，完成项目已回滚。");
                                    return 0;
                                }
                                // R subgroups are re-read from the refreshed R group, so the copy
                                // loop below works on live objects.
                                rSubGroupsV2 = rOperationGroupV2.GetMembers().OfType<NXOpen.CAM.NCGroup>()
                                    .Where(group => CamProgramGroupNameMatcherV2.HasPrefix(group.Name, rGroupNameV2)).ToList();
                            }

                            // 重建 F 工序 (耗时)
                            ElectrodeProgramHelperV2 electrodeProgramHelperF = new ElectrodeProgramHelperV2(_electrodeProgram.electrode, _workingScheme);
                            // The expected F name is recomputed from each refreshed R subgroup.
                            // GetOrCreateNCGroup then finds the subgroup created before the
                            // cleanup rather than making a new one.
                            foreach (var rSub in rSubGroupsV2)
                            {
                                string expectedFName = rSub.Name.Replace($"-{ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName}", $"-{ConfigData.Config.DefaultElectrodeProgramTemplate.FinishOperationGroupName}");
                                preservedFGroupNamesV2.Add(expectedFName);

                                NXOpen.CAM.NCGroup fChild = _camProgramService.GetOrCreateNCGroup(camSetup, fSparkChild, expectedFName);

                                // Only direct operations of each R subgroup are copied, in member
                                // order, and each copy is pasted after the previous one in the
                                // matching F subgroup.
                                foreach (var op in rSub.GetMembers().OfType<NXOpen.CAM.Operation>())
                                {
                                    string oldName = op.Name;
                                    // The bracket is a regex character class. It strips a dash,
                                    // one character found in either configured group name, and
                                    // trailing digits. The number itself is read separately from
                                    // the unmodified name on the next line.
                                    oldName = Regex.Replace(oldName, $"-[{ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName}{ConfigData.Config.DefaultElectrodeProgramTemplate.FinishOperationGroupName}]\\d+$", "");
                                    // The finish operation keeps the rough operation's number. For
                                    // example, CAV-<R>3 yields CAV-<F>3. A name without
                                    // "-<R><digits>" gets number 1.
                                    var opNumMatch = Regex.Match(op.Name, $"-{ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName}(\\d+)");
                                    string opNum = opNumMatch.Success ? opNumMatch.Groups[1].Value : "1";

                                    // A failed copy stops the whole rebuild, and the finally block
                                    // rolls back every finish operation created so far.
                                    if (!CamOperationCopyGuardV2.TryCopySingleOperation(theSession.Parts.Work, camSetup, op, fChild, NXOpen.CAM.CAMSetup.Paste.After, out Operation newOp, out String copyError))
                                    {
                                        theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Error, copyError);
                                        return 0;
                                    }

                                    // The finish name is the stripped base plus "-<F>" and the
                                    // rough number. For example, base "CAV" with number "3" gives
                                    // "CAV-<F>3".
                                    string newName = oldName + "-" + ConfigData.Config.DefaultElectrodeProgramTemplate.FinishOperationGroupName + opNum;
                                    newOp.SetName(newName);

                                    OperationItemData item = new OperationItemData();
                                    // Parameters are read from the source rough operation. The
                                    // finish gap and the selected stock type are then applied to
                                    // the copy.
                                    GetParamaters(op, item);
                                    item.OperationName = newName;
                                    // The stock type is read from StockTypeMap with the current
                                    // processing method, as on the create route. The gap is
                                    // sparkGapConfig.FinishGap, which the FinishGap and useFine
                                    // branches keep up to date.
                                    electrodeProgramHelperF.SetSpark(newOp, item, StockTypeMap[this.enumProcessingMethod.ValueAsString], _electrodeProgram.sparkGapConfig.FinishGap);
                                }
                            }
                        

                            // The electrode is marked successful here only when it was already
                            // generated. The unconditional mark comes after toolpath generation
                            // succeeds.
                            if (_electrodeProgram.electrodeState.IsCurrentGenerated)
                            {
                                _electrodeProgram.electrodeState.MarkSuccess(_electrodeProgram.electrodeState.CurrentIndex);
                            }
                            // The scheme is marked generated before toolpaths are generated. The
                            // display groups below are rebuilt from the renamed rough operations.
                            _workingScheme.MarkAsGenerated();

                            // 从 R 组中读取并保存工序信息
                            var roughGroupsDicV2 = new Dictionary<string, List<OperationItemData>>();
                            // orderedGroupNames keeps the R subgroup member order. The dictionary
                            // is used only to look up each group's items.
                            var orderedGroupNames = new List<String>();

                            // Display groups are rebuilt from the R subgroups in member order.
                            // Subgroups without operations are left out, and the old display is
                            // replaced only when at least one group remains.
                            foreach (var member in rOperationGroupV2.GetMembers())
                            {
                                // 只处理名称匹配的组
                                if (!(member is NXOpen.CAM.NCGroup subGroup)) continue;
                                if (!CamProgramGroupNameMatcherV2.HasPrefix(subGroup.Name, rGroupNameV2)) continue;

                                string groupName = subGroup.Name;
                                var itemsInGroup = new List<OperationItemData>();
                                // Each rough operation gets a new item filled only from what
                                // GetParamaters reads. Unlike the create route, existing scheme
                                // items are not reused here.
                                foreach (var op in subGroup.GetMembers().OfType<NXOpen.CAM.Operation>())
                                {
                                    OperationItemData item = new OperationItemData();
                                    GetParamaters(op, item);
                                    itemsInGroup.Add(item);
                                }
                                if (itemsInGroup.Count > 0)
                                {
                                    roughGroupsDicV2[groupName] = itemsInGroup;
                                    orderedGroupNames.Add(groupName);
                                }
                            }

                            if (orderedGroupNames.Count > 0)
                            {
                                // 清空旧的展示组
                                _workingScheme.DisplayStepGroups = new List<StepGroup>();
                                foreach (string groupName in orderedGroupNames)
                                {
                                    var items = roughGroupsDicV2[groupName];
                                    // A group's step type is taken from its first item. Every
                                    // group in the list has at least one item, because only
                                    // non-empty groups were added.
                                    var stepType = items[0].OperationStep;
                                    var group = new StepGroup(stepType, items);
                                    group.DisplayName = groupName;
                                    _workingScheme.DisplayStepGroups.Add(group);
                                }
                                _workingScheme.RebuildFlatList();
                            }

                            // 获取显示组
                            this.displays = _electrodeProgram.GetElectrodeDisplays();

                            // 刷新界面
                            this.treeWorkpieceManager.RefreshNode(true, 0);
                            // The log notes that the incremental completion kept the preview
                            // program group.
                            ElectrodeProgramLogV2.Write("PROJECT", "增量完成：保留预览 PROGRAM 组 | 部件=" + SafeWorkPartName());

                            // 生成刀路
                            List<NXOpen.CAM.Operation> opsToGenerateV2;
                            String operationCollectionErrorV2;
                            // Toolpaths are generated only for operations collected and validated
                            // under the R and F groups. A collection failure rolls everything
                            // back.
                            if (!_camProgramService.TryCollectValidatedToolpathOperations(
                                camSetup, rGroupNameV2, fParentNameV2, out opsToGenerateV2, out operationCollectionErrorV2))
                            {
                                theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Error, "完成项目已停止并回滚：" + operationCollectionErrorV2);
                                return 0;
                            }
                            // The operation count is written with the invariant culture, so the
                            // log text does not depend on the machine's regional settings.
                            ElectrodeProgramLogV2.Write("PROJECT", "完成项目：F 工序重建完成，开始生成 R/F 刀路 | 工序数=" + opsToGenerateV2.Count.ToString(CultureInfo.InvariantCulture) + " | 部件=" + SafeWorkPartName());
                            // A toolpath generation failure is logged and shown, and the finally
                            // block undoes the whole rebuild.
                            if (!_camProgramService.TryGenerateToolpathsSafely(camSetup, opsToGenerateV2, out String generationError))
                            {
                                ElectrodeProgramLogV2.Write("PROJECT", "完成项目：刀路生成失败并回滚 | " + generationError);
                                theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Error, "完成项目刀路生成失败，已回滚：" + generationError);
                                return 0;
                            }
                            ElectrodeProgramCamNavigatorV2.RequestRefresh();

                            // The tree is redrawn after the navigator refresh request, still
                            // inside the try block, so an exception here would also leave
                            // rebuildSucceeded false.
                            this.RefreshNodeShow();

                            // The flag is set only after toolpaths are generated and the navigator
                            // is refreshed. Any earlier exit undoes renames, deletions and copies
                            // alike.
                            rebuildSucceeded = true;
                            _electrodeProgram.electrodeState.MarkSuccess(_electrodeProgram.electrodeState.CurrentIndex);
                            _lastProjectCompletionSucceeded = true;
                        }
                        finally
                        {
                            // Any exit before the success flag was set, whether a return or an
                            // exception, undoes to the mark. This also reverts the empty-group
                            // deletion and the bulk cleanup, which ran under later marks.
                            if (!rebuildSucceeded)
                            {
                                // Undo and mark-deletion failures are only written to debug
                                // output. The mark is always deleted, whether or not a rollback
                                // ran.
                                try { theSession.UndoToMark(markBeforeRebuild, "rollback-rebuild-finish-operations-v2"); }
                                catch (Exception undoEx) { Debug.WriteLine("回滚精加工工序重建失败: " + undoEx.Message + undoEx.StackTrace); }
                            }
                            try { theSession.DeleteUndoMark(markBeforeRebuild, null); }
                            catch (Exception markEx) { Debug.WriteLine("删除精加工重建撤销标记失败: " + markEx.Message + markEx.StackTrace); }
                            // ButtonEnable(true) sits in the finally block, so the rebuild buttons
                            // are re-enabled on every exit of this route, including each early
                            // return.
                            this.ButtonEnable(true);
                        }
                    }

                    // This line is reached only by the create route and by a rebuild that finished
                    // without an exception. Early returns leave through the outer finally without
                    // reaching it.
                    this.ButtonEnable(true);
                    }
                    finally
                    {
                        // The busy state claimed by TryBeginCompletingProject is released on every
                        // exit after it, including the incremental return and each early return in
                        // the rebuild.
                        this._executionState.EndCompletingProject();
                        SetDialogStandardButtonsEnabled(true);
                    }

                    // Page state is persisted and a single completion is requested only on
                    // success. A failed run leaves both untouched.
                    if (this._lastProjectCompletionSucceeded)
                    {
                        PersistCurrentPageState();
                        SingleCompletionRequested = true;
                    }
                    // The log result reads either "success, waiting for the user to confirm before
                    // the preview is cleaned up and saved" or "not completed".
                    ElectrodeProgramLogV2.Write("PROJECT", "完成项目工序结束 | 结果=" + (this._lastProjectCompletionSucceeded ? "成功，等待用户确定后清理预览并保存" : "未完成") + " | 部件=" + SafeWorkPartName());
                }
                else if (block == buttonStart)
                {
                    // Post-processing is blocked in scheme-editing mode with the same message as
                    // completion.
                    if (SchemeEditingOnly)
                    {
                        theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, "请先确定保存加工方案，再返回批量窗口点击前台生成。");
                        return 0;
                    }
                    ElectrodeProgramBugLogV2.WriteStep("点击开始后处理 | 图档数=" + _electrodeProgram.electrodeState.ElectrodeList.Count + " | 当前图档=" + SafeWorkPartName());
                    // Page state is persisted before validation, so the settings the user entered
                    // are kept even when validation then stops the click.
                    PersistCurrentPageState();
                    string validationMessage;
                    // ValidatePostProcessSettings supplies the message shown to the user. A failed
                    // validation leaves PostProcessRequested unchanged.
                    if (!ValidatePostProcessSettings(out validationMessage))
                    {
                        theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, validationMessage);
                        return 0;
                    }

                    // 多图批次：请求后处理并退出对话框，由批量流程统一处理。
                    if (this._electrodeProgram.electrodeState.ElectrodeList.Count > 1)
                    {
                        this.PostProcessRequested = true;
                        this.BatchCompletionRequested = true;
                        this.StartDialogExitTimer(DialogResultEnum.Ok);
                        return 0;
                    }

                    // 单图入口复用完成项目链路。只有完成项目成功后，才允许进入后处理。
                    int completionCallbackResult = this.update_cb(this.buttonApply);
                    // The nested call cleared the flag first and set it only on success. It also
                    // ran its own electrode ID check, so this outer call returns without checking
                    // again.
                    if (!this._lastProjectCompletionSucceeded)
                    {
                        this.PostProcessRequested = false;
                        return completionCallbackResult;
                    }
                    // Page state is persisted again after the completion has changed the scheme,
                    // so the saved state matches the generated program.
                    this.PersistCurrentPageState();

                    this.PostProcessRequested = true;
                    // The dialog closes with Ok only after a successful completion, with
                    // PostProcessRequested set for the caller to act on.
                    this.StartDialogExitTimer(DialogResultEnum.Ok);
                    return completionCallbackResult;
                }
                else if (block == buttonShowMore)
                {
                    // The second group's visibility is flipped, and the button bitmap is switched
                    // to match the new state.
                    group2.Show = !group2.Show;

                    if (group2.Show)
                    {
                        buttonShowMore.Bitmap = "Mt_Fold.24";
                    }
                    else
                    {
                        buttonShowMore.Bitmap = "Mt_Expand.24";
                    }
                }
                else if (block == buttonShowDetailed)
                {
                    // showDetail is flipped, and the current detail view is redrawn with the new
                    // setting.
                    this.showDetail = !this.showDetail;
                    this.RefreshCurrentDetailView();
                }
                else if (block == buttonRough)
                {
                    // Each step button adds one manufacturing step of its own OperationStepEnum
                    // value. Rough, rest rough, datum, semi-finish, finish and engraving share
                    // this handler.
                    this.AddManufacturingStep(OperationStepEnum.Roughing);
                }
                else if (block == buttonRestRough)
                {
                    this.AddManufacturingStep(OperationStepEnum.RestRoughing);
                }
                else if (block == buttonDatum)
                {
                    this.AddManufacturingStep(OperationStepEnum.Datum);
                }
                else if (block == buttonSemiFinish)
                {
                    this.AddManufacturingStep(OperationStepEnum.SemiFinishing);
                }
                else if (block == buttonFinish)
                {
                    this.AddManufacturingStep(OperationStepEnum.Finishing);
                }
                else if (block == buttonEngraving)
                {
                    AddManufacturingStep(OperationStepEnum.TextEngraving);
                }
                else if (block == buttonGenerate)
                {
                    // Generates the operation selected in the tree. The completion buttons are not
                    // touched in this branch.
                    this.GenerateSelectOperation();
                }
                else if (block == buttonAddGroup)
                {
                    // 添加分组时，先检查是否选中的分组节点存在，若无则默认在尾部添加分组
                    OperationStepEnum? stepGroup = AddGroup.Main();
                    // A null step from the group dialog leaves the scheme and the tree unchanged.
                    if (stepGroup != null)
                    {
                        if (this.treeProgramManager.CurrentNode != null)
                        {
                            Guid groupId;

                            // A node with a parent is an operation row, so its parent node gives
                            // the group. A node without a parent is itself a group row.
                            if (this.treeProgramManager.CurrentNode.ParentNode != null)
                            {
                                // 如果选择到的节点是工步，则取其所属分组
                                groupId = TryGetGroup(this.treeProgramManager.CurrentNode.ParentNode).Id;
                            }
                            else
                            {
                                groupId = TryGetGroup(this.treeProgramManager.CurrentNode).Id;
                            }
                            // With a current node, the new group is added in relation to the found
                            // group's Id. Without one, the overload without an Id is used.
                            this._workingScheme.AddGroup(groupId, (OperationStepEnum)stepGroup);
                        }
                        else
                        {
                            this._workingScheme.AddGroup((OperationStepEnum)stepGroup);
                        }

                        // 刷新面板显示
                        this.RefreshNodeShow();
                    }
                }
                else if (block == buttonDynamicProperty)
                {

                    DynamicGeometryAttributesDialog.Main();
                }

                else if (block == buttonDynamicCircle)
                {
                    DynamicCircleDialog.Main();
                }
                else if (block == buttonSurfaceOffset)
                {
                    // Without a selected node, null is passed to ValidateToolActionOperation,
                    // which decides whether the surface offset dialog opens.
                    NXOpen.BlockStyler.Node node = this.GetFirstSelectedNode(this.treeProgram);
                    OperationItemData item = node is null ? null : TryGetItem(node);

                    if (this.ValidateToolActionOperation(item))
                    {
                        SurfaceOffsetDialogV2.Main(item);
                    }
                }
                else if (block == buttonSetArea)
                {
                    // 区域设置
                    NXOpen.BlockStyler.Node node = this.GetFirstSelectedNode(this.treeProgram);
                    OperationItemData item = node is null ? null : TryGetItem(node);

                    // The checks run in a fixed order: no selection, then an operation that cannot
                    // take a cut area, then the general tool-action validation. Each failure shows
                    // its own message.
                    if (item is null)
                    {
                        theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.SelectOperationFirst);
                    }
                    else if (!CanSetArea(item))
                    {
                        theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.OpCannotSetCutArea);
                    }
                    else if (this.ValidateToolActionOperation(item))
                    {
                        SetArea.Main(_electrodeProgram.electrode, item);
                    }
                }
                else if (block == buttonSetCutLevel)
                {

                    // 切削深度设置
                    NXOpen.BlockStyler.Node node = this.GetFirstSelectedNode(this.treeProgram);
                    OperationItemData item = node is null ? null : TryGetItem(node);

                    if (this.ValidateToolActionOperation(item))
                    {
                        // The cut level dialog receives both the electrode and the selected item.
                        SetCutLevelV2.Main(_electrodeProgram.electrode, item);
                    }
                }
                else if (block == buttonSetCutDirection)
                {
                    // 切削角度设置
                    NXOpen.BlockStyler.Node node = this.GetFirstSelectedNode(this.treeProgram);
                    OperationItemData item = node is null ? null : TryGetItem(node);
                    if (this.ValidateToolActionOperation(item))
                    {
                        // The cut direction dialog is given the operation name, not the item.
                        SetCutDirection.Main(item.OperationName);
                    }
                }
                else if (block == buttonEngagePoint)
                {
                    NXOpen.BlockStyler.Node node = this.GetFirstSelectedNode(this.treeProgram);
                    OperationItemData item = node is null ? null : TryGetItem(node);

                    if (this.ValidateToolActionOperation(item))
                    {
                        // The engage point dialog is also given only the operation name.
                        EngagePoint.Main(item.OperationName);
                    }
                }
                else if (block == buttonCheckBody)
                {
                    // 余量参考
                    NXOpen.BlockStyler.Node[] nodes = this.treeProgram.GetSelectedNodes();
                    // This branch works on every selected node, not just the first. A null or
                    // empty selection shows the select-an-operation message.
                    if (nodes is null || nodes.Length == 0)
                    {
                        theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.SelectOperationFirst);
                    }
                    else
                    {
                        List<OperationItemData> items = new List<OperationItemData>();
                        foreach (NXOpen.BlockStyler.Node node in nodes)
                        {
                            // Nodes without an operation item, such as group rows, are dropped
                            // before validation.
                            OperationItemData item = TryGetItem(node);
                            if (item != null) items.Add(item);
                        }

                        // The whole list is validated at once, and the check body dialog receives
                        // the operation names in selection order.
                        if (this.ValidateToolActionOperations(items))
                        {
                            List<String> operNames = items
                                .Select(item => item.OperationName)
                                .ToList();
                            CheckBodyDialog.SelecctCheckBody(operNames);
                        }
                    }
                }
                else if (block == buttonTrimBoundary)
                {
                    // 修剪边界
                    NXOpen.BlockStyler.Node node = this.GetFirstSelectedNode(this.treeProgram);
                    OperationItemData item = node is null ? null : TryGetItem(node);

                    if (this.ValidateToolActionOperation(item))
                    {
                        // TrimBoundary receives the whole item.
                        TrimBoundary.Main(item);
                    }
                }
                else if (block == buttonCopy)
                {
                    // Copies the selected operation. The tree is not redrawn in this branch.
                    this.CopySelectedOperation();
                }
                else if (block == buttonMore)
                {
                    // 编辑当前工序
                    OperationItemData item = TryGetItem(this.treeProgramManager.CurrentNode);
                    // This branch reads treeProgramManager.CurrentNode instead of the tree's
                    // selection, unlike the tool-action branches above.
                    if (this.ValidateToolActionOperation(item))
                    {
                        // The item to edit is stored before the dialog closes with Edit, so the
                        // caller can open it. Returning here skips the ID check.
                        this.PendingEditItem = item;
                        this.StartDialogExitTimer(DialogResultEnum.Edit);
                        return 0;
                    }
                }
                else if (block == buttonEditDefaultTool)
                {
                    // 刀具更改
                    if (this.EditDefaultToolSelectedOperation())
                    {
                        // The row is redrawn and the scheme marked created only when the
                        // default-tool edit reports a change.
                        this.treeProgramManager.UpdateNode(this.treeProgramManager.CurrentDataRow);
                        _workingScheme.MarkAsCreated();
                    }
                }
                else if (block == buttonEditReferenceTool)
                {
                    // 参考刀具更改
                    this.EditReferenceToolSelectedOperation();
                    // The reference-tool branch redraws the current row and marks the scheme
                    // created whether or not anything changed.
                    this.treeProgramManager.UpdateNode(this.treeProgramManager.CurrentDataRow);
                    _workingScheme.MarkAsCreated();
                }
                else if (block == buttonDelete)
                {
                    // 删除工序
                    this.DeleteSelectedOperation();
                }
                else if (block == buttonUpProgram || block == buttonDownProgram)
                {
                    // 上下移动
                    if (this.treeProgramManager.CurrentDataRow == null) return 0;
                    // Without a current row, the callback returns 0 before the electrode ID check.
                    object selectedRow = this.treeProgramManager.CurrentDataRow;

                    bool isMoveUp = (block == buttonUpProgram);

                    // A placeholder row stands for a whole group, so the group is moved by its Id
                    // instead of an item.
                    if (selectedRow is StepGroupPlaceholder placeholder)
                    {
                        if (isMoveUp)
                            this._workingScheme.MoveGroupUp(placeholder.GroupId);
                        else
                            this._workingScheme.MoveGroupDown(placeholder.GroupId);
                        // After a group moves, the CAM operations are re-sorted to follow the new
                        // group order.
                        _electrodeProgram.SortOperations(this._workingScheme);
                    }
                    else if (selectedRow is OperationItemData operationItem)
                    {
                        var group = this._workingScheme.FindGroupOfItem(operationItem);
                        int index = group.Items.IndexOf(operationItem);

                        if (isMoveUp)
                        {
                            if (index > 0)
                            {
                                // The neighbour's name is read before the list is changed, because
                                // Remove and Insert shift the indexes. The CAM order is then
                                // changed to match by name.
                                string oldName = group.Items[index - 1].OperationName;
                                // For items [A, B, C] with C moving up, index is 2 and oldName is
                                // "B". Remove gives [A, B], and Insert at 1 gives [A, C, B]. The
                                // CAM side is then asked to move C up past B.
                                group.Items.Remove(operationItem);
                                group.Items.Insert(index - 1, operationItem);
                                this._workingScheme.RebuildFlatList();
                                this._electrodeProgram.MoveOperationUp(operationItem.OperationName, oldName);
                            }
                        }
                        else
                        {
                            // At the top or bottom of a group the item is not moved, but the tree
                            // is still refreshed and reselected.
                            if (index < group.Items.Count - 1)
                            {
                                // Moving down mirrors this. For [A, B, C] with A, oldName is "B",
                                // and the result is [B, A, C], followed by MoveOperationDown(A,
                                // B).
                                string oldName = group.Items[index + 1].OperationName;
                                group.Items.Remove(operationItem);
                                group.Items.Insert(index + 1, operationItem);
                                this._workingScheme.RebuildFlatList();
                                this._electrodeProgram.MoveOperationDown(operationItem.OperationName, oldName);
                            }
                        }
                    }

                    // The tree is redrawn and the same row or placeholder is selected again, even
                    // when no move happened.
                    RefreshAndReselect(selectedRow);
                }
                else if (block == drawingArea0)
                {
                }
                else if (block == msSchemeDescription)
                {
                }
                else if (block == stringTool)
                {
                }
                else if (block == stringMachiningMethod)
                {
                }
                else if (block == stringPartSideStock)
                {
                }
                else if (block == stringFloorStock)
                {
                }
                else if (block == stringTolerance)
                {
                }
                else if (block == label013)
                {
                }
                else if (block == label012)
                {
                }
                else if (block == useRough)
                {
                    // Toggling a pass also copies its current gap, so the flag and gap in
                    // sparkGapConfig always change together.
                    this._electrodeProgram.sparkGapConfig.Rough = useRough.Value;
                    this._electrodeProgram.sparkGapConfig.RoughGap = RoughGap.Value;

                    // MaterialCheck is given the rough label. Semi-finish and finish pass their
                    // own labels in the matching branches below.
                    this.MaterialCheck(ElectrodeProgramRes.RoughB);
                    if (useRough.Value)
                    {
                        // A bound library is selected only while the pass is enabled. Turning a
                        // pass off leaves the current library as it is.
                        SelectBoundToolLibrary(stringRoughMaterials.Value);
                    }
                    // The post machines are synchronised with the passes that are enabled after
                    // every toggle and material change.
                    SynchronizePostMachinesWithEnabledMaterials();
                }
                else if (block == stringRoughMaterials)
                {
                    if (useRough.Value)
                    {
                        SelectBoundToolLibrary(stringRoughMaterials.Value);
                    }
                    // Each material branch traces its state under its own tag before synchronising
                    // the post machines.
                    TraceMaterialState("UPDATE_ROUGH_MATERIAL");
                    SynchronizePostMachinesWithEnabledMaterials();
                }
                else if (block == RoughGap)
                {

                    // 放电间隙修改
                    this._electrodeProgram.sparkGapConfig.RoughGap = RoughGap.Value;
                }
                else if (block == useSemiFinish)
                {
                    // The semi-finish toggle mirrors the rough toggle: its flag and gap are copied
                    // together into sparkGapConfig.
                    this._electrodeProgram.sparkGapConfig.SemiFinish = useSemiFinish.Value;
                    this._electrodeProgram.sparkGapConfig.SemiFinishGap = SemiFinishGap.Value;

                    this.MaterialCheck(ElectrodeProgramRes.Semi_Finish);
                    if (useSemiFinish.Value)
                    {
                        SelectBoundToolLibrary(stringSemiFinishMaterials.Value);
                    }
                    SynchronizePostMachinesWithEnabledMaterials();
                }
                else if (block == stringSemiFinishMaterials)
                {
                    if (useSemiFinish.Value)
                    {
                        SelectBoundToolLibrary(stringSemiFinishMaterials.Value);
                    }
                    TraceMaterialState("UPDATE_SEMI_FINISH_MATERIAL");
                    SynchronizePostMachinesWithEnabledMaterials();
                }
                else if (block == SemiFinishGap)
                {

                    // 放电间隙修改
                    this._electrodeProgram.sparkGapConfig.SemiFinishGap = SemiFinishGap.Value;
                }
                else if (block == useFine)
                {
                    // The finish toggle stores its flag and gap together. This is the FinishGap
                    // that the rebuild route passes to SetSpark.
                    this._electrodeProgram.sparkGapConfig.Fine = useFine.Value;
                    this._electrodeProgram.sparkGapConfig.FinishGap = FinishGap.Value;

                    this.MaterialCheck(ElectrodeProgramRes.FineA);
                    if (useFine.Value)
                    {
                        SelectBoundToolLibrary(stringFinishMaterials.Value);
                    }
                    SynchronizePostMachinesWithEnabledMaterials();
                }
                else if (block == stringFinishMaterials)
                {
                    if (useFine.Value)
                    {
                        SelectBoundToolLibrary(stringFinishMaterials.Value);
                    }
                    TraceMaterialState("UPDATE_FINISH_MATERIAL");
                    SynchronizePostMachinesWithEnabledMaterials();
                }
                else if (block == emumMachineType)
                {
                    // Changing the machine type re-selects the library bound to the active
                    // material.
                    SelectBoundToolLibrary(GetActiveMaterial());
                }
                else if (block == btSynchronizeToolLibrary)
                {
                    // 刀具库同步
                    string toolLibraryName = GetBoundToolLibraryName(GetActiveMaterial());
                    // A material with no bound library name leaves everything unchanged.
                    if (!string.IsNullOrWhiteSpace(toolLibraryName))
                    {
                        // The library is looked up by exact name in
                        // CamConfigData.Config.ToolLibrarys, and the first match wins.
                        var library = CamConfigData.Config.ToolLibrarys
                            .Where(e => e.Name == toolLibraryName)
                            .FirstOrDefault();
                        if (library == null)
                        {
                            theUI.NXMessageBox.Show(ElectrodeProgramRes.Error, NXMessageBox.DialogType.Error, "未找到刀具库：" + toolLibraryName);
                            return 0;
                        }
                        // The dropdown, the program and the working scheme receive the same
                        // library name before any item is updated.
                        this.enumToolLibrary.ValueAsString = toolLibraryName;
                        this._electrodeProgram.ToolLibraryName = toolLibraryName;
                        this._workingScheme.ToolLibrary = toolLibraryName;
                        // For each item, the tool is matched by DefaultTool and the cutting set by
                        // name. Items whose tool or cutting set is not in the library keep their
                        // current values.
                        foreach (OperationItemData o in _workingScheme.CurrentScheme)
                        {
                            // For each scheme item, the first tool in the library whose ToolName
                            // equals the item's DefaultTool is taken.
                            var t = library.Tools
                               .Where(e => e.ToolName == o.DefaultTool)
                               .FirstOrDefault();

                            if (t != null)
                            {
                                var cutting = t.CuttingParameters
                                   .Where(e => e.Name == o.Cutting)
                                   .FirstOrDefault();

                                if (cutting != null)
                                {

                                    o.StepoverType = CloneTool.ToClone(cutting.StepoverType);
                                    // Stepover comes from GetStepoverValue applied to the cutting
                                    // set, while the other values are taken field by field.
                                    o.Stepover = OperationItemData.GetStepoverValue(cutting);
                                    o.DepthPerCut = CloneTool.ToClone(cutting.Depth);
                                    o.SpindleSpeed = CloneTool.ToClone(cutting.Speed);
                                    o.FeedRate = CloneTool.ToClone(cutting.Feed);

                                    o.EngageFeed = CloneTool.ToClone(cutting.EngageFeed);
                                    o.EngageUnitType = CloneTool.ToClone(cutting.EngageUnitType);
                                    o.TransferFeed = CloneTool.ToClone(cutting.TransferFeed);
                                    o.TransferUnitType = CloneTool.ToClone(cutting.TransferUnitType);

                                    // The CAM operation is looked up by the item's OperationName
                                    // in the work part, and its mill builder supplies the values
                                    // written below.
                                    Operation camOperation = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(o.OperationName);
                                    NXOpen.CAM.MillOperationBuilder mob = OperationHelper.GetOperationBuilder(camOperation as NXOpen.CAM.MillOperation);

                                    // Depth, speed and feeds are written only when depth, spindle
                                    // speed and feed rate are all positive. The builder is
                                    // committed either way, and stepover and multi-pass settings
                                    // are still applied.
                                    if (o.DepthPerCut > 0 && o.SpindleSpeed > 0 && o.FeedRate > 0)
                                    {
                                        mob.CutParameters.MultiDepthCut.Increment.Value = o.DepthPerCut;
                                        mob.FeedsBuilder.SpindleRpmBuilder.Value = o.SpindleSpeed;
                                        mob.FeedsBuilder.FeedCutBuilder.Value = o.FeedRate;
                                        mob.FeedsBuilder.FeedEngageBuilder.Value = o.EngageFeed;
                                        // Unit types are looked up in FeedRateUnits, so a unit
                                        // type without an entry throws, and the outer catch
                                        // reports it.
                                        mob.FeedsBuilder.FeedEngageBuilder.Unit = ElectrodeProgramHelperV2.FeedRateUnits[o.EngageUnitType];
                                        mob.FeedsBuilder.FeedTraversalBuilder.Value = o.TransferFeed;
                                        mob.FeedsBuilder.FeedTraversalBuilder.Unit = ElectrodeProgramHelperV2.FeedRateUnits[o.TransferUnitType];
                                    }
                                    // The builder is committed and destroyed once for each matched
                                    // item, whether or not the feed block ran.
                                    mob.Commit();
                                    mob.Destroy();
                                    ElectrodeProgramHelperV2.ApplyOperationStepover(camOperation, o);
                                    // GetCamHelper may return null. The ?. operator then skips the
                                    // multi-pass refresh for this operation without stopping the
                                    // loop.
                                    GetCamHelper()?.RefreshPlanarBase3DMultiplePasses(camOperation, o);
                                }
                            }
                        }
                        // The tree is redrawn and the scheme marked created only when display
                        // groups exist. Otherwise only the library names and the CAM operations
                        // were changed.
                        if (this._workingScheme.DisplayStepGroups != null)
                        {
                            this.RefreshNodeShow();
                            _workingScheme.MarkAsCreated();
                        }
                    }
                }
                else if (block == FinishGap)
                {
                    this._electrodeProgram.sparkGapConfig.FinishGap = FinishGap.Value;
                }
                else if (block == doubleDatumProtectionAllowance)
                {
                    // The datum protection allowance is handed to the program as soon as the value
                    // changes.
                    this._electrodeProgram.SetDatumPlaneProtect(doubleDatumProtectionAllowance.Value);
                }
                else if (block == doubleScanningHeight)
                {
                    // 记录用户指定的扫描高度
                    _scanningHeightUserSet = true;
                    // The user flag and value are recorded before the CAM write, so they hold even
                    // when the update below fails and is ignored.
                    _scanningHeightUserValue = doubleScanningHeight.Value;

                    // 同步修改 TopRough 工序的 Blank_Distance
                    try
                    {
                        // Without a top rough operation, or without its CAM operation or builder,
                        // only the recorded value changes.
                        OperationItemData topRough = FindTopRoughOperation();
                        if (topRough != null)
                        {
                            Part workPart = Session.GetSession().Parts.Work;
                            Operation camOp = workPart.CAMSetup.CAMOperationCollection.FindObject(topRough.OperationName);
                            if (camOp != null)
                            {
                                NXOpen.CAM.MillOperationBuilder mob = OperationHelper.GetOperationBuilder(camOp as NXOpen.CAM.MillOperation);
                                if (mob != null)
                                {
                                    // The scanning height is written as the top rough operation's
                                    // blank distance and committed at once.
                                    mob.CutParameters.BlankDistance.Value = doubleScanningHeight.Value;
                                    mob.Commit();
                                    mob.Destroy();
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // 静默忽略
                    }
                }
                else if (block == enumProcessingMethod)
                {
                }
                else if (block == toggleShopDocumentation)
                {
                    // Changing shop documentation or post re-applies the upload state using the
                    // current upload toggle.
                    ApplyUploadToggleState(toggleUpload?.Value == true);
                }
                else if (block == togglePost)
                {
                    // The post toggle re-applies the upload state in the same way as the
                    // shop-documentation toggle.
                    ApplyUploadToggleState(toggleUpload?.Value == true);
                }
                else if (block == toggleUpload)
                {
                }
                else if (block == toggleSphericalMillR)
                {
                    // 保存球头刀开关状态
                    ConfigData.Config.DefaultElectrodeProgramTemplate.SphericalMillR = this.toggleSphericalMillR.Value;
                }
                else if (block == enumElectrodePostTemplate)
                {
                }

                else if (block == toggleGougeCheck)
                {
                    // 如果过切检查关闭，则相应的碰撞检查也强制关闭
                    if (!this.toggleGougeCheck.Value)
                    {
                        // Turning gouge check off forces collision check off and locks it. Turning
                        // gouge check back on only unlocks it and does not restore its previous
                        // value.
                        this.toggleToolCollisionCheck.Value = false;
                        this.toggleToolCollisionCheck.Enable = false;
                    }
                    else if (this.toggleGougeCheck.Value && !this.toggleToolCollisionCheck.Enable)
                    {
                        this.toggleToolCollisionCheck.Enable = true;
                    }
                }
                else if (block == toggleToolCollisionCheck)
                {
                }
                else if (block == toggleGroupBy)
                {
                    // 保存刀具分组开关状态
                    this._workingScheme.GroupByTool = this.toggleGroupBy.Value;
                }
                else if (block == buttonOpen)
                {
                    // The dialog closes with the BatchElectrode result, which the caller acts on.
                    this.StartDialogExitTimer(DialogResultEnum.BatchElectrode);
                }
                else if (buttonDeletetree != null && block == buttonDeletetree)
                {
                    // buttonDeletetree is compared only when it is not null. Removes the selected
                    // electrodes from the project.
                    DeleteSelectedElectrodesFromProject();
                }
                else if (block == buttonCreateTool)
                {
                    // 创建临时刀具
                    this.CreateTempTool();
                }

                else if (block == buttonText)
                {
                    // 编辑刻字内容
                    try
                    {
                        // The whole engraving branch sits in a try whose catch is empty, so any
                        // failure, including one from the WCS restore, leaves the callback without
                        // a message.
                        Part workPart = NXOpen.Session.GetSession().Parts.Work;
                        // Origin and orientation are captured before the dialog opens, so the
                        // finally block can restore the WCS whatever the dialog does.
                        Point3d originalOrigin = workPart.WCS.CoordinateSystem.Origin;
                        Matrix3x3 triad = workPart.WCS.CoordinateSystem.Orientation.Element;

                        try
                        {
                            // 准备刻字数据
                            CreateTextNodeDialog dialog = new CreateTextNodeDialog();
                            // The engraving data is built only on the first click. Later clicks
                            // reuse it, so gap or count changes made afterwards do not rewrite the
                            // stored text.
                            if (_electrodeProgram.TextConfig == null)
                            {
                                String textId = "";
                                try
                                {
                                    // The "Id" attribute is read from the work part's tag, and any
                                    // exception while reading it is swallowed.
                                    Object idAttr = PropertyTool.GetAttribute(workPart.Tag, "Id");
                                    if (idAttr != null) textId = idAttr.ToString();
                                }
                                catch (Exception) { }
                                // The text ID falls back to the part name when the "Id" attribute
                                // is missing, empty or cannot be read.
                                if (string.IsNullOrEmpty(textId))
                                {
                                    textId = workPart.Name;
                                }

                                // 字体颜色：配置中的整数值
                                ElectrodeProgramTemplate tplForFont = ConfigData.Config.DefaultElectrodeProgramTemplate;
                                int fontColorServerTag = 0;
                                // An empty or non-numeric FontColor leaves the color at 0.
                                if (!string.IsNullOrEmpty(tplForFont.FontColor) && int.TryParse(tplForFont.FontColor, out int colorParsed))
                                {
                                    fontColorServerTag = colorParsed;
                                }

                                // 预填三列文字时使用当前输入框的放电间隙
                                SparkGapConfig engravingGap = new SparkGapConfig
                                {
                                    Rough = useRough?.Value == true,
                                    SemiFinish = useSemiFinish?.Value == true,
                                    Fine = useFine?.Value == true,
                                    RoughGap = RoughGap?.Value ?? 0.0,
                                    SemiFinishGap = SemiFinishGap?.Value ?? 0.0,
                                    FinishGap = FinishGap?.Value ?? 0.0
                                };
                                // The three strings are built in the same way with the labels "F",
                                // "S" and "R", each from its own gap, count (0 when EleProperty is
                                // null), enabled flag and EngravingRange. The font settings are
                                // copied from the template, and FontName falls back to "blockfont"
                                // when it is null.
                                _electrodeProgram.TextConfig = new CreateTextNodeData
                                {
                                    BaseElectrodeId = textId,
                                    StringF = CreateTextNodeData.BuildEngravingText(
                                        textId, engravingGap.FinishGap, EleProperty?.Fine_Count ?? 0, "F",
                                        engravingGap.Fine, tplForFont.EngravingRange),
                                    StringSF = CreateTextNodeData.BuildEngravingText(
                                        textId, engravingGap.SemiFinishGap, EleProperty?.Semi_Finish_Count ?? 0, "S",
                                        engravingGap.SemiFinish, tplForFont.EngravingRange),
                                    StringR = CreateTextNodeData.BuildEngravingText(
                                        textId, engravingGap.RoughGap, EleProperty?.Rough_Count ?? 0, "R",
                                        engravingGap.Rough, tplForFont.EngravingRange),
                                    TextSize = tplForFont.FontSize,
                                    AspectRatio = tplForFont.FontAspectRatio,
                                    TextSpacingFactor = tplForFont.FontSpacingFactor,
                                    LineSpacingFactor = tplForFont.FontLineSpacingFactor,
                                    FontAngle = tplForFont.FontAngle,
                                    FontName = tplForFont.FontTypeName ?? "blockfont",
                                    FontColor = fontColorServerTag,
                                    FontWidth = tplForFont.FontWidth,
                                    FontMargin = tplForFont.FontMargin,
                                    FontMaxHeight = tplForFont.FontMaxHeight,
                                    FontMinHeight = tplForFont.FontMinHeight,
                                    FontMinMargin = tplForFont.FontMinMargin,
                                    AutoFindTwoLineEngravingSpace = tplForFont.AutoFindTwoLineEngravingSpace,
                                    Layer = tplForFont.FontLayer,
                                    IsFEnabled = engravingGap.Fine,
                                    IsREnabled = engravingGap.Rough,
                                    IsSFEnabled = engravingGap.SemiFinish
                                };
                            }
                            // The stored config is handed to the dialog on every click, not only
                            // on the first.
                            dialog.Data = _electrodeProgram.TextConfig;

                            // 显示对话框
                            dialog.Show();
                        }
                        finally
                        {
                            // 恢复工作坐标系，避免污染工作区
                            workPart.WCS.SetOriginAndMatrix(originalOrigin, triad);
                        }
                    }
                    catch (Exception) { }
                }
                else if (block == stringElectrodeId)
                {
                    // 电极 ID 改后同步回 EleProperty + 当前电极 Body 属性 + 对话框标题
                    try
                    {
                        // Value is read first and WideValue is the fallback. A blank result
                        // changes nothing.
                        String newId = stringElectrodeId.GetProperties().GetString("Value");
                        if (string.IsNullOrWhiteSpace(newId))
                        {
                            newId = stringElectrodeId.GetProperties().GetString("WideValue");
                        }
                        if (!string.IsNullOrWhiteSpace(newId))
                        {
                            // The accepted ID becomes the restore value used by the empty-ID check
                            // at the end of this callback.
                            _originalElectrodeId = newId;
                            // The new ID goes to EleProperty and to electrodeAttribute when each
                            // exists, then to the body attribute and the dialog title.
                            if (EleProperty != null) EleProperty.Electorde_ID = newId;
                            if (_electrodeProgram.electrodeAttribute != null)
                                _electrodeProgram.electrodeAttribute.Electorde_ID = newId;
                            Body body;
                            if (_electrodeProgram.TryGetPrimaryElectrodeBody(out body))
                            {
                                // The attribute title is spelled exactly as in
                                // EleProperty.Electorde_ID, so readers looking up that title see
                                // the new value.
                                body.SetUserAttribute("Electorde_ID", -1, newId, Update.Option.Now);
                            }
                            SetDialogTitle(newId);
                        }
                    }
                    catch (Exception) { }
                }
                else if (block == integerRough)
                {
                    // 粗加工次数改后写回 ELE_R_COUNT 属性
                    try
                    {
                        Body body;
                        if (_electrodeProgram.TryGetPrimaryElectrodeBody(out body))
                        {
                            // The rough count is stored as the integer's string form, and the
                            // attribute is updated at once. Any failure is swallowed, and so is a
                            // missing body.
                            body.SetUserAttribute("ELE_R_COUNT", -1, integerRough.Value.ToString(), Update.Option.Now);
                        }
                    }
                    catch (Exception) { }
                }
                else if (block == integerSemiFinish)
                {
                    try
                    {
                        Body body;
                        if (_electrodeProgram.TryGetPrimaryElectrodeBody(out body))
                        {
                            // The semi-finish count is stored under its own attribute, in the same
                            // way as the rough count.
                            body.SetUserAttribute("ELE_S_COUNT", -1, integerSemiFinish.Value.ToString(), Update.Option.Now);
                        }
                    }
                    catch (Exception) { }
                }
                else if (block == integerFinish)
                {
                    try
                    {
                        Body body;
                        if (_electrodeProgram.TryGetPrimaryElectrodeBody(out body))
                        {
                            // The finish count is stored under its own attribute, in the same way.
                            body.SetUserAttribute("ELE_F_COUNT", -1, integerFinish.Value.ToString(), Update.Option.Now);
                        }
                    }
                    catch (Exception) { }
                }
                else if (block == buttonHide)
                {
                    try
                    {
                        try
                        {
                            // The F-key listener is stopped while visibility is toggled and always
                            // restarted in finally. The early return skips the ID check below.
                            ElectrodeFKeyManager.Stop();
                            ToggleDialogVisibility();
                        }
                        catch (Exception ex)
                        {
                            // A failure while toggling visibility is shown under the Hide label,
                            // and the listener is still restarted.
                            ShowCallbackErrorSafely(ElectrodeProgramRes.Hide, ex);
                        }
                    }
                    finally
                    {
                        this.StartFKeyListenerManaged();
                    }
                    return 0;
                }
                else if (block == toggleAllowGeneration)
                {
                }

                // 在所有操作完成后检查
                String idText = stringElectrodeId.GetProperties().GetString("Value");
                // The check reads only "Value", not "WideValue" as the electrode ID branch does. A
                // blank ID shows the message, and the field is refilled only when
                // _originalElectrodeId is not blank.
                if (string.IsNullOrWhiteSpace(idText))
                {
                    theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.Electrode_ID_Cannot_Be_Empty);
                    // 恢复原值
                    if (!string.IsNullOrWhiteSpace(_originalElectrodeId))
                    {
                        stringElectrodeId.GetProperties().SetString("Value", _originalElectrodeId);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from a block is shown as a message, and the callback still returns
                // 0.
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
            }
            // Every path that reaches this line returns 0, including those that went through the
            // outer catch.
            return 0;
        }

    }
}
