namespace DorlaRen
{
    /// <summary>
    /// 夹具
    /// </summary>
    public class ImportToolingDTO
    {
        /// <summary>
        /// 夹具
        /// </summary>
        public string ToolingNo { get; set; }
    }
}
