/*
 * Extends CheckBill for a part with its check data and an image path. A new bill gets its lists
 * from CheckBill's constructor, while PartCheckData starts null.
 */
using System.Runtime.Serialization;
namespace DormeTia.Server
{
    [DataContract]
    [KnownType(typeof(PartCheckBill))]
    public class PartCheckBill:CheckBill
    {
        /// <summary>
        /// 零件记录数据
        /// </summary>
        [DataMember]
        public PartCheckData PartCheckData { get; set; }

        /// <summary>
        /// 图片地址
        /// </summary>
        [DataMember]
        public string ImagePath{ get; set; }

    }
}
