namespace DorlaRen
{
    /// <summary>
    /// 安排转电火花使用的
    /// </summary>
    public class Sm_BillListPrintDTO : Sm_BillList
    {
        /// <summary>
        /// 电极码
        /// </summary>
        public string ElectrodeFineSize { get; set; }
        /// <summary>
        /// 精加工单边
        /// </summary>
        public decimal FineGap { get; set; }
        /// <summary>
        /// 中加工单边
        /// </summary>
        public decimal MediumGap { get; set; }
        /// <summary>
        /// 粗加工单边
        /// </summary>
        public decimal RoughGap { get; set; }
        /// <summary>
        /// 是否只有电火花工序
        /// </summary>
        public bool OnlyEDM { get; set; }
    }
}
