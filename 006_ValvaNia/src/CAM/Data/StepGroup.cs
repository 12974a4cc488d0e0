/*
 * Defines a group of operation items for one step type, where each instance draws its own Guid. It
 * also defines a placeholder that refers to a group by that Guid together with a name. Clone
 * builds a new group with a new Id, passing each item through CloneTool.ToClone and renaming it.
 */
using GalnoZo.CAM;
using GalnoZo.Utils;
using System;
using System.Collections.Generic;

namespace ValvaNia.CAM.Data
{
    /// <summary>
    /// 工步分组
    /// </summary>
    public class StepGroup
    {
        /// <summary>
        /// 工步类型
        /// </summary>
        public OperationStepEnum StepType { get; set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// 分组唯一标识
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();

        /// <summary>
        /// 分组内的工序
        /// </summary>
        public List<OperationItemData> Items { get; set; } = new List<OperationItemData>();

        public StepGroup(OperationStepEnum stepType)
        {
            StepType = stepType;
        }

        /// <summary>
        /// Items becomes the given list object itself, so later changes made through either
        /// reference affect the same list.
        /// </summary>
        public StepGroup(OperationStepEnum operationStep, List<OperationItemData> stepDatas)
        {
            StepType = operationStep;
            Items = stepDatas;
        }

        /// <summary>
        /// 复制分组，工序名称由生成器重新生成
        /// </summary>
        public StepGroup Clone(Func<string, string> nameGenerator)
        {
            var clone = new StepGroup(StepType);
            clone.DisplayName = DisplayName;
            foreach (var item in Items)
            {
                var clonedItem = CloneTool.ToClone<OperationItemData>(item);
                // The generator receives the source item's name, and its result replaces the
                // clone's name. StepType and DisplayName carry over, while Id differs because the
                // new instance draws its own Guid.
                clonedItem.OperationName = nameGenerator(item.OperationName);
                clone.Items.Add(clonedItem);
            }
            return clone;
        }
    }

    /// <summary>
    /// 工步分组占位项
    /// </summary>
    public class StepGroupPlaceholder
    {
        public Guid GroupId { get; }

        public string Name { get; set; }

        public StepGroupPlaceholder(Guid groupId, string name)
        {
            GroupId = groupId;
            Name = name;
        }
    }
}
