/*
 * Holds the machining configuration: lists of scenarios, schemes, operation applications, machine
 * tools, tool libraries and holders, plus a preset and a template file name. The constructor makes
 * every list and the preset non-null before any data arrives. Clone hands the whole object to
 * PubClass.Clone. Two small loader classes are named by the SingleFromCallList attributes on
 * ToolLibrarys and Holders. Each one's static LoadDataStaticMethod passes back a list built by
 * CamConfigData.
 */
using DormeTia;
using System;
using System.Collections.Generic;

namespace GalnoZo.CAM
{
    [Serializable]
    [DormeTia.Multilingual("Manufacturing Config", "加工配置", "加工設定")]
    public class CamConfig
    {
        /// <summary>
        /// 深拷贝
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The result is typed as object, so callers cast it back to CamConfig; how far the
            // copy goes is decided by PubClass.Clone.
            return PubClass.Clone(this);
        }

        /// <summary>
        /// 加工场景
        /// </summary>
        [Multilingual("Manufacturing Scenarios", "加工场景", "加工シーン")]
        public List<ManufacturingScenario> ManufacturingScenarios { get; set; }

        /// <summary>
        /// 加工方案
        /// </summary>
        [Multilingual("Manufacturing Schemes", "加工方案", "加工方案")]
        public List<ManufacturingScheme> ManufacturingSchemes { get; set; }

        /// <summary>
        /// 工序应用
        /// </summary>
        [Multilingual("Operation Applications", "工序应用", "工程の応用")]
        public List<OperationApplication> OperationApplications { get; set; }

        /// <summary>
        /// 机床
        /// </summary>
        [Multilingual("Machine Tools", "机床", "工作機械")]
        public List<MachineTool> MachineTools { get; set; }
        /// <summary>
        /// 刀具库，显示多个刀具库
        /// </summary>
        [Multilingual("Tool Librarys", "刀具库", "工具庫")]
        [DormeTia.SingleFromCallListAttribute(typeof(LoadToolLibrarys))]
        public List<ToolLibrary> ToolLibrarys { get; set; }

        /// <summary>
        /// 预设配置
        /// </summary>
        [Multilingual("Configuration Preset", "预设配置", "プリセット設定")]
        public Preset ConfigPreset { get; set; }

        /// <summary>
        /// 夹持器
        /// </summary>
        [Multilingual("Holders", "夹持器", "グリッパー")]
        [DormeTia.SingleFromCallListAttribute(typeof(LoadHolders))]
        public List<Holder> Holders { get; set; }

        /// <summary>
        /// 自动编程模板文件名
        /// </summary>
        [Multilingual("Autocam Template File Name", "自动编程模板文件名", "自動プログラミングテンプレートファイル名")]
        public string AutoCamTemplateFileName { get; set; } = "LanrelorCamV1.prt";

        /// <summary>
        /// Every collection and ConfigPreset start non-null, so a new config can be filled with Add
        /// calls at once; AutoCamTemplateFileName already holds its default because property
        /// initializers run before this body.
        /// </summary>
        public CamConfig()
        {
            OperationApplications = new List<OperationApplication>();
            ManufacturingScenarios = new List<ManufacturingScenario>();
            ManufacturingSchemes = new List<ManufacturingScheme>();
            Holders = new List<Holder>();
            ToolLibrarys = new List<ToolLibrary>();
            MachineTools = new List<MachineTool>();
            ConfigPreset = new Preset();
        }
    }

    /// <summary>
    /// Named in the SingleFromCallList attribute on ToolLibrarys; its static LoadDataStaticMethod
    /// returns whatever CamConfigData.InitToolLibrarys builds.
    /// </summary>
    public class LoadToolLibrarys
    {
        public static List<ToolLibrary> LoadDataStaticMethod()
        {
            return CamConfigData.InitToolLibrarys();
        }
    }

    /// <summary>
    /// Named in the SingleFromCallList attribute on Holders; its static LoadDataStaticMethod
    /// returns the list from CamConfigData.InitHolders.
    /// </summary>
    public class LoadHolders
    {
        public static List<Holder> LoadDataStaticMethod()
        {
            return CamConfigData.InitHolders();
        }
    }
}
