/*
 * Part counterpart of CheckDataPacket: a part ID, the maximum datum-plane Z, check-point centers
 * kept as one string and a list of PartCheckBill records, under the DataFileBase header.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DormeTia.Server
{
    /// <summary>
    /// 零件记录数据包
    /// </summary>
    [DataContract]
    [KnownType(typeof(PartCheckDataPacket))]
    public class PartCheckDataPacket : DataFileBase
    {
        /// <summary>
        /// 零件编号
        /// </summary>
        [DataMember]
        public string Part_ID { get; set; }

        /// <summary>
        /// 基准面Z坐标点最大值
        /// </summary>
        [DataMember]
        public double Datum_Plane_Z_Maximun { get; set; }

        /// <summary>
        /// 检测中心集合
        /// </summary>
        [DataMember]
        public string CheckPointCenters { get; set; }

        /// <summary>
        /// 零件记录单集合
        /// </summary>
        [DataMember]
        public List<PartCheckBill> PartCheckBills { get; set; }

        /// <summary>
        /// 零件数据包构造函数
        /// </summary>
        public PartCheckDataPacket()
        {
            // Only packets built with new start with this empty list. Deserialized packets keep
            // whatever the file held, which may be null.
            PartCheckBills = new List<PartCheckBill>();
        }
    }
}
