/*
 * Captures the NX graphics window of the work part as a PNG and turns it into a fixed-size bitmap,
 * a PNG byte array and a Base64 string. The public screen methods call one of three private
 * capture routines, which write a PNG to a uniquely named temp file with a white background, load
 * it, and pass it to TrimImageWhite. TrimImageWhite picks source and destination rectangles
 * through CalcTrimRectangle or CalcOffsetHRectangle, then draws the result centered and scaled
 * onto a white ImageWidth x ImageHeight canvas. PngBitmap, ImageData and Image64Data are only
 * filled after a screen method has run, and Destroy releases PngBitmap.
 */
using NXOpen;
using NXOpen.UF;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ValvaNia.Utils
{
    /// <summary>
    /// NX模型图片提取工具类
    /// </summary>
    public class NxScreenImage
    {
        /// <summary>
        /// Width and height of every bitmap TrimImageWhite returns; both crop calculators divide by
        /// the measured box sizes and scale to these values.
        /// </summary>
        private int ImageWidth { get; set; }
        private int ImageHeight { get; set; }
        /// <summary>
        /// Zero sends TrimImageWhite to the white-border search. Any other value selects the fixed
        /// centered crop in CalcOffsetHRectangle, where it is subtracted from both the top and
        /// bottom of the crop window.
        /// </summary>
        private int OffsetH { get; set; }

        /// <summary>
        /// Read only by the parameterless CreateModelingImage, which converts it to a view matrix
        /// before capturing.
        /// </summary>
        private NXOpen.View.Canned ViewCanned { get; set; }

        /// <summary>
        /// Holds the last capture until Destroy disposes it; Save and the byte conversions need it
        /// to be non-null.
        /// </summary>
        public Bitmap PngBitmap { get; set; }
        public byte[] ImageData { get; set; }
        public string Image64Data { get; set; }

        /// <summary>
        /// Leaves OffsetH at 0, so captures from this instance always use the white-border trimming
        /// path.
        /// </summary>
        public NxScreenImage(int imageWidth, int imageHeight, NXOpen.View.Canned viewCanned)
        {
            this.ImageWidth = imageWidth;
            this.ImageHeight = imageHeight;
            this.ViewCanned = viewCanned;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="imageWidth">图片宽度</param>
        /// <param name="imageHeight">图片高度</param>
        /// <param name="offsetH">Y轴视图位移量，正数向下</param>
        public NxScreenImage(int imageWidth, int imageHeight, int offsetH, NXOpen.View.Canned viewCanned)
        {
            this.ImageWidth = imageWidth;
            this.ImageHeight = imageHeight;
            this.OffsetH = offsetH;
            this.ViewCanned = viewCanned;
        }

        /// <summary>
        /// 造型截屏
        /// </summary>
        /// <param name="ViewName"></param>
        public void ModelingScreen(String ViewName)
        {
            // BmpToBytes disposes the bitmap it receives, so it gets a clone and PngBitmap stays
            // usable for Save.
            PngBitmap = CreateModelingImage(ViewName);
            ImageData = BmpToBytes((Bitmap)PngBitmap.Clone());
            this.Image64Data = Convert.ToBase64String(ImageData);
        }

        /// <summary>
        /// 造型截屏
        /// </summary>
        public void ModelingScreen()
        {
            PngBitmap = CreateModelingImage();
            ImageData = BmpToBytes((Bitmap)PngBitmap.Clone());
            this.Image64Data = Convert.ToBase64String(ImageData);
        }


        /// <summary>
        /// 工程图截屏
        /// </summary>
        public void DrawingScreen()
        {
            PngBitmap = CreateDrawingImage();
            ImageData = BmpToBytes((Bitmap)PngBitmap.Clone());
            this.Image64Data = Convert.ToBase64String(ImageData);
        }

        /// <summary>
        /// Throws if no screen method has run yet or Destroy has already cleared PngBitmap.
        /// </summary>
        public void Save(string filename)
        {
            PngBitmap.Save(filename);
        }


        /// <summary>
        /// Only PngBitmap is released; ImageData and Image64Data keep the last capture's values.
        /// </summary>
        public void Destroy()
        {
            if (this.PngBitmap != null)
            {
                this.PngBitmap.Dispose();
                this.PngBitmap = null;
            }
        }

        /// <summary>
        /// 按设定视图方向造型截屏
        /// </summary>
        /// <returns></returns>
        private Bitmap CreateModelingImage()
        {
            // Captures the work view from the orientation in ViewCanned. The view's matrix,
            // origin, scale and rendering style, plus triad visibility, are read first so the
            // finally block can put them back whether or not the capture succeeds.
            NXOpen.UF.UFSession ufSession = NXOpen.UF.UFSession.GetUFSession();
            NXOpen.Part displayPart = NXOpen.Session.GetSession().Parts.Work;
            var OriginView = displayPart.ModelingViews.WorkView;
            bool TriadVisibility = displayPart.Preferences.ScreenVisualization.TriadVisibility;
            NXOpen.View.RenderingStyleType OriginStyle = OriginView.RenderingStyle;
            var OriginM3 = OriginView.Matrix;
            var OriginP3 = OriginView.Origin;
            double OriginScale = OriginView.Scale;
            //设定截图名称
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString() + ".png");
            try
            {
                // Shaded with edges and a hidden triad give the same look on every capture, and
                // the triad does not show up as non-white pixels during trimming.
                OriginView.RenderingStyle = View.RenderingStyleType.ShadedWithEdges;
                displayPart.Preferences.ScreenVisualization.TriadVisibility = false;
                Point3d point3d = new Point3d(0, 0, 0); //定义原点
                // Origin 0 and scale 1 are only a starting point; Fit afterwards sizes the model
                // to the window before the image is taken.
                OriginView.SetRotationTranslationScale(CalcTools.GetViewCannedM3((NXOpen.View.Canned)ViewCanned), point3d, 1);

                OriginView.Fit();
                OriginView.Regenerate();//必须regenerate

                // The white background is what IsWhite tests for, so the crop code can tell empty
                // margins from model pixels.
                ufSession.Disp.CreateImage(path, UFDisp.ImageFormat.Png, UFDisp.BackgroundColor.White);
                // A bitmap loaded from a file keeps that file locked until disposed. The using
                // block ends before the outer finally runs, so File.Delete there can remove the
                // temp file. TrimImageWhite draws into a new bitmap, so disposing this one is
                // safe.
                using (Bitmap bitmap = new Bitmap(path))
                {
                    return TrimImageWhite(bitmap);
                }
            }
            finally
            {
                // Each restore step has its own empty catch, so a failure in one still lets the
                // others run and no exception from the finally block replaces the original result
                // or error.
                try
                {
                    OriginView.SetRotationTranslationScale(OriginM3, OriginP3, OriginScale);
                    OriginView.RenderingStyle = OriginStyle;
                    OriginView.Regenerate();
                }
                catch (Exception)
                {
                }

                try
                {
                    displayPart.Preferences.ScreenVisualization.TriadVisibility = TriadVisibility;
                }
                catch (Exception)
                {
                }

                // 清理临时文件
                try
                {
                    // The check avoids an error when CreateImage failed before writing the file.
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// 按指定视图造型截屏
        /// </summary>
        /// <returns></returns>
        private Bitmap CreateModelingImage(string viewName)
        {
            // Captures the modeling view named viewName by putting it in place of the current work
            // view in the current layout. The view orientation is not saved or restored here, only
            // triad visibility.
            UFSession ufSession = UFSession.GetUFSession();
            NXOpen.Part displayPart = NXOpen.Session.GetSession().Parts.Work;

            bool originalTriadVisibility = displayPart.Preferences.ScreenVisualization.TriadVisibility;

            string path = Path.GetTempPath();
            string imgFileName = Path.Combine(path, Guid.NewGuid().ToString() + ".png");
            Bitmap bitmap = null;
            
            try
            {
                // The rendering style is set on the work view before the replacement, so it
                // applies to the view that is current at that moment.
                if (displayPart.ModelingViews.WorkView.RenderingStyle != NXOpen.View.RenderingStyleType.ShadedWithEdges)
                {
                    displayPart.ModelingViews.WorkView.RenderingStyle = NXOpen.View.RenderingStyleType.ShadedWithEdges;
                }
                displayPart.Preferences.ScreenVisualization.TriadVisibility = false;
                NXOpen.Layout currentLayout = displayPart.Layouts.Current;
                NXOpen.ModelingView targetView = displayPart.ModelingViews.FindObject(viewName);
                // From here on the layout shows targetView, and the screenshot on the next line is
                // taken of it.
                currentLayout.ReplaceView(displayPart.ModelingViews.WorkView, targetView, true);
                ufSession.Disp.CreateImage(imgFileName, UFDisp.ImageFormat.Png, UFDisp.BackgroundColor.White);
                // Triad visibility goes back right after the capture, before the file is loaded
                // and trimmed.
                displayPart.Preferences.ScreenVisualization.TriadVisibility = originalTriadVisibility;
                // 读取并裁剪图像
                bitmap = new Bitmap(imgFileName);
                // The returned bitmap is a new one built by TrimImageWhite, so the finally block
                // can dispose the loaded file bitmap without harming the result.
                return TrimImageWhite(bitmap);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Disposing here also releases the lock that the loaded bitmap holds on the temp
                // PNG.
                if (bitmap != null)
                {
                    bitmap.Dispose();
                }
            }
        }

        /// <summary>
        /// Captures the current view of the work part, such as a drawing sheet, after forcing its
        /// scale to 1. The scale is not restored afterwards.
        /// </summary>
        private Bitmap CreateDrawingImage()
        {
            NXOpen.UF.UFSession ufSession = NXOpen.UF.UFSession.GetUFSession();
            Part displayPart = NXOpen.Session.GetSession().Parts.Work;
            displayPart.Views.WorkView.SetScale(1);
            string path = Path.GetTempPath();
            string imgFileName = Path.Combine(path, Guid.NewGuid().ToString() + ".png");
            Bitmap bitmap = null;

            try
            {
                // Uses the same white background as the modeling captures, so the same trimming
                // logic applies to drawings.
                ufSession.Disp.CreateImage(imgFileName, UFDisp.ImageFormat.Png, UFDisp.BackgroundColor.White);
                // 读取并裁剪图像
                bitmap = new Bitmap(imgFileName);
                return TrimImageWhite(bitmap);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (bitmap != null)
                {
                    bitmap.Dispose();
                }
            }
        }



        /// <summary>
        /// Returns null for a null input; otherwise it always returns a new ImageWidth x
        /// ImageHeight bitmap and never changes the input. Areas outside destRect stay white, so
        /// the image is letterboxed instead of stretched.
        /// </summary>
        private Bitmap TrimImageWhite(Bitmap bitmap)
        {
            try
            {
                if (bitmap == null)
                {
                    return null;
                }
                Rectangle destRect; Rectangle srcRect;
                if (OffsetH != 0)
                {
                    //有偏移量按照偏移量计算
                    CalcOffsetHRectangle(out destRect, out srcRect, bitmap);
                }
                else
                {
                    CalcTrimRectangle(out destRect, out srcRect, bitmap);
                }

                // The output bitmap is the caller's to own; only the input stays with the capture
                // routine.
                Bitmap result = new Bitmap(ImageWidth, ImageHeight);
                var graphics = Graphics.FromImage(result);
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                //先填充图片背景
                graphics.FillRectangle(Brushes.White, new Rectangle(0, 0, ImageWidth, ImageHeight));
                // Scales the pixels in srcRect into destRect. The two rectangles share an aspect
                // ratio up to integer rounding, so the model keeps its proportions.
                graphics.DrawImage(bitmap, destRect, srcRect, GraphicsUnit.Pixel);

                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Finds the non-white content box by sampling a coarse grid instead of every pixel.
        /// Columns and rows are stepped by 10 and sample points inside each by 5, so thin features
        /// between samples can be missed. The box then gets a 10-pixel margin on each side.
        /// </summary>
        private void CalcTrimRectangle(out Rectangle destRect, out Rectangle srcRect, Bitmap bitmap)
        {
            int dest = 5;
            // These defaults, 5 pixels in from each edge, stay in place for any side where the
            // scan finds no non-white sample, such as an all-white capture.
            int lx = dest, rx = bitmap.Width - dest, ty = dest, dy = bitmap.Height - dest;
            //计算left边界
            Color color;
            // The left scan samples rows only down to Height - 135, so content in the bottom 130
            // or so rows does not set the left edge.
            for (int i = dest; i <= bitmap.Width - 30; i += 10)
            {
                bool find = false;
                for (int j = dest; j <= bitmap.Height - dest - 130; j += dest)
                {
                    color = bitmap.GetPixel(i, j);
                    if (!IsWhite(color)) { find = true; break; }
                }
                if (find)
                {
                    // Steps back one column step so the edge found is outside the first hit.
                    // Example: a first hit at column 95 gives lx 85.
                    lx = i - 10; break;
                }
            }
            //计算right边界
            for (int i = bitmap.Width - dest; i >= 140; i -= 10)
            {
                bool find = false;
                for (int j = dest; j <= bitmap.Height - dest; j += dest)
                {
                    color = bitmap.GetPixel(i, j);
                    if (!IsWhite(color)) { find = true; break; }
                }
                if (find)
                {
                    // The right scan walks from Width - 5 down to column 140 over the full height.
                    // A first hit at column 905 gives rx 915.
                    rx = i + 10; break;
                }
            }
            //计算top边界
            for (int j = 0; j <= bitmap.Height - 130; j += 10)
            {
                bool find = false;
                for (int i = dest; i <= bitmap.Width - 20; i += dest)
                {
                    color = bitmap.GetPixel(i, j);
                    if (!IsWhite(color)) { find = true; break; }
                }
                if (find)
                {
                    // The top scan starts at row 0 and stops at Height - 130. A first hit at row
                    // 40 gives ty 30.
                    ty = j - 10; break;
                }
            }
            //计算bottom边界
            for (int j = bitmap.Height - dest; j >= 140; j -= 10)
            {
                bool find = false;
                for (int i = dest + 130; i <= bitmap.Width - 20; i += dest)
                {
                    color = bitmap.GetPixel(i, j);
                    if (!IsWhite(color)) { find = true; break; }
                }
                if (find)
                {
                    // The bottom scan ignores the first 135 columns and stops at row 140. A first
                    // hit at row 705 gives dy 715.
                    dy = j + 10; break;
                }
            }

            int dstY = 0, dstX = 0, dstW, dstH;
            // Box size in source pixels. With the defaults unchanged on a 1000x800 capture this is
            // 990x790.
            int w = rx - lx, h = dy - ty;
            // The box side that is longer relative to the target's aspect fills the target. Example
            // with a 300x300 target and a 600x400 box: dstW 300, dstH 300/600*400 = 200,
            // dstY 150 - 100 = 50.
            if ((long)w * ImageHeight > (long)h * ImageWidth)
            {
                dstW = ImageWidth;
                // The double division keeps the fraction; only the final product is truncated to
                // int.
                dstH = (int)((double)ImageWidth / w * h);
                dstY = ImageHeight / 2 - dstH / 2;

            }
            else
            {
                dstW = (int)((double)ImageHeight / h * w);
                dstH = ImageHeight;
                dstX = ImageWidth / 2 - dstW / 2;
            }

            destRect = new Rectangle(dstX, dstY, dstW, dstH);
            srcRect = new Rectangle(lx, ty, w, h);
        }

        /// <summary>
        /// Crops a fixed ImageWidth x ImageHeight window centered on the capture and moved
        /// vertically by OffsetH. Example: a 1000x800 capture, a 300x200 target and OffsetH 50 give
        /// lx 350, rx 650, ty 250, dy 450, so w 300 and h 200. Since w &gt; h, dstW is 300, dstH is
        /// 200 and dstY is 0.
        /// </summary>
        private void CalcOffsetHRectangle(out Rectangle destRect, out Rectangle srcRect, Bitmap bitmap)
        {
            int lx = (bitmap.Width - ImageWidth) / 2;
            int rx = bitmap.Width - lx;
            int ty = (bitmap.Height - ImageHeight) / 2 - OffsetH;
            int dy = (bitmap.Height / 2 + ImageHeight / 2) - OffsetH;

            int dstY = 0, dstX = 0, dstW, dstH;
            int w = rx - lx, h = dy - ty;
            // The choice compares raw width and height, not the target's aspect ratio as
            // CalcTrimRectangle does.
            if (w > h)
            {
                dstW = ImageWidth;
                dstH = (int)((double)ImageWidth / w * h);
                dstY = ImageHeight / 2 - dstH / 2;

            }
            else
            {
                dstW = (int)((double)ImageHeight / h * w);
                dstH = ImageHeight;
                dstX = ImageWidth / 2 - dstW / 2;
            }
            destRect = new Rectangle(dstX, dstY, dstW, dstH);
            srcRect = new Rectangle(lx, ty, w, h);
        }

        /// <summary>
        /// Only an exact 255 in red, green and blue counts as white, and alpha is ignored.
        /// Anti-aliased near-white edge pixels therefore count as content.
        /// </summary>
        private bool IsWhite(Color color)
        {
            return color.R == 255 && color.B == 255 && color.G == 255;
        }

        
        // 将Image转换成字节数组
        public static byte[] ImgToBytes(System.Drawing.Image img)
        {
            // Encodes as PNG and then disposes img, so the caller must not use the image after
            // this call.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                byte[] bytes = null;
                img.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                bytes = memoryStream.ToArray();
                img.Dispose();
                return bytes;
            }
        }

        // 将Bitmap转换成字节数组
        public static byte[] BmpToBytes(System.Drawing.Bitmap bmp)
        {
            // Same as ImgToBytes but for a Bitmap. ModelingScreen and the other screen methods
            // pass a clone because the argument is disposed.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                byte[] bytes = null;
                bmp.Save(memoryStream, ImageFormat.Png);
                bytes = memoryStream.ToArray();
                bmp.Dispose();
                return bytes;
            }
        }

        /// <summary>
        /// 获取图片的base64String
        /// </summary>
        /// <param name="imgPath">保存的图片路径</param>
        /// <returns></returns>
        public static String GetImageBaseString(String imgPath)
        {
            // Returns null for an empty path or a missing file. Otherwise it returns the Base64 of
            // the image encoded as PNG, and the source file is deleted in every case, including
            // when loading or encoding throws.
            if (String.IsNullOrEmpty(imgPath) || !File.Exists(imgPath))
            {
                return null;
            }
            else
            {
                try
                {
                    // Image.FromFile locks the file. ImgToBytes disposes the image before the
                    // finally block runs, which lets the delete succeed on the normal path.
                    Image image = Image.FromFile(imgPath);
                    byte[] bytes = ImgToBytes(image);
                    var imgSource = Convert.ToBase64String(bytes);
                    return imgSource;
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    if (File.Exists(imgPath))
                    {
                        File.Delete(imgPath);
                    }
                }
            }
        }
    }
}
