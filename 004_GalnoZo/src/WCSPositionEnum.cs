namespace GalnoZo
{
    /// <summary>
    /// 坐标系的位置
    /// </summary>
    public enum WCSPositionEnum
    {
        /// <summary>
        /// 以上左侧向外移动1.5倍电火花软件盆体厚度
        /// </summary>
        Top,
        /// <summary>
        /// 以下左侧向外移动1.5倍电火花软件盆体厚度
        /// </summary>
        Buttom,
        /// <summary>
        /// 以定义的基准面为原点
        /// </summary>
        Datumplane
    }
}
