namespace DormeTia.Server
{
    /// <summary>
    /// 要删除服务端数据的电极: the pole (electrode) id within its mould.
    /// </summary>
    public class ElectrodeDeleteTarget
    {
        /// <summary>
        /// 电极编号
        /// </summary>
        public string PoleId { get; set; }

        /// <summary>
        /// 模具编号
        /// </summary>
        public string MouldId { get; set; }
    }
}
