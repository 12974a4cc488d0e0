/*
 * Holds a list of ProgramDataItem rows, each recording name, tool, stock, method, spindle speed,
 * feed rate, depth, stepover and tolerance. Two read-only properties turn the MachiningMethod and
 * StepoverType enum values into display text through reflection and PubClass.GetItemDispName.
 * These properties are marked XmlIgnore, so XML serialization keeps only the enum values, and the
 * display text is rebuilt on every read. The ProgramData constructor creates the item list, so
 * rows can be appended at once.
 */
using DormeTia;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GalnoZo.CAM
{
    #region ProgramData
    /// <summary>
    /// 程序数据
    /// </summary>
    public class ProgramData
    {
        /// <summary>
        /// 程序数据项
        /// </summary>
        public List<ProgramDataItem> Items { get; set; }
        public ProgramData()
        {
            // Items starts as an empty list, so a new ProgramData can be filled without a null
            // check.
            Items = new List<ProgramDataItem>();
        }
    }

    /// <summary>
    /// 程序数据项
    /// </summary>
    public class ProgramDataItem
    {
        /// <summary>
        /// 工艺名称
        /// </summary>
        [MultilingualAttribute("Name", "名称", "名称")]
        [ShowOnColumn(true, 0, 110)]
        public string Name { get; set; }

        /// <summary>
        /// 工艺刀具
        /// </summary>
        [MultilingualAttribute("Tool", "刀具", "工具")]
        [ShowOnColumn(true, 1, 80)]
        public string Tool { get; set; }

        /// <summary>
        /// 侧余量
        /// </summary>
        [MultilingualAttribute("Side Stock", "侧余量", "侧余量")]
        [ShowOnColumn(true, 2, 50)]
        public double PartSideStock { get; set; }

        /// <summary>
        /// 底余量
        /// </summary>
        [MultilingualAttribute("Floor Stock", "底余量", "底余裕")]
        [ShowOnColumn(true, 3, 50)]
        public double PartFloorStock { get; set; }

        /// <summary>
        /// 加工方法
        /// </summary>
        [MultilingualAttribute("Method", "加工方法", "方法")]
        public MachiningMethodType MachiningMethod { get; set; }

        /// <summary>
        /// 加工方法字符串
        /// </summary>
        [MultilingualAttribute("Method", "方法", "方法")]
        [ShowOnColumn(false, 4, 50)]
        [XmlIgnore]
        public string MachiningMethodString
        {
            get
            {
                // The display text is found through the enum's field. ToString gives the member
                // name, GetField looks up the field of that name on MachiningMethodType, and the
                // result of PubClass.GetItemDispName for that field is returned.
                Type t = typeof(MachiningMethodType);
                // If MachiningMethod holds a number that is not a defined member, ToString returns
                // digits, GetField finds no such field, and null is passed on.
                string str = PubClass.GetItemDispName(t.GetField(MachiningMethod.ToString()));
                return str;
            }
        }

        /// <summary>
        /// 参考刀具
        /// </summary>
        [MultilingualAttribute("Reference Tool", "参考刀具", "参考工具")]
        [ShowOnColumn(true, 5, 50)]
        public string ReferenceTool { get; set; }
        /// <summary>
        /// 主轴速度
        /// </summary>
        [MultilingualAttribute("Spindle Speed", "速度", "速度")]
        [ShowOnColumn(false, 6, 50)]
        public double SpindleSpeed { get; set; }
        /// <summary>
        /// 切削进给率
        /// </summary>
        [MultilingualAttribute("Rough Feed Rates", "进给率", "送り速度")]
        [ShowOnColumn(false, 7, 50)]
        public double FeedRates { get; set; }
        /// <summary>
        /// 每刀深度
        /// </summary>
        [MultilingualAttribute("Depth", "深度", "深度")]
        [ShowOnColumn(false, 8, 50)]
        public double DepthPerCut { get; set; }
        /// <summary>
        /// 步距类型
        /// </summary>
        [MultilingualAttribute("Stepover Type", "步距", "ステップタイプ")]
        public StepoverTypeEnum StepoverType { get; set; }

        /// <summary>
        /// 步距类型
        /// </summary>
        [MultilingualAttribute("Stepover Type", "步距", "ステップタイプ")]
        [ShowOnColumn(false, 9, 50)]
        [XmlIgnore]
        public string StepoverTypeString
        {
            get
            {
                // Same lookup as MachiningMethodString, here applied to StepoverType and
                // StepoverTypeEnum. It is computed on each read and never stored.
                Type t = typeof(StepoverTypeEnum);
                string str = PubClass.GetItemDispName(t.GetField(StepoverType.ToString()));
                return str;
            }
        }

        /// <summary>
        /// 最大值
        /// </summary>
        [MultilingualAttribute("Max Value", "距离", "距離")]
        [ShowOnColumn(false, 10, 50)]
        public double MaximumValue { get; set; }

        /// <summary>
        /// 公差
        /// </summary>
        [MultilingualAttribute("Tolerance", "公差", "公差")]
        [ShowOnColumn(true, 11, 50)]
        public double Tolerance { get; set; }

        /// <summary>
        /// 数据类型
        /// </summary>
        public ProgramDataTypeEnum ProgramDataType { get; set; }

    }
    #endregion
}
