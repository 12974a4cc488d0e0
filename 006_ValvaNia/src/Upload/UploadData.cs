/*
 * Container that gathers electrode, inspection, program and file records before an upload call
 * sends them to the server. The two local-path lists are there only so exported PDF and
 * single-sided STP files can be deleted afterwards. The two flags record whether that deletion is
 * wanted and whether the upload finished. No list is created here, so each one is null until the
 * caller assigns it.
 */
using System.Collections.Generic;

namespace ValvaNia.Upload
{
    /// <summary>
    /// 上传数据存储对象，用于将要上传的各类数据暂存到此对象中，然后传递到Upload接口上传到服务器。
    /// </summary>
    public class UploadData
    {
        /// <summary>
        /// Coordinate bills, one entry per record to upload.
        /// </summary>
        public List<DormeTia.Server.ElectrodeCoordinateBill> ElectrodeCoordinates { get; set; }
        public List<DormeTia.ElectrodeAttribute> ElectrodePropertys { get; set; }
        /// <summary>
        /// General check data packets, kept separate from the part-level packets below.
        /// </summary>
        public List<DormeTia.Server.CheckDataPacket> CheckDataPackets { get; set; }
        /// <summary>
        /// 零部件检查数据包。
        /// </summary>
        public List<DormeTia.Server.PartCheckDataPacket> PartCheckDataPackets { get; set; }
        /// <summary>
        /// 电极用料清单。
        /// </summary>
        public List<DormeTia.Server.ElectrodeMaterialBill> ElectrodeMaterialBills { get; set; }
        /// <summary>
        /// Program bill packets and their annex packets are uploaded as two separate lists.
        /// </summary>
        public List<DormeTia.Server.ProgramBillPacket> ProgramBillPackets { get; set; }
        public List<DormeTia.Server.ProgramBillAnnexPacket> ProgramBillAnnexPackets { get; set; }
        /// <summary>
        /// File descriptors go here, and the actual file contents go in `FileDatas`.
        /// </summary>
        public List<DormeTia.Server.ElectrodeGraphicFiles> Files { get; set; }
        public List<DormeTia.Server.FileContent> FileDatas { get; set; }
        /// <summary>
        /// PDF文件本地完整路径，用于删除本地Pdf文件时使用。实际上传的PDF在Filedatas中。
        /// </summary>
        public List<string> PdfLocalFiles { get; set; }
        /// <summary>
        /// 文件本地完整路径，用于删除本地单面stp文件时使用。实际上传的单面stp文件在Filedatas中。
        /// </summary>
        public List<string> SingleCamStpLocalFiles { get; set; }

        /// <summary>
        /// 上传之后是否删除本地导出文件（例如 PDF 和单面 STP）。 
        /// 默认值为 <c>false</c>；需要时可显式设置为 <c>true</c> 以触发本地文件清理。
        /// </summary>
        public bool DeleteLocalExportFilesAfterUpload { get; set; } = false;

        /// <summary>
        /// 标记是否已成功完成上传操作。默认值为 false。
        /// </summary>
        public bool Uploaded { get; set; } = false;

    }
}
