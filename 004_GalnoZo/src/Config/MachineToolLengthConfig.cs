/*
 * One entry in a machine's tool-length list: a tool number, the tool's length, and its flute
 * length, plus a name and an ID. The name defaults to "ToolName" and the ID to 1. The three
 * numbers are shown in columns and start at 0; the name and ID are not shown in columns.
 */
using DormeTia;
using System;

namespace GalnoZo.Config
{
    [Serializable()]
    [Multilingual("Machine tool length", "机器刀具长度", "Machine tool length", "機械の刃物の長さ")]
    public class MachineToolLengthConfig : iClone
    {
        /// <summary>
        /// Null means unset; the getter replaces it with "ToolName" and keeps that value.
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
                    _name = "ToolName";
                }

                return _name;
            }
            set
            {
                _name = value;
            }
        }
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
		[ShowOnColumn(false)]
		public int ID { get; set; } = 1;
        /// <summary>
        /// 刀具号
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Tool number", "刀具号", "Tool number", "工具番号")]
        [ShowOnColumn(true)]
        public int ToolNumber { get; set; }
        /// <summary>
        /// 刀具长度
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Tool length", "刀具长度", "Tool length", "工具の長さ")]
        [ShowOnColumn(true)]
        public double ToolLength { get; set; }
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Tool flute length", "刀刃长度", "Tool flute length", "刃の長さ")]
        [ShowOnColumn(true)]
        public double ToolFluteLength { get; set; }

        /// <summary>
        /// Copying is handed to PubClass.Clone.
        /// </summary>
        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }
}
