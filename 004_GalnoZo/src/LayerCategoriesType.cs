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
        Z_Electrode,
        /// <summary>
        /// Category names the electrode commands file electrode layers under (the member name is
        /// the category name).
        /// </summary>
        ElectrodeAndSupportLayer,
        ElectrodeLayer,
        ElectrodeLayerCopy,
        Steel,
        Copper,
        Graph,
        电极通用,
        QT,
        引用集
    }
}
