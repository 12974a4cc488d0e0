namespace GalnoZo
{
    /// <summary>
    /// Values are implicit, 0 to 2, so add new members only at the end.
    /// </summary>
    public enum LayerCategoriesType
    {
        /// <summary>
        /// 标准电极
        /// </summary>
        Z_STD,
        /// <summary>
        /// 非标电极
        /// </summary>
        Z_NonSTD,
        /// <summary>
        /// 电极
        /// </summary>
        Z_Electrode
    }
}
