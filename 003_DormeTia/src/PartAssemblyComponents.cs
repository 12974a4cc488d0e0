using System.ComponentModel;
using System.Runtime.Serialization;

namespace DormeTia
{
    /// <summary>
    /// 零件图装配组件
    /// </summary>
    [Multilingual(
    @"Dpart assembly assembly",
    "零件装配组件",
    "部品組立部品"
    )]
    [DataContract]
    [KnownType(typeof(PartAssemblyComponents))]
    public class PartAssemblyComponents: ElectrodeAssemblyComponents
    {
        /// <summary>
        /// 零件编号
        /// </summary>
        [Multilingual(
        @"Part Number",
        "零件编号",
        "部品番号"
        )]
        [DataMember]
        public string Part_ID { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        [Multilingual(
        @"Specifications",
        "规格",
        "仕様"
        )]
        [DataMember]
        [ShowOnColumn(false, 9)]
        public string Specs { get; set; }

        /// <summary>
        /// 材料规格
        /// </summary>
        [Multilingual(
        @"Material specification",
        "材料规格",
        "材料仕様"
        )]
        [ShowOnColumn(false,8)]
        [DataMember]
        public string Material_Spec { get; set; }

        /// <summary>
        /// 重量
        /// </summary>
        [Multilingual(
        @"weight",
        "重量",
        "重量"
        )]
        public double ObjectWeight { get; set; }



        /// <summary>
        /// 钳工
        /// </summary>
        [Multilingual(
        @"fitter",
        "钳工",
        "フィッター"
        )]
        public string Fitter { get; set; }

        /// <summary>
        /// 设计者
        /// </summary>
        [Multilingual(
        @"designer",
        "设计者",
        "デザイナー"
        )]
        public string Designer { get; set; }

        /// <summary>
        /// 零件数量
        /// </summary>
        [Multilingual(
        @"Parts Quantity",
        "零件数量",
        "パーツ数"
        )]
        public int Number_Of_Parts { get; set; }


        /// <summary>
        /// 材质
        /// </summary>
        [Multilingual(
        @"material",
        "材质",
        "素材"
        )]
        public string Materials { get; set; }
    }


}
