/*
 * Models a manufacturing scenario: a named, typed setup that refers to one tool library and any
 * number of machine tools by guid string. It also holds its own schemes, its standalone scheme
 * items and a workpiece setting. Tools and machines are held only as guid strings, so a scenario
 * contains no MachineTool instances itself.
 */
using System;
using System.Collections.Generic;
using DormeTia;
using NXOpen;

namespace GalnoZo.CAM
{
    /// <summary>
    /// 加工场景
    /// </summary>
    [Serializable]
    [Multilingual("Manufacturing Scenario", "加工场景", "加工現場")]
    public class ManufacturingScenario
    {

        /// <summary>
        /// 加工场景名称
        /// </summary>
        [Multilingual("Name", "名称", "名称")]
        [ShowOnColumn(false, 0, 150)]
        public string Name { get; set; }

        /// <summary>
        /// 加工场景描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 场景类型
        /// </summary>
        [Multilingual("Scenario Type", "场景类别", "シーンカテゴリー")]
        public ScenarioTypeEnum ScenarioType { get; set; }
        /// <summary>
        /// 所绑定的刀具库guid
        /// </summary>
        public string ToolLibraryGuid { get; set; }

        /// <summary>
        /// 机床guid列表
        /// </summary>
        [Multilingual("Machine Tools", "机床", "工作機械")]
        public List<string> MachineToolGuids { get; set; }

        /// <summary>
        /// 加工方案列表
        /// </summary>
        [Multilingual("Manufacturing Scheme", "加工方案", "加工方案")]
        public List<ManufacturingScheme> ManufacturingSchemes { get; set; }

        /// <summary>
        /// 自定义加工方案项集，用于适用于任何加工方案
        /// </summary>
        [Multilingual("Manufacturing Scheme Item", "工序应用", "工程の応用")]
        public List<ManufacturingSchemeItem> ManufacturingSchemeItems { get; set; }

        /// <summary>
        /// 工件配置
        /// </summary>
        [Multilingual("Workpiece Setting", "工件设置", "ワークピースの設定")]
        public WorkpieceSetting WorkpieceSetting { get; set; }
        /// <summary>
        /// 构造方法
        /// </summary>
        public ManufacturingScenario()
        {
            // All four collection and object members start non-null, so callers can add to them
            // directly. Name, Description and ToolLibraryGuid stay null, and ScenarioType keeps
            // its enum default until assigned.
            MachineToolGuids = new List<string>();
            ManufacturingSchemeItems = new List<ManufacturingSchemeItem>();
            WorkpieceSetting = new WorkpieceSetting();
            ManufacturingSchemes = new List<ManufacturingScheme>();
        }
    }
}
