namespace ValvaNia.Utils.Data.Compare
{
	/// <summary>
	/// 相对位置分组
	/// </summary>
	public enum LocationTypeEnum
	{
		/// <summary>
		/// 无.
		/// </summary>
		none = 0,
		/// <summary>
		/// 左上.
		/// </summary>
		LeftTop = 1,
		/// <summary>
		/// 左下.
		/// </summary>
		LeftBottom = 2,
        /// <summary>
        /// 右上.
        /// </summary>
        RightTop = 3,
        /// <summary>
        /// 右下.
        /// </summary>
        RightBottom = 4,
        /// <summary>
        /// 上侧.
        /// </summary>
        Top = 5,
        /// <summary>
        /// 下侧.
        /// </summary>
        Bottom = 6,
        /// <summary>
        /// 左侧.
        /// </summary>
        Left = 7,
        /// <summary>
        /// 右侧.
        /// </summary>
        Right = 8,
        /// <summary>
        /// 上侧.
        /// </summary>
        up = 9,
        /// <summary>
        /// 下侧.
        /// </summary>
        down = 10
	}
}
