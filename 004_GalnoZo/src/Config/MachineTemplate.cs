/*
 * Describes one machine: its name and number, the output file extension, which post processor to
 * use, the materials it accepts, and a list of tool lengths. The choices for the post processor
 * are read through the PostProcessors property, which calls ConfigData.LoadNxPostProcessor each
 * time it is read. The tool-length list starts empty in the constructor, and the Callback
 * attribute names a helper class whose static method returns
 * ConfigData.InitMachineToolLengthConfig().
 */
using DormeTia;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GalnoZo.Config
{
    [Serializable()]
    [Multilingual("Machine Template", "机床模板", "Machine Template", "工作機械テンプレート")]
    public class MachineTemplate : iClone
    {
        /// <summary>
        /// A null name falls back to "Machine" in the getter.
        /// </summary>
        private string _name;
        /// <summary>
        /// Name
        /// </summary>
		[ConfigType("General", "常规", "General", "通常")]
		[Multilingual("Name", "名称", "Name", "お名前")]
		[ShowOnColumn(false)]
		public string Name
        {
            get
            {
                if (_name == null)
                {
                    _name = "Machine";
                }

                return _name;
            }
            set
            {
                _name = value;
            }
        }
        /// <summary>
        /// Defaults to 1.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
		[Multilingual("Number", "编号", "Number", "番号")]
		[ShowOnColumn(false)]
		public int ID { get; set; } = 1;
        /// <summary>
		/// Extension
		/// </summary>
		[ConfigType("General", "常规", "General", "通常")]
		[Multilingual("Extension", "后缀名", "Extension", "拡張子")]
		[ShowOnColumn(false)]
		public string Extension { get; set; } = ".nc";
        /// <summary>
        /// Post name
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
		[Multilingual("Post name", "后处理名称", "Post name", "後処理名")]
        [SingleFromStrings("PostProcessors")]
        [ShowOnColumn(false)]
        public string PostName { get; set; }

        /// <summary>
		/// 钢料
		/// </summary>
		[ConfigType("Option", "选项", "Option", "オプション")]
		[Multilingual("Steel", "钢料", "Steel", "鋼材")]
		[ShowOnColumn(true)]
		public bool IsSteel { get; set; } = true;

		/// <summary>
		/// 铜料
		/// </summary>
		[ConfigType("Option", "选项", "Option", "オプション")]
		[Multilingual("Copper", "铜料", "Copper", "銅材")]
		[ShowOnColumn(true)]
		public bool IsCopper { get; set; } = true;
		/// <summary>
		/// 石墨
		/// </summary>
		[ConfigType("Option", "选项", "Option", "オプション")]
		[Multilingual("Graphite", "石墨", "Graphite", "グラファイト")]
		[ShowOnColumn(true)]
		public bool IsGraphite { get; set; } = true;

		/// <summary>
		/// The Callback attribute points at CallMachineToolLengthConfigs, which returns the list
		/// built by ConfigData.InitMachineToolLengthConfig().
		/// </summary>
		[Multilingual("Machine tool length", "机器刀具长度", "Machine tool length", "機械の刃物の長さ")]
        [Callback(typeof(CallMachineToolLengthConfigs))]
        public List<MachineToolLengthConfig> MachineToolLengths { get; set; }

		/// <summary>
		/// Read-only and kept out of XML; its value is computed afresh on every read.
		/// </summary>
		[Multilingual("Post processors", "后处理", "Post processors", "後処理")]
        [XmlIgnore]
        public string PostProcessors
        {
            get
            {
                return ConfigData.LoadNxPostProcessor();
            }
        }
        /// <summary>
        /// Creates the list here so a new template never has a null MachineToolLengths.
        /// </summary>
        public MachineTemplate()
        {
            MachineToolLengths = new List<MachineToolLengthConfig>();
        }

        /// <summary>
        /// Copying is handed to PubClass.Clone.
        /// </summary>
        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }

    /// <summary>
    /// Exposes the tool-length source as a static method, the type named by the Callback attribute
    /// on MachineToolLengths.
    /// </summary>
    public class CallMachineToolLengthConfigs
    {
        public static List<MachineToolLengthConfig> LoadDataStaticMethod()
        {
            return ConfigData.InitMachineToolLengthConfig();
        }
    }
}
