using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DormeTia.Server
{
    /// <summary>
    /// Material order for one mould. DemandDate and Remark carry [DataMember], so
    /// DataContractSerializer saves them. After loading, both take the saved values, since
    /// Remark's initializer does not run.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ElectrodeMaterialBill))]
    public class ElectrodeMaterialBill:DataFileBase
    {
        /// <summary>
        /// 订单编号
        /// </summary>
        [Multilingual("Order Number", "订单编号", "Order Number", "注文番号")]
        [DataMember]
        public string OrderNumber { get; set; }
        /// <summary>
        /// 模具编号
        /// </summary>
        [Multilingual("Mold number", "模具编号", "Mold number", "金型番号")]
        [DataMember]
        public string Mould_ID { get; set; }
        /// <summary>
        /// 客户
        /// </summary>
        [Multilingual("Customer", "客户", "Customer", "クライアント")]
        [DataMember]
        public string Customer { get; set; }

        /// <summary>
        /// 需求获取日期
        /// </summary>
        [Multilingual("Demand Date", "需求日期", "Demand Date", "必要日付")]
        [DataMember]
        public DateTime? DemandDate { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [Multilingual("Remark", "备注", "Remark", "備考")]
        [DataMember]
        public string Remark { get; set; } = string.Empty;
        /// <summary>
        /// 电极信息
        /// </summary>
        [DataMember]
        public List<ElectrodeMaterialBillList> Electrodes { get; set; }
        /// <summary>
        /// 电极属性
        /// </summary>
        [DataMember]
        public List<ElectrodeAttribute> ElectrodePropertys { get; set; }
        /// <summary>
        /// 电极图片
        /// </summary>
        [DataMember]
        public List<FileContent> Pictures { get; set; }
        /// <summary>
        /// 机器
        /// </summary>
        [DataMember]
        public string ClassBill { get; set; } = string.Empty;
        /// <summary>
        /// PR编号
        /// </summary>
        [DataMember]
        public string PrTaskBillId { get; set; } = string.Empty;
        /// <summary>
        /// The three lists start empty only on new bills. A loaded bill takes them from the file,
        /// and a list saved as null comes back null.
        /// </summary>
        public ElectrodeMaterialBill()
        {
            Electrodes = new List<ElectrodeMaterialBillList>();
            ElectrodePropertys = new List<ElectrodeAttribute>();
            Pictures = new List<FileContent>();
        }
    }
}
