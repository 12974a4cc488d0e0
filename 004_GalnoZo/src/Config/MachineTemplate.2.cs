/*
 * Describes a machine tool profile: its post processor, output file extension, the stock materials
 * it is marked for, and a list of per-tool length entries. MachineTemplate offers PostName choices
 * through its PostProcessors property, which asks ConfigData each time it is read. Its
 * MachineToolLengths list refers to CallMachineToolLengthConfigs, whose static method gets the
 * initial entries from ConfigData. MachineToolLengthConfig holds one tool's number and lengths,
 * and both config classes copy themselves through PubClass.Clone.
 */
using DormeTia;
using System;
using System.Collections.Generic;

namespace GalnoZo.Config
{
    [Serializable]
    [MultilingualAttribute("Machine Template", "机床模板", "Machine Template", "工作機械テンプレート")]
    public class MachineTemplate : iClone
    {
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Number", "编号", "Number", "番号")]
        [ShowOnColumnAttribute(false)]
        public int ID { get; set; } = 1;


        private string _name;
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Name", "名称", "Name", "お名前")]
        [ShowOnColumnAttribute(false)]
        public string Name
        {
            get
            {
                if (_name == null)
                    _name = "Machine";
                return _name;
            }
            set { _name = value; }
        }

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Post name", "后处理名称", "Post name", "後処理名")]
        [ShowOnColumnAttribute(false)]
        [SingleFromStringsAttribute("PostProcessors")]
        public string PostName { get; set; }

        [MultilingualAttribute("Machine tool length", "机器刀具长度", "Machine tool length", "機械の刃物の長さ")]
        [CallbackAttribute(typeof(CallMachineToolLengthConfigs))]
        public List<MachineToolLengthConfig> MachineToolLengths { get; set; }


        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Extension", "后缀名", "Extension", "拡張子")]
        [ShowOnColumnAttribute(false)]
        public string Extension { get; set; } = ".nc";

        [MultilingualAttribute("Post processors", "后处理", "Post processors", "後処理")]
        [System.Xml.Serialization.XmlIgnore]
        public string PostProcessors
        {
            // Not cached: every read calls ConfigData.LoadNxPostProcessor again. Because there is
            // no setter and XmlIgnore is set, the value is never stored in the template's XML.
            get 
            {
                return ConfigData.LoadNxPostProcessor();
            }
        }
   
        /// <summary>
        /// All three material flags default to true, so a new template is marked for steel, copper
        /// and graphite until a flag is cleared.
        /// </summary>
        [ConfigTypeAttribute("Option", "选项", "Option", "オプション")]
        [MultilingualAttribute("Steel", "钢料", "Steel", "鋼材")]
        [ShowOnColumnAttribute(true)]
        public bool IsSteel { get; set; } = true;

        [ConfigTypeAttribute("Option", "选项", "Option", "オプション")]
        [MultilingualAttribute("Copper", "铜料", "Copper", "銅材")]
        [ShowOnColumnAttribute(true)]
        public bool IsCopper { get; set; } = true;

        [ConfigTypeAttribute("Option", "选项", "Option", "オプション")]
        [MultilingualAttribute("Graphite", "石墨", "Graphite", "グラファイト")]
        [ShowOnColumnAttribute(true)]
        public bool IsGraphite { get; set; } = true;

        public MachineTemplate()
        {
            // Creating an empty list here means the property is not null right after construction,
            // so entries can be added or counted without a check.
            this.MachineToolLengths = new List<MachineToolLengthConfig>();
        }

        public Object Clone()
        {
            return PubClass.Clone(this);
        }
    }

    public class CallMachineToolLengthConfigs
    {
        /// <summary>
        /// Forwards straight to ConfigData, so each call returns whatever that initializer builds
        /// at that moment.
        /// </summary>
        public static List<MachineToolLengthConfig> LoadDataStaticMethod()
        {
            return ConfigData.InitMachineToolLengthConfig();
        }
    }


    [Serializable]
    [MultilingualAttribute("Machine tool length", "机器刀具长度", "Machine tool length", "機械の刃物の長さ")]
    public class MachineToolLengthConfig : iClone
    {
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Number", "编号", "Number", "番号")]
        [ShowOnColumnAttribute(false)]
        public int ID { get; set; } = 1;

        private string _name;
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Name", "名称", "Name", "お名前")]
        [ShowOnColumnAttribute(false)]
        public string Name
        {
            get
            {
                if (_name == null)
                    _name = "ToolName";
                return _name;
            }
            set { _name = value; }
        }

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Tool number", "刀具号", "Tool number", "工具番号")]
        [ShowOnColumnAttribute(true)]
        public int ToolNumber { get; set; }

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Tool length", "刀具长度", "Tool length", "工具の長さ")]
        [ShowOnColumnAttribute(true)]
        public double ToolLength { get; set; }

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Tool flute length", "刀刃长度", "Tool flute length", "刃の長さ")]
        [ShowOnColumnAttribute(true)]
        public double ToolFluteLength { get; set; }

        public Object Clone()
        {
            return PubClass.Clone(this);
        }
    }
}
