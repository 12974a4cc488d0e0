/*
 * Finishes an electrode's loaded CAM program in the current NX session. Complete renames,
 * configures and generates only the operations the loaded-program service lists as pending.
 * RegenerateSelectedStagePairs rebuilds chosen operations: an R operation and its F twin together
 * when both stage roots hold operations, or a single stage otherwise. Before its first CAM edit,
 * each path sets an NX undo mark, makes all edits, generates toolpaths in one batch and only then
 * marks operations completed and the scheme generated; a failure rolls back to the mark, and the
 * mark is deleted either way. Stage roots are named electrode id plus stage, and operation names
 * end in a stage and an index, which is how rough and finish operations are paired.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using NXOpen;
using NXOpen.CAM;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Completes a loaded electrode program by creating only newly added operations.
    /// </summary>
    internal sealed class ElectrodeProgramLoadedProgramCompletionServiceV2
    {
        /// <summary>
        /// Supplies the pending operation list, the loaded stage name, the model-group to NX-group
        /// tag map and the next free operation index; Complete clears the pending list only after a
        /// successful commit.
        /// </summary>
        private readonly ElectrodeProgramLoadedProgramServiceV2 _loadedProgram;

        /// <summary>
        /// Used for CAM object validation, subgroup lookup or creation, and batch toolpath
        /// generation.
        /// </summary>
        private readonly ElectrodeProgramCamProgramServiceV2 _camProgram;

        /// <summary>
        /// Set true only once generation and bookkeeping in Complete have succeeded, because
        /// Complete returns 0 on every path and this flag is what tells success apart from a
        /// warning.
        /// </summary>
        public bool LastCompletionSucceeded { get; private set; }

        public ElectrodeProgramLoadedProgramCompletionServiceV2(
            ElectrodeProgramLoadedProgramServiceV2 loadedProgram,
            ElectrodeProgramCamProgramServiceV2 camProgram)
        {
            // Both services are required, so a null argument fails at construction rather than at
            // first use.
            _loadedProgram = loadedProgram ?? throw new ArgumentNullException(nameof(loadedProgram));
            _camProgram = camProgram ?? throw new ArgumentNullException(nameof(camProgram));
        }

        /// <summary>
        /// Works only on the pending list and leaves the stage's existing operations alone. The
        /// callbacks let the caller read NX parameters into a scheme item, flag failed items, show
        /// messages and refresh its view.
        /// </summary>
        public int Complete(
            Data.WorkingScheme workingScheme,
            ElectrodeProgramV2 program,
            string electrodeId,
            string roughStage,
            string finishStage,
            AutoCamStockTypeEnum stockType,
            double roughGap,
            double finishGap,
            Action<Operation, OperationItemData> readParameters,
            Action<OperationItemData> markFailed,
            Action<string> showWarning,
            Action refreshAfterSuccess)
        {
            // Cleared first so an early return or exception in this call never leaves an earlier
            // success visible.
            LastCompletionSucceeded = false;

            // With nothing pending there is no CAM work: the scheme is marked created and the
            // caller refreshes, and no undo mark is set.
            if (_loadedProgram.PendingOperations.Count == 0)
            {
                workingScheme?.MarkAsCreated();
                refreshAfterSuccess();
                return 0;
            }

            Session nxSession = Session.GetSession();
            Part workPart = nxSession.Parts.Work;
            CAMSetup camSetup = workPart?.CAMSetup;
            if (camSetup == null)
            {
                showWarning("当前工作部件没有有效的 CAM 设置，无法完成新增工序。");
                return 0;
            }

            // These early exits come before the undo mark is set, so there is nothing to roll
            // back.
            if (program?.electrode == null)
            {
                showWarning("当前电极没有有效的分析数据，无法完成新增工序。");
                return 0;
            }

            // Everything after this mark is one undoable unit: the finally block rewinds to it
            // unless committed was set, then deletes the mark in both cases.
            Session.UndoMarkId undoMark = nxSession.SetUndoMark(Session.MarkVisibility.Visible, "complete-loaded-program-v2");
            bool committed = false;
            // Holds each scheme item's name from before renaming, so a rollback can restore these
            // in-memory names, which live outside the NX session the undo mark covers.
            Dictionary<OperationItemData, string> originalNames = new Dictionary<OperationItemData, string>();
            try
            {
                // Example: electrode E1 with stages R and F gives roots E1-R and E1-F; each lookup
                // yields null if the group cannot be found.
                string roughRootName = $"{electrodeId}-{roughStage}";
                string finishRootName = $"{electrodeId}-{finishStage}";
                NCGroup roughRoot = TryFindProgramGroup(camSetup, roughRootName);
                NCGroup finishRoot = TryFindProgramGroup(camSetup, finishRootName);

                string loadedStageName = _loadedProgram.LoadedStageName;
                // With no recorded stage, the stage is inferred: the rough stage if its root holds
                // any operation at any depth, otherwise the finish stage.
                if (string.IsNullOrWhiteSpace(loadedStageName))
                {
                    loadedStageName = HasOperationsUnderRoot(roughRoot) ? roughStage : finishStage;
                }

                // loadedFinish is true when the loaded stage is the rough stage; new operations
                // then belong under the rough root, and if the finish root already has operations
                // each one also gets an F copy. Otherwise the finish root is the target.
                bool loadedFinish = string.Equals(loadedStageName, roughStage, StringComparison.OrdinalIgnoreCase);
                NCGroup appendTargetRoot = loadedFinish ? roughRoot : finishRoot;
                string appendTargetRootName = loadedFinish ? roughRootName : finishRootName;
                string sourceStageDescription = $"{loadedStageName} 根程序组";
                // The target root is checked with the CAM service before any operation is touched.
                if (!_camProgram.TryValidateCurrentCamObject(
                        workPart,
                        appendTargetRoot,
                        sourceStageDescription,
                        out string appendGroupError))
                {
                    showWarning(appendGroupError);
                    return 0;
                }

                // Both stages are worked on only when the loaded stage is rough and the finish
                // root already has operations. The next index is then the larger of the two
                // stages' next indices, so an R operation and its F copy share one number.
                // Example: next R index 7 and next F index 9 give 9, so names end in -R9 and -F9.
                bool hasAlreadyCreatedRfStage = loadedFinish && HasOperationsUnderRoot(finishRoot);
                int nextOperationIndex = hasAlreadyCreatedRfStage
                    ? Math.Max(
                        _loadedProgram.GetNextStageOperationIndex(roughRoot, roughStage),
                        _loadedProgram.GetNextStageOperationIndex(finishRoot, finishStage))
                    : _loadedProgram.GetNextStageOperationIndex(appendTargetRoot, loadedStageName);
                // The allowed set passed to operation validation holds just the target root's tag.
                HashSet<Tag> allowedGroupTags = new HashSet<Tag> { appendTargetRoot.Tag };
                List<ElectrodeProgramPendingLoadedOperationV2> pendingOperations =
                    _loadedProgram.PendingOperations.ToList();
                List<PendingToolGroupAssignment> pendingGroupAssignments = new List<PendingToolGroupAssignment>();
                // Tool regrouping runs before renaming and moves pending operations between NX
                // subgroups. Its model-group changes wait in pendingGroupAssignments until after
                // generation, and the list stays empty when grouping by tool is off.
                if (workingScheme.GroupByTool &&
                    !TryRegroupPendingOperationsByTool(
                        workingScheme,
                        camSetup,
                        appendTargetRoot,
                        appendTargetRootName,
                        pendingOperations,
                        out pendingGroupAssignments,
                        out string regroupError))
                {
                    showWarning($"按刀具重新分组新增工序失败，完成项目已停止并回滚：{regroupError}");
                    return 0;
                }

                // Capacity doubles in the R/F case because each pending operation adds itself and
                // its F copy.
                List<Operation> operationsToGenerate = new List<Operation>(pendingOperations.Count * (hasAlreadyCreatedRfStage ? 2 : 1));
                List<OperationItemData> itemsToExport = new List<OperationItemData>(pendingOperations.Count);
                ElectrodeProgramHelperV2 schemeHelper = new ElectrodeProgramHelperV2(program.electrode, workingScheme);

                foreach (ElectrodeProgramPendingLoadedOperationV2 pending in pendingOperations)
                {
                    // Each pending operation is looked up again from its stored tag. A missing one
                    // aborts the whole run, and the finally block rolls back any moves and
                    // renames.
                    Operation operation = _loadedProgram.ResolveCurrentOperation(camSetup, pending.OperationTag);
                    if (operation == null)
                    {
                        showWarning("本次新增的工序已经被删除或卸载，完成项目已停止并回滚。");
                        return 0;
                    }

                    if (!_camProgram.TryValidateToolpathOperation(workPart, operation, allowedGroupTags, true, out string operationError))
                    {
                        showWarning($"新增工序无效，完成项目已停止并回滚：{operationError}");
                        return 0;
                    }

                    // The operation's program-order parent must pass the name-prefix check against
                    // the target root name; anything else stops the run.
                    NCGroup currentParent = operation.GetParent(CAMSetup.View.ProgramOrder);
                    if (currentParent == null ||
                        !CamProgramGroupNameMatcherV2.HasPrefix(currentParent.Name, appendTargetRootName))
                    {
                        showWarning($"新增工序不在当前电极的 {loadedStageName} 程序组中，完成项目已停止并回滚。");
                        return 0;
                    }

                    // Strips a trailing rough or finish stage suffix and its digits,
                    // case-insensitively, so an operation that already carries an index is
                    // renumbered rather than suffixed twice. Example: POCKET-r3 becomes POCKET,
                    // and with index 9 the new names are POCKET-R9 and POCKET-F9.
                    string completedBaseName = Regex.Replace(
                        operation.Name,
                        $"-(?:{Regex.Escape(roughStage)}|{Regex.Escape(finishStage)})\\d+$",
                        string.Empty,
                        RegexOptions.IgnoreCase);
                    // Post-increment: this operation takes the current value and the next pending
                    // operation gets the following number.
                    string loadedIndex = nextOperationIndex++.ToString();
                    string loadedStageOperationName = completedBaseName + "-" + loadedStageName + loadedIndex;
                    string finishOperationName = completedBaseName + "-" + finishStage + loadedIndex;

                    // Only the first original name per item is kept, so an item met twice cannot
                    // overwrite its real original with a name set earlier in this loop.
                    if (pending.Item != null && !originalNames.ContainsKey(pending.Item))
                    {
                        originalNames[pending.Item] = pending.Item.OperationName;
                    }

                    operation.SetName(loadedStageOperationName);
                    if (pending.Item != null) pending.Item.OperationName = loadedStageOperationName;
                    // A pending operation without a scheme item gets a fresh item, filled by the
                    // caller's readParameters from the NX operation.
                    OperationItemData loadedSchemeItem = pending.Item ?? new OperationItemData();
                    if (pending.Item == null)
                    {
                        readParameters(operation, loadedSchemeItem);
                    }
                    // StepType stores the item's step as text on the operation; index -1 writes a
                    // non-array attribute.
                    operation.SetUserAttribute("StepType", -1, loadedSchemeItem.OperationStep.ToString(), Update.Option.Now);

                    // The spark gap follows the root the operation sits in: the rough gap under
                    // the rough root, the finish gap under the finish root.
                    schemeHelper.SetSpark(
                        operation,
                        loadedSchemeItem,
                        stockType,
                        loadedFinish ? roughGap : finishGap);
                    operationsToGenerate.Add(operation);
                    itemsToExport.Add(loadedSchemeItem);

                    // Without an existing F stage, only the one operation is handled.
                    if (!hasAlreadyCreatedRfStage)
                    {
                        continue;
                    }

                    // Here the target root name is the rough root name, so the parent's name past
                    // it becomes the F subgroup suffix; Math.Min keeps Substring in range for a
                    // shorter name. Example: parent E1-R2 under root E1-R gives suffix 2 and group
                    // E1-F2.
                    string finishGroupSuffix = currentParent.Name.Substring(
                        Math.Min(roughRootName.Length, currentParent.Name.Length));
                    NCGroup finishGroup = _camProgram.GetOrCreateNCGroup(
                        camSetup,
                        finishRoot,
                        finishRootName + finishGroupSuffix);
                    // Copies the just-configured R operation into the matching F subgroup; a
                    // failed copy aborts and rolls back the whole run.
                    if (!CamOperationCopyGuardV2.TryCopySingleOperation(
                            workPart,
                            camSetup,
                            operation,
                            finishGroup,
                            CAMSetup.Paste.After,
                            out Operation finishOperation,
                            out string copyError))
                    {
                        showWarning($"创建新增 F 工序失败，完成项目已停止并回滚：{copyError}");
                        return 0;
                    }

                    // The copy gets the F name with the shared index, plus the step and selection
                    // strategy attributes from the R item.
                    finishOperation.SetName(finishOperationName);
                    finishOperation.SetUserAttribute("StepType", -1, loadedSchemeItem.OperationStep.ToString(), Update.Option.Now);
                    finishOperation.SetUserAttribute(
                        "SelectionStrategy",
                        -1,
                        loadedSchemeItem.SelectionStrategy.ToString(),
                        Update.Option.Now);
                    // The F item starts from the copied operation's own NX parameters, then takes
                    // stock, step and selection strategy from the R item, and takes the tool only
                    // if the read left it blank.
                    OperationItemData finishSchemeItem = new OperationItemData();
                    readParameters(finishOperation, finishSchemeItem);
                    finishSchemeItem.PartSideStock = loadedSchemeItem.PartSideStock;
                    finishSchemeItem.PartFloorStock = loadedSchemeItem.PartFloorStock;
                    finishSchemeItem.OperationStep = loadedSchemeItem.OperationStep;
                    finishSchemeItem.SelectionStrategy = loadedSchemeItem.SelectionStrategy;
                    if (string.IsNullOrWhiteSpace(finishSchemeItem.DefaultTool))
                    {
                        finishSchemeItem.DefaultTool = loadedSchemeItem.DefaultTool;
                    }
                    // The F copy always gets the finish gap. F items are not added to
                    // itemsToExport, so only R-side items are flagged when generation fails.
                    schemeHelper.SetSpark(finishOperation, finishSchemeItem, stockType, finishGap);
                    operationsToGenerate.Add(finishOperation);
                }

                // All R and F operations are generated in one batch. On failure, each distinct
                // scheme item is flagged once and the method returns, leaving the finally block to
                // roll back names and NX state.
                if (!_camProgram.TryGenerateToolpathsSafely(camSetup, operationsToGenerate, out string generationError))
                {
                    foreach (OperationItemData item in itemsToExport.Distinct())
                    {
                        markFailed(item);
                    }

                    showWarning(
                        $"新增 {(hasAlreadyCreatedRfStage ? "R/F" : loadedStageName)} 工序刀路批量生成失败，完成项目已停止并回滚：{generationError}");
                    return 0;
                }

                // Model step-group edits are applied only now, after generation succeeded, so a
                // rollback never has to undo them.
                ApplyToolGroupAssignments(workingScheme, pendingGroupAssignments);

                // Every generated operation, R and F alike, is marked completed.
                foreach (Operation generatedOperation in operationsToGenerate)
                {
                    ElectrodeProgramLoadedProgramServiceV2.MarkCompleted(generatedOperation);
                }

                // Once cleared, a repeat Complete call takes the empty-list branch.
                _loadedProgram.PendingOperations.Clear();

                workingScheme.MarkAsGenerated();
                program.electrodeState.MarkSuccess(program.electrodeState.CurrentIndex);
                LastCompletionSucceeded = true;
                // committed is set before refreshAfterSuccess, so an exception from the refresh
                // shows a warning through the catch but does not roll back the generated work.
                committed = true;

                refreshAfterSuccess();
                return 0;
            }
            catch (Exception ex)
            {
                // Any exception inside the run lands here. The message and stack trace are shown,
                // and the finally block still rolls back.
                showWarning("增量完成新增工序失败，已回滚：" + ex.Message + ex.StackTrace);
                return 0;
            }
            finally
            {
                // On rollback the NX session returns to the mark and each renamed scheme item gets
                // its original name back. An exception from the undo is swallowed so the name
                // restore still runs.
                if (!committed)
                {
                    try
                    {
                        nxSession.UndoToMark(undoMark, "rollback-complete-loaded-program-v2");
                    }
                    catch
                    {
                    }

                    foreach (KeyValuePair<OperationItemData, string> item in originalNames)
                    {
                        item.Key.OperationName = item.Value;
                    }
                }

                try
                {
                    // The mark is deleted whether or not the run committed, with errors ignored,
                    // so each call leaves no mark of its own behind.
                    nxSession.DeleteUndoMark(undoMark, null);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Validates and deterministically regroups new pending operations by
        /// their current CAM tool.
        /// </summary>
        private bool TryRegroupPendingOperationsByTool(
            Data.WorkingScheme workingScheme,
            CAMSetup camSetup,
            NCGroup roughRoot,
            string roughRootName,
            List<ElectrodeProgramPendingLoadedOperationV2> pendingOperations,
            out List<PendingToolGroupAssignment> assignments,
            out string error)
        {
            // assignments is non-null on every return; Complete only uses it after the whole run
            // succeeds.
            assignments = new List<PendingToolGroupAssignment>();
            error = null;

            try
            {
                // Items still pending are excluded when reading a group's established tool, so
                // that tool reflects only operations that existed before this run.
                HashSet<OperationItemData> pendingItems = new HashSet<OperationItemData>(
                    pendingOperations.Where(pending => pending?.Item != null).Select(pending => pending.Item));
                // Maps each NX subgroup tag to its model step group through the service's
                // id-to-tag table; groups with no recorded tag or a null tag are left out.
                Dictionary<Tag, Data.StepGroup> modelGroupsByTag = new Dictionary<Tag, Data.StepGroup>();
                foreach (Data.StepGroup group in workingScheme.DisplayStepGroups ?? new List<Data.StepGroup>())
                {
                    if (group == null || !_loadedProgram.GroupTags.TryGetValue(group.Id, out Tag groupTag) ||
                        groupTag == Tag.Null)
                    {
                        continue;
                    }

                    modelGroupsByTag[groupTag] = group;
                }

                List<LoadedToolGroupTarget> targets = new List<LoadedToolGroupTarget>();
                int maxExistingGroupIndex = 0;
                // Only direct child groups named exactly the root name plus digits count as
                // subgroups. Example: under E1-R, E1-R2 gives index 2, while E1-R2A is skipped.
                foreach (NCGroup child in roughRoot.GetMembers().OfType<NCGroup>())
                {
                    Match groupMatch = Regex.Match(
                        child.Name ?? string.Empty,
                        "^" + Regex.Escape(roughRootName) + "(\\d+)$",
                        RegexOptions.IgnoreCase);
                    if (!groupMatch.Success || !int.TryParse(groupMatch.Groups[1].Value, out int groupIndex))
                    {
                        continue;
                    }

                    // The highest index seen, modeled or not, seeds numbering for new subgroups,
                    // so a new name never reuses an existing numbered child.
                    maxExistingGroupIndex = Math.Max(maxExistingGroupIndex, groupIndex);
                    modelGroupsByTag.TryGetValue(child.Tag, out Data.StepGroup modelGroup);

                    // A subgroup has an established tool only when its non-pending items use
                    // exactly one distinct tool, compared case-insensitively; two or more give
                    // none. It can adopt a tool only if it has a model group and none of its
                    // non-pending items names a tool.
                    List<string> existingTools = (modelGroup?.Items ?? new List<OperationItemData>())
                        .Where(item => item != null && !pendingItems.Contains(item) &&
                                       !string.IsNullOrWhiteSpace(item.DefaultTool))
                        .Select(item => item.DefaultTool)
                        .Distinct(StringComparer.OrdinalIgnoreCase)
                        .ToList();
                    targets.Add(new LoadedToolGroupTarget(
                        child,
                        modelGroup,
                        existingTools.Count == 1 ? existingTools[0] : null,
                        modelGroup != null && existingTools.Count == 0));
                }

                // Every pending item must name a tool. The first one that does not fails the
                // regroup, and Complete's rollback undoes any moves already made.
                foreach (ElectrodeProgramPendingLoadedOperationV2 pending in pendingOperations)
                {
                    if (pending?.Item == null || string.IsNullOrWhiteSpace(pending.Item.DefaultTool))
                    {
                        error = "新增工序缺少当前刀具信息。";
                        return false;
                    }

                    Operation operation = _loadedProgram.ResolveCurrentOperation(camSetup, pending.OperationTag);
                    if (operation == null)
                    {
                        error = "本次新增的工序已经被删除或卸载。";
                        return false;
                    }

                    NCGroup currentNxGroup = operation.GetParent(CAMSetup.View.ProgramOrder);
                    // The operation must sit in one of the numbered subgroups found above; one
                    // placed directly under the root or elsewhere fails.
                    LoadedToolGroupTarget targetGroup = targets.FirstOrDefault(
                        target => target.NxGroup != null &&
                                  currentNxGroup != null &&
                                  target.NxGroup.Tag == currentNxGroup.Tag);
                    if (targetGroup == null)
                    {
                        error = $"新增工序不在当前电极的有效程序子组中：{operation.Name}";
                        return false;
                    }

                    Data.StepGroup sourceGroup = targetGroup.ModelGroup;
                    string requiredTool = pending.Item.DefaultTool;
                    // Order of choice: keep the current subgroup if its tool matches; let it adopt
                    // this tool if it can; otherwise use the first modeled subgroup with this
                    // tool, or create a new numbered one. Example: E1-R1 adopts T6 for its first
                    // pending operation; a second pending operation there using T8 moves to a T8
                    // group, or to a new E1-R4 when the highest index was 3.
                    if (targetGroup.UsesTool(requiredTool))
                    {
                        // No changes are needed when the group's established tool already matches.
                    }
                    else if (targetGroup.CanAdoptTool)
                    {
                        // Keep an unmodeled legacy group together and give it a stable identity.
                        targetGroup.AdoptTool(requiredTool);
                    }
                    else
                    {
                        // Groups created earlier in this loop are searched too, so several pending
                        // operations with the same new tool share one new subgroup.
                        targetGroup = targets.FirstOrDefault(
                            target => target.ModelGroup != null && target.UsesTool(requiredTool));
                        if (targetGroup == null)
                        {
                            NCGroup newGroup = _camProgram.GetOrCreateNCGroup(
                                camSetup,
                                roughRoot,
                                roughRootName + (++maxExistingGroupIndex));
                            // The new model group takes its step from this pending item and its
                            // display name from the NX group. It is marked new so
                            // ApplyToolGroupAssignments adds it to the scheme.
                            Data.StepGroup newModelGroup = new Data.StepGroup(pending.Item.OperationStep)
                            {
                                DisplayName = newGroup.Name
                            };
                            targetGroup = new LoadedToolGroupTarget(newGroup, newModelGroup, requiredTool, false, true);
                            targets.Add(targetGroup);
                        }
                    }

                    // After a move, the operation is looked up again by tag and its parent
                    // re-checked, so a move that did not take effect fails the regroup instead of
                    // going unnoticed.
                    if (currentNxGroup.Tag != targetGroup.NxGroup.Tag)
                    {
                        camSetup.MoveObjects(
                            CAMSetup.View.ProgramOrder,
                            new CAMObject[] { operation },
                            targetGroup.NxGroup,
                            CAMSetup.Paste.After);

                        operation = _loadedProgram.ResolveCurrentOperation(camSetup, pending.OperationTag);
                        NCGroup actualParent = operation?.GetParent(CAMSetup.View.ProgramOrder);
                        if (operation == null || actualParent == null ||
                            actualParent.Tag != targetGroup.NxGroup.Tag)
                        {
                            error = $"新增工序未能移动到当前刀具对应的程序组：{pending.Item.OperationName}";
                            return false;
                        }
                    }

                    // The source is the model group of the subgroup the operation started in,
                    // which is null for an unmodeled subgroup. The target equals the source when
                    // nothing moved.
                    assignments.Add(new PendingToolGroupAssignment(
                        pending.Item,
                        sourceGroup,
                        targetGroup.ModelGroup,
                        targetGroup.NxGroup.Tag,
                        targetGroup.IsNew));
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception during moves or lookups becomes the error text, and Complete then
                // rolls everything back.
                error = ex.Message + ex.StackTrace;
                return false;
            }
        }

        /// <summary>
        /// Applies model tool-group changes only after all CAM operations have
        /// been moved successfully.
        /// </summary>
        private void ApplyToolGroupAssignments(
            Data.WorkingScheme workingScheme,
            IEnumerable<PendingToolGroupAssignment> assignments)
        {
            // Assignments with no item or target group are dropped, and a null input counts as
            // empty.
            List<PendingToolGroupAssignment> validAssignments = (assignments ??
                    Enumerable.Empty<PendingToolGroupAssignment>())
                .Where(assignment => assignment?.Item != null && assignment.TargetGroup != null)
                .ToList();
            if (validAssignments.Count == 0)
            {
                return;
            }

            if (workingScheme.DisplayStepGroups == null)
            {
                workingScheme.DisplayStepGroups = new List<Data.StepGroup>();
            }

            // Each new target group is added to the scheme at most once, even when several
            // assignments share it, and its NX tag is recorded in the service's group-tag map.
            foreach (PendingToolGroupAssignment group in validAssignments
                         .Where(item => item.IsNewTargetGroup)
                         .GroupBy(item => item.TargetGroup.Id)
                         .Select(group => group.First()))
            {
                if (!workingScheme.DisplayStepGroups.Contains(group.TargetGroup))
                {
                    workingScheme.DisplayStepGroups.Add(group.TargetGroup);
                }

                _loadedProgram.GroupTags[group.TargetGroup.Id] = group.TargetGroupTag;
            }

            // An item moves in the model only when it had a source group different from its
            // target; same-group and sourceless assignments are skipped.
            foreach (PendingToolGroupAssignment assignment in validAssignments)
            {
                if (assignment.SourceGroup == null || assignment.SourceGroup.Id == assignment.TargetGroup.Id)
                {
                    continue;
                }

                assignment.SourceGroup.Items.Remove(assignment.Item);
                if (!assignment.TargetGroup.Items.Contains(assignment.Item))
                {
                    assignment.TargetGroup.Items.Add(assignment.Item);
                }
            }

            // The flat list is rebuilt once, after all group edits are done.
            workingScheme.RebuildFlatList();
        }

        /// <summary>
        /// Working view of one NX subgroup during regrouping. Its tool can be set once through
        /// AdoptTool, after which the group can no longer adopt another.
        /// </summary>
        private sealed class LoadedToolGroupTarget
        {
            public LoadedToolGroupTarget(
                NCGroup nxGroup,
                Data.StepGroup modelGroup,
                string toolName,
                bool canAdoptTool,
                bool isNew = false)
            {
                NxGroup = nxGroup;
                ModelGroup = modelGroup;
                ToolName = toolName;
                CanAdoptTool = canAdoptTool;
                IsNew = isNew;
            }

            public NCGroup NxGroup { get; }

            public Data.StepGroup ModelGroup { get; }

            public string ToolName { get; private set; }

            public bool CanAdoptTool { get; private set; }

            public bool IsNew { get; }

            /// <summary>
            /// A blank ToolName never matches, so a group with no established tool is only reached
            /// through adoption.
            /// </summary>
            public bool UsesTool(string toolName)
            {
                return !string.IsNullOrWhiteSpace(ToolName) &&
                       string.Equals(ToolName, toolName, StringComparison.OrdinalIgnoreCase);
            }

            public void AdoptTool(string toolName)
            {
                ToolName = toolName;
                CanAdoptTool = false;
            }
        }

        /// <summary>
        /// Records one planned model move. It is carried from regrouping to
        /// ApplyToolGroupAssignments so model edits wait until generation succeeds; TargetGroupTag
        /// registers new groups.
        /// </summary>
        private sealed class PendingToolGroupAssignment
        {
            public PendingToolGroupAssignment(
                OperationItemData item,
                Data.StepGroup sourceGroup,
                Data.StepGroup targetGroup,
                Tag targetGroupTag,
                bool isNewTargetGroup)
            {
                Item = item;
                SourceGroup = sourceGroup;
                TargetGroup = targetGroup;
                TargetGroupTag = targetGroupTag;
                IsNewTargetGroup = isNewTargetGroup;
            }

            public OperationItemData Item { get; }

            public Data.StepGroup SourceGroup { get; }

            public Data.StepGroup TargetGroup { get; }

            public Tag TargetGroupTag { get; }

            public bool IsNewTargetGroup { get; }
        }

        /// <summary>
        /// Returns true only when every selected operation, and in the paired case its F twin, was
        /// configured and generated. Otherwise error holds the reason, and any NX changes are
        /// rolled back.
        /// </summary>
        public bool RegenerateSelectedStagePairs(
            Data.WorkingScheme workingScheme,
            ElectrodeProgramV2 program,
            string electrodeId,
            string roughStage,
            string finishStage,
            AutoCamStockTypeEnum stockType,
            double roughGap,
            double finishGap,
            IEnumerable<OperationItemData> selectedItems,
            out string error)
        {
            error = null;
            // Nulls and duplicate references are removed first; an empty result is an error rather
            // than a no-op.
            List<OperationItemData> items = (selectedItems ?? Enumerable.Empty<OperationItemData>())
                .Where(item => item != null)
                .Distinct()
                .ToList();
            if (items.Count == 0)
            {
                error = "没有选择需要生成的工序。";
                return false;
            }
            if (workingScheme == null || program?.electrode == null)
            {
                error = "当前加工方案或电极分析数据无效，无法同步生成 R/F 工序。";
                return false;
            }
            if (string.IsNullOrWhiteSpace(electrodeId) || string.IsNullOrWhiteSpace(roughStage) ||
                string.IsNullOrWhiteSpace(finishStage))
            {
                error = "电极编号或 R/F 程序阶段名称无效。";
                return false;
            }

            Session nxSession = Session.GetSession();
            Part workPart = nxSession.Parts?.Work;
            CAMSetup camSetup = workPart?.CAMSetup;
            if (camSetup == null)
            {
                error = "当前工作部件没有有效的 CAM 设置。";
                return false;
            }

            string roughRootName = $"{electrodeId}-{roughStage}";
            string finishRootName = $"{electrodeId}-{finishStage}";
            NCGroup roughRoot = TryFindProgramGroup(camSetup, roughRootName);
            NCGroup finishRoot = TryFindProgramGroup(camSetup, finishRootName);
            // The stage is resolved the same way as in Complete.
            string loadedStageName = _loadedProgram.LoadedStageName;
            if (string.IsNullOrWhiteSpace(loadedStageName))
            {
                loadedStageName = HasOperationsUnderRoot(roughRoot) ? roughStage : finishStage;
            }

            bool loadedFinish = string.Equals(loadedStageName, roughStage, StringComparison.OrdinalIgnoreCase);
            bool hasPairedStage = loadedFinish && HasOperationsUnderRoot(finishRoot);
            // Pairs are regenerated only when the loaded stage is rough and the finish root has
            // operations. Any other case regenerates just the loaded stage's own root with that
            // stage's gap.
            if (!loadedFinish || !hasPairedStage)
            {
                NCGroup stageRoot = loadedFinish ? roughRoot : finishRoot;
                double stageGap = loadedFinish ? roughGap : finishGap;
                return RegenerateSelectedSingleStage(
                    workingScheme,
                    program,
                    workPart,
                    camSetup,
                    stageRoot,
                    loadedStageName,
                    stockType,
                    stageGap,
                    items,
                    out error);
            }

            // Both roots are checked before the undo mark, so these failures need no rollback.
            // With the short-circuit, the finish root is checked only if the rough root passed.
            if (!_camProgram.TryValidateCurrentCamObject(workPart, roughRoot, "R 根程序组", out error) ||
                !_camProgram.TryValidateCurrentCamObject(workPart, finishRoot, "F 根程序组", out error))
            {
                return false;
            }

            Session.UndoMarkId undoMark = nxSession.SetUndoMark(Session.MarkVisibility.Visible,
                "regenerate-selected-rf-operations-v2");
            bool committed = false;
            try
            {
                ElectrodeProgramHelperV2 schemeHelper = new ElectrodeProgramHelperV2(program.electrode, workingScheme);
                HashSet<Tag> roughAllowedTags = new HashSet<Tag> { roughRoot.Tag };
                HashSet<Tag> finishAllowedTags = new HashSet<Tag> { finishRoot.Tag };
                // Tags dedupe operations, so an operation reached twice is generated once.
                HashSet<Tag> operationTags = new HashSet<Tag>();
                List<Operation> operations = new List<Operation>(items.Count * 2);

                foreach (OperationItemData roughItem in items)
                {
                    Operation roughOp;
                    try
                    {
                        // Operations are located by the item's stored name, and a failed lookup
                        // becomes an error.
                        roughOp = camSetup.CAMOperationCollection.FindObject(roughItem.OperationName);
                    }
                    catch (Exception ex)
                    {
                        error = $"找不到所选 R 工序“{roughItem.OperationName}”：{ex.Message}{ex.StackTrace}";
                        return false;
                    }
                    if (!_camProgram.TryValidateToolpathOperation(
                            workPart,
                            roughOp,
                            roughAllowedTags,
                            true,
                            out string roughValidationError))
                    {
                        error = $"所选 R 工序无效：{roughValidationError}";
                        return false;
                    }
                    // The F twin is found by name. Example: POCKET-R9 maps to POCKET-F9, while a
                    // name without the rough stage and digits at its end has no twin and stops the
                    // run.
                    if (!TryGetFinishOperationName(
                            roughOp.Name,
                            roughStage,
                            finishStage,
                            out string finishName))
                    {
                        error = $"工序“{roughOp.Name}”不是已完成项目中的正式 R 工序，无法找到对应 F 工序。";
                        return false;
                    }

                    Operation finishOp;
                    try
                    {
                        finishOp = camSetup.CAMOperationCollection.FindObject(finishName);
                    }
                    catch (Exception ex)
                    {
                        error = $"找不到与“{roughOp.Name}”对应的 F 工序“{finishName}”：{ex.Message}{ex.StackTrace}";
                        return false;
                    }
                    if (!_camProgram.TryValidateToolpathOperation(
                            workPart,
                            finishOp,
                            finishAllowedTags,
                            true,
                            out string finishValidationError))
                    {
                        error = $"对应 F 工序无效：{finishValidationError}";
                        return false;
                    }

                    // Both scheme items are copies of the same selected R item, so R and F get
                    // identical current parameters apart from name and spark gap.
                    OperationItemData roughSchemeItem = CopyCurrentParameters(roughItem);
                    OperationItemData finishSchemeItem = CopyCurrentParameters(roughItem);
                    roughSchemeItem.OperationName = roughOp.Name;
                    finishSchemeItem.OperationName = finishOp.Name;
                    // For each operation: apply the scheme, then the spark with that stage's gap,
                    // then store the tool identity attributes.
                    schemeHelper.SetScheme(roughOp, roughSchemeItem);
                    schemeHelper.SetSpark(roughOp, roughSchemeItem, stockType, roughGap);
                    SaveSchemeToolIdentity(roughOp, roughSchemeItem, workingScheme.ToolLibrary);
                    schemeHelper.SetScheme(finishOp, finishSchemeItem);
                    schemeHelper.SetSpark(finishOp, finishSchemeItem, stockType, finishGap);
                    SaveSchemeToolIdentity(finishOp, finishSchemeItem, workingScheme.ToolLibrary);
                    // Cut-area faces are synced from R to F after both are configured; a sync
                    // failure aborts the whole batch.
                    if (!CutAreaFaceTransferServiceV2.TrySyncCutAreaFaces(
                            roughItem,
                            roughOp,
                            finishOp,
                            out int syncedFaceCount,
                            out string areaSyncError))
                    {
                        error = $"同步 R/F 区域面失败：{areaSyncError}";
                        return false;
                    }
                    if (syncedFaceCount > 0)
                    {
                        ElectrodeProgramLogV2.Write("AREA",
                            $"区域面已同步到 F 工序 | 工序={finishOp.Name} | 面数={syncedFaceCount.ToString(CultureInfo.InvariantCulture)}");
                    }

                    if (operationTags.Add(roughOp.Tag)) operations.Add(roughOp);
                    if (operationTags.Add(finishOp.Tag)) operations.Add(finishOp);
                }

                // Generation runs once over all collected operations, and completion marks follow
                // only on success.
                if (!_camProgram.TryGenerateToolpathsSafely(camSetup, operations, out string generationError))
                {
                    error = "R/F 工序刀路生成失败：" + generationError;
                    return false;
                }
                foreach (Operation operation in operations) ElectrodeProgramLoadedProgramServiceV2.MarkCompleted(operation);

                workingScheme.MarkAsGenerated();
                program.electrodeState.MarkSuccess(program.electrodeState.CurrentIndex);
                // committed is set just before returning, so the finally block keeps the work and
                // only deletes the mark.
                committed = true;
                return true;
            }
            catch (Exception ex)
            {
                error = "同步生成 R/F 工序失败：" + ex.Message + ex.StackTrace;
                return false;
            }
            finally
            {
                if (!committed)
                {
                    try { nxSession.UndoToMark(undoMark, "rollback-regenerate-selected-rf-operations-v2"); }
                    catch { }
                }
                try { nxSession.DeleteUndoMark(undoMark, null); }
                catch { }
            }
        }

        /// <summary>
        /// Regenerates the selected operations of one stage under their own undo mark. It uses the
        /// same lookup, scheme, spark and tool-identity steps as the paired path, but makes no F
        /// twins.
        /// </summary>
        private bool RegenerateSelectedSingleStage(
            Data.WorkingScheme workingScheme,
            ElectrodeProgramV2 program,
            Part workPart,
            CAMSetup camSetup,
            NCGroup stageRoot,
            string stageName,
            AutoCamStockTypeEnum stockType,
            double stageGap,
            IEnumerable<OperationItemData> selectedItems,
            out string error)
        {
            error = null;
            // The root check comes before the undo mark, so its failure needs no rollback.
            if (!_camProgram.TryValidateCurrentCamObject(workPart, stageRoot, $"{stageName} 根程序组", out error))
            {
                return false;
            }

            Session nxSession = Session.GetSession();
            Session.UndoMarkId undoMark = nxSession.SetUndoMark(Session.MarkVisibility.Visible,
                "regenerate-selected-single-stage-operations-v2");
            bool committed = false;
            try
            {
                ElectrodeProgramHelperV2 schemeHelper = new ElectrodeProgramHelperV2(program.electrode, workingScheme);
                HashSet<Tag> allowedTags = new HashSet<Tag> { stageRoot.Tag };
                HashSet<Tag> operationTags = new HashSet<Tag>();
                List<Operation> operations = new List<Operation>();
                // RegenerateSelectedStagePairs passes items already stripped of nulls and
                // duplicates; the tag set still guards against two names resolving to one
                // operation.
                foreach (OperationItemData selectedItem in selectedItems)
                {
                    Operation operation;
                    try
                    {
                        operation = camSetup.CAMOperationCollection.FindObject(selectedItem.OperationName);
                    }
                    catch (Exception ex)
                    {
                        error = $"找不到所选 {stageName} 工序“{selectedItem.OperationName}”：{ex.Message}{ex.StackTrace}";
                        return false;
                    }
                    if (!_camProgram.TryValidateToolpathOperation(
                            workPart,
                            operation,
                            allowedTags,
                            true,
                            out string validationError))
                    {
                        error = $"所选 {stageName} 工序无效：{validationError}";
                        return false;
                    }

                    OperationItemData schemeItem = CopyCurrentParameters(selectedItem);
                    schemeItem.OperationName = operation.Name;
                    schemeHelper.SetScheme(operation, schemeItem);
                    schemeHelper.SetSpark(operation, schemeItem, stockType, stageGap);
                    SaveSchemeToolIdentity(operation, schemeItem, workingScheme.ToolLibrary);
                    if (operationTags.Add(operation.Tag)) operations.Add(operation);
                }

                // One batch generation. Any failure leaves committed false, so the finally block
                // rewinds scheme and spark edits.
                if (!_camProgram.TryGenerateToolpathsSafely(camSetup, operations, out string generationError))
                {
                    error = $"{stageName} 工序刀路生成失败：{generationError}";
                    return false;
                }
                foreach (Operation operation in operations) ElectrodeProgramLoadedProgramServiceV2.MarkCompleted(operation);
                workingScheme.MarkAsGenerated();
                program.electrodeState.MarkSuccess(program.electrodeState.CurrentIndex);
                committed = true;
                return true;
            }
            catch (Exception ex)
            {
                error = $"同步生成 {stageName} 工序失败：{ex.Message}{ex.StackTrace}";
                return false;
            }
            finally
            {
                if (!committed)
                {
                    try { nxSession.UndoToMark(undoMark, "rollback-regenerate-selected-single-stage-operations-v2"); }
                    catch { }
                }
                try { nxSession.DeleteUndoMark(undoMark, null); }
                catch { }
            }
        }

        /// <summary>
        /// 重新生成工序时复制当前面板值，不能复制旧 MTSCHEME。
        /// 旧方案属性会让 R 的 RAW3D 裕量反复覆盖，开粗时材料已经前移。
        /// </summary>
        private static OperationItemData CopyCurrentParameters(OperationItemData item)
        {
            // CloneManuItem copies the base item first. The cutting fields below are then assigned
            // directly, so the copy holds the item's current values for them whatever
            // CloneManuItem covers.
            OperationItemData copy = new OperationItemData();
            copy.CloneManuItem(item);
            copy.StepoverType = item.StepoverType;
            copy.Stepover = item.Stepover;
            copy.DepthPerCut = item.DepthPerCut;
            copy.SpindleSpeed = item.SpindleSpeed;
            copy.FeedRate = item.FeedRate;
            copy.EngageFeed = item.EngageFeed;
            copy.EngageUnitType = item.EngageUnitType;
            copy.TransferFeed = item.TransferFeed;
            copy.TransferUnitType = item.TransferUnitType;
            copy.Generate = item.Generate;
            return copy;
        }

        /// <summary>
        /// A null setup or blank name gives null without a lookup. Any exception from FindObject
        /// also gives null, so callers get null for a group they cannot find.
        /// </summary>
        private static NCGroup TryFindProgramGroup(CAMSetup camSetup, string groupName)
        {
            if (camSetup == null || string.IsNullOrWhiteSpace(groupName))
            {
                return null;
            }
            try
            {
                return camSetup.CAMGroupCollection.FindObject(groupName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Depth-first walk over every nested program group using an explicit stack. It returns
        /// true at the first operation found; a null root, or any exception while walking, gives
        /// false.
        /// </summary>
        private static bool HasOperationsUnderRoot(NCGroup rootGroup)
        {
            if (rootGroup == null)
            {
                return false;
            }
            try
            {
                Stack<NCGroup> groups = new Stack<NCGroup>();
                groups.Push(rootGroup);
                while (groups.Count > 0)
                {
                    foreach (CAMObject child in groups.Pop().GetMembers())
                    {
                        if (child is Operation)
                        {
                            return true;
                        }
                        NCGroup childGroup = child as NCGroup;
                        if (childGroup != null)
                        {
                            groups.Push(childGroup);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        private static bool TryGetFinishOperationName(
            string roughOperationName,
            string roughStage,
            string finishStage,
            out string finishOperationName)
        {
            finishOperationName = null;
            // Blank names or stages give false without matching.
            if (string.IsNullOrWhiteSpace(roughOperationName) || string.IsNullOrWhiteSpace(roughStage) || string.IsNullOrWhiteSpace(finishStage))
            {
                return false;
            }

            // The rough stage must end the name, followed only by digits, matched
            // case-insensitively. Example with stages R and F: DRILL-r12 gives DRILL-F12, keeping
            // the prefix and index, while DRILL-R12A has no match.
            Match match = Regex.Match(
                roughOperationName,
                "-" + Regex.Escape(roughStage) + "(?<index>\\d+)$",
                RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                return false;
            }

            finishOperationName = roughOperationName.Substring(0, match.Index) +
                                  "-" + finishStage + match.Groups["index"].Value;
            return true;
        }

        /// <summary>
        /// 保存代码生成时使用的方案刀具和当前刀座库，后续编辑器可追溯图纸、
        /// 电极和 UG 工序之间的对应关系。
        /// </summary>
        private static void SaveSchemeToolIdentity(Operation operation, OperationItemData item, string toolLibrary)
        {
            // Each attribute is written only when its value is non-blank, so a blank value leaves
            // whatever the operation already had.
            if (operation == null || item == null) return;
            if (!string.IsNullOrWhiteSpace(item.DefaultTool))
                operation.SetUserAttribute("MtSchemeDefaultTool", -1, item.DefaultTool, Update.Option.Now);
            if (!string.IsNullOrWhiteSpace(toolLibrary))
                operation.SetUserAttribute("MtSchemeToolLibrary", -1, toolLibrary, Update.Option.Now);
            // 电规名称是电极级参数，必须随工序写入方案，后续编辑器才能在
            // “选择电极”结果还在对话框中时继续刷新电规下拉。
            if (!string.IsNullOrWhiteSpace(item.Cutting))
                operation.SetUserAttribute("CuttingParameterName", -1, item.Cutting, Update.Option.Now);
        }
    }
}
