/*
 * Describes one row of program data: name, tool, side and floor stock, machining method, reference
 * tool, spindle speed, feed, depth, stepover, maximum value and tolerance. ShowOnColumn places
 * most values in numbered columns 0 to 11. The enums MachiningMethod and StepoverType are the
 * stored values. MachiningMethodString and StepoverTypeString read display names from them and
 * carry XmlIgnore, so only the enums go to XML.
 */
using DormeTia;
using System.Xml.Serialization;

namespace GalnoZo.CAM
{
    public class ProgramDataItem
    {
        [Multilingual("Name", "名称", "名称")]
        [ShowOnColumn(true, 0, 110)]
        public string Name { get; set; }

        [Multilingual("Tool", "刀具", "工具")]
        [ShowOnColumn(true, 1, 80)]
        public string Tool { get; set; }

        [Multilingual("Side Stock", "侧余量", "侧余量")]
        [ShowOnColumn(true, 2, 50)]
        public double PartSideStock { get; set; }

        [Multilingual("Floor Stock", "底余量", "底余裕")]
        [ShowOnColumn(true, 3, 50)]
        public double PartFloorStock { get; set; }

        [Multilingual("Method", "加工方法", "方法")]
        public MachiningMethodType MachiningMethod { get; set; }

        [Multilingual("Method", "方法", "方法")]
        [ShowOnColumn(false, 4, 50)]
        [XmlIgnore]
        public string MachiningMethodString
        {
            // Looks up, by reflection, the enum field whose name matches the current value and
            // asks PubClass.GetItemDispName for its label; if the value is not a defined member,
            // ToString yields a number and GetField returns null for it.
            get
            {
                System.Type type = typeof(MachiningMethodType);
                return PubClass.GetItemDispName(type.GetField(MachiningMethod.ToString()));
            }
        }

        [Multilingual("Reference Tool", "参考刀具", "参考工具")]
        [ShowOnColumn(true, 5, 50)]
        public string ReferenceTool { get; set; }

        [Multilingual("Spindle Speed", "速度", "速度")]
        [ShowOnColumn(false, 6, 50)]
        public double SpindleSpeed { get; set; }

        [Multilingual("Rough Feed Rates", "进给率", "送り速度")]
        [ShowOnColumn(false, 7, 50)]
        public double FeedRates { get; set; }

        [Multilingual("Depth", "深度", "深度")]
        [ShowOnColumn(false, 8, 50)]
        public double DepthPerCut { get; set; }



        [Multilingual("Stepover Type", "步距", "ステップタイプ")]
        public StepoverTypeEnum StepoverType { get; set; }

        [Multilingual("Stepover Type", "步距", "ステップタイプ")]
        [ShowOnColumn(false, 9, 50)]
        [XmlIgnore]
        public string StepoverTypeString
        {
            // Same reflection lookup as MachiningMethodString, here on StepoverType, with the same
            // null FieldInfo for an undefined value.
            get
            {
                System.Type type = typeof(StepoverTypeEnum);
                return PubClass.GetItemDispName(type.GetField(StepoverType.ToString()));
            }
        }

        [Multilingual("Max Value", "距离", "距離")]
        [ShowOnColumn(false, 10, 50)]
        public double MaximumValue { get; set; }

        [Multilingual("Tolerance", "公差", "公差")]
        [ShowOnColumn(true, 11, 50)]
        public double Tolerance { get; set; }

        /// <summary>
        /// Unlike the other stored values, this one has neither a Multilingual nor a ShowOnColumn
        /// attribute.
        /// </summary>
        public ProgramDataTypeEnum ProgramDataType { get; set; }



    }
}
