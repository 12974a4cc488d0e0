namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// 方向
    /// </summary>
    public enum PositionsDirectionsNeum
    {
        /// <summary>
        /// 减
        /// </summary>
        Minus,
        /// <summary>
        /// 加
        /// </summary>
        Plus
    }
}
