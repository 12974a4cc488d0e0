namespace GalnoZo
{
    /// <summary>
    /// Members run column by column: left, then center, then right, each from top to bottom. So
    /// TopCenter is 3, unlike the row-by-row AlignmentPositionNX.
    /// </summary>
    public enum WCSPointPositionEnum
    {
        /// <summary>
        /// 左上
        /// </summary>
        TopLeft,
        /// <summary>
        /// 左中
        /// </summary>
        MiddleLeft ,
        /// <summary>
        /// 左下
        /// </summary>
        BottomLeft,
        /// <summary>
        /// 中上
        /// </summary>
        TopCenter ,
        /// <summary>
        /// 正中
        /// </summary>
        MiddleCenter ,
        /// <summary>
        /// 中下
        /// </summary>
        BottomCenter ,
        /// <summary>
        /// 右上
        /// </summary>
        TopRight ,
        /// <summary>
        /// 中右
        /// </summary>
        MiddleRight ,
        /// <summary>
        /// 右下
        /// </summary>
        BottomRight 
    }
}
