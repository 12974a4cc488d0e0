/*
 * Tracks the state of a program view rebuilt from CAM groups already in the work part, and the
 * operations added to it that still need finishing. TryEnter maps each shown step group to the NX
 * group of the same name and turns loaded mode on. TryGetLoadedGroup and ResolveCurrentOperation
 * later turn saved tags back into live objects and check that they belong to the work part.
 * Pending state lives both in PendingOperations and in the MtPendingCompletion string attribute on
 * each operation, so RestorePendingOperations can rebuild the list from the part. Reset and
 * ExitLoadedModeIfEmpty clear all of this state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.CAM;
using NXOpen.Utilities;

namespace ValvaNia.CAM
{
    /// <summary>读取已生成关联视图、处理待完成工序并恢复状态，不改变编程方案内容。</summary>
    internal sealed class ElectrodeProgramLoadedProgramServiceV2
    {
        /// <summary>
        /// Maps a step group Id to the tag of its NX group in the work part; filled by TryEnter and
        /// read by TryGetLoadedGroup.
        /// </summary>
        public Dictionary<Guid, Tag> GroupTags { get; } = new Dictionary<Guid, Tag>();
        public bool IsLoadedGeneratedProgram { get; set; }
        /// <summary>
        /// Used by RestorePendingOperations to find operations whose names do not end in
        /// "-&lt;stage&gt;&lt;digits&gt;".
        /// </summary>
        public string LoadedStageName { get; set; }
        /// <summary>
        /// Operations added while in loaded mode, with at most one entry per operation tag.
        /// </summary>
        public List<ElectrodeProgramPendingLoadedOperationV2> PendingOperations { get; } = new List<ElectrodeProgramPendingLoadedOperationV2>();
        /// <summary>
        /// Names of operations that RestorePendingOperations found needing regeneration or lacking
        /// a tool path.
        /// </summary>
        public List<string> HistoricalOperationIssues { get; } = new List<string>();

        /// <summary>清除已生成关联视图的恢复状态。</summary>
        public void Reset()
        {
            GroupTags.Clear();
            PendingOperations.Clear();
            HistoricalOperationIssues.Clear();
            IsLoadedGeneratedProgram = false;
            LoadedStageName = null;
        }


        /// <summary>按工序状态维护已生成关联视图的待处理列表，不改变编程方案参数。</summary>
        public void RegisterPendingOperations(OperationBatchResultV2 addResult)
        {
            // Only successful results with a real operation are handled. Operations that already
            // existed and were validated are marked Modified and not queued.
            if (addResult == null) return;
            foreach (var result in addResult.Results)
            {
                if (result == null || !result.IsSuccess || result.Operation == null || result.Operation.Tag == Tag.Null) continue;
                if (result.State == OperationGenerationStateV2.ExistingValidated) { MarkModified(result.Operation); continue; }
                // The attribute is written with an immediate update, so the part itself holds the
                // pending state that RestorePendingOperations reads back.
                result.Operation.SetUserAttribute("MtPendingCompletion", -1, "New", Update.Option.Now);
                var operationTag = result.Operation.Tag;
                // An already queued tag is not added twice, though its attribute is written again.
                if (!PendingOperations.Exists(pending => pending.OperationTag == operationTag))
                    PendingOperations.Add(new ElectrodeProgramPendingLoadedOperationV2(operationTag, result.Item));
            }
        }

        /// <summary>
        /// Returns the attribute value, or an empty string when the operation has no such string
        /// attribute.
        /// </summary>
        public static string GetPendingState(Operation operation)
        {
            return operation.HasUserAttribute("MtPendingCompletion", NXObject.AttributeType.String, -1)
                ? operation.GetStringUserAttribute("MtPendingCompletion", -1) : string.Empty;
        }

        public static void MarkModified(Operation operation)
        {
            // New takes priority over Modified, so an operation added earlier stays New when it is
            // edited later.
            if (GetPendingState(operation) != "New") operation.SetUserAttribute("MtPendingCompletion", -1, "Modified", Update.Option.Now);
        }

        public static void MarkCompleted(Operation operation)
        {
            // An empty string is written rather than removing the attribute, and GetPendingState
            // reads it the same as no attribute.
            operation.SetUserAttribute("MtPendingCompletion", -1, string.Empty, Update.Option.Now);
        }


        /// <summary>根据工序属性重建已生成关联视图的待处理和历史待检查队列。</summary>
        public List<OperationItemData> RestorePendingOperations(WorkingScheme scheme, CAMSetup setup)
        {
            var restoredPending = new List<ElectrodeProgramPendingLoadedOperationV2>();
            var historical = new List<OperationItemData>();
            var legacyIssues = new List<string>();
            // Only rows set to generate are checked, and rows whose operation cannot be found by
            // name are skipped.
            foreach (var item in scheme.CurrentScheme.Where(item => item != null && item.Generate == OperationItemData.GenerateEnabled))
            {
                Operation operation = null;
                try { operation = setup.CAMOperationCollection.FindObject(item.OperationName); } catch (Exception) { }
                if (operation == null) continue;
                var state = GetPendingState(operation);
                // With stage "R", the name "E1-R3" matches and "E1-F3" does not, ignoring case; a
                // mismatch makes the operation pending. An empty stage name never counts as a
                // mismatch.
                var pendingStageMismatch = !string.IsNullOrWhiteSpace(LoadedStageName)
                    && !Regex.IsMatch(operation.Name ?? string.Empty, "-" + Regex.Escape(LoadedStageName) + "\\d+$", RegexOptions.IgnoreCase);
                // The order of checks picks the bucket. New, a wrong stage or an existing queue
                // entry goes to pending first, and Modified goes to the returned list. Anything
                // else is reported only when NX flags it for regeneration or no tool path is
                // found.
                if (state == "New" || pendingStageMismatch || PendingOperations.Any(entry => entry.OperationTag == operation.Tag))
                    restoredPending.Add(new ElectrodeProgramPendingLoadedOperationV2(operation.Tag, item));
                else if (state == "Modified") historical.Add(item);
                else if (operation.GetStatus() == CAMObject.Status.Regen || !ElectrodeProgramCamProgramServiceV2.HasGeneratedToolpath(operation, out _, out _)) legacyIssues.Add(operation.Name);
            }
            // Both lists are replaced, not merged, so queued entries whose operation is no longer
            // found are dropped.
            PendingOperations.Clear();
            PendingOperations.AddRange(restoredPending);
            HistoricalOperationIssues.Clear();
            HistoricalOperationIssues.AddRange(legacyIssues);
            ElectrodeProgramLogV2.Write("PROJECT", "恢复工序待处理状态 | 新增=" + restoredPending.Count + " | 本次修改=" + historical.Count + " | 历史待检查=" + legacyIssues.Count + " | 历史工序=" + string.Join(", ", legacyIssues));
            // Modified rows are returned to the caller and not stored in this service.
            return historical;
        }


        /// <summary>恢复已生成程序并切换到已加载视图。</summary>
        public bool TryEnter(WorkingScheme workingScheme, CAMSetup camSetup, Part workPart, string loadedStageName)
        {
            // Groups are matched by display name and kept only when owned by the work part; a
            // lookup error skips that group.
            if (camSetup == null || workPart == null) return false;
            GroupTags.Clear();
            foreach (var stepGroup in workingScheme?.DisplayStepGroups ?? new List<StepGroup>())
            {
                if (stepGroup == null || string.IsNullOrWhiteSpace(stepGroup.DisplayName)) continue;
                try
                {
                    var nxGroup = camSetup.CAMGroupCollection.FindObject(stepGroup.DisplayName);
                    if (nxGroup != null && nxGroup.Tag != Tag.Null && nxGroup.OwningPart != null && nxGroup.OwningPart.Tag == workPart.Tag)
                        GroupTags[stepGroup.Id] = nxGroup.Tag;
                }
                catch (Exception) { }
            }
            // GroupTags was already cleared, so with no matching group the old mapping is gone too
            // while the mode flags stay unchanged.
            if (GroupTags.Count == 0) return false;
            PendingOperations.Clear();
            IsLoadedGeneratedProgram = true;
            LoadedStageName = loadedStageName;
            return true;
        }


        /// <summary>按保存 Tag 重新取得当前部件中的工序，找不到或归属错误时返回空。</summary>
        public Operation ResolveCurrentOperation(CAMSetup camSetup, Tag operationTag)
        {
            if (camSetup == null || operationTag == Tag.Null) return null;
            try
            {
                // The tag is resolved again and accepted only if it is still an Operation of the
                // current work part; any exception gives null.
                var operation = NXObjectManager.Get(operationTag) as Operation;
                var workPart = Session.GetSession().Parts.Work;
                return operation != null && operation.Tag == operationTag && workPart != null && operation.OwningPart != null && operation.OwningPart.Tag == workPart.Tag
                    ? operation : null;
            }
            catch (Exception) { return null; }
        }

        /// <summary>计算当前粗/精加工父节点下一个连续工序序号。</summary>
        public int GetNextStageOperationIndex(NCGroup rootGroup, string stageName)
        {
            // Scans every operation under rootGroup, nested groups included, for names ending in
            // "-<stage><digits>" and returns the largest number plus one. For example, "-F1" and
            // "-F4" with stage "F" give 5, and no match gives 1.
            if (rootGroup == null || string.IsNullOrWhiteSpace(stageName)) return 1;
            var maximum = 0;
            var pattern = "-" + Regex.Escape(stageName) + "(\\d+)$";
            var stack = new Stack<NCGroup>();
            stack.Push(rootGroup);
            while (stack.Count > 0)
            {
                var group = stack.Pop();
                foreach (CAMObject member in group.GetMembers())
                {
                    if (member is NCGroup childGroup) { stack.Push(childGroup); continue; }
                    if (!(member is Operation operation)) continue;
                    var match = Regex.Match(operation.Name ?? string.Empty, pattern, RegexOptions.IgnoreCase);
                    if (match.Success && int.TryParse(match.Groups[1].Value, out var value))
                        maximum = Math.Max(maximum, value);
                }
            }
            return maximum + 1;
        }

        /// <summary>已生成程序模式下直接按 Tag 恢复 NCGroup，并返回恢复结果；不生成也不保存工序属性。</summary>
        public bool TryGetLoadedGroup(StepGroup stepGroup, Part workPart, out NCGroup nxGroup)
        {
            nxGroup = null;
            // A group is returned only if its saved tag still resolves to an NCGroup of the work
            // part. It must also have the step group's display name, ignoring case, and still be
            // listed in the part's group collection.
            if (stepGroup == null || workPart == null || !GroupTags.TryGetValue(stepGroup.Id, out var groupTag) || groupTag == Tag.Null) return false;
            try
            {
                nxGroup = NXObjectManager.Get(groupTag) as NCGroup;
                if (nxGroup == null || nxGroup.OwningPart == null || nxGroup.OwningPart.Tag != workPart.Tag
                    || !string.Equals(nxGroup.Name, stepGroup.DisplayName, StringComparison.OrdinalIgnoreCase))
                {
                    nxGroup = null; return false;
                }
                var resolvedGroupTag = nxGroup.Tag;
                if (!workPart.CAMSetup.CAMGroupCollection.ToArray().OfType<NCGroup>().Any(group => group != null && group.Tag == resolvedGroupTag))
                {
                    nxGroup = null; return false;
                }
                return true;
            }
            catch (Exception) { nxGroup = null; return false; }
        }

        /// <summary>删除可能由本次 InsertOperation 创建的空 NCGroup。</summary>
        public void TryDeleteEmptyCreatedGroup(CAMSetup camSetup, Tag groupTag, string groupName)
        {
            if (camSetup == null) return;
            try
            {
                NCGroup group = null;
                if (!string.IsNullOrWhiteSpace(groupName))
                {
                    // The name is tried first and the tag second, and a group with any member is
                    // left in place.
                    try { group = camSetup.CAMGroupCollection.FindObject(groupName); } catch (Exception) { }
                }
                if (group == null && groupTag != Tag.Null) group = NXObjectManager.Get(groupTag) as NCGroup;
                if (group == null || group.GetMembers().Length > 0) return;
                var session = Session.GetSession();
                // The delete runs through the update manager under a visible undo mark, and any
                // failure is ignored.
                session.UpdateManager.AddObjectsToDeleteList(new TaggedObject[] { group });
                session.UpdateManager.DoUpdate(session.SetUndoMark(Session.MarkVisibility.Visible, "delete-empty-added-program-group-v2"));
            }
            catch (Exception) { }
        }


        /// <summary>程序为空时退出已生成视图并清除相关临时状态。</summary>
        public bool ExitLoadedModeIfEmpty(WorkingScheme workingScheme, CAMSetup camSetup, string electrodeId, string roughStage, string finishStage)
        {
            // Loaded mode is kept while any shown step group has items, or while a stage root
            // named "<electrodeId>-<stage>" still holds an operation at any depth.
            var hasProgramGroups = (workingScheme?.DisplayStepGroups ?? new List<StepGroup>()).Any(group => group?.Items != null && group.Items.Count > 0);
            if (hasProgramGroups) return false;
            if (camSetup != null && !string.IsNullOrEmpty(electrodeId) &&
                (HasOperationsUnderRoot(camSetup, electrodeId + "-" + roughStage) ||
                 HasOperationsUnderRoot(camSetup, electrodeId + "-" + finishStage)))
                return false;
            // Only an empty program resets all loaded state and returns true.
            Reset();
            return true;
        }

        /// <summary>
        /// A depth-first walk that stops at the first operation found; a missing root or any NX
        /// error counts as no operations.
        /// </summary>
        private static bool HasOperationsUnderRoot(CAMSetup camSetup, string rootName)
        {
            try
            {
                var rootGroup = camSetup.CAMGroupCollection.FindObject(rootName);
                if (rootGroup == null) return false;
                var stack = new Stack<NCGroup>();
                stack.Push(rootGroup);
                while (stack.Count > 0)
                {
                    foreach (CAMObject child in stack.Pop().GetMembers())
                    {
                        if (child is Operation) return true;
                        if (child is NCGroup childGroup) stack.Push(childGroup);
                    }
                }
            }
            catch (Exception) { }
            return false;
        }
    }

    /// <summary>
    /// Pairs an operation tag with the scheme row it came from, as stored in PendingOperations.
    /// </summary>
    internal sealed class ElectrodeProgramPendingLoadedOperationV2
    {
        public ElectrodeProgramPendingLoadedOperationV2(Tag operationTag, OperationItemData item)
        {
            OperationTag = operationTag;
            Item = item;
        }

        public Tag OperationTag { get; }
        public OperationItemData Item { get; }
    }
}
