/*
 * Holds an editable machining scheme in two forms: an ordered flat list (CurrentScheme) and
 * display groups (DisplayStepGroups) that hold the same item objects. InitWorkingScheme must run
 * first, because it is what creates DisplayStepGroups. Each editing method changes the groups and
 * then calls RebuildFlatList, so CurrentScheme stays the concatenation of group items in group
 * order. Snapshots taken by MarkAsGenerated and MarkAsCreated let HasChanges and GetChanges
 * compare the current items with earlier states through IsSameContent.
 */
using GalnoZo.CAM;
using GalnoZo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.CAM.Data
{
    /// <summary>
    /// 当前编辑中的加工方案
    /// </summary>
    public class WorkingScheme
    {
        /// <summary>
        /// 原始方案
        /// </summary>
        public List<OperationItemData> OriginalScheme { get; set; }

        /// <summary>
        /// 当前方案
        /// </summary>
        public List<OperationItemData> CurrentScheme { get; set; }

        /// <summary>
        /// 是否已修改
        /// </summary>
        public bool IsModified { get; set; }

        /// <summary>
        /// 上次生成时的方案
        /// </summary>
        public List<OperationItemData> LastGeneratedScheme { get; set; }

        /// <summary>
        /// 上次创建时的方案
        /// </summary>
        public List<OperationItemData> LastCreateScheme { get; set; }

        /// <summary>
        /// 刀具库
        /// </summary>
        public string ToolLibrary { get; set; }

        /// <summary>
        /// 用于显示的工步分组
        /// </summary>
        public List<StepGroup> DisplayStepGroups { get; set; }

        /// <summary>
        /// 是否按刀具分组
        /// </summary>
        public bool GroupByTool { get; set; } = true;

        public WorkingScheme()
        {
            IsModified = false;
            CurrentScheme = new List<OperationItemData>();
            OriginalScheme = new List<OperationItemData>();
            LastGeneratedScheme = new List<OperationItemData>();
            LastCreateScheme = new List<OperationItemData>();
        }

        /// <summary>
        /// 根据加工方案初始化
        /// </summary>
        public void InitWorkingScheme(ManufacturingScheme original, string toolLibrary)
        {
            // Init runs once for each list, and both snapshots are emptied. As a result,
            // HasChanges reports true for any non-empty scheme until MarkAsGenerated is called.
            OriginalScheme = OperationItemData.Init(original, toolLibrary);
            CurrentScheme = OperationItemData.Init(original, toolLibrary);
            LastGeneratedScheme = new List<OperationItemData>();
            LastCreateScheme = new List<OperationItemData>();
            IsModified = false;
            // GroupBy keeps groups in the order each OperationStep first appears and keeps items
            // in their original order. Steps A,B,A give groups A(items 1,3) and B(item 2), and the
            // first RebuildFlatList after an edit reorders CurrentScheme to 1,3,2.
            DisplayStepGroups = CurrentScheme
                .GroupBy(item => item.OperationStep)
                .Select(group => new StepGroup(group.Key, group.ToList()))
                .ToList();
        }

        public void MarkAsModified()
        {
            IsModified = true;
        }

        public void MarkAsGenerated()
        {
            // The stored baseline is whatever CloneTool.ToClone returns for the whole current
            // list, and HasChanges compares against it.
            LastGeneratedScheme = CloneTool.ToClone<List<OperationItemData>>(CurrentScheme);
        }

        public void MarkAsCreated()
        {
            // Each qualifying item is passed separately through CloneTool.ToClone.
            LastCreateScheme = CurrentScheme
                .Where(item => !string.IsNullOrEmpty(item.DefaultTool))
                .Select(item => CloneTool.ToClone<OperationItemData>(item))
                .ToList();
        }

        /// <summary>
        /// 当前方案相对上次生成是否有变化
        /// </summary>
        public bool HasChanges()
        {
            // A null baseline means there is nothing to compare with, so everything counts as
            // changed.
            if (LastGeneratedScheme == null)
            {
                return true;
            }

            var current = CurrentScheme;
            var last = LastGeneratedScheme;
            if (current.Count != last.Count)
            {
                return true;
            }

            // Items are compared by position only. Moving an item to another slot counts as a
            // change unless the item now there has the same compared fields.
            for (int i = 0; i < current.Count; i++)
            {
                if (!IsSameContent(current[i], last[i]))
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsSameContent(OperationItemData a, OperationItemData b)
        {
            // Only these eight fields decide sameness; any other property of an item may differ
            // without being reported.
            return a.DefaultTool == b.DefaultTool
                && a.PartSideStock == b.PartSideStock
                && a.PartFloorStock == b.PartFloorStock
                && a.Tolerance == b.Tolerance
                && a.OperationName == b.OperationName
                && a.DepthPerCut == b.DepthPerCut
                && a.SpindleSpeed == b.SpindleSpeed
                && a.FeedRate == b.FeedRate;
        }

        /// <summary>
        /// 获取相对上次方案有变化的工序
        /// </summary>
        public List<OperationItemData> GetChanges(List<OperationItemData> current, List<OperationItemData> last)
        {
            // Items are matched by OperationName, taking the first match in last. A renamed item,
            // an item absent from last, or a null last counts as changed, while items found only
            // in last are not reported.
            var changes = new List<OperationItemData>();
            foreach (var currentItem in current)
            {
                var lastItem = last?.FirstOrDefault(o => o.OperationName == currentItem.OperationName);
                if (lastItem == null || !IsSameContent(lastItem, currentItem))
                {
                    changes.Add(currentItem);
                }
            }
            return changes;
        }

        public StepGroup AddGroup(OperationStepEnum stepType)
        {
            // No RebuildFlatList is needed because an empty group adds nothing to CurrentScheme.
            var group = new StepGroup(stepType);
            DisplayStepGroups.Add(group);
            return group;
        }

        public StepGroup AddGroup(Guid targetId, OperationStepEnum stepType)
        {
            var group = new StepGroup(stepType);
            // If targetId is not found, FindIndex gives -1, so the new group goes to the front.
            int targetIndex = DisplayStepGroups.FindIndex(g => g.Id == targetId);
            DisplayStepGroups.Insert(targetIndex + 1, group);
            return group;
        }

        public void RemoveGroup(Guid groupId)
        {
            // FindGroup throws KeyNotFoundException for an unknown id.
            var group = FindGroup(groupId);
            DisplayStepGroups.Remove(group);
            RebuildFlatList();
        }

        public void MoveGroup(Guid sourceId, Guid targetId, DropPosition position)
        {
            if (sourceId == targetId) return;
            var source = FindGroup(sourceId);
            DisplayStepGroups.Remove(source);
            // The target index is looked up after the source is removed, so it refers to the
            // shortened list. Moving A after C in A,B,C: removal gives B,C, C sits at 1, and A is
            // inserted at 2.
            int targetIndex = DisplayStepGroups.FindIndex(g => g.Id == targetId);
            int insertIndex = position == DropPosition.Before ? targetIndex : targetIndex + 1;
            DisplayStepGroups.Insert(insertIndex, source);
            RebuildFlatList();
        }

        public void AddItem(Guid groupId, OperationItemData item)
        {
            FindGroup(groupId).Items.Add(item);
            RebuildFlatList();
        }

        public void AddItems(Guid groupId, List<OperationItemData> items)
        {
            FindGroup(groupId).Items.AddRange(items);
            RebuildFlatList();
        }

        public void RemoveItem(OperationItemData item)
        {
            var group = FindGroupOfItem(item);
            group.Items.Remove(item);
            RebuildFlatList();
        }

        public void CopyItems(IEnumerable<OperationItemData> clonedItems, Guid targetGroupId, OperationItemData targetItem, DropPosition position)
        {
            var targetItems = FindGroup(targetGroupId).Items;
            // targetItem must be in the target group. Before inserts at its index and After
            // inserts just past it.
            int targetIndex = targetItems.IndexOf(targetItem);
            int insertIndex = position == DropPosition.Before ? targetIndex : targetIndex + 1;
            targetItems.InsertRange(insertIndex, clonedItems);
            RebuildFlatList();
        }

        public void CopyGroups(IEnumerable<StepGroup> clonedGroups, Guid targetId)
        {
            // Cloned groups go in before the target group, at its current index, so targetId must
            // match a group.
            int targetIndex = DisplayStepGroups.FindIndex(g => g.Id == targetId);
            DisplayStepGroups.InsertRange(targetIndex, clonedGroups);
            RebuildFlatList();
        }

        public void MoveItems(IEnumerable<OperationItemData> items, Guid targetGroupId, OperationItemData targetItem, DropPosition position)
        {
            // The sequence is materialised once and then removed from every group before
            // targetItem is located, so the insert index refers to the list without the moved
            // items.
            var moving = items.ToList();
            foreach (var group in DisplayStepGroups)
            {
                group.Items.RemoveAll(moving.Contains);
            }
            var targetItems = FindGroup(targetGroupId).Items;
            int targetIndex = targetItems.IndexOf(targetItem);
            int insertIndex = position == DropPosition.Before ? targetIndex : targetIndex + 1;
            targetItems.InsertRange(insertIndex, moving);
            RebuildFlatList();
        }

        public void DeleteItems(IEnumerable<OperationItemData> items)
        {
            var toDelete = new HashSet<OperationItemData>(items);
            // Groups are noted before removal so that only groups emptied by this call are
            // dropped; groups that were already empty stay.
            var affectedGroups = DisplayStepGroups
                .Where(g => g.Items.Any(toDelete.Contains))
                .ToHashSet();
            foreach (var group in DisplayStepGroups)
            {
                group.Items.RemoveAll(toDelete.Contains);
            }
            DisplayStepGroups.RemoveAll(g => affectedGroups.Contains(g) && g.Items.Count == 0);
            RebuildFlatList();
        }

        public void DeleteGroups(IEnumerable<Guid> groupIds)
        {
            var toDelete = new HashSet<Guid>(groupIds);
            // Unknown ids are ignored.
            DisplayStepGroups.RemoveAll(g => toDelete.Contains(g.Id));
            RebuildFlatList();
        }

        public void MoveItemsToEnd(IEnumerable<OperationItemData> items, Guid targetGroupId)
        {
            // Moved items leave every group and are appended to the end of the target group in the
            // order given.
            var moving = items.ToList();
            foreach (var group in DisplayStepGroups)
            {
                group.Items.RemoveAll(moving.Contains);
            }
            FindGroup(targetGroupId).Items.AddRange(moving);
            RebuildFlatList();
        }

        public void MoveGroupUp(Guid groupId)
        {
            int index = DisplayStepGroups.FindIndex(g => g.Id == groupId);
            // A group that is already first, or not found (-1), leaves the order unchanged.
            if (index <= 0) return;
            var group = DisplayStepGroups[index];
            DisplayStepGroups.RemoveAt(index);
            DisplayStepGroups.Insert(index - 1, group);
            RebuildFlatList();
        }

        public void MoveGroupDown(Guid groupId)
        {
            int index = DisplayStepGroups.FindIndex(g => g.Id == groupId);
            // A group that is already last, or not found, leaves the order unchanged.
            if (index < 0 || index >= DisplayStepGroups.Count - 1) return;
            var group = DisplayStepGroups[index];
            DisplayStepGroups.RemoveAt(index);
            DisplayStepGroups.Insert(index + 1, group);
            RebuildFlatList();
        }

        public StepGroup FindGroupOfItem(OperationItemData item)
        {
            // Membership uses the items' equality, and the first group holding the item wins. When
            // no group holds it, this throws InvalidOperationException rather than
            // KeyNotFoundException.
            return DisplayStepGroups.FirstOrDefault(g => g.Items.Contains(item))
                ?? throw new InvalidOperationException("未找到该子节点所属的父节点。");
        }

        public StepGroup FindGroup(Guid id)
        {
            return DisplayStepGroups.FirstOrDefault(g => g.Id == id)
                ?? throw new KeyNotFoundException("未找到父节点。");
        }

        public StepGroup FindGroupByName(string name)
        {
            // Returns the first group holding an item with that OperationName, or null when none
            // does.
            return DisplayStepGroups.FirstOrDefault(g => g.Items.Any(i => i.OperationName == name));
        }

        /// <summary>
        /// 根据分组重建扁平工序列表
        /// </summary>
        public void RebuildFlatList()
        {
            // CurrentScheme is cleared and refilled in place, so any holder of this list object
            // sees the new order.
            CurrentScheme.Clear();
            foreach (var group in DisplayStepGroups)
            {
                CurrentScheme.AddRange(group.Items);
            }
        }
    }
}
