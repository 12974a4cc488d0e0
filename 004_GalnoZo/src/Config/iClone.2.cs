namespace GalnoZo.Config
{
    /// <summary>
    /// 克隆对象接口
    /// </summary>
    public interface iClone
    {
        /// <summary>
        /// 名称
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// ID
        /// </summary>
        int ID { get; set; }
        /// <summary>
        /// 克隆对象
        /// </summary>
        /// <returns></returns>
        object Clone();
    }
}
