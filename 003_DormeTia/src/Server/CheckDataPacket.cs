/*
 * Holds a saved electrode measurement packet: the electrode ID, Z reference values, shape height,
 * the check-point center type and the list of CheckBill records. It also carries the creator,
 * dates and paths from DataFileBase.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DormeTia.Server
{
    /// <summary>
    /// 记录数据包
    /// </summary>
    [DataContract]
    [KnownType(typeof(CheckDataPacket))]
    public class CheckDataPacket: DataFileBase
    {
        /// <summary>
        /// 电极编号
        /// </summary>
        [DataMember]
        public string Electorde_ID { get; set; }

        /// <summary>
        /// 电极EDM基准平面Z坐标点
        /// </summary>
        [DataMember]
        public string ElectrodeEDMZPoint { get; set; } = string.Empty;

        /// <summary>
        /// 型状区域最大值
        /// </summary>
        [DataMember]
        public double Shape_Height_Maximun { get; set; }
       
        /// <summary>
        /// 基准面Z坐标点最大值
        /// </summary>
        [DataMember]
        public double Datum_Plane_Z_Maximun { get; set; }
        
     
        /// <summary>
        /// 记录单
        /// </summary>
        [DataMember]
        public List<CheckBill> CheckBills { get; set; }
        /// <summary>
        /// 检测中心类型
        /// </summary>
        [DataMember]
        public CheckPointCenterTypeEnum CheckPointCenterType { get; set; }= CheckPointCenterTypeEnum.Middle;

        /// <summary>
        ///  构造函数
        /// </summary>
        public CheckDataPacket()
        {
            // New packets start with an empty bill list and CheckPointCenterType set to Middle.
            // Packets read by DataContractSerializer skip both defaults and keep what the file
            // held.
            CheckBills = new List<CheckBill>();
        }
    }
}
