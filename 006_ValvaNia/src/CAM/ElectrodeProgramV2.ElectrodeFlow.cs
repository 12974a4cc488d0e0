/*
 * Runs batch completion over selected electrode parts in two passes. The first pass activates each
 * part and loads its saved page state. If any part cannot be activated or has no group with items,
 * nothing is generated or saved. The second pass handles each part in one of two ways. Parts
 * already marked successful only get missing finish pairs filled in. Other parts are analysed and
 * get CAM operations built from their page state. Either way, the preview PROGRAM operations are
 * then cleared, CAM bindings are verified and the part is saved under an undo mark. The shared
 * template value SphericalMillR is overwritten per part and restored on every normal return.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GalnoZo.CAM;
using GalnoZo.Config;
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.CAM;
using Tool = NXOpen.CAM.Tool;
using NXOpen.Features;
using NXOpen.UF;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramV2
    {
        /// <summary>
        /// Returns one item result per index in the order processed. Per-part status is also
        /// written into electrodeState through MarkFailed or MarkSuccess. Exceptions thrown while
        /// handling a part are caught and recorded, so one bad part does not stop the others in the
        /// second pass.
        /// </summary>
        private ElectrodeBatchProjectResultV2 CompleteBatchProjectCore(int[] indices)
        {
            int fileCount = indices.Length;
            // Captures the global template value before the loop. Each part overwrites it with its
            // own setting, and this copy is what both exit paths put back.
            bool hadUserChangedProperty = ConfigData.Config.DefaultElectrodeProgramTemplate.SphericalMillR;
            var result = new ElectrodeBatchProjectResultV2(fileCount);
            var pageStates = new Dictionary<int, ElectrodeProgramPageSnapshotV2>();
            ElectrodeProgramBugLogV2.WriteStep("批量完成项目：开始逐图预检 | 图档数=" + fileCount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Precheck pass. Every index is checked even after a failure, so the result lists all
            // parts that block the batch, not just the first one.
            foreach (int index in indices)
            {
                NXOpen.Part part = electrodeState.ElectrodeList[index];
                try
                {
                    if (!ActivateElectrode(index))
                    {
                        throw new InvalidOperationException(ElectrodeProgramRes.BatchInitCamFailed);
                    }

                    var pageState = LoadPageState();
                    // A state counts as usable only if at least one group has a non-null,
                    // non-empty Items list. For example, two groups with zero items each are
                    // rejected as "scheme required".
                    if (pageState == null ||
                        pageState.Groups == null ||
                        !pageState.Groups.Any(group => group?.Items != null && group.Items.Count > 0))
                    {
                        throw new InvalidOperationException(ElectrodeProgramRes.BatchSchemeRequired);
                    }
                    // Cached by index so the second pass reuses the exact snapshot validated here
                    // instead of reloading it.
                    pageStates[index] = pageState;
                }
                catch (Exception ex)
                {
                    electrodeState.MarkFailed(index, ex.Message + ex.StackTrace);
                    result.Add(new ElectrodeBatchProjectItemResultV2
                    {
                        Index = index,
                        PartName = SafePartName(part),
                        FilePath = SafePartPath(part),
                        IsSuccess = false,
                        Message = ex.Message + ex.StackTrace
                    });
                }
            }

            // Any precheck failure aborts the whole batch before any part is generated or saved.
            // The result then holds only the failed items.
            if (result.FailedCount > 0)
            {
                ConfigData.Config.DefaultElectrodeProgramTemplate.SphericalMillR = hadUserChangedProperty;
                LogProjectItems("PROJECT", "预检中止（未生成、未保存）", result);
                return result;
            }
            for (int position = 0; position < fileCount; position++)
            {
                int index = indices[position];
                NXOpen.Part part = electrodeState.ElectrodeList[index];
                var item = new ElectrodeBatchProjectItemResultV2
                {
                    Index = index,
                    PartName = SafePartName(part),
                    FilePath = SafePartPath(part)
                };
                // Parts whose status is already Success are not analysed again. Only finish pairs
                // are completed if missing, then the preview is cleaned up and the part saved.
                if (electrodeState.GetStatus(index) == ElectrodeState.Success)
                {
                    if (!ActivateElectrode(index))
                    {
                        item.IsSuccess = false;
                        item.Message = ElectrodeProgramRes.BatchReactivateFailed;
                        result.Add(item);
                        continue;
                    }

                    bool pairCompleted;
                    bool pairMissing;
                    string pairError;
                    try
                    {
                        pairCompleted = TryCompleteMissingFinishOperations(
                            pageStates[index],
                            out pairMissing,
                            out pairError);
                    }
                    catch (Exception ex)
                    {
                        item.IsSuccess = false;
                        item.Message = string.Format(ElectrodeProgramRes.BatchPairCheckFailed, ex.Message + ex.StackTrace);
                        electrodeState.MarkFailed(index, item.Message);
                        result.Add(item);
                        continue;
                    }

                    // When pairs were missing, status is marked failed only if pair completion
                    // itself failed. A cleanup or save failure leaves the status as success but
                    // reports the item as unsuccessful.
                    if (pairMissing)
                    {
                        item.IsSuccess = pairCompleted && TryClearPreviewProgramOperations(part, out pairError);
                        item.PartSaved = item.IsSuccess;
                        item.SaveError = item.IsSuccess ? null : pairError;
                        item.Message = item.IsSuccess
                            ? ElectrodeProgramRes.BatchPairSaved
                            : string.Format(ElectrodeProgramRes.BatchPairCompletionFailed, pairError);
                        if (!pairCompleted)
                            electrodeState.MarkFailed(index, item.Message);
                        else
                            electrodeState.MarkSuccess(index);
                        result.Add(item);
                        continue;
                    }

                    // No pairs were missing, so the item's outcome rests entirely on preview
                    // cleanup and save.
                    item.IsSuccess = TryClearPreviewProgramOperations(part, out pairError);
                    item.PartSaved = item.IsSuccess;
                    item.SaveError = item.IsSuccess ? null : pairError;
                    item.Message = item.IsSuccess
                        ? ElectrodeProgramRes.BatchPreviouslyCalculatedSaved
                        : string.Format(ElectrodeProgramRes.BatchCleanupSaveFailed, pairError);
                    result.Add(item);
                    continue;
                }
                try
                {
                    ElectrodeProgramBugLogV2.WriteStep("批量完成项目：开始处理图档 " + (position + 1).ToString(System.Globalization.CultureInfo.InvariantCulture) + "/" + fileCount.ToString(System.Globalization.CultureInfo.InvariantCulture) + " | 部件=" + SafePartName(part));
                    if (!ActivateElectrode(index))
                    {
                        throw new InvalidOperationException(ElectrodeProgramRes.BatchInitCamFailed);
                    }
                    var pageState = pageStates[index];
                    // Fresh parts also try pair completion first. If pairs were missing and got
                    // completed, the part is finished without re-running analysis or operation
                    // creation.
                    bool pairCompleted = TryCompleteMissingFinishOperations(
                        pageState,
                        out bool pairMissing,
                        out string pairError);
                    if (pairMissing)
                    {
                        if (!pairCompleted)
                            throw new InvalidOperationException(string.Format(ElectrodeProgramRes.BatchPairCompletionFailed, pairError));
                        if (!TryClearPreviewProgramOperations(part, out string pairCleanupError))
                        {
                            item.IsSuccess = false;
                            item.Message = string.Format(ElectrodeProgramRes.BatchPairSaveFailed, pairCleanupError);
                            item.SaveError = pairCleanupError;
                            // Status stays Success because the pair operations exist. Only the
                            // item reports failure, with the cleanup error kept in SaveError.
                            electrodeState.MarkSuccess(index);
                            result.Add(item);
                            continue;
                        }
                        item.IsSuccess = true;
                        item.PartSaved = true;
                        item.Message = ElectrodeProgramRes.BatchPairSaved;
                        electrodeState.MarkSuccess(index);
                        result.Add(item);
                        continue;
                    }
                    WorkingScheme scheme = BuildWorkingScheme(pageState);
                    // These instance fields and the global template are read by the analysis and
                    // operation-creation calls below. They must be set from this part's page state
                    // before EleAnalysis runs.
                    ToolLibraryName = pageState.ToolLibrary;
                    stockType = ResolveStockType(pageState.ProcessingMethodKey);
                    sparkGapConfig = new SparkGapConfig
                    {
                        Rough = pageState.EnableRough,
                        SemiFinish = pageState.EnableSemiFinish,
                        Fine = pageState.EnableFinish,
                        RoughGap = pageState.RoughGap,
                        SemiFinishGap = pageState.SemiFinishGap,
                        FinishGap = pageState.FinishGap
                    };
                    ConfigData.Config.DefaultElectrodeProgramTemplate.SphericalMillR = pageState.SphericalMillR;

                    // Snapshots older than version 2 did not carry their own datum protection. For
                    // example, a Version 1 state uses the template's DatumPlaneProtection, while
                    // Version 2 uses the saved value.
                    double datumProtection = pageState.Version >= 2
                        ? pageState.DatumPlaneProtection
                        : ConfigData.Config.DefaultElectrodeProgramTemplate.DatumPlaneProtection;
                    // A missing user scan height falls back to 3.0.
                    double scanHeight = pageState.ScanHeightUserValue ?? 3.0;
                    EleAnalysis(datumProtection, scanHeight);
                    if (!IsAnalysised || electrode == null)
                    {
                        throw new InvalidOperationException(ElectrodeProgramRes.BatchAnalysisNoData);
                    }
                    // A blank MCS name falls back to "WCS".
                    InitGeometry(string.IsNullOrWhiteSpace(pageState.McsName) ? "WCS" : pageState.McsName);
                    var operationResult = CreateOperation(scheme, new CreateOperationScheme(
                        pageState.AllowGeneration,
                        pageState.GougeCheck,
                        pageState.ToolCollisionCheck), false);
                    item.OperationResult = operationResult;
                    // A null operation result counts as failure. FirstOperationError then supplies
                    // the message.
                    item.IsSuccess = operationResult != null && operationResult.IsSuccess;
                    if (!item.IsSuccess)
                    {
                        item.Message = FirstOperationError(operationResult);
                        electrodeState.MarkFailed(index, item.Message);
                    }
                    else if (TryClearPreviewProgramOperations(part, out string previewCleanupError))
                    {
                        electrodeState.MarkSuccess(index);
                        string resultText = operationResult.HasSkipped
                            ? string.Format(ElectrodeProgramRes.BatchCalculationSkipped, operationResult.SkippedCount)
                            : ElectrodeProgramRes.BatchCalculationComplete;
                        item.PartSaved = true;
                        item.Message = resultText + " " + ElectrodeProgramRes.BatchPreviewClearedSaved;
                    }
                    else
                    {
                        item.IsSuccess = false;
                        item.Message = string.Format(ElectrodeProgramRes.BatchCleanupSaveFailed, previewCleanupError);
                        // Operations were created, so the electrode state is success even though
                        // cleanup or save failed. The item still reports failure.
                        electrodeState.MarkSuccess(index);
                        result.Add(item);
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    item.IsSuccess = false;
                    item.Message = ex.Message + ex.StackTrace;
                    electrodeState.MarkFailed(index, ex.Message + ex.StackTrace);
                    System.Diagnostics.Debug.WriteLine(string.Format("批量自动编程失败 [{0}]: {1}", item.PartName, ex));
                }
                result.Add(item);
            }

            // Restores the captured global value so later interactive use sees the setting it had
            // before the batch.
            ConfigData.Config.DefaultElectrodeProgramTemplate.SphericalMillR = hadUserChangedProperty;
            LogProjectItems("PROJECT", "完成项目结束", result);
            ElectrodeProgramCamNavigatorV2.HideNavigatorSafely();
            return result;
        }

        /// <summary>
        /// Writes one summary line with its line breaks flattened to " / ", then one line per
        /// non-null item. The part is labelled by name, falling back to file path and then a
        /// placeholder.
        /// </summary>
        private static void LogProjectItems(
            string category,
            string stage,
            ElectrodeBatchProjectResultV2 projectResult)
        {
            if (projectResult == null)
            {
                return;
            }

            ElectrodeProgramLogV2.Write(
                category,
                stage + " | " + projectResult.BuildSummary().Replace(Environment.NewLine, " / "));
            foreach (var item in projectResult.Items)
            {
                if (item == null)
                {
                    continue;
                }
                ElectrodeProgramLogV2.Write(
                    category,
                    stage +
                    " | 图档=" + (item.PartName ?? item.FilePath ?? "<未知>") +
                    " | 结果=" + (item.IsSuccess ? "成功" : "失败") +
                    " | 说明=" + (string.IsNullOrWhiteSpace(item.Message) ? "<无>" : item.Message));
            }
        }

        /// <summary>
        /// Precondition checks come first: the work part must be the expected part, it needs a
        /// valid CAM setup, and the navigator must release its nodes. Then the part is saved once,
        /// so the formal operations are persisted before anything is deleted. Next, all PROGRAM
        /// preview operations and qualifying empty stage operations are deleted, and visible CAM
        /// blank bodies are blanked. Bindings are then verified and the part saved again. Any
        /// exception undoes the mutations and restores the page state text.
        /// </summary>
        private bool TryClearPreviewProgramOperations(NXOpen.Part expectedPart, out string error)
        {
            error = null;
            if (!TryGetWorkPart(out Part workPart, false) || expectedPart == null || !IsSamePart(workPart, expectedPart))
            {
                error = "当前工作部件与待清理电极不一致。";
                return false;
            }
            CAMSetup camSetup = workPart.CAMSetup;
            if (camSetup == null || camSetup.Tag == Tag.Null)
            {
                error = "当前工作部件没有有效的 CAM Setup。";
                return false;
            }
            if (!ElectrodeProgramCamNavigatorV2.TryHideNavigatorForCamMutation(out string navigatorError))
            {
                error = "无法在清理前释放工序导航器旧节点：" + navigatorError;
                return false;
            }
            if (!TryAutoSavePartAfterOperationCompletion(workPart, out error))
            {
                error = "清理前保存正式工序失败：" + error;
                return false;
            }
            var session = Session.GetSession();
            // An invisible undo mark acts as the rollback point for every delete and blank below.
            // It is removed in finally whether the cleanup succeeds or fails.
            Session.UndoMarkId undoMark = session.SetUndoMark(
                Session.MarkVisibility.Invisible,
                "clear-preview-operations-keep-program");
            bool hasMutated = false;
            var deletedOperationNames = new List<string>();
            var pageStateBeforeCleanup = LoadPageState();
            // Encoded to text now because the loaded object is modified in place further down.
            // This string therefore keeps the state as it was before any retry flags were set.
            string pageStateBefore = pageStateBeforeCleanup == null
                ? null
                : ElectrodeProgramPageSnapshotStoreV2.Encode(pageStateBeforeCleanup);
            try
            {
                NCGroup previewProgramGroup = null;
                try
                {
                    // A lookup that throws is treated the same as no PROGRAM group, and the group
                    // cleanup is skipped.
                    previewProgramGroup = camSetup.CAMGroupCollection.FindObject("PROGRAM");
                }
                catch (NXException)
                {
                }
                if (previewProgramGroup != null)
                {
                    CAMObject[] previewMemberObjects = previewProgramGroup.GetMembers();
                    // If anything other than operations sits in PROGRAM, the cleanup refuses to
                    // run. Nothing has been deleted at this point.
                    if (previewMemberObjects.Any(member => !(member is Operation)))
                    {
                        throw new InvalidOperationException("PROGRAM 包含非预览工序对象，未自动清理。");
                    }

                    TaggedObject[] operations = previewMemberObjects.Cast<TaggedObject>().ToArray();
                    if (operations.Length > 0)
                    {
                        session.UpdateManager.AddObjectsToDeleteList(operations);
                        // Set before DoUpdate so that a failing update still triggers the undo in
                        // the catch block.
                        hasMutated = true;
                        int deleteStatus = session.UpdateManager.DoUpdate(undoMark);
                        if (deleteStatus != 0)
                        {
                            throw NXException.Create(deleteStatus);
                        }
                    }

                    // Re-reads the group after the update to confirm it still exists and is empty.
                    // If not, the exception rolls back the deletion.
                    NCGroup remaining = camSetup.CAMGroupCollection.FindObject("PROGRAM");
                    if (remaining == null || remaining.GetMembers().Length != 0)
                    {
                        throw new InvalidOperationException("PROGRAM 清理后仍含有程序，已撤销本次清理。");
                    }
                    ElectrodeProgramBugLogV2.WriteStep("完成项目：PROGRAM 预览工序已清空并核验 | 数量=" + operations.Length + " | 部件=" + SafePartName(workPart));
                }

                string electrodeId = GetCurrentElectrodeId();
                var template = ConfigData.Config.DefaultElectrodeProgramTemplate;
                var emptyCompletedOperations = new List<Operation>();
                // Stage names come from the template. Blanks are dropped and case-insensitive
                // duplicates merged, so a stage shared by two levels is scanned once.
                foreach (string stage in new[]
                {
                    template.RoughOperationGroupName,
                    template.SemiFinishOperationGroupName,
                    template.FinishOperationGroupName
                }.Where(value => !string.IsNullOrWhiteSpace(value)).Distinct(StringComparer.OrdinalIgnoreCase))
                {
                    // Group names depend on the electrode id. Without one, no stage group can be
                    // matched, so no empty operations are collected.
                    if (string.IsNullOrWhiteSpace(electrodeId))
                    {
                        break;
                    }

                    NCGroup stageGroup = camSetup.CAMGroupCollection.ToArray()
                        .OfType<NCGroup>()
                        .FirstOrDefault(group => string.Equals(
                            group.Name,
                            electrodeId + "-" + stage,
                            StringComparison.OrdinalIgnoreCase));
                    if (stageGroup == null)
                    {
                        continue;
                    }

                    // Walks the stage group's subtree depth-first with an explicit stack. Nested
                    // groups are pushed and operations at every depth are examined.
                    var pending = new System.Collections.Generic.Stack<NCGroup>();
                    pending.Push(stageGroup);
                    while (pending.Count > 0)
                    {
                        foreach (CAMObject member in pending.Pop().GetMembers())
                        {
                            if (member is NCGroup childGroup)
                            {
                                pending.Push(childGroup);
                            }
                            if (!(member is Operation operation))
                            {
                                continue;
                            }
                            // An operation is deleted only if it passes every test. It must have a
                            // numbered stage name and no pending state. It must not be a planar
                            // text operation kept by KeepEngravingOnError. It must have no
                            // generated toolpath. Its name must match a saved page-state item.
                            if (!IsEmptyCompletedOperationCleanupCandidate(
                                operation.Name,
                                stage,
                                ElectrodeProgramLoadedProgramServiceV2.GetPendingState(operation)))
                            {
                                continue;
                            }
                            if (template.KeepEngravingOnError &&
                                EngravingTextLayoutService.IsPlanarTextOperation(operation))
                            {
                                continue;
                            }
                            if (ElectrodeProgramCamProgramServiceV2.HasGeneratedToolpath(
                                    operation,
                                    out double minimumDistance,
                                    out double avoidWaitDistance))
                            {
                                continue;
                            }
                            OperationItemData matchingscheme =
                                pageStateBeforeCleanup?.Groups?
                                    .Where(savedGroup => savedGroup?.Items != null)
                                    .SelectMany(savedGroup => savedGroup.Items)
                                    .FirstOrDefault(item => item != null &&
                                        string.Equals(item.OperationName, operation.Name, StringComparison.OrdinalIgnoreCase));
                            if (matchingscheme == null)
                            {
                                continue;
                            }
                            // Flags the saved item for retry and disables its generation. This
                            // mutates pageStateBeforeCleanup, which is saved before the deletion.
                            matchingscheme.RetryRequired = true;
                            matchingscheme.Generate = OperationItemData.GenerateDisabled;
                            emptyCompletedOperations.Add(operation);
                        }
                    }
                }
                if (emptyCompletedOperations.Count > 0)
                {
                    // The updated page state is written before the delete. If a later step throws,
                    // the catch block writes back the unmodified text captured earlier.
                    SavePageStateText(ElectrodeProgramPageSnapshotStoreV2.Encode(pageStateBeforeCleanup));
                    deletedOperationNames.AddRange(emptyCompletedOperations.Select(operation => operation.Name));
                    ElectrodeProgramBugLogV2.WriteStep(
                        "清理历史空工序 BEGIN | 工序=" + string.Join(", ", deletedOperationNames));
                    session.UpdateManager.AddObjectsToDeleteList(
                        emptyCompletedOperations.Cast<TaggedObject>().ToArray());
                    hasMutated = true;
                    int deleteStatus = session.UpdateManager.DoUpdate(undoMark);
                    if (deleteStatus != 0)
                    {
                        throw NXException.Create(deleteStatus);
                    }
                }

                // Blanks any tooling-box bodies that are still visible in this electrode's CAM
                // workpiece feature group.
                NXOpen.Body[] visibleBlankBodies = FindVisibleCamBlankBodies(workPart, electrodeId + "-W");
                if (visibleBlankBodies.Length != 0)
                {
                    hasMutated = true;
                    session.DisplayManager.BlankObjects(visibleBlankBodies);
                }
                // Verification runs after every deletion. It makes sure each remaining operation
                // still has a program group and a tool in this part before the second save.
                if (!TryVerifySavedCamBindings(workPart, camSetup, out int verifiedOperationCount, out string bindingError))
                    throw new InvalidOperationException("正式工序或刀具绑定核验失败：" + bindingError);
                if (!TryAutoSavePartAfterOperationCompletion(workPart, out string postClearSaveError))
                {
                    throw new InvalidOperationException("预览清理后保存 prt 失败：" + postClearSaveError);
                }
                // Clears the preview flag for the current electrode only after the post-cleanup
                // save has succeeded.
                if (electrodeState.IsCurrentIndexValid)
                    electrodeState.IsPreviewCreated[electrodeState.CurrentIndex] = false;
                ElectrodeProgramBugLogV2.WriteStep("完成项目：PROGRAM 已清空，正式工序及刀具绑定已核验并保存 | 部件=" + SafePartName(workPart) + " | 工序数=" + verifiedOperationCount);
                if (deletedOperationNames.Count > 0)
                {
                    string deleteText =
                        "已清理并保存 " +
                        deletedOperationNames.Count.ToString() +
                        " 个历史空工序：" +
                        Environment.NewLine +
                        string.Join(Environment.NewLine, deletedOperationNames);
                    ElectrodeProgramLogV2.Write("PROJECT", deleteText);
                    WriteToListingWindow(new[] { deleteText }, false);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Puts back the page state as it was on entry, undoing any retry flags already
                // saved. This is skipped when no state existed.
                if (pageStateBefore != null)
                    SavePageStateText(pageStateBefore);
                ElectrodeProgramBugLogV2.WriteException("PROJECT", "完成项目：预览清理未完成，保留首次保存的项目", ex);
                // The undo runs only when something was actually deleted or blanked. An undo
                // failure is logged and the original error is still returned.
                if (hasMutated)
                {
                    try
                    {
                        session.UndoToMark(undoMark, "restore-project-cleanup");
                    }
                    catch (Exception undoEx)
                    {
                        ElectrodeProgramBugLogV2.WriteException("PROJECT", "回滚项目收尾失败", undoEx);
                    }
                }
                ElectrodeProgramCamNavigatorV2.HideNavigatorSafely();
                error = ex.Message + ex.StackTrace;
                return false;
            }
            finally
            {
                try
                {
                    session.DeleteUndoMark(undoMark, null);
                }
                catch (Exception ex)
                {
                    ElectrodeProgramBugLogV2.WriteException("PROJECT", "清理预览工序撤销标记失败", ex);
                }
            }
        }

        /// <summary>
        /// Looks up the feature group "CAM_" plus the workpiece name, ignoring case. It returns the
        /// bodies of its ToolingBox members that are not blanked, or an empty array if no such
        /// group exists.
        /// </summary>
        private static NXOpen.Body[] FindVisibleCamBlankBodies(NXOpen.Part part, string workpieceName)
        {
            string featureGroupName = "CAM_" + workpieceName;
            FeatureGroup featureGroup = part.Features.OfType<FeatureGroup>()
                .FirstOrDefault(group => string.Equals(group.Name, featureGroupName, StringComparison.OrdinalIgnoreCase));
            if (featureGroup == null)
            {
                return Array.Empty<NXOpen.Body>();
            }
            featureGroup.GetMembers(out Feature[] members);
            return members.OfType<ToolingBox>()
                .SelectMany(feature => feature.GetBodies())
                .Where(body => body != null && !body.IsBlanked)
                .ToArray();
        }

        /// <summary>
        /// Requires a non-blank stage and an empty or null pending state. The name must also end
        /// with "-", the stage and one or more digits, ignoring case. For example, with stage
        /// "ROUGH", "E1-rough12" matches, while "E1-ROUGH" and "E1-ROUGH2A" do not. The stage text
        /// is escaped, so its characters are matched literally.
        /// </summary>
        internal static bool IsEmptyCompletedOperationCleanupCandidate(
            string operationName,
            string stage,
            string pendingState)
        {
            return
                !string.IsNullOrWhiteSpace(stage) &&
                string.IsNullOrEmpty(pendingState) &&
                System.Text.RegularExpressions.Regex.IsMatch(
                    operationName ?? string.Empty,
                    "-" + System.Text.RegularExpressions.Regex.Escape(stage) + @"\d+$",
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Checks that the setup belongs to the part. Each operation must also belong to it and
        /// have both a program-order NCGroup parent and a machine-tool Tool parent owned by the
        /// same part. It stops at the first violation. A setup with no operations passes with a
        /// count of zero.
        /// </summary>
        private static bool TryVerifySavedCamBindings(
            NXOpen.Part part,
            NXOpen.CAM.CAMSetup setup,
            out int operationCount,
            out string error)
        {
            operationCount = 0;
            error = null;
            if (part == null || part.Tag == NXOpen.Tag.Null || setup == null ||
                setup.Tag == NXOpen.Tag.Null || setup.OwningPart == null ||
                setup.OwningPart.Tag != part.Tag)
            {
                error = "图档与 CAM Setup 不一致。";
                return false;
            }
            foreach (Operation operation in setup.CAMOperationCollection)
            {
                if (operation == null || operation.Tag == NXOpen.Tag.Null ||
                    operation.OwningPart == null || operation.OwningPart.Tag != part.Tag)
                {
                    error = "CAM 工序无效或属于其他图档。";
                    return false;
                }
                NCGroup groupParent = operation.GetParent(CAMSetup.View.ProgramOrder) as NCGroup;
                if (!(operation.GetParent(CAMSetup.View.MachineTool) is Tool toolParent) ||
                    groupParent == null || groupParent.Tag == NXOpen.Tag.Null ||
                    groupParent.OwningPart == null || groupParent.OwningPart.Tag != part.Tag ||
                    toolParent.Tag == NXOpen.Tag.Null || toolParent.OwningPart == null ||
                    toolParent.OwningPart.Tag != part.Tag)
                {
                    error = "工序 " + operation.Name + " 的程序组或刀具绑定无效。";
                    return false;
                }
                operationCount++;
            }
            return true;
        }

        /// <summary>
        /// If the navigator cannot synchronise, cleanup is skipped but the part is still saved, and
        /// false reports which save outcome occurred. Otherwise it clears the preview and refreshes
        /// the operation navigator, and a refresh failure returns false. A tool-view sync failure
        /// is only logged and does not fail the call.
        /// </summary>
        private bool TryFinalizeSinglePreviewProgram(NXOpen.Part expectedPart, out string error)
        {
            if (!ElectrodeProgramCamNavigatorV2.CanSynchronizeCurrentPart(out string navigatorSyncError))
            {
                bool savedAfterSkip = TryAutoSavePartAfterOperationCompletion(expectedPart, out string skipSaveError);
                error = "未清理 PROGRAM 预览工序：" + navigatorSyncError +
                    (savedAfterSkip ? " 正式工序和预览均已保存。" : " 保存失败：" + skipSaveError);
                ElectrodeProgramBugLogV2.WriteStep(error);
                return false;
            }

            if (!TryClearPreviewProgramOperations(expectedPart, out error))
            {
                return false;
            }

            if (!ElectrodeProgramCamNavigatorV2.CanSynchronizeCurrentPart(out navigatorSyncError) ||
                !ElectrodeProgramCamNavigatorV2.SyncNowForCurrentPart(out navigatorSyncError))
            {
                error = "PROGRAM 已清空并保存，但工序导航器无法自动刷新：" + navigatorSyncError;
                ElectrodeProgramBugLogV2.WriteStep(error);
                return false;
            }

            string toolSyncError;
            if (!ElectrodeProgramCamNavigatorV2.SyncToolViewForCurrentPart(out toolSyncError))
            {
                ElectrodeProgramBugLogV2.WriteStep("刀具导航器未同步 | 部件=" + SafePartName(expectedPart) + " | 原因=" + toolSyncError);
            }
            error = null;
            return true;
        }

        /// <summary>
        /// Saves only this part, not its components, and leaves it open. A save that reports
        /// unsaved parts counts as failure even when no exception was thrown.
        /// </summary>
        public bool TryAutoSavePartAfterOperationCompletion(NXOpen.Part part, out string error)
        {
            error = null;
            if (part == null)
            {
                error = "没有有效的部件。";
                return false;
            }
            PartSaveStatus saveStatus = null;
            try
            {
                ElectrodeProgramBugLogV2.WriteStep("自动保存 prt | 部件=" + SafePartName(part) + " | 路径=" + SafePartPath(part));
                saveStatus = part.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);
                if (saveStatus != null && saveStatus.NumberUnsavedParts > 0)
                {
                    error = "部件未能保存：" + SafePartPath(part);
                    ElectrodeProgramLogV2.Write("SAVE", "自动保存 prt 未完成 | 部件=" + SafePartName(part) + " | 路径=" + SafePartPath(part));
                    return false;
                }
                System.Diagnostics.Debug.WriteLine(string.Format("[{0:HH:mm:ss}] 工序完成后已自动保存: {1}", DateTime.Now, SafePartPath(part)));
                ElectrodeProgramLogV2.Write("SAVE", "已自动保存 prt | 部件=" + SafePartName(part) + " | 路径=" + SafePartPath(part));
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message + ex.StackTrace;
                System.Diagnostics.Debug.WriteLine(string.Format("工序完成后自动保存失败 [{0}]: {1}", SafePartName(part), ex));
                ElectrodeProgramLogV2.WriteException("SAVE", "自动保存 prt 失败 | 部件=" + SafePartName(part) + " | 路径=" + SafePartPath(part), ex);
                return false;
            }
            finally
            {
                // The save status is disposed on every path. A disposal exception is swallowed so
                // it cannot replace the save result.
                try { saveStatus?.Dispose(); }
                catch (Exception) { /* 释放失败不掩盖保存结果。 */ }
            }
        }

        /// <summary>
        /// Reads the session's current work part and delegates. A null work part ends in the "no
        /// valid part" error from the called method.
        /// </summary>
        public bool TryAutoSaveWorkPartAfterOperationCompletion(out string error)
        {
            Part part = Session.GetSession().Parts.Work;
            return TryAutoSavePartAfterOperationCompletion(part, out error);
        }
    }
}
