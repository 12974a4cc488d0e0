/*
 * Turns the work part's stored preview into a System.Drawing image: GetPreviewImage asks NX for
 * the preview's size and pixel ints, and CreateImageFromPixels copies them into a new 32-bit ARGB
 * bitmap.
 */
using NXOpen;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ValvaNia.Utils
{
    /// <summary>
    /// PreviewImage
    /// </summary>
    public class PreviewImage
    {
        /// <summary>
        /// Return the preview image when opening the file
        /// </summary>
        /// <returns></returns>
        public static Image GetPreviewImage()
        {
            Part displayPart = Session.GetSession().Parts.Work;
            int width, height;
            int[] pixels;
            displayPart.GetPreviewImage(out width, out height, out pixels);
            Image image = CreateImageFromPixels(width, height, pixels);
            return image;

        }


        /// <summary>
        /// create image from pixels
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="pixels"></param>
        /// <returns></returns>
        static Image CreateImageFromPixels(int width, int height, int[] pixels)
        {
            // Arrays longer than width*height pass and their extra entries are ignored; a null or
            // shorter array throws.
            if (pixels == null || pixels.Length < width * height)
            {
                throw new ArgumentException("像素数据不足", nameof(pixels));
            }

            Bitmap image = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData bitmapData = image.LockBits(
                new Rectangle(0, 0, width, height),
                ImageLockMode.WriteOnly,
                PixelFormat.Format32bppArgb);

            try
            {
                IntPtr pixelsPtr = bitmapData.Scan0;
                // Copies width*height ints straight from Scan0, which works because a 32bpp row
                // has no padding; each int is read as 0xAARRGGBB, so 0xFFFF0000 becomes opaque
                // red.
                Marshal.Copy(pixels, 0, pixelsPtr, width * height);
            }
            finally
            {
                // Runs in finally so the bitmap is unlocked even when the copy throws.
                image.UnlockBits(bitmapData);
            }

            return image;
        }
    }
}
