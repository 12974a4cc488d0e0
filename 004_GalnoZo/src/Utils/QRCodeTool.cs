using System.Drawing;
using QRCoder;

namespace GalnoZo.Utils
{
    /// <summary>
    /// 二维码: QR code pictures for labels and reports.
    /// </summary>
    public static class QRCodeTool
    {
        /// <summary>
        /// The QR code of content as a black-on-white picture (error correction level M, 10 pixels
        /// per module, with the quiet zone).
        /// </summary>
        public static Image GetQRCode(string content)
        {
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(content ?? string.Empty, QRCodeGenerator.ECCLevel.M))
            using (QRCode code = new QRCode(data))
            {
                return code.GetGraphic(10);
            }
        }
    }
}
