namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// 平移方向
    /// </summary>
    public enum TranslationParameterEnum
    {
        /// <summary>
        /// X轴正方向
        /// </summary>
        X,
        /// <summary>
        /// Y轴正方向
        /// </summary>
        Y,
        /// <summary>
        /// X轴负方向
        /// </summary>
        nX,
        /// <summary>
        /// Y轴负方向
        /// </summary>
        nY
    }
}
