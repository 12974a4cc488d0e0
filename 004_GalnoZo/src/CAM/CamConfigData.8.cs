/*
 * Defines the serializable manufacturing configuration: six lists (scenarios, schemes, operation
 * applications, machine tools, tool libraries, holders) and a template file name, each labelled in
 * three languages. Two small static loader classes forward to CamConfigData for tool libraries and
 * holders, and CamConfig names those loader types on its ToolLibrarys and Holders properties
 * through SingleFromCallList.
 */
using DocumentFormat.OpenXml.Office2010.Excel;
using DocumentFormat.OpenXml.Wordprocessing;
using DormeTia;
using System;
using System.Collections.Generic;

namespace GalnoZo.CAM
{
    /// <summary>
    /// Static loader that only forwards CamConfigData.InitToolLibrarys; CamConfig names this type
    /// in the SingleFromCallList attribute on ToolLibrarys.
    /// </summary>
    public class LoadToolLibrarys
    {
        public static List<ToolLibrary> LoadDataStaticMethod()
        {
            List <ToolLibrary> toolLibraries = GalnoZo.CAM.CamConfigData.InitToolLibrarys();
            return toolLibraries;
        }
    }

    /// <summary>
    /// Same forwarding pattern for holders, returning the list from CamConfigData.InitHolders as
    /// is, with no filtering.
    /// </summary>
    public class LoadHolders
    {
        public static List<Holder> LoadDataStaticMethod()
        {
            List<Holder> holders = GalnoZo.CAM.CamConfigData.InitHolders();
            return holders;
        }
    }


    [Serializable]
    [DormeTia.Multilingual("Manufacturing Config", "加工配置", "加工設定")]
    public class CamConfig
    {
        [DormeTia.Multilingual("Manufacturing Scenarios", "加工场景", "加工シーン")]
        public List<ManufacturingScenario> ManufacturingScenarios
        { get; set; }

        [DormeTia.Multilingual("Manufacturing Schemes", "加工方案", "加工方案")]
        public List<ManufacturingScheme> ManufacturingSchemes
        { get; set; }

        [DormeTia.Multilingual("Operation Applications", "工序应用", "工程の応用")]
        public List<OperationApplication> OperationApplications
        { get; set; }

        [DormeTia.Multilingual("Machine Tools", "机床", "工作機械")]
        public List<MachineTool> MachineTools
        { get; set; }

        [DormeTia.Multilingual("Tool Librarys", "刀具库", "工具庫")]
        [SingleFromCallList(typeof(LoadToolLibrarys))]
        public List<ToolLibrary> ToolLibrarys
        { get; set; }

        [DormeTia.Multilingual("Holders", "夹持器", "グリッパー")]
        [SingleFromCallList(typeof(LoadHolders))]
        public List<Holder> Holders
        { get; set; }

        [DormeTia.Multilingual("Autocam Template File Name", "自动编程模板文件名", "自動プログラミングテンプレートファイル名")]
        public string AutoCamTemplateFileName
        { get; set; } = "LanrelorCamV1.prt";

        /// <summary>
        /// Sets all six lists to new empty lists, so a new config can be filled with Add at once;
        /// the template file name keeps its initializer default.
        /// </summary>
        public CamConfig()
        {
            this.OperationApplications = new List<OperationApplication>();
            this.ManufacturingScenarios = new List<ManufacturingScenario>();
            this.ManufacturingSchemes = new List<ManufacturingScheme>();
            this.Holders = new List<Holder>();
            this.ToolLibrarys = new List<ToolLibrary>();
            this.MachineTools = new List<MachineTool>();
        }
        /// <summary>
        /// Delegates to DormeTia.PubClass.Clone and returns the result typed as object, so a caller
        /// needs a cast to use it as a CamConfig.
        /// </summary>
        public object Clone()
        {
            var clone = DormeTia.PubClass.Clone(this);
            return clone;
        }
    }
}
