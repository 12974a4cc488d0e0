/*
 * Applies copy, delete, enable-toggle and move edits from the electrode program tree to both the
 * in-memory WorkingScheme and the NX CAM objects, keeping the two in step. Copy first inserts
 * clones into the scheme and then creates matching NX operations, plus NX program groups for
 * whole-group copies. On failure it undoes everything done so far through CopyMutationRecord
 * entries, newest first. When the shared ElectrodeProgramLoadedProgramServiceV2 reports a loaded
 * generated program, new group tags and pending operations are registered there and removed again
 * on rollback or delete. Moves reorder the scheme, mirror that order onto NX folders, and finish
 * by re-sorting the NX operations.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GalnoZo.Utils;
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.CAM;


namespace ValvaNia.CAM
{
    internal sealed class ElectrodeProgramTreeMutationServiceV2
    {
        /// <summary>
        /// This is state shared with other services: GroupTags is keyed by scheme group id, and
        /// PendingOperations is the list that copies add to and that rollback and delete remove
        /// from.
        /// </summary>
        private readonly ElectrodeProgramLoadedProgramServiceV2 _loadedProgram;


        public ElectrodeProgramTreeMutationServiceV2(ElectrodeProgramLoadedProgramServiceV2 loadedProgram)
        {
            _loadedProgram = loadedProgram ?? throw new ArgumentNullException(nameof(loadedProgram));
        }


        /// <summary>
        /// Selected groups take precedence over selected items. If any group is selected, only
        /// whole groups are copied and the item selection is ignored. Otherwise all items must
        /// belong to one group. Problems are returned as a Warning with IsSuccess left false.
        /// </summary>
        public ElectrodeProgramTreeMutationResultV2 Copy(WorkingScheme workingScheme, ElectrodeProgramV2 program,
                                                         IEnumerable<StepGroup> selectedGroups,
                                                         IEnumerable<OperationItemData> selectedItems, string roughStage)
        {
            ElectrodeProgramTreeMutationResultV2 result = new ElectrodeProgramTreeMutationResultV2();
            // Nulls and repeated entries are removed, so a group selected twice is copied once.
            List<StepGroup> groups = (selectedGroups ?? Enumerable.Empty<StepGroup>()).Where(group => group != null)
                                                                                       .Distinct().ToList();
            List<OperationItemData> items = (selectedItems ?? Enumerable.Empty<OperationItemData>())
                .Where(item => item != null).Distinct().ToList();

            if (workingScheme == null || program == null || (!groups.Any() && !items.Any()))
            {
                result.Warning = ElectrodeProgramRes.SelectOperationFirst;
                return result;
            }

            if (groups.Any())
            {
                StepGroup firstGroup = groups.First();
                // All copies go right after the first selected group, in selection order. For
                // example, with groups [A,B,C] and A and C selected, index is 0. A' is inserted at
                // 1, giving [A,A',B,C]. index becomes 1, and C' is inserted at 2, giving
                // [A,A',C',B,C].
                int index = workingScheme.DisplayStepGroups.IndexOf(firstGroup);
                if (index < 0)
                {
                    result.Warning = "没有找到所选工序所属的有效工序组。";
                    return result;
                }

                // This holds the names handed out during this call. GenerateUniqueName checks it
                // as well as the scheme, so two clones named in the same call cannot collide even
                // before they are in the scheme.
                HashSet<string> usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                // Successful group copies are kept here so that a later failure can undo all of
                // them.
                List<CopyMutationRecord> rollbackRecords = new List<CopyMutationRecord>();
                foreach (StepGroup sourceGroup in groups)
                {
                    // The delegate passed to Clone supplies each generated name and records it in
                    // usedNames, so later names avoid it.
                    StepGroup targetGroup = sourceGroup.Clone(baseName =>
                    {
                        string uniqueName = GenerateUniqueName(workingScheme, baseName, roughStage, usedNames);
                        usedNames.Add(uniqueName);
                        return uniqueName;
                    });
                    bool createdNxGroup = false;
                    Tag createdNxGroupTag = Tag.Null;
                    // A group with no DisplayName gets no NX folder, and CreateCopiedOperations
                    // later takes its branch for groups without a name.
                    if (!string.IsNullOrEmpty(sourceGroup.DisplayName))
                    {
                        // An empty return means the NX folder was not created. Earlier copies are
                        // rolled back so the scheme is left as it was before the call.
                        string uniqueNxName = program.CreateCopySubGroupFolder(sourceGroup.DisplayName);
                        if (string.IsNullOrEmpty(uniqueNxName))
                        {
                            RollbackCopies(workingScheme, program, rollbackRecords);
                            result.Warning = "复制工序组失败：未能创建对应的 NX 程序组，原方案未改变。";
                            return result;
                        }

                        targetGroup.DisplayName = uniqueNxName;
                        createdNxGroup = true;
                        // Lookup failures are ignored and the tag stays Tag.Null. That only
                        // matters in the loaded-program branch below.
                        try
                        {
                            NCGroup createdGroup = Session.GetSession().Parts.Work?.CAMSetup?.CAMGroupCollection
                                                          .FindObject(uniqueNxName);
                            createdNxGroupTag = createdGroup?.Tag ?? Tag.Null;
                        }
                        catch (Exception)
                        {
                        }
                        // In loaded-program mode, CreateCopiedOperations finds NX groups through
                        // TryGetLoadedGroup, so the new group must be registered in GroupTags.
                        // Without a tag, the new folder is deleted by name and the copy is
                        // abandoned.
                        if (_loadedProgram.IsLoadedGeneratedProgram)
                        {
                            if (createdNxGroupTag == Tag.Null)
                            {
                                _loadedProgram.TryDeleteEmptyCreatedGroup(Session.GetSession().Parts.Work?.CAMSetup,
                                                                          Tag.Null, uniqueNxName);
                                RollbackCopies(workingScheme, program, rollbackRecords);
                                result.Warning = "复制工序组失败：无法重新获取新建的 NX 程序组。";
                                return result;
                            }
                            _loadedProgram.GroupTags[targetGroup.Id] = createdNxGroupTag;
                        }
                    }

                    // The scheme is changed before any NX operation is created, and the flat list
                    // is rebuilt so that later lookups see the new group.
                    workingScheme.DisplayStepGroups.Insert(index + 1, targetGroup);
                    workingScheme.RebuildFlatList();
                    OperationBatchResultV2 addResult = CreateCopiedOperations(workingScheme, program, targetGroup,
                                                                               targetGroup.Items, out string targetError);
                    // The failed group is not yet in rollbackRecords. It is therefore undone on
                    // its own first, and then the earlier successes are undone in reverse order.
                    if (addResult == null || !addResult.IsSuccess)
                    {
                        CopyMutationRecord failedRecord = new CopyMutationRecord(targetGroup, targetGroup.Items, true,
                                                                                 createdNxGroup, createdNxGroupTag);
                        RollbackCopy(workingScheme, program, failedRecord);
                        RollbackCopies(workingScheme, program, rollbackRecords);
                        result.Warning = BuildCopyFailureWarning(targetError, addResult);
                        return result;
                    }

                    rollbackRecords.Add(new CopyMutationRecord(targetGroup, targetGroup.Items, true, createdNxGroup,
                                                               createdNxGroupTag));
                    // Advancing index places the next copy after this one, which keeps selection
                    // order.
                    index++;
                }

                result.IsSuccess = true;
                return result;
            }

            // Item copies are only allowed within a single group. An item that belongs to no group
            // also fails this check.
            StepGroup parentGroup = workingScheme.FindGroupOfItem(items.First());
            if (parentGroup == null || items.Any(item => workingScheme.FindGroupOfItem(item)?.Id != parentGroup.Id))
            {
                result.Warning = ElectrodeProgramRes.CannotCopyOpsFromDiffGroups;
                return result;
            }

            HashSet<string> itemNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Each item is cloned and given a name that is unique against the scheme and against
            // names already assigned in this batch.
            List<OperationItemData> copiedItems = items.Select(item =>
                                                              {
                                                                  OperationItemData cloned = CloneTool.ToClone<OperationItemData>(item);
                                                                  cloned.OperationName = GenerateUniqueName(workingScheme,
                                                                      cloned.OperationName, roughStage, itemNames);
                                                                  itemNames.Add(cloned.OperationName);

                                                                  return cloned;
                                                              }).ToList();
            // The copies go directly after the last selected item in the parent group.
            workingScheme.CopyItems(copiedItems, parentGroup.Id, items.Last(), DropPosition.After);
            OperationBatchResultV2 copiedItemsResult = CreateCopiedOperations(workingScheme, program, parentGroup,
                                                                            copiedItems, out string itemTargetError);
            if (copiedItemsResult == null || !copiedItemsResult.IsSuccess)
            {
                // RemovesWholeGroup is false here, so rollback deletes only the copied items and
                // leaves parentGroup in place.
                RollbackCopy(workingScheme, program, new CopyMutationRecord(parentGroup, copiedItems, false, false, Tag.Null));
                result.Warning = BuildCopyFailureWarning(itemTargetError, copiedItemsResult);
                return result;
            }

            result.IsSuccess = true;
            return result;
        }


        /// <summary>
        /// Creates NX operations for the copied rows inside the NX group that matches targetGroup.
        /// That group is found through the loaded-program service in loaded mode, or by DisplayName
        /// otherwise. When the group or CAM setup cannot be found, it returns null and sets error.
        /// </summary>
        private OperationBatchResultV2 CreateCopiedOperations(WorkingScheme workingScheme,
                                                               ElectrodeProgramV2 program,
                                                               StepGroup targetGroup,
                                                               IEnumerable<OperationItemData> copiedItems,
                                                               out string error)
        {
            error = null;
            List<OperationItemData> operations = (copiedItems ?? Enumerable.Empty<OperationItemData>())
                                                 .Where(item => item != null).ToList();
            if (targetGroup == null || operations.Count == 0)
            {
                error = "复制目标程序组或工序为空。";
                return null;
            }

            Part workPart = Session.GetSession().Parts.Work;
            CAMSetup camSetup = workPart?.CAMSetup;
            if (camSetup == null)
            {
                error = "当前工作部件没有有效的 CAM 设置。";
                return null;
            }

            NCGroup nxGroup = null;
            // In loaded mode the group must resolve through the service's own tags. A folder that
            // merely has the same name is not accepted there.
            if (_loadedProgram.IsLoadedGeneratedProgram)
            {
                if (!_loadedProgram.TryGetLoadedGroup(targetGroup, workPart, out nxGroup))
                {
                    error = "目标程序组已失效或不是本次重新读取的程序组。";
                    return null;
                }
            }
            else if (!string.IsNullOrWhiteSpace(targetGroup.DisplayName))
            {
                try
                {
                    nxGroup = camSetup.CAMGroupCollection.FindObject(targetGroup.DisplayName);
                }
                catch (Exception ex)
                {
                    error = "重新获取复制目标程序组失败：" + ex.Message + ex.StackTrace;
                    return null;
                }
                if (nxGroup == null)
                {
                    error = "复制目标程序组不存在：" + targetGroup.DisplayName;
                    return null;
                }
            }
            else
            {
                // A group without a DisplayName falls back to AddOperation under the PROGRAM
                // group. That call receives the whole scheme rather than just the copied rows.
                return program.AddOperation(workingScheme, "PROGRAM", false);
            }

            OperationBatchResultV2 result = program.AddOperationToGroup(workingScheme, nxGroup, operations, false);
            // Only successful batches in loaded mode are added to the shared pending list.
            if (result.IsSuccess && _loadedProgram.IsLoadedGeneratedProgram)
                _loadedProgram.RegisterPendingOperations(result);
            return result;
        }

        /// <summary>
        /// Records are undone newest first, so each undo meets the state that its own copy left
        /// behind. Afterwards the scheme is marked with MarkAsCreated.
        /// </summary>
        private void RollbackCopies(WorkingScheme workingScheme, ElectrodeProgramV2 program, IEnumerable<CopyMutationRecord> records)
        {
            foreach (CopyMutationRecord record in (records ?? Enumerable.Empty<CopyMutationRecord>()).Reverse())
                RollbackCopy(workingScheme, program, record);
            workingScheme.MarkAsCreated();
        }

        /// <summary>
        /// The order of steps is fixed. First the record's NX operations are deleted by name and
        /// their pending entries dropped. Next the group or items are removed from the scheme.
        /// Last, the NX folder is removed, only if this copy created it, once its operations are
        /// already gone.
        /// </summary>
        private void RollbackCopy(WorkingScheme workingScheme, ElectrodeProgramV2 program, CopyMutationRecord record)
        {
            if (record == null) return;
            foreach (OperationItemData operation in record.Items)
                program.OperationDelete(operation.OperationName);
            _loadedProgram.PendingOperations.RemoveAll(pending => pending?.Item != null && record.Items.Contains(pending.Item));
            if (record.RemovesWholeGroup && record.Group != null) _loadedProgram.GroupTags.Remove(record.Group.Id);
            if (record.RemovesWholeGroup) { workingScheme.DisplayStepGroups.Remove(record.Group); workingScheme.RebuildFlatList(); }
            else workingScheme.DeleteItems(record.Items);
            if (record.CreatedNxGroup)
                _loadedProgram.TryDeleteEmptyCreatedGroup(Session.GetSession().Parts.Work?.CAMSetup, record.CreatedNxGroupTag,
                                                         record.Group?.DisplayName);
        }

        /// <summary>
        /// This is an immutable snapshot of one copy step, holding what rollback needs. Items is
        /// copied into its own list, so later changes to the group's Items do not change what gets
        /// undone.
        /// </summary>
        private sealed class CopyMutationRecord
        {
            public CopyMutationRecord(StepGroup group, IEnumerable<OperationItemData> items, bool removesWholeGroup, bool createdNxGroup, Tag createdNxGroupTag)
            {
                Group = group;
                Items = (items ?? Enumerable.Empty<OperationItemData>()).ToList();
                RemovesWholeGroup = removesWholeGroup;
                CreatedNxGroup = createdNxGroup;
                CreatedNxGroupTag = createdNxGroupTag;
            }

            public StepGroup Group { get; }
            public List<OperationItemData> Items { get; }
            public bool RemovesWholeGroup { get; }
            public bool CreatedNxGroup { get; }
            public Tag CreatedNxGroupTag { get; }
        }

        /// <summary>
        /// The warning uses an explicit target error first, then the batch result's failure
        /// summary, then a generic message.
        /// </summary>
        private static string BuildCopyFailureWarning(string targetError, OperationBatchResultV2 addResult)
        {
            if (!string.IsNullOrWhiteSpace(targetError)) return "复制工序失败，已恢复原方案：" + targetError;
            if (addResult != null) return addResult.BuildFailureSummary("复制工序失败，已恢复原方案");
            return "复制工序失败，已恢复原方案。";
        }


        /// <summary>
        /// Deletes every selected item plus every item of the selected groups from NX, one at a
        /// time. Only items whose NX delete succeeded are removed from the scheme, and a group is
        /// removed only when all of its items went. A partial failure leaves IsSuccess false and
        /// lists the failed names in Warning.
        /// </summary>
        public ElectrodeProgramTreeMutationResultV2 Delete(WorkingScheme workingScheme, ElectrodeProgramV2 program, IEnumerable<StepGroup> selectedGroups,
                                                           IEnumerable<OperationItemData> selectedItems)
        {
            ElectrodeProgramTreeMutationResultV2 result = new ElectrodeProgramTreeMutationResultV2();
            if (workingScheme == null || program == null)
            {
                // With a null scheme or program, the result is returned with IsSuccess false and
                // no warning.
                return result;
            }

            HashSet<Guid> selectedGroupIds = (selectedGroups ?? Enumerable.Empty<StepGroup>()).Where(group => group != null)
                                                                                              .Select(group => group.Id)
                                                                                              .ToHashSet();
            // A HashSet is used, so an item selected directly and also through its group is
            // deleted only once.
            HashSet<OperationItemData> itemsToDelete = (selectedItems ?? Enumerable.Empty<OperationItemData>())
                .Where(item => item != null).ToHashSet();
            foreach (Guid groupId in selectedGroupIds)
            {
                StepGroup group = workingScheme.FindGroup(groupId);
                if (group?.Items != null)
                {
                    itemsToDelete.UnionWith(group.Items.Where(item => item != null));
                }
            }

            HashSet<OperationItemData> deletedItems = new HashSet<OperationItemData>();
            List<string> failedOperations = new List<string>();
            foreach (OperationItemData item in itemsToDelete)
            {
                ElectrodeProgramBugLogV2.WriteStep("删除工序行 | 工序=" + item.OperationName +
                    " | 剩余=" + itemsToDelete.Count.ToString(CultureInfo.InvariantCulture));
                if (program.OperationDelete(item))
                {
                    deletedItems.Add(item);
                }
                else
                {
                    // The label falls back to Name and then to a placeholder, so the failure list
                    // never contains a null entry.
                    failedOperations.Add(item.OperationName ?? item.Name ?? "<未命名工序>");
                }
            }
            // Example: a selected group with three items where one NX delete fails is kept,
            // holding only the failed item. A selected group whose Items is null is removed
            // outright.
            workingScheme.DeleteGroups(selectedGroupIds.Where(id =>
            {
                StepGroup group = workingScheme.FindGroup(id);
                return group?.Items == null || group.Items.All(deletedItems.Contains);
            }));
            workingScheme.DeleteItems(deletedItems);
            // Pending entries for deleted items are dropped, so the loaded-program service no
            // longer tracks them.
            _loadedProgram.PendingOperations.RemoveAll(pending => pending.Item != null && deletedItems.Contains(pending.Item));
            workingScheme.MarkAsCreated();
            result.IsSuccess = failedOperations.Count == 0;
            if (!result.IsSuccess)
            {
                result.Warning = "以下工序删除失败，已保留在方案中：" + string.Join("、", failedOperations);
            }

            return result;
        }


        /// <summary>
        /// Flips Generate on each distinct item taken from the selected groups and items. Distinct
        /// means an item picked both directly and through its group is flipped once, not twice. Any
        /// value other than GenerateEnabled becomes GenerateEnabled. Only the scheme data changes,
        /// and no NX call is made.
        /// </summary>
        public IReadOnlyList<OperationItemData> ToggleGenerate(IEnumerable<StepGroup> selectedGroups, IEnumerable<OperationItemData> selectedItems)
        {
            IEnumerable<OperationItemData> groupItems = (selectedGroups ?? Enumerable.Empty<StepGroup>()).Where(group => group?.Items != null)
                                                                                                         .SelectMany(group => group.Items);
            List<OperationItemData> targets = groupItems.Concat(selectedItems ?? Enumerable.Empty<OperationItemData>())
                                                       .Where(item => item != null).Distinct().ToList();
            foreach (OperationItemData item in targets)
            {
                item.Generate = item.Generate == OperationItemData.GenerateEnabled ? OperationItemData.GenerateDisabled : OperationItemData.GenerateEnabled;
            }

            return targets;
        }


        /// <summary>
        /// Moves groups within the scheme relative to targetGroup, then realigns the NX folders and
        /// re-sorts the operations. It returns false without changes when an input is missing or no
        /// group is given.
        /// </summary>
        public bool MoveGroups(WorkingScheme workingScheme, ElectrodeProgramV2 program, IEnumerable<StepGroup> sourceGroups,
                               StepGroup targetGroup, DropPosition position)
        {
            List<StepGroup> groups = (sourceGroups ?? Enumerable.Empty<StepGroup>()).Where(group => group != null)
                                                                                    .Distinct().ToList();
            if (workingScheme == null || program == null || targetGroup == null || !groups.Any())
            {
                return false;
            }

            // Groups move one by one relative to targetGroup. For After they are moved in reverse
            // so they end up in selection order.
            foreach (StepGroup group in position == DropPosition.After ? Enumerable.Reverse(groups) : groups)
            {
                workingScheme.MoveGroup(group.Id, targetGroup.Id, position);
            }

            // Only groups that have a DisplayName have NX folders, so only their names are used to
            // reorder NX.
            List<string> names = workingScheme.DisplayStepGroups.Select(group => group.DisplayName)
                                              .Where(name => !string.IsNullOrEmpty(name)).ToList();
            // With fewer than two named folders there is nothing to order in NX. Operations are
            // still re-sorted below.
            if (names.Count >= 2)
            {
                // A single named group is moved directly beside the named target. Otherwise every
                // named folder is chained after its predecessor, in scheme order. For example,
                // names [P1,P2,P3] give P2 after P1, then P3 after P2.
                if (groups.Count == 1 && !string.IsNullOrEmpty(groups[0].DisplayName) &&
                    !string.IsNullOrEmpty(targetGroup.DisplayName))
                {
                    if (position == DropPosition.After)
                        program.MoveNXFolderAfter(groups[0].DisplayName, targetGroup.DisplayName);
                    else
                        program.MoveNXFolderBefore(groups[0].DisplayName, targetGroup.DisplayName);
                }
                else
                {
                    for (int i = 1; i < names.Count; i++)
                    {
                        program.MoveNXFolderAfter(names[i], names[i - 1]);
                    }
                }
            }
            program.SortOperations(workingScheme);
            return true;
        }


        /// <summary>
        /// Moves items within the scheme to targetGroup and, when they cross groups, moves their NX
        /// operations into the target folder. It then re-sorts the operations.
        /// </summary>
        public bool MoveItems(WorkingScheme workingScheme, ElectrodeProgramV2 program, IEnumerable<OperationItemData> sourceItems,
                              StepGroup targetGroup, OperationItemData targetItem, DropPosition position)
        {
            List<OperationItemData> items = (sourceItems ?? Enumerable.Empty<OperationItemData>())
                .Where(item => item != null).Distinct().ToList();
            if (workingScheme == null || program == null || targetGroup == null || !items.Any())
            {
                return false;
            }

            // This must be computed before the move, because afterwards every item is already in
            // targetGroup.
            bool crossGroup = items.Any(item => workingScheme.FindGroupOfItem(item)?.Id != targetGroup.Id);
            if (targetItem == null)
            {
                // A null targetItem appends the items at the end of targetGroup, and position is
                // ignored.
                workingScheme.MoveItemsToEnd(items, targetGroup.Id);
            }
            else
            {
                workingScheme.MoveItems(items, targetGroup.Id, targetItem, position);
            }

            if (crossGroup && !string.IsNullOrEmpty(targetGroup.DisplayName))
            {
                // NX operations change folder only for cross-group moves into a named group.
                // Reordering within the same group relies on SortOperations alone.
                program.MoveOperationsToNXFolder(items.Select(item => item.OperationName), targetGroup.DisplayName);
            }
            program.SortOperations(workingScheme);
            return true;
        }


        /// <summary>
        /// Strips any text from the first "-" plus roughStage onward (when it is not at position 0)
        /// and any trailing _COPY number, then appends _COPY0, _COPY1 and so on until the name is
        /// free. Example with roughStage "R": "OP1-R2" becomes "OP1", and if OP1 is taken,
        /// "OP1_COPY0". "OP1_COPY2" also starts again from "OP1".
        /// </summary>
        private static string GenerateUniqueName(WorkingScheme workingScheme, string baseName, string roughStage,
                                                 ISet<string> usedNames)
        {
            string normalized = baseName ?? string.Empty;
            int roughMarkerIndex = normalized.IndexOf("-" + roughStage, StringComparison.OrdinalIgnoreCase);
            if (roughMarkerIndex > 0)
            {
                normalized = normalized.Substring(0, roughMarkerIndex);
            }

            normalized = System.Text.RegularExpressions.Regex.Replace(normalized, @"_COPY\d*$", "");
            string candidate = normalized;
            int suffix = 0;
            // The check against the scheme compares with ==, which is case-sensitive, while
            // usedNames uses the set's comparer, which is case-insensitive in both callers.
            while (workingScheme.CurrentScheme.Any(item => item.OperationName == candidate) ||
                   (usedNames != null && usedNames.Contains(candidate)))
            {
                candidate = $"{normalized}_COPY{suffix++}";
            }

            return candidate;
        }
    }


    /// <summary>
    /// IsSuccess defaults to false, so any return path that does not set it reports failure.
    /// </summary>
    internal sealed class ElectrodeProgramTreeMutationResultV2
    {
        public bool IsSuccess { get; internal set; }
        public string Warning { get; internal set; }
    }
}
