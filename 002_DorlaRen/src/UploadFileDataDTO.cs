/*
 * Describes a file to upload, filled either from a local file record or from in-memory content.
 */
namespace DorlaRen
{
    /// <summary>
    /// 上载文件数据
    /// </summary>
    public class UploadFileDataDTO
    {
        /// <summary>
        /// 本地文件路径
        /// </summary>
        public string LocalFilePath { get; set; }
        /// <summary>
        /// 文件字节码
        /// </summary>
        public byte[] Bytes { get; set; }
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }

        public string RelatedID { get; set; }
        /// <summary>
        /// 文件类型枚举
        /// </summary>
        public string FileInformationType { get; set; }

        public UploadFileDataDTO() { }
        /// <summary>
        /// Sets the path and takes the name from its last segment, so "dir/b.pdf" gives "b.pdf";
        /// Bytes stays null.
        /// </summary>
        public UploadFileDataDTO(GalnoZo.Server.FileInformation fi)
        {
            this.LocalFilePath = fi.LocalPath;
            this.FileName = System.IO.Path.GetFileName(fi.LocalPath);
            this.RelatedID = fi.RelatedID;
            this.FileInformationType = fi.FileInformationType.ToString();
        }
        /// <summary>
        /// Copies the bytes and name as given and leaves LocalFilePath null; the type enum becomes
        /// its ToString text.
        /// </summary>
        public UploadFileDataDTO(DormeTia.Server.FileContent fi)
        {
            this.Bytes = fi.Bytes;
            this.FileName = fi.FileName;
            this.RelatedID = fi.RelatedID;
            this.FileInformationType = fi.FileInformationType.ToString();
        }
    }
}
