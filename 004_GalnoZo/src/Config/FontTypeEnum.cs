namespace GalnoZo.Config
{
    /// <summary>
    /// 字形
    /// </summary>
    public enum FontTypeEnum
    {
        /// <summary>
        /// NX字体
        /// </summary>
        Nx =0,

        /// <summary>
        /// NX开发之后的标准字体
        /// </summary>
        Standard =1,

        /// <summary>
        /// 空模型
        /// </summary>
        Empty =10
    }
}
