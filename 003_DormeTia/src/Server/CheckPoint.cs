/*
 * Holds one measured point stored in CheckBill.CheckPoints, with its IDs and codes, X, Y, Z, I, J,
 * K, tolerance limits, retreat distance, probe and stylus data, and face, craft and workstation
 * labels. IsOffsetSparkGap starts true only for points built with new, and a loaded point whose
 * file lacks that element reads false.
 */
using System;
using System.Runtime.Serialization;

namespace DormeTia.Server
{
    [DataContract]
    public class CheckPoint
    {
        [DataMember]
        public string ElectrodeId { get; set; }
        /// <summary>
        /// Members with an initializer start as empty strings only when built with new.
        /// ElectrodeId, Creater, CheckCraftType, CheckHeadName and CheckPinName have none and start
        /// as null.
        /// </summary>
        [DataMember]
        public string PointType { get; set; }=string.Empty;
        [DataMember]
        public string Creater { get; set; }
        [DataMember]
        public DateTime CreateAt { get; set; }
        /// <summary>
        /// This is a string, while CheckBill.MainCheckCraftType uses CheckPointCraftTypeEnum.
        /// </summary>
        [DataMember]
        public string CheckCraftType { get; set; }
        /// <summary>
        /// Defaults to 0, so a point whose ID was never set looks the same as point 0.
        /// </summary>
        [DataMember]
        public int PointId { get; set; }
        [DataMember]
        public string PointCode { get; set; } = string.Empty;
        [DataMember]
        public string DirectionName { get; set; } = string.Empty;
        /// <summary>
        /// ToleranceMax and ToleranceMin are stored independently, and nothing here keeps Min at or
        /// below Max.
        /// </summary>
        [DataMember]
        public double ToleranceMax { get; set; }
        [DataMember]
        public double ToleranceMin { get; set; }
        [DataMember]
        public double X { get; set; }
        [DataMember]
        public double Y { get; set; }
        [DataMember]
        public double Z { get; set; }

        /// <summary>
        /// 是否偏移放电间隙
        /// </summary>
        [DataMember]
        public bool IsOffsetSparkGap { get; set; } = true;

        [DataMember]
        public double I { get; set; }
        [DataMember]
        public double J { get; set; }
        [DataMember]
        public double K { get; set; }

        /// <summary>
        /// 退刀距离
        /// </summary>
        [DataMember]
        public double RetreatDistance { get; set; }

        /// <summary>
        /// 测头名称
        /// </summary>
        [DataMember]
        public string CheckHeadName { get; set; }
        /// <summary>
        /// 测针名称
        /// </summary>
        [DataMember]
        public string CheckPinName { get; set; }

        [DataMember]
        public double CheckPinI { get; set; }
        [DataMember]
        public double CheckPinJ { get; set; }
        [DataMember]
        public double CheckPinK { get; set; }
        [DataMember]
        public double CheckPinAngleA { get; set; }
        [DataMember]
        public double CheckPinAngleB { get; set; }
        [DataMember]
        public double CheckPinRadius { get; set; }
        /// <summary>
        /// DataType and FaceType are free text strings with the same names and types as the
        /// matching members of ElectrodeCheckResult.
        /// </summary>
        [DataMember]
        public string DataType { get; set; } = string.Empty;
        [DataMember]
        public string FaceType { get; set; } = string.Empty;

        /// <summary>
        /// 主工艺面类型
        /// </summary>
        [DataMember]
        public string WorkFaceType { get; set; } = string.Empty;

        /// <summary>
        /// 是否无治具
        /// </summary>
        [DataMember]
        public bool IsWithoutFixture { get; set; } =false;

        /// <summary>
        /// 工位
        /// </summary>
        [DataMember]
        public string Workstation { get; set; }=string.Empty;
    }
}
