/*
 * Adds operation items to a program read back from NX, keeping the working scheme and the NX group
 * tree in step. The target is the selected group, or the only loaded group of the step, or a new
 * numbered group under the electrode root. The items are inserted into the scheme, created as
 * operations in the NX group, and registered as pending with the shared loaded-program service.
 * That service's GroupTags map links step group ids to NX tags. On failure, failed items are
 * removed and a group created for this call is deleted when nothing succeeded. An exception undoes
 * the insert and any created group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.CAM;
using GalnoZo.CAM;
using ValvaNia.CAM.Data;

namespace ValvaNia.CAM
{
    internal sealed class ElectrodeProgramLoadedProgramMutationServiceV2
    {
        private readonly ElectrodeProgramLoadedProgramServiceV2 _loadedProgram;

        public ElectrodeProgramLoadedProgramMutationServiceV2(ElectrodeProgramLoadedProgramServiceV2 loadedProgram)
        {
            _loadedProgram = loadedProgram ?? throw new ArgumentNullException(nameof(loadedProgram));
        }

        public ElectrodeProgramLoadedProgramMutationResultV2 AddItems(
            WorkingScheme workingScheme,
            ElectrodeProgramV2 program,
            CAMSetup camSetup,
            string electrodeId,
            string loadedStage,
            OperationStepEnum step,
            StepGroup selectedGroup,
            IEnumerable<OperationItemData> items,
            OperationItemData insertAfter,
            Action<string> showWarning)
        {
            ElectrodeProgramLoadedProgramMutationResultV2 result = new ElectrodeProgramLoadedProgramMutationResultV2();
            // Null entries are dropped and the list is built once, so the same list is inserted,
            // generated and, if needed, deleted later.
            List<OperationItemData> newItems = (items ?? Enumerable.Empty<OperationItemData>()).Where(item => item != null).ToList();
            if (workingScheme == null || program == null || camSetup == null || newItems.Count == 0)
            {
                return result;
            }

            StepGroup targetGroup;
            NCGroup targetNxGroup;
            bool createdTargetGroup;
            if (!TryResolveTarget(
                workingScheme, program, camSetup, electrodeId, loadedStage, step,
                selectedGroup, showWarning, out targetGroup, out targetNxGroup, out createdTargetGroup))
            {
                return result;
            }

            try
            {
                // Items are inserted after insertAfter only when that item belongs to the target
                // group. Otherwise they go to the end of the group.
                if (insertAfter != null && targetGroup.Items.Contains(insertAfter))
                {
                    workingScheme.CopyItems(newItems, targetGroup.Id, insertAfter, DropPosition.After);
                }
                else
                {
                    workingScheme.AddItems(targetGroup.Id, newItems);
                }
                // This is set right after the scheme changes, so the catch block knows whether the
                // items must be deleted again.
                result.ItemsWereAdded = true;

                OperationBatchResultV2 addResult = program.AddOperationToGroup(workingScheme, targetNxGroup, newItems, true);
                result.BatchResult = addResult;
                // Operations are registered before the success check, so operations created by a
                // partly failing batch are still recorded.
                _loadedProgram.RegisterPendingOperations(addResult);

                if (!addResult.IsSuccess)
                {
                    RollbackFailedItems(
                        workingScheme, camSetup, targetGroup, targetNxGroup, newItems,
                        addResult, createdTargetGroup);
                    result.ItemsWereAdded = false;
                    return result;
                }

                // MarkAsCreated runs here only when the whole batch succeeded. A partial success
                // is handled inside RollbackFailedItems.
                workingScheme.MarkAsCreated();
                result.IsSuccess = true;
                result.TargetGroup = targetGroup;
                return result;
            }
            catch (Exception ex)
            {
                if (result.ItemsWereAdded)
                {
                    workingScheme.DeleteItems(newItems);
                }
                // The tag mapping is removed and the NX group deleted only when this call created
                // the group. A pre-existing group is left in place.
                if (createdTargetGroup)
                {
                    _loadedProgram.GroupTags.Remove(targetGroup.Id);
                    _loadedProgram.TryDeleteEmptyCreatedGroup(
                        camSetup,
                        targetNxGroup?.Tag ?? Tag.Null,
                        targetNxGroup?.Name);
                }
                showWarning?.Invoke("添加已读取程序中的工序失败，已恢复原方案：" + ex.Message+ex.StackTrace);
                return result;
            }
        }

        private bool TryResolveTarget(
            WorkingScheme workingScheme,
            ElectrodeProgramV2 program,
            CAMSetup camSetup,
            string electrodeId,
            string loadedStage,
            OperationStepEnum step,
            StepGroup selectedGroup,
            Action<string> showWarning,
            out StepGroup targetGroup,
            out NCGroup targetNxGroup,
            out bool createdTargetGroup)
        {
            targetGroup = null;
            targetNxGroup = null;
            createdTargetGroup = false;

            // An explicit selection wins, but it must resolve to a group of the loaded program in
            // the work part. Its step type is not compared with step.
            if (selectedGroup != null)
            {
                if (!TryGetLoadedGroup(selectedGroup, Session.GetSession().Parts.Work, out targetNxGroup))
                {
                    showWarning?.Invoke("所选程序组已失效或不是本次重新读取的程序组，请重新打开页面后再试。");
                    return false;
                }
                targetGroup = selectedGroup;
                return true;
            }

            List<StepGroup> compatibleGroups = new List<StepGroup>();
            Dictionary<Guid, NCGroup> compatibleNxGroups = new Dictionary<Guid, NCGroup>();
            // Collects groups of the requested step that still resolve to NX groups. A null
            // DisplayStepGroups counts as empty.
            foreach (StepGroup group in workingScheme.DisplayStepGroups ?? new List<StepGroup>())
            {
                NCGroup nxGroup;
                if (group == null || group.StepType != step ||
                    !TryGetLoadedGroup(group, Session.GetSession().Parts.Work, out nxGroup))
                {
                    continue;
                }
                compatibleGroups.Add(group);
                compatibleNxGroups[group.Id] = nxGroup;
            }

            if (compatibleGroups.Count == 1)
            {
                targetGroup = compatibleGroups[0];
                targetNxGroup = compatibleNxGroups[targetGroup.Id];
                return true;
            }
            // More than one candidate is ambiguous, so the user is asked to pick a group and
            // nothing is added.
            if (compatibleGroups.Count > 1)
            {
                string stepName = GalnoZo.PubClass.GetItemDispName(step.GetType().GetField(step.ToString()));
                showWarning?.Invoke("存在多个可接收“" + stepName + "”的已读取程序组，请先在左侧选择目标程序组或其中的工序。");
                return false;
            }

            try
            {
                // The root group is named electrodeId, a dash, then loadedStage. Without that
                // root, no new group can be created.
                string rootName = electrodeId + "-" + loadedStage;
                NCGroup rootGroup = camSetup.CAMGroupCollection.FindObject(rootName);
                if (rootGroup == null)
                {
                    showWarning?.Invoke("未找到当前电极的 " + loadedStage + " 根程序组，无法创建目标程序组。");
                    return false;
                }

                // The highest numeric suffix among child groups named root plus digits is found,
                // ignoring case. Example: with root E1-FIN and children E1-FIN1 and E1-FIN3,
                // maxIndex is 3 and E1-FIN4 is requested. With no such children it is 0, giving
                // suffix 1.
                int maxIndex = (from NCGroup @group in rootGroup.GetMembers().OfType<NCGroup>()
                                let match = System.Text.RegularExpressions.Regex.Match(
                                    @group.Name ?? string.Empty,
                                    "^" + System.Text.RegularExpressions.Regex.Escape(rootName) + "(\\d+)$",
                                    System.Text.RegularExpressions.RegexOptions.IgnoreCase)
                                where match.Success && int.TryParse(match.Groups[1].Value, out _)
                                select int.Parse(match.Groups[1].Value)).DefaultIfEmpty(0).Max();

                targetNxGroup = program.CreateNXGroupIfNotExists(rootName + (maxIndex + 1), rootGroup);
                if (targetNxGroup == null)
                {
                    showWarning?.Invoke("创建新的程序组失败，未添加工序。");
                    return false;
                }

                // The new step group is shown and its tag recorded. createdTargetGroup tells
                // AddItems to undo the group if a later step fails.
                targetGroup = new StepGroup(step) { DisplayName = targetNxGroup.Name };
                workingScheme.DisplayStepGroups.Add(targetGroup);
                _loadedProgram.GroupTags[targetGroup.Id] = targetNxGroup.Tag;
                createdTargetGroup = true;
                return true;
            }
            catch (Exception ex)
            {
                showWarning?.Invoke("无法确定新增工序的目标程序组：" + ex.Message+ex.StackTrace);
                return false;
            }
        }

        private bool TryGetLoadedGroup(StepGroup group, Part workPart, out NCGroup nxGroup)
        {
            return _loadedProgram.TryGetLoadedGroup(group, workPart, out nxGroup);
        }

        private void RollbackFailedItems(
            WorkingScheme workingScheme,
            CAMSetup camSetup,
            StepGroup targetGroup,
            NCGroup targetNxGroup,
            IEnumerable<OperationItemData> newItems,
            OperationBatchResultV2 addResult,
            bool createdTargetGroup)
        {
            // The tag and name are captured first because the tag mapping may be removed below,
            // yet both are still needed to delete a created NX group.
            Tag groupTag = Tag.Null;
            _loadedProgram.GroupTags.TryGetValue(targetGroup.Id, out groupTag);
            string groupName = targetGroup.DisplayName;
            // Only items named in failures are deleted. If no failure carries an item, the whole
            // batch is removed.
            List<OperationItemData> itemsToDelete = (addResult?.Failures
                .Where(failure => failure?.Item != null)
                .Select(failure => failure.Item)
                .Distinct().ToList()) ?? new List<OperationItemData>();
            if (itemsToDelete.Count == 0)
            {
                itemsToDelete = newItems.ToList();
            }

            workingScheme.DeleteItems(itemsToDelete);
            // If deleting the items removed the group from the display list, its tag mapping is
            // dropped as well.
            bool targetGroupStillExists = (workingScheme.DisplayStepGroups ?? new List<StepGroup>())
                .Any(group => group.Id == targetGroup.Id);
            if (!targetGroupStillExists)
            {
                _loadedProgram.GroupTags.Remove(targetGroup.Id);
            }

            // Any successful item keeps the scheme marked as created and keeps a created group.
            // Only a batch with no success deletes the group.
            bool hasSuccess = addResult?.Results.Any(itemResult => itemResult != null && itemResult.IsSuccess) == true;
            if (hasSuccess)
            {
                workingScheme.MarkAsCreated();
            }

            if (createdTargetGroup && !hasSuccess)
            {
                _loadedProgram.TryDeleteEmptyCreatedGroup(camSetup, groupTag, groupName);
            }
        }

    }

    /// <summary>
    /// IsSuccess is set only on a full batch success. ItemsWereAdded is false again after a
    /// rollback, and BatchResult is set whenever NX generation was attempted.
    /// </summary>
    internal sealed class ElectrodeProgramLoadedProgramMutationResultV2
    {
        public bool ItemsWereAdded { get; internal set; }
        public bool IsSuccess { get; internal set; }
        public StepGroup TargetGroup { get; internal set; }
        public OperationBatchResultV2 BatchResult { get; internal set; }
    }
}
