namespace GalnoZo
{
    /// <summary>
    /// 接触面方式
    /// </summary>
    public enum ContactFaceTypeEnum
    {
        /// <summary>
        /// 精确
        /// </summary>
        Accurate,
        /// <summary>
        /// 快速
        /// </summary>
        Fast
    }
}
