namespace DormeTia.Server
{
    /// <summary>
    /// 零件清单的一行, as uploaded to the automation server.
    /// </summary>
    public class PartListRecord
    {
        /// <summary>
        /// 零件编号
        /// </summary>
        public string PartId { get; set; }

        /// <summary>
        /// 模具编号
        /// </summary>
        public string MouldId { get; set; }

        /// <summary>
        /// 零件名称
        /// </summary>
        public string PartName { get; set; }

        /// <summary>
        /// 英文名称
        /// </summary>
        public string EnglishName { get; set; }

        /// <summary>
        /// 组件名称
        /// </summary>
        public string ComponentName { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string Specification { get; set; }

        /// <summary>
        /// 材料
        /// </summary>
        public string Material { get; set; }

        /// <summary>
        /// 热处理
        /// </summary>
        public string HeatTreatment { get; set; }

        /// <summary>
        /// 材料类别
        /// </summary>
        public string MaterialCategory { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 图片 (Base64)
        /// </summary>
        public string ImageBase64 { get; set; }

        /// <summary>
        /// 图片后缀, e.g. ".png"
        /// </summary>
        public string ImageSuffix { get; set; }
    }
}
