/*
 * Describes one file to upload, built either from a local file path or from bytes held in memory.
 */
using GalnoZo.Server;
using DormeTia.Server;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime;

namespace DorlaRen
{
    /// <summary>
    /// 上传文件数据实体
    /// </summary>
    public class UploadFileDataDTO
    {
        public UploadFileDataDTO()
        {
        }




        /// <summary>
        /// Fills LocalFilePath and takes FileName from the last path segment; Bytes stays null.
        /// </summary>
        public UploadFileDataDTO(GalnoZo.Server.FileInformation fi)
        {
            LocalFilePath = fi.LocalPath;
            // Path.GetFileName turns C:\a\b.txt into b.txt, and a path ending in a separator gives
            // an empty name.
            FileName = System.IO.Path.GetFileName(fi.LocalPath);
            RelatedID = fi.RelatedID;
            FileInformationType = fi.FileInformationType.ToString();
        }

        /// <summary>
        /// Fills Bytes and FileName directly from the content; LocalFilePath stays null.
        /// </summary>
        public UploadFileDataDTO(DormeTia.Server.FileContent fi)
        {
            Bytes = fi.Bytes;
            FileName = fi.FileName;
            RelatedID = fi.RelatedID;
            FileInformationType = fi.FileInformationType.ToString();
        }
        public string LocalFilePath
        {
            get; set;
        }

        public byte[] Bytes
        {
            get; set;
        }
        public string FileName
        {
            get; set;
        }
        public string RelatedID
        {
            get; set;
        }

        public string FileInformationType
        {
            get; set;
        }


    }
}
