/*
 * Carries one electrode's measurement result: the horizontal, vertical and X/Y/Z/C axis
 * deviations, the theoretical spark gap, and the electrode, barcode, gap-type and RFID
 * identifiers. The second constructor copies these from an ElectrodeInformation and rounds every
 * numeric value to three decimal places, while the parameterless one leaves the property defaults
 * in place.
 */
using DormeTia;
using DormeTia.Server;
using System;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;

namespace GalnoZo.Config.Measurement
{
    /// <summary>
    /// 测量结果
    /// </summary>
    [Serializable]
    public class MeasurementResultData
    {
        /// <summary>
        /// 水平偏差
        /// </summary>
        [Multilingual("Deviation Horizontal", "水平偏差", "Deviation Horizontal", "水平偏差")]
        public decimal DeviationHorizontal { get; set; }
        /// <summary>
        /// 垂直度偏差
        /// </summary>
        [Multilingual("Deviation Vertical", "垂直偏差", "Deviation Vertical", "垂直偏差")]
        public decimal DeviationVertical { get; set; }
        /// <summary>
        /// X轴偏差
        /// </summary>
        [Multilingual("X Axis Deviation", "X轴偏差", "X Axis Deviation", "X軸偏差")]
        public decimal XAxisDeviation { get; set; }
        /// <summary>
        ///Y轴偏差
        /// </summary>
        [Multilingual("Y Axis Deviation", "Y轴偏差", "Y Axis Deviation", "Y軸偏差")]
        public decimal YAxisDeviation { get; set; }
        /// <summary>
        /// Z轴偏差
        /// </summary>
        [Multilingual("Z Axis Deviation", "Z轴偏差", "Z Axis Deviation", "Z軸偏差")]
        public decimal ZAxisDeviation { get; set; }
        /// <summary>
        /// C轴偏差
        /// </summary>
        [Multilingual("C Axis Deviation", "C轴偏差", "C Axis Deviation", "C軸偏差")]
        public decimal CAxisDeviation { get; set; }
        /// <summary>
        /// 电极编号
        /// </summary>
        [Multilingual("Electrode ID", "电极编号", "Electrode ID", "電極番号")]
        public string ElectrodeID { get; set; } = string.Empty;
        /// <summary>
        /// 条码编号
        /// </summary>
        [Multilingual("Barcode ID", "条码编号", "Barcode ID", "バーコード番号")]
        public string BarcodeId { get; set; } = string.Empty;
       
        /// <summary>
        /// 理论火花间隙
        /// </summary>
        [Multilingual("Theoretical spark gap", "理论火花间隙", "Theoretical spark gap", "理論的なスパークギャップ")]
        public decimal TheoreticalSparkGap { get; set; }
        /// <summary>
        /// 间隙类型
        /// </summary>
        [Multilingual("Gap Type", "间隙类型", "Gap Type", "隙間の種類")]
        public string GapType { get; set; } = string.Empty;
        /// <summary>
        /// RFID代码
        /// </summary>
        [Multilingual("RFID Code", "RFID代码", "RFID Code", "RFIDコード")]
        public string RFIDCode { get; set; } = string.Empty;
        /// <summary>
        /// Leaves every decimal at zero and every string at string.Empty from the initializers.
        /// </summary>
        public MeasurementResultData()
        {
        }
        /// <summary>
        /// Property initializers run before this body, so a null string on the source replaces the
        /// empty default with null. A null electrodeInformation throws NullReferenceException at
        /// the first read.
        /// </summary>
        public MeasurementResultData(ElectrodeInformation  electrodeInformation)
        {
            this.ElectrodeID= electrodeInformation.PoleId;
            this.BarcodeId= electrodeInformation.BarcodeId;
            // GapType is filled from PoleName, not from a field named after the gap type.
            this.GapType= electrodeInformation.PoleName;
            // Because each result goes into a decimal property, these are decimal Math.Round
            // calls, which round midpoints to even: 1.2345 becomes 1.234, 1.2355 becomes 1.236,
            // and 1.23449 becomes 1.234.
            this.DeviationHorizontal = Math.Round(electrodeInformation.DeviationHorizontal,3);
            this.DeviationVertical = Math.Round( electrodeInformation.DeviationVertical,3);
            this.XAxisDeviation = Math.Round(electrodeInformation.XAxis,3);
            this.YAxisDeviation = Math.Round(electrodeInformation.YAxis,3);
            this.ZAxisDeviation = Math.Round(electrodeInformation.ZAxis,3);
            this.CAxisDeviation = Math.Round(electrodeInformation.CAxis,3);
            // The source's design gap becomes the theoretical spark gap, with the same three-place
            // rounding.
            this.TheoreticalSparkGap = Math.Round(electrodeInformation.DesignGap,3);
            this.RFIDCode = electrodeInformation.IDCodeRFID;
        }
    }
}
