/*
 * Holds one electrode's measurement result and the configuration of a label that shows such
 * results. MeasurementResultData is a serializable record of identifiers and deviations. It is
 * either left empty or filled from an ElectrodeInformation, with every numeric value rounded to
 * three decimals. MeasurementResultLabel pairs a property name with display text, a position, a
 * label type and an alignment on the annotation. It inherits text styling from TextStyleBase and
 * copies itself through PubClass.Clone.
 */
using DormeTia;
using DormeTia.Server;
using NXOpen;
using System;

namespace GalnoZo.Config.Measurement
{
    [Serializable]
    public class MeasurementResultData
    {
        [MultilingualAttribute("Deviation Horizontal", "水平偏差", "Deviation Horizontal", "水平偏差")]
        public decimal DeviationHorizontal { get; set; }
        [MultilingualAttribute("Deviation Vertical", "垂直偏差", "Deviation Vertical", "垂直偏差")]
        public decimal DeviationVertical { get; set; }
        [MultilingualAttribute("Electrode ID", "电极编号", "Electrode ID", "電極番号")]
        public string ElectrodeID { get; set; } = string.Empty;
        [MultilingualAttribute("Barcode ID", "条码编号", "Barcode ID", "バーコード番号")]
        public string BarcodeId { get; set; } = string.Empty;
        [MultilingualAttribute("Gap Type", "间隙类型", "Gap Type", "隙間の種類")]
        public string GapType { get; set; } = string.Empty;
        [MultilingualAttribute("X Axis Deviation", "X轴偏差", "X Axis Deviation", "X軸偏差")]
        public decimal XAxisDeviation { get; set; }
        [MultilingualAttribute("Y Axis Deviation", "Y轴偏差", "Y Axis Deviation", "Y軸偏差")]
        public decimal YAxisDeviation { get; set; }
        [MultilingualAttribute("Z Axis Deviation", "Z轴偏差", "Z Axis Deviation", "Z軸偏差")]
        public decimal ZAxisDeviation { get; set; }
        [MultilingualAttribute("C Axis Deviation", "C轴偏差", "C Axis Deviation", "C軸偏差")]
        public decimal CAxisDeviation { get; set; }
        [MultilingualAttribute("Theoretical spark gap", "理论火花间隙", "Theoretical spark gap", "理論的なスパークギャップ")]
        public decimal TheoreticalSparkGap { get; set; }
        [MultilingualAttribute("RFID Code", "RFID代码", "RFID Code", "RFIDコード")]
        public string RFIDCode { get; set; } = string.Empty;


        /// <summary>
        /// Leaves the strings at string.Empty and every decimal at zero.
        /// </summary>
        public MeasurementResultData()
        {

        }
        /// <summary>
        /// Reads the argument directly, so passing null throws NullReferenceException. The property
        /// initializers run before this body, so a null PoleId, BarcodeId, PoleName or IDCodeRFID
        /// replaces the string.Empty default with null.
        /// </summary>
        public MeasurementResultData(ElectrodeInformation electrodeInformation)
        {
            // ElectrodeID is taken from PoleId and GapType from PoleName, not from fields of the
            // same name.
            ElectrodeID = electrodeInformation.PoleId;
            BarcodeId = electrodeInformation.BarcodeId;
            GapType = electrodeInformation.PoleName;
            // Math.Round on decimal rounds midpoints to even, so 1.2345 becomes 1.234 and 1.2355
            // becomes 1.236.
            DeviationHorizontal = Math.Round(electrodeInformation.DeviationHorizontal, 3);
            DeviationVertical = Math.Round(electrodeInformation.DeviationVertical, 3);
            XAxisDeviation = Math.Round(electrodeInformation.XAxis, 3);
            YAxisDeviation = Math.Round(electrodeInformation.YAxis, 3);
            ZAxisDeviation = Math.Round(electrodeInformation.ZAxis, 3);
            CAxisDeviation = Math.Round(electrodeInformation.CAxis, 3);
            // TheoreticalSparkGap is taken from DesignGap.
            TheoreticalSparkGap = Math.Round(electrodeInformation.DesignGap, 3);
            RFIDCode = electrodeInformation.IDCodeRFID;
        }

    }

    [Serializable]
    [Multilingual("Measurement result label", "测量结果标签", "Measurement result label", "測定結果ラベル")]
    public class MeasurementResultLabel : TextStyleBase, iClone
    {


        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号"), ShowOnColumn(false)]
        public int ID { get; set; }
        /// <summary>
        /// Backing field for Name, which stays null until the getter first reads it.
        /// </summary>
        private string _name;

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name: Corresponding NX property name", "NX属性名称", "Name", "名前:対応するNXプロパティ名"), SingleFromList("Text", "Name", typeof(PropertyNameData), "MeasurementResultPropertys"), ShowOnColumn(false)]
        public string Name
        {
            get
            {
                // A null name, whether never set or assigned null, is replaced by "View" and
                // stored on first read, so the getter never returns null.
                if (_name == null)
                {
                    _name = "View";
                }
                return _name;
            }
            set { _name = value; }

        }

        /// <summary>
        /// The copy is made by PubClass.Clone, typed to this class.
        /// </summary>
        public object Clone()
        {
            return PubClass.Clone<MeasurementResultLabel>(this);
        }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("View Position", "显示文本", "View Position", "ビューの位置"), SingleFromList("DisplayText", "DisplayText", typeof(PropertyNameData), "MeasurementResultPropertys"), ShowOnColumn(false)]
        public string DisplayText { get; set; }


        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Label Position X", "标签位置X", "Label Position X", "ラベルの位置 X"), ShowOnColumn(false)]
        public double LabelPositionX { get; set; }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Label Position Y", "标签位置Y", "Label Position Y", "ラベルの位置 Y"), ShowOnColumn(false)]
        public double LabelPositionY { get; set; }
        /// <summary>
        /// New labels start as property labels.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Label Type", "标签类别", "Label Type", "タグカテゴリ"), RadioFromEnum, ShowOnColumn(false)]
        public ViewLableTypeEnum ViewLableType { get; set; } = ViewLableTypeEnum.Property;


        /// <summary>
        /// New labels start aligned at the middle left of the annotation.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Alignment position on the annotation", "注释上的对齐位置", "Alignment position on the annotation", "コメント上の位置合わせ"), RadioFromEnum]
        public AlignmentPositionNX AlignmentPosition { get; set; } = AlignmentPositionNX.MidLeft;

    }
}
