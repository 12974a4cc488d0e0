namespace DorlaRen
{
    /// <summary>
    /// Adds the fine electrode size, the one-side spark gap for each stage and the EDM-only flag to
    /// a bill list row.
    /// </summary>
    public class Sm_BillListPrintDTO : Sm_BillList
    {
        /// <summary>
        /// 精加工电极直径
        /// </summary>
        public string ElectrodeFineSize { get; set; }

        /// <summary>
        /// 精加工单边放电间隙
        /// </summary>
        public decimal FineGap { get; set; }

        /// <summary>
        /// 半精加工单边放电间隙
        /// </summary>
        public decimal MediumGap { get; set; }

        /// <summary>
        /// 粗加工单边放电间隙
        /// </summary>
        public decimal RoughGap { get; set; }

        /// <summary>
        /// 是不是只有需要放电加工
        /// </summary>
        public bool OnlyEDM { get; set; }
    }
}
