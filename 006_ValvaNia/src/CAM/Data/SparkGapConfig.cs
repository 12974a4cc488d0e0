namespace ValvaNia.CAM.Data
{
    /// <summary>
    /// 火花间隙配置
    /// </summary>
    public class SparkGapConfig
    {
        /// <summary>
        /// 粗加工是否启用
        /// </summary>
        public bool Rough { get; set; } = false;

        /// <summary>
        /// 半精加工是否启用
        /// </summary>
        public bool SemiFinish { get; set; } = false;

        /// <summary>
        /// 精加工是否启用
        /// </summary>
        public bool Fine { get; set; } = false;

        /// <summary>
        /// 粗加工火花间隙
        /// </summary>
        public double RoughGap { get; set; } = 0d;

        /// <summary>
        /// 半精加工火花间隙
        /// </summary>
        public double SemiFinishGap { get; set; } = 0d;

        /// <summary>
        /// 精加工火花间隙
        /// </summary>
        public double FinishGap { get; set; } = 0d;
    }
}
