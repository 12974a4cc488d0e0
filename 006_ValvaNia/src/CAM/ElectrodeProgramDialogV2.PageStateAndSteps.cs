/*
 * Saves and restores the electrode programming page, and drives the mode where the dialog edits a
 * program already generated in the work part. The current control values and non-empty step groups
 * are captured into a snapshot and encoded. The encoded text is saved through _electrodeProgram
 * only when it differs from the last saved text. Restoring reapplies control values, gated by the
 * snapshot's Version, and rebuilds the step groups. RefreshNodeShow redraws the tree from
 * _workingScheme and then persists, so each tree refresh also saves page state. For a loaded
 * program, failed retry rows are recreated, pending additions are completed and selected modified
 * stages are regenerated. The outcome is recorded in _lastProjectCompletionSucceeded and reported
 * in message boxes.
 */
using DocumentFormat.OpenXml;
using PelvaLio;
using GalnoZo;
using GalnoZo.CAM;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace ValvaNia.CAM {
    public partial class ElectrodeProgramDialogV2 : DialogBase {
        /// <summary>
        /// Reads each control through a null-conditional, so a missing control falls back to a
        /// fixed default. Stage toggles, spherical R and upload default to false, the other toggles
        /// to true, gaps to 0 and the MCS to "WCS". The tool library falls back to the working
        /// scheme's value, and the selected post machines are joined with "\n".
        /// </summary>
        private ElectrodeProgramPageSnapshotV2 BuildCurrentPageSnapshot() {
            var snapshot = new ElectrodeProgramPageSnapshotV2 {
                ElectrodeId = EleProperty?.Electorde_ID,
                ToolLibrary = enumToolLibrary?.ValueAsString ?? _workingScheme?.ToolLibrary,
                ProcessingMethodKey = enumProcessingMethod?.ValueAsString,
                RoughMaterial = stringRoughMaterials?.Value,
                SemiFinishMaterial = stringSemiFinishMaterials?.Value,
                FinishMaterial = stringFinishMaterials?.Value,
                MachineTypeKey = emumMachineType?.ValueAsString,
                EnableRough = useRough?.Value ?? false,
                EnableSemiFinish = useSemiFinish?.Value ?? false,
                EnableFinish = useFine?.Value ?? false,
                RoughGap = RoughGap?.Value ?? 0,
                SemiFinishGap = SemiFinishGap?.Value ?? 0,
                FinishGap = FinishGap?.Value ?? 0,
                GroupByTool = toggleGroupBy?.Value ?? true,
                AllowGeneration = toggleAllowGeneration?.Value ?? true,
                GougeCheck = toggleGougeCheck?.Value ?? true,
                ToolCollisionCheck = toggleToolCollisionCheck?.Value ?? true,
                SphericalMillR = toggleSphericalMillR?.Value ?? false,
                Post = togglePost?.Value ?? true,
                ShopDocumentation = toggleShopDocumentation?.Value ?? true,
                UpLoad = toggleUpload?.Value ?? false,
                ElectrodePostTemplate = enumElectrodePostTemplate?.ValueAsString,
                PostMachineNames = string.Join("\n", GetSelectedPostMachineNames()),
                McsName = enumMCS?.ValueAsString ?? "WCS",
                DatumPlaneProtection = doubleDatumProtectionAllowance?.Value ?? 0,
                ScanHeightUserSet = _scanningHeightUserSet,
                ScanHeightUserValue = doubleScanningHeight?.Value ?? _scanningHeightUserValue
            };
            // Only groups holding at least one item are recorded, so a restored scheme never
            // contains an empty group from the snapshot.
            var displayGroups = _workingScheme?.DisplayStepGroups;
            if (displayGroups != null) {
                foreach (var group in displayGroups) {
                    if (group == null || group.Items == null || group.Items.Count == 0) continue;
                    var groupSnapshot = new ElectrodeProgramStepGroupSnapshotV2 {
                        StepType = group.StepType,
                        DisplayName = group.DisplayName
                    };
                    groupSnapshot.Items.AddRange(group.Items);
                    snapshot.Groups.Add(groupSnapshot);
                }
            }
            return snapshot;
        }

        private void PersistCurrentPageState() {
            // Any exception is written to Debug output and swallowed, so a failed save never
            // interrupts the dialog callback that triggered it.
            try {
                // Nothing is saved until initialization and base data loading have both succeeded
                // and an electrode with a non-blank ID is present, which keeps partially built
                // state out of storage.
                if (!_initializeSucceeded || !_baseDataLoadedSuccessfully || _workingScheme == null)
                    return;
                if (EleProperty == null || string.IsNullOrWhiteSpace(EleProperty.Electorde_ID))
                    return;

                // The text config is saved before the snapshot is built, so the snapshot is taken
                // only after that save.
                _electrodeProgram.SaveCurrentTextConfig();
                var snapshot = BuildCurrentPageSnapshot();
                var pageStateText = ElectrodeProgramPageSnapshotStoreV2.Encode(snapshot);
                if (string.IsNullOrEmpty(pageStateText))
                    return;

                // Ordinal comparison with the last saved text skips a write when nothing changed.
                // Frequent refreshes therefore cost no storage write.
                if (string.Equals(pageStateText, _lastPageStateText, StringComparison.Ordinal))
                    return;

                // _lastPageStateText advances only on a successful save, so a failed save is tried
                // again on the next call even if the state is unchanged.
                if (_electrodeProgram.SavePageStateText(pageStateText)) {
                    _lastPageStateText = pageStateText;
                }
            } catch (Exception ex) {
                Debug.WriteLine("保存电极页面状态失败: " + ex.Message + ex.StackTrace);
            }
        }

        private void ApplySavedPageSettings(ElectrodeProgramPageSnapshotV2 snapshot) {
            if (snapshot == null) return;
            try {
                // The saved library name is matched case-insensitively against the configured
                // libraries, and the configured spelling is written back. An unknown name leaves
                // the current library selection untouched.
                var toolLibrary = CamConfigData.Config.ToolLibrarys?
                    .FirstOrDefault(lib => lib != null && string.Equals(lib.Name, snapshot.ToolLibrary, StringComparison.OrdinalIgnoreCase));
                if (toolLibrary != null) {
                    enumToolLibrary.ValueAsString = toolLibrary.Name;
                    _electrodeProgram.ToolLibraryName = toolLibrary.Name;
                    _workingScheme.ToolLibrary = toolLibrary.Name;
                }

                if (!string.IsNullOrEmpty(snapshot.ProcessingMethodKey)) {
                    try {
                        // Each enum assignment sits in its own empty catch, so a saved key that is
                        // no longer a valid option is ignored rather than aborting the rest of the
                        // restore.
                        enumProcessingMethod.ValueAsString = snapshot.ProcessingMethodKey;
                    } catch (Exception) { }
                }

                if (!string.IsNullOrEmpty(snapshot.MachineTypeKey)) {
                    try {
                        emumMachineType.ValueAsString = snapshot.MachineTypeKey;
                    } catch (Exception) { }
                }

                if (RoughGap != null) RoughGap.Value = snapshot.RoughGap;
                if (SemiFinishGap != null) SemiFinishGap.Value = snapshot.SemiFinishGap;
                if (FinishGap != null) FinishGap.Value = snapshot.FinishGap;
                if (useRough != null) useRough.Value = snapshot.EnableRough;
                if (useSemiFinish != null) useSemiFinish.Value = snapshot.EnableSemiFinish;
                if (useFine != null) useFine.Value = snapshot.EnableFinish;
                // The spark gap config prefers the control value that was just set. It falls back
                // to the snapshot value only when the control is null, so config and UI end up
                // equal whenever the control exists.
                _electrodeProgram.sparkGapConfig.Rough = useRough?.Value ?? snapshot.EnableRough;
                _electrodeProgram.sparkGapConfig.SemiFinish = useSemiFinish?.Value ?? snapshot.EnableSemiFinish;
                _electrodeProgram.sparkGapConfig.Fine = useFine?.Value ?? snapshot.EnableFinish;
                _electrodeProgram.sparkGapConfig.RoughGap = RoughGap?.Value ?? snapshot.RoughGap;
                _electrodeProgram.sparkGapConfig.SemiFinishGap = SemiFinishGap?.Value ?? snapshot.SemiFinishGap;
                _electrodeProgram.sparkGapConfig.FinishGap = FinishGap?.Value ?? snapshot.FinishGap;

                if (toggleGroupBy != null) {
                    toggleGroupBy.Value = snapshot.GroupByTool;
                    _workingScheme.GroupByTool = snapshot.GroupByTool;
                }
                if (toggleAllowGeneration != null) toggleAllowGeneration.Value = snapshot.AllowGeneration;
                if (toggleGougeCheck != null) toggleGougeCheck.Value = snapshot.GougeCheck;
                if (toggleToolCollisionCheck != null) toggleToolCollisionCheck.Value = snapshot.ToolCollisionCheck;
                if (toggleSphericalMillR != null) toggleSphericalMillR.Value = snapshot.SphericalMillR;
                // Version gates keep older snapshots from overwriting newer fields with defaults:
                // version 2 adds datum protection, 3 adds post settings and 4 adds upload. For
                // example, a version 2 snapshot leaves the post toggles and machine selection as
                // they were.
                if (snapshot.Version >= 3) {
                    if (togglePost != null) togglePost.Value = snapshot.Post;
                    if (toggleShopDocumentation != null) toggleShopDocumentation.Value = snapshot.ShopDocumentation;
                    if (enumElectrodePostTemplate != null && !string.IsNullOrWhiteSpace(snapshot.ElectrodePostTemplate)) {
                        try {
                            enumElectrodePostTemplate.ValueAsString = snapshot.ElectrodePostTemplate;
                        } catch (Exception) { }
                    }
                    RestoreSelectedPostMachines(snapshot.PostMachineNames);
                }
                if (snapshot.Version >= 4) {
                    ApplyUploadToggleState(snapshot.UpLoad);
                }
                if (!string.IsNullOrWhiteSpace(snapshot.McsName) && enumMCS != null) {
                    try {
                        enumMCS.ValueAsString = snapshot.McsName;
                    } catch (Exception) { }
                }
                if (snapshot.Version >= 2 && doubleDatumProtectionAllowance != null) {
                    doubleDatumProtectionAllowance.Value = snapshot.DatumPlaneProtection;
                }
                // The scan height is restored only when the snapshot marks it as user-set and
                // holds a value. Otherwise the current user-set flag and value are kept.
                if (snapshot.ScanHeightUserSet == true && snapshot.ScanHeightUserValue.HasValue) {
                    _scanningHeightUserSet = true;
                    _scanningHeightUserValue = snapshot.ScanHeightUserValue;
                    if (doubleScanningHeight != null) {
                        doubleScanningHeight.Value = snapshot.ScanHeightUserValue.Value;
                    }
                }
            } catch (Exception ex) {
                Debug.WriteLine("恢复页面设置失败: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Rebuilds StepGroup objects from the saved non-empty groups. If none survive, the working
        /// scheme is left unchanged.
        /// </summary>
        private void RestoreSchemeFromSnapshot(ElectrodeProgramPageSnapshotV2 snapshot) {
            if (snapshot?.Groups == null) return;
            var groups = new List<StepGroup>();
            foreach (var savedGroup in snapshot.Groups) {
                if (savedGroup == null || savedGroup.Items == null || savedGroup.Items.Count == 0) continue;
                var group = new StepGroup(savedGroup.StepType, savedGroup.Items) { DisplayName = savedGroup.DisplayName };
                groups.Add(group);
            }
            if (groups.Count == 0) return;
            // Replacing the display groups must be followed by RebuildFlatList so the flat
            // CurrentScheme list matches the new groups.
            _workingScheme.DisplayStepGroups = groups;
            _workingScheme.RebuildFlatList();
            _workingScheme.MarkAsCreated();
        }

        /// <summary>
        /// Returns true at the first item whose operation name is changed by StripAllStageSuffixes,
        /// compared case-insensitively, meaning the name carries a stage suffix. Names the strip
        /// leaves unchanged, and null or empty names, do not count.
        /// </summary>
        private static bool SnapshotContainsReadBackRows(ElectrodeProgramPageSnapshotV2 snapshot) {
            if (snapshot?.Groups == null) return false;
            foreach (var group in snapshot.Groups) {
                if (group?.Items == null) continue;
                foreach (var item in group.Items) {
                    if (item == null || string.IsNullOrEmpty(item.OperationName)) continue;
                    if (!string.Equals(
                        CamOperationAttributeNamesV2.StripAllStageSuffixes(item.OperationName),
                        item.OperationName,
                        StringComparison.OrdinalIgnoreCase)) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Clears both the tree and ParentNodes before recreating one parent node per display group
        /// in order. ParentNodes must be cleared because ExpandAllAndScrollToTop walks it.
        /// </summary>
        private void RefreshNodeShow() {
            treeProgramManager?.ClearNode();
            ParentNodes.Clear();
            foreach (var step in _workingScheme.DisplayStepGroups) {
                CreateOperationStepNode(step);
            }
            ExpandAllAndScrollToTop();
            PersistCurrentPageState();
        }

        /// <summary>
        /// The group's DisplayName wins over the display name of the StepType enum field. The
        /// placeholder carries the group Id so the parent node can be mapped back to its group.
        /// </summary>
        private void CreateOperationStepNode(StepGroup step) {
            try {
                string stepDisplayName = PubClass.GetItemDispName(typeof(OperationStepEnum).GetField(step.StepType.ToString()));
                string displayName = step.DisplayName ?? stepDisplayName;
                var placeholder = new StepGroupPlaceholder(step.Id, displayName);
                Node stepParentNode = treeProgramManager.CreateNode(null, null, placeholder, 0, true);
                // A parent node that failed to be created is not added to ParentNodes, and its
                // items are then created with a null parent.
                if (stepParentNode != null) {
                    stepParentNode.DisplayText = displayName;
                    stepParentNode.DisplayIcon = "group";
                    stepParentNode.SelectedIcon = "group";
                    ParentNodes.Add(stepParentNode);
                }
                // Each item is passed its Generate value where the parent node passes 0. Rows
                // awaiting retry get a pending-regeneration suffix appended to their display text.
                foreach (OperationItemData item in step.Items) {
                    Node itemNode = treeProgramManager.CreateNode(
                        stepParentNode,
                        null,
                        item,
                        item.Generate,
                        true);
                    if (item.RetryRequired && itemNode != null)
                        itemNode.DisplayText = item.Name + "（待重新生成）";
                }
            }
            catch (Exception e) {
                // An exception stops building this group only. Nodes created before it stay in the
                // tree, and the error is shown through ShowCallbackErrorSafely.
                ShowCallbackErrorSafely(ElectrodeProgramRes.TreeRefreshError, e);
            }
        }

        private void ExpandAllAndScrollToTop() {
            try {
                if (ParentNodes.Count == 0) return;
                // Redraw is switched off while the nodes expand and switched back on afterwards.
                // Parents are expanded from last to first, and the current node is then scrolled
                // to the top.
                treeProgram?.Redraw(false);
                for (int i = ParentNodes.Count - 1; i >= 0; i--) {
                    ParentNodes[i].Expand(Node.ExpandOption.Expand);
                }
                treeProgram?.Redraw(true);
                treeProgramManager?.CurrentNode?.ScrollTo(0, Node.Scroll.Top);
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Enters loaded-program mode only when the work part has a CAM setup and an electrode is
        /// set. The stage is found by matching display group names against "&lt;electrode
        /// ID&gt;-&lt;template group name&gt;". For ID "E1" and rough group name "R", the prefix is
        /// "E1-R".
        /// </summary>
        private bool TryEnterLoadedGeneratedProgramMode() {
            var setup = Session.GetSession().Parts.Work?.CAMSetup;
            if (setup == null || EleProperty == null) {
                return false;
            }

            var template = ConfigData.Config.DefaultElectrodeProgramTemplate;
            var roughGroupPrefix = EleProperty.Electorde_ID + "-" + template.RoughOperationGroupName;
            var finishGroupPrefix = EleProperty.Electorde_ID + "-" + template.FinishOperationGroupName;
            // The rough prefix is tested first, so if groups match both prefixes the stage is
            // rough. If neither matches, the stage is null and the mode is not entered.
            var loadedStageName = _workingScheme.DisplayStepGroups?.Any(group =>
                    group != null && CamProgramGroupNameMatcherV2.HasPrefix(group.DisplayName, roughGroupPrefix)) == true
                ? template.RoughOperationGroupName
                : _workingScheme.DisplayStepGroups?.Any(group =>
                    group != null && CamProgramGroupNameMatcherV2.HasPrefix(group.DisplayName, finishGroupPrefix)) == true
                    ? template.FinishOperationGroupName
                    : null;
            if (loadedStageName == null) {
                return false;
            }

            if (!_loadedProgramService.TryEnter(_workingScheme, setup, Session.GetSession().Parts.Work, loadedStageName)) {
                return false;
            }

            // Generation and group buttons are enabled only after the service accepted the scheme,
            // setup, part and stage.
            ButtonEnable(true);
            SetGroupButton(true);
            return true;
        }

        /// <summary>
        /// Returns 0 on every path. The real outcome is left in _lastProjectCompletionSucceeded,
        /// and both flags are cleared first so any early return reads as not completed.
        /// </summary>
        private int CompleteLoadedProgramIncrementally() {
            _lastProjectCompletionSucceeded = false;
            SingleCompletionRequested = false;

            var setup = Session.GetSession().Parts.Work?.CAMSetup;
            if (setup == null) {
                ShowLoadedProgramTargetWarning("当前工作部件没有有效的 CAM 设置。");
                return 0;
            }
            // Retry rows are recreated before pending operations are gathered, because a recreated
            // row registers its batch as pending.
            if (!RecreateCheckedFailureRows(setup)) return 0;
            var selectedRowsBeforeRecalculate = _loadedProgramService.RestorePendingOperations(_workingScheme, setup);
            // The distinct pending items are captured before completion runs, so the later summary
            // and reselection refer to what was pending at the start.
            var selectedStageOperationsBeforeRecalculate = _loadedProgramService.PendingOperations
                .Select(pending => pending.Item)
                .Where(item => item != null)
                .Distinct()
                .ToList();
            var pendingCount = _loadedProgramService.PendingOperations.Count;
            // With nothing pending and nothing to recalculate, the scheme is marked created and
            // the run counts as successful. Historical issues are still reported.
            if (pendingCount == 0 && selectedRowsBeforeRecalculate.Count == 0) {
                _workingScheme?.MarkAsCreated();
                RefreshNodeShow();
                _lastProjectCompletionSucceeded = true;
                DialogBase.theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip,
                    NXMessageBox.DialogType.Information,
                    "当前勾选工序没有待补齐的新增项或需要重新生成的修改项。" +
                    DescribeHistoricalOperationIssues());
                return 0;
            }

            // Generation needs the primary electrode body and its stored analysis attributes.
            // These are restored using the current datum protection and scanning height values.
            if (!_electrodeProgram.TryGetPrimaryElectrodeBody(out var analysisBody) ||
                !_electrodeProgram.TryRestoreAnalysisFromAttributes(
                    analysisBody,
                    doubleDatumProtectionAllowance.Value,
                    doubleScanningHeight.Value)) {
                ShowLoadedProgramTargetWarning("当前电极未读取到有效的分析属性，请先分析电极后再完成项目。");
                return 0;
            }

            var template = ConfigData.Config.DefaultElectrodeProgramTemplate;
            var roughGroupName = template.RoughOperationGroupName;
            var finishGroupName = template.FinishOperationGroupName;
            var autoCam = StockTypeMap[enumProcessingMethod.ValueAsString];
            ElectrodeProgramLogV2.Write(
                "PROJECT",
                "完成项目：处理新增和修改工序 | 待补齐=" + pendingCount.ToString(CultureInfo.InvariantCulture)
                + " | 待重算=" + selectedRowsBeforeRecalculate.Count.ToString() + " | 部件=" + SafeWorkPartName());

            // Additions run first, and regeneration is skipped if they failed.
            // LastCompletionSucceeded is read from the service because Complete reports failure
            // only through it and the callbacks.
            if (pendingCount > 0) {
                _loadedProgramCompletionService.Complete(
                    _workingScheme,
                    _electrodeProgram,
                    EleProperty.Electorde_ID,
                    roughGroupName,
                    finishGroupName,
                    autoCam,
                    _electrodeProgram.sparkGapConfig.RoughGap,
                    _electrodeProgram.sparkGapConfig.FinishGap,
                    GetParamaters,
                    MarkLoadedItemFailedUnchecked,
                    ShowLoadedProgramTargetWarning,
                    RefreshNodeShow);
                if (!_loadedProgramCompletionService.LastCompletionSucceeded) return 0;
            }

            var completionSummary = string.Empty;
            if (selectedRowsBeforeRecalculate.Count > 0) {
                var stageSuccess = _loadedProgramCompletionService.RegenerateSelectedStagePairs(
                    _workingScheme,
                    _electrodeProgram,
                    EleProperty.Electorde_ID,
                    roughGroupName,
                    finishGroupName,
                    autoCam,
                    _electrodeProgram.sparkGapConfig.RoughGap,
                    _electrodeProgram.sparkGapConfig.FinishGap,
                    selectedRowsBeforeRecalculate,
                    out var stageSummary);
                // On a regeneration failure, new operations already added stay in the part and are
                // listed in the warning. The tree reselects the last of them, and the success flag
                // stays false.
                if (!stageSuccess) {
                    var completedText = DescribeCompletedNewOperations(selectedStageOperationsBeforeRecalculate);
                    ElectrodeProgramLogV2.Write(
                        "PROJECT",
                        "修改工序重算失败 | 新增已完成=" + selectedStageOperationsBeforeRecalculate.Count.ToString()
                        + " | " + stageSummary + " | " + completedText);
                    if (selectedStageOperationsBeforeRecalculate.Count > 0)
                        RefreshAndReselect(selectedStageOperationsBeforeRecalculate.Last());
                    else
                        RefreshNodeShow();
                    ShowLoadedProgramTargetWarning(
                        "本次修改工序重算失败：" + stageSummary + Environment.NewLine
                        + (selectedStageOperationsBeforeRecalculate.Count > 0
                            ? "以下新增工序已生成，仍保留在当前图档中：" + Environment.NewLine + completedText + Environment.NewLine
                            : string.Empty)
                        + "本次失败的修改已回滚，待处理标记保留。请修正后重试；取消窗口可能撤销本窗口内的新增和修改。");
                    return 0;
                }
            }

            _lastProjectCompletionSucceeded = true;
            // Only a run that reached this point marks the electrode state's current index as
            // successful.
            _electrodeProgram.electrodeState.MarkSuccess(_electrodeProgram.electrodeState.CurrentIndex);
            if (selectedStageOperationsBeforeRecalculate.Count > 0)
                RefreshAndReselect(selectedStageOperationsBeforeRecalculate.Last());
            else
                RefreshNodeShow();
            completionSummary = "本次完成：新增 " + selectedStageOperationsBeforeRecalculate.Count.ToString() + " 项，"
                + "修改重算 " + selectedRowsBeforeRecalculate.Count.ToString() + " 项。"
                + (selectedStageOperationsBeforeRecalculate.Count > 0
                    ? Environment.NewLine + DescribeCompletedNewOperations(selectedStageOperationsBeforeRecalculate)
                    : string.Empty)
                + DescribeHistoricalOperationIssues();
            ElectrodeProgramLogV2.Write("PROJECT", completionSummary);
            DialogBase.theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip,
                NXMessageBox.DialogType.Information,
                completionSummary);

            return 0;
        }

        /// <summary>
        /// Builds one line per item: operation name, tool in brackets and the display name of the
        /// group now holding it. A placeholder is used when the item is no longer in any group.
        /// </summary>
        private string DescribeCompletedNewOperations(IEnumerable<OperationItemData> items) {
            return string.Join(Environment.NewLine, items.Select(item =>
                item.OperationName + "（" + item.DefaultTool + "） → 程序组 "
                + (_workingScheme.FindGroupOfItem(item)?.DisplayName ?? "<未找到>")).ToArray());
        }

        /// <summary>
        /// Returns an empty string when there are no issues, so callers can append the result
        /// unconditionally.
        /// </summary>
        private string DescribeHistoricalOperationIssues() {
            var issues = _loadedProgramService.HistoricalOperationIssues;
            if (issues.Count == 0) return string.Empty;
            return Environment.NewLine + "以下历史工序刀路为空或已过期：" + Environment.NewLine
                + string.Join(Environment.NewLine, issues) + Environment.NewLine
                + "点击确定关闭页面后，将清理并保存其中已无刀路的旧工序；仍有刀路但已过期的工序保留。";
        }

        /// <summary>
        /// Acts only in loaded-program mode. Rows awaiting retry are not looked up in the part,
        /// while other rows have their operation marked modified by name.
        /// </summary>
        private void MarkLoadedOperationModified(OperationItemData item) {
            if (!_loadedProgramService.IsLoadedGeneratedProgram || item == null) return;
            if (!item.RetryRequired) {
                var operation = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(item.OperationName);
                ElectrodeProgramLoadedProgramServiceV2.MarkModified(operation);
            }
            // Any modification invalidates a previous completion, so both completion flags are
            // cleared.
            _lastProjectCompletionSucceeded = false;
            SingleCompletionRequested = false;
        }

        /// <summary>
        /// Re-adds saved retry rows whose operation name (exact, case-sensitive match) is absent
        /// from the current scheme. Each row goes to the group with the same display name, compared
        /// case-insensitively.
        /// </summary>
        private void RestoreCleanedFailureRows(ElectrodeProgramPageSnapshotV2 snapshot) {
            foreach (var savedGroup in snapshot?.Groups ?? new List<ElectrodeProgramStepGroupSnapshotV2>()) {
                var rows = savedGroup?.Items?.Where(item => item != null && item.RetryRequired &&
                    !_workingScheme.CurrentScheme.Any(current => current.OperationName == item.OperationName)).ToList();
                if (rows == null || rows.Count == 0) continue;
                var group = _workingScheme.DisplayStepGroups.FirstOrDefault(current =>
                    string.Equals(current.DisplayName, savedGroup.DisplayName, StringComparison.OrdinalIgnoreCase));
                // A missing group is created and, if the part has an NC group of that name, its
                // tag is registered. An NXException leaves the group registered in the scheme
                // without a tag.
                if (group == null) {
                    group = new StepGroup(savedGroup.StepType) { DisplayName = savedGroup.DisplayName };
                    _workingScheme.DisplayStepGroups.Add(group);
                    try {
                        var ncGroup = Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection.FindObject(group.DisplayName);
                        if (ncGroup != null) _loadedProgramService.GroupTags[group.Id] = ncGroup.Tag;
                    } catch (NXException) { }
                }
                group.Items.AddRange(rows);
                // The flat list is rebuilt after each group's rows are added, so CurrentScheme
                // stays in step with DisplayStepGroups.
                _workingScheme.RebuildFlatList();
            }
        }

        private bool RecreateCheckedFailureRows(CAMSetup setup) {
            // Only checked retry rows are processed. The loop runs over a copied list because
            // recreation changes item state, and the first failure stops the loop while earlier
            // recreations are kept.
            foreach (var item in _workingScheme.CurrentScheme.Where(row => row != null && row.RetryRequired && row.Generate == OperationItemData.GenerateEnabled).ToList()) {
                var currentGroup = _workingScheme.FindGroupOfItem(item);
                if (!_loadedProgramService.TryGetLoadedGroup(currentGroup, Session.GetSession().Parts.Work, out var targetGroup)) {
                    ShowLoadedProgramTargetWarning("待重试工序的目标程序组不存在，请先选择有效程序组。" + item.OperationName);
                    return false;
                }
                var failedName = item.OperationName;
                var retryBaseName = CamOperationAttributeNamesV2.StripAllStageSuffixes(failedName);
                // The used names are read again for each item, so operations recreated earlier in
                // this loop count as taken.
                var usedNames = new HashSet<string>(setup.CAMOperationCollection.ToArray().Select(operation => operation.Name), StringComparer.OrdinalIgnoreCase);
                item.OperationName = retryBaseName;
                // Starting from the stripped base name, "_RETRY1", "_RETRY2" and so on are
                // appended until the name is free (case-insensitive). If "ABC" and "ABC_RETRY1"
                // exist, the result is "ABC_RETRY2".
                for (var retryIndex = 1; usedNames.Contains(item.OperationName); retryIndex++) item.OperationName = retryBaseName + "_RETRY" + retryIndex.ToString();
                var batch = _electrodeProgram.AddOperationToGroup(_workingScheme, targetGroup, new[] { item }, true);
                // Success needs a batch that succeeded with at least one non-skipped result
                // holding an operation. Otherwise the original failed name is restored and the row
                // stays a retry row.
                if (!batch.IsSuccess || !batch.Results.Any(entry => entry != null && entry.IsSuccess && !entry.IsSkipped && entry.Operation != null)) {
                    item.OperationName = failedName;
                    ShowLoadedProgramTargetWarning("工序未能重新创建，方案行和参数已保留：" + failedName);
                    PersistCurrentPageState();
                    return false;
                }
                // The retry flag is cleared and the batch registered as pending before persisting,
                // so the saved state no longer lists this row as failed.
                item.RetryRequired = false;
                _loadedProgramService.RegisterPendingOperations(batch);
                PersistCurrentPageState();
            }
            return true;
        }

        private void AddManufacturingStepToLoadedProgram(OperationStepEnum stepName, List<OperationItemData> newItems) {
            var current = treeProgramManager?.CurrentNode;
            // The target group comes from the selected node's parent, or from the node itself when
            // the selection is a group node without a parent.
            var group = TryGetGroup(current?.ParentNode ?? current);
            var currentRowData = treeProgramManager?.CurrentDataRow;

            // When no stage has been loaded, the template's rough group name serves as the stage
            // name.
            var mutationResult = _loadedProgramMutationService.AddItems(
                _workingScheme,
                _electrodeProgram,
                Session.GetSession().Parts.Work?.CAMSetup,
                EleProperty?.Electorde_ID,
                _loadedProgramService.LoadedStageName ?? ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName,
                stepName,
                group,
                newItems,
                null,
                ShowLoadedProgramTargetWarning);
            LastAddItems = mutationResult.TargetGroup;
            HandleSkippedOperations(mutationResult.BatchResult);

            // The previously selected row is reselected after the refresh when one existed.
            // Completion buttons are enabled only while the scheme has rows.
            if (currentRowData != null) {
                RefreshAndReselect(currentRowData);
            }
            else {
                RefreshNodeShow();
            }
            SetCompletionButtonsEnabled(_workingScheme.CurrentScheme.Count > 0);
        }

        private void ShowLoadedProgramTargetWarning(string message) {
            DialogBase.theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning, message);
        }

        private void AddManufacturingStep(OperationStepEnum stepName) {
            // The core step runs through the generation coordinator rather than directly.
            _generationCoordinator.Execute(() => AddManufacturingStepCore(stepName));
        }

        /// <summary>
        /// The six generation buttons are always enabled or disabled together.
        /// </summary>
        private void SetGenerationButtonsEnabled(bool enabled) {
            buttonRough.Enable = enabled;
            buttonRestRough.Enable = enabled;
            buttonDatum.Enable = enabled;
            buttonSemiFinish.Enable = enabled;
            buttonFinish.Enable = enabled;
            buttonEngraving.Enable = enabled;
        }
    }
}
