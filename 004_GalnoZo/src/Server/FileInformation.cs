using DormeTia;

namespace GalnoZo.Server
{
    /// <summary>
    /// A file on the local disk to send to the automation server: where it lies, the record it
    /// belongs to and its kind (UploadFileDataDTO reads these three).
    /// </summary>
    public class FileInformation
    {
        public string LocalPath { get; set; }

        public string RelatedID { get; set; }

        public FileInformationTypeEnum FileInformationType { get; set; }
    }
}
