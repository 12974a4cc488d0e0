namespace GalnoZo.Server
{
    /// <summary>
    /// 自动化服务入口: the add-in's start-up sets ServerEntrance to the automation server's client.
    /// </summary>
    public static class Server
    {
        /// <summary>
        /// 服务接口
        /// </summary>
        public static IServerEntrance ServerEntrance { get; set; }
    }
}
