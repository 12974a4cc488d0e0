/*
 * Groups what a machining scenario refers to: its name, description and type, and a tool library
 * and machine tools referenced by string identifiers. It also holds the schemes and scheme items
 * it uses and the workpiece setting. The constructor fills every list and the workpiece setting,
 * so only the strings and the enum start unset.
 */
using DormeTia;
using System;
using System.Collections.Generic;

namespace GalnoZo.CAM
{
    /// <summary>
    /// 加工场景
    /// </summary>
    [Serializable]
    [MultilingualAttribute("Manufacturing Scenario", "加工场景", "加工現場")]
    public class ManufacturingScenario
    {
        /// <summary>
        /// 场景名称
        /// </summary>
        [MultilingualAttribute("Name", "名称", "名称")]
        [ShowOnColumnAttribute(false, 0, 150)]
        public string Name { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 工艺场景类型
        /// </summary>
        [MultilingualAttribute("Scenario Type", "场景类别", "シーンカテゴリー")]
        public ScenarioTypeEnum ScenarioType { get; set; }

        /// <summary>
        /// 刀具库Guid
        /// </summary>
        public string ToolLibraryGuid { get; set; }

        /// <summary>
        /// 机床Guid
        /// </summary>
        [MultilingualAttribute("Machine Tools", "机床", "工作機械")]
        public List<string> MachineToolGuids { get; set; }

        /// <summary>
        /// 加工方案
        /// </summary>
        [MultilingualAttribute("Manufacturing Scheme", "加工方案", "加工方案")]
        public List<ManufacturingScheme> ManufacturingSchemes { get; set; }

        /// <summary>
        /// 加工方案项
        /// </summary>
        [MultilingualAttribute("Manufacturing Scheme Item", "工序应用", "工程の応用")]
        public List<ManufacturingSchemeItem> ManufacturingSchemeItems { get; set; }

        /// <summary>
        /// 工件设置
        /// </summary>
        [MultilingualAttribute("Workpiece Setting", "工件设置", "ワークピースの設定")]
        public WorkpieceSetting WorkpieceSetting { get; set; }

        /// <summary>
        /// After construction, the three lists are empty and WorkpieceSetting is a new object, so
        /// callers can add to them without null checks. Name, Description and ToolLibraryGuid stay
        /// null, and ScenarioType holds the enum's zero value.
        /// </summary>
        public ManufacturingScenario()
        {
            MachineToolGuids = new List<string>();
            ManufacturingSchemeItems = new List<ManufacturingSchemeItem>();
            WorkpieceSetting = new WorkpieceSetting();
            ManufacturingSchemes = new List<ManufacturingScheme>();
        }

    }
}
