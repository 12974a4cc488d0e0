/*
 * Reads the work part's stored preview image as a flat pixel array and copies it into a new 32-bit
 * ARGB bitmap that the caller owns.
 */
using NXOpen;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ValvaNia.Utils
{
   public class PreviewImage
    {
        /// <summary>
        /// 获取预览图
        /// </summary>
        /// <returns></returns>
        public static Image GetPreviewImage()
        {

            NXOpen.Part workPart = Session.GetSession().Parts.Work;
            int width;
            int height;
            int[] pixels;
            // Width, height and pixels all come from NX; ConvertToImage rejects an array shorter
            // than width times height.
            workPart.GetPreviewImage(out width, out height, out pixels);  //获得缩略图
            return ConvertToImage(width, height, pixels);
        }

        private static Image ConvertToImage(int width, int height, int[] pixels)
        {
            // 验证输入
            if (pixels == null || pixels.Length < width * height)
                throw new ArgumentException("像素数据不足", nameof(pixels));

            // 创建位图
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData bitmapData = bitmap.LockBits(
                new System.Drawing.Rectangle(0, 0, width, height),
                ImageLockMode.WriteOnly,
                PixelFormat.Format32bppArgb);

            try
            {
                // 复制像素数据
                IntPtr ptr = bitmapData.Scan0;
                // Each int fills one 4-byte ARGB pixel. A 32bpp row takes exactly width times 4
                // bytes, so a single copy of width times height values fills the bitmap row by
                // row.
                Marshal.Copy(pixels, 0, ptr, width * height);
            }
            finally
            {
                bitmap.UnlockBits(bitmapData);
            }

            // The bitmap is unlocked before it is returned, and disposing it is left to the
            // caller.
            return bitmap;
        }

    }
}
