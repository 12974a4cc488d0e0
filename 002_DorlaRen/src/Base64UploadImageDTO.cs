/*
 * Carries one uploaded file as text content, together with its suffix, target path and owning item
 * id.
 */
namespace DorlaRen
{
    public class Base64UploadImageDTO
    {
        public string ItemId { get; set; }
        public string FileContent { get; set; }
        public string FileSuffix { get; set; }
        public string FilePath { get; set; }
    }
}
