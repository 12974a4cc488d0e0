using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace GalnoZo.Utils
{
    /// <summary>
    /// Pictures kept as Base64 text (ManufacturingScheme.Picture). The text holds PNG bytes, so
    /// writing Convert.FromBase64String of it to a file gives a .png file.
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// Encodes the image as PNG and returns the bytes as Base64 text.
        /// </summary>
        public static string ImageToBase64(Image image)
        {
            if (image == null)
                return string.Empty;
            using (MemoryStream ms = new MemoryStream())
            {
                // A copy is saved, so an image still locked to its source file can be written.
                using (Bitmap bmp = new Bitmap(image))
                {
                    bmp.Save(ms, ImageFormat.Png);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Decodes Base64 text into an image; empty or undecodable text gives null.
        /// </summary>
        public static Image Base64ToImage(string base64)
        {
            if (string.IsNullOrWhiteSpace(base64))
                return null;
            try
            {
                byte[] bytes = Convert.FromBase64String(base64);
                using (MemoryStream ms = new MemoryStream(bytes))
                using (Image image = Image.FromStream(ms))
                {
                    // The stream is closed on return, so a detached copy is handed back.
                    return new Bitmap(image);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a new image of width by height pixels with the source drawn scaled into it.
        /// </summary>
        public static Image CompressImage(Image image, int width, int height)
        {
            Bitmap result = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, 0, 0, width, height);
            }
            return result;
        }
    }
}
