using NXOpen;
using System;
using System.Drawing;
using System.IO;

namespace ValvaNia.Utils
{
    /// <summary>
    /// create UGS's image class
    /// </summary>
    public class NxScreenImage
    {
        /// <summary>
        /// Target size of the output picture in pixels; ScreenCrop always returns a bitmap of
        /// exactly ImageWidth by ImageHeight.
        /// </summary>
        private int ImageWidth { get; set; }
        private int ImageHeight { get; set; }
        /// <summary>
        /// Zero selects the auto-centering crop in FeatureCutImage; any other value selects the
        /// fixed centre crop in FeatureCutImage2.
        /// </summary>
        private int OffsetHeight { get; set; }
        /// <summary>
        /// Stored by both constructors but not read by the capture methods shown here.
        /// </summary>
        private View.Canned ViewCaned { get; set; }

        public Bitmap PngBitmap { get; set; }
        public byte[] ImageData { get; set; }
        public string Image64Data { get; set; }

        /// <summary>
        /// create an UGS's image class
        /// </summary>
        /// <param name="imageWidth">image width</param>
        /// <param name="imageHeight">image height</param>
        /// <param name="viewCanned">the model recently edited view</param>
        public NxScreenImage(int imageWidth , int imageHeight ,View.Canned viewCanned)
        {
            this.ImageWidth = imageWidth;
            this.ImageHeight = imageHeight;
            this.ViewCaned = viewCanned;

        }
        /// <summary>
        /// create an UGS's image class with an offset
        /// </summary>
        /// <param name="imageWidth">image width</param>
        /// <param name="imageHeight">image height</param>
        /// <param name="offsetH">When offsetH==0, the cropped image automatically centers the model.
        /// When offsetH is not 0, the cropped area is taken from the screen center shifted vertically by offsetH.</param>
        /// <param name="viewCanned"></param>
        public NxScreenImage(int imageWidth , int imageHeight , int offsetH , View.Canned viewCanned)
        {
            this.ImageWidth = imageWidth;
            this.ImageHeight = imageHeight;
            this.OffsetHeight = offsetH;
            this.ViewCaned = viewCanned;
        }

        /// <summary>
        /// asuming the working view is model view , this function will get capture and crop model file current screen's image
        /// </summary>
        /// <param name="ViewName">Modeling view name</param>
        public void ModelingScreen(string ViewName)
        {
            PngBitmap = GetModelingImageForViewName(ViewName);

            // BmpToBytes disposes the bitmap it is given, so a clone is passed to keep PngBitmap
            // usable for Save.
            ImageData = BmpToBytes((Bitmap)PngBitmap.Clone());
            Image64Data = Convert.ToBase64String(ImageData);
        }
        /// <summary>
        /// asuming part is not a model file , this function will capture and crop file's current image which's edited view is a draft view 
        /// </summary>
        public void DrawingScreen()
        {
            PngBitmap = GetDrawingScreenImage();

            ImageData = BmpToBytes((Bitmap)PngBitmap.Clone());
            Image64Data = Convert.ToBase64String(ImageData);
        }

        /// <summary>
        /// this function will save the image
        /// </summary>
        /// <param name="filename"></param>
        public void Save(string filename)
        {
            // Throws if no capture was taken or Destroy already ran, because PngBitmap is null
            // then.
            PngBitmap.Save(filename);
        }

        /// <summary>
        /// Releases only PngBitmap; ImageData and Image64Data stay set.
        /// </summary>
        public void Destroy()
        {
            if (PngBitmap != null)
            {
                PngBitmap.Dispose();
                PngBitmap = null;
            }
        }

        /// <summary>
        /// screen and crop model file current image with a certain view
        /// </summary>
        /// <param name="ViewName"></param>
        /// <returns></returns>
        #region
        private Bitmap GetModelingImageForViewName(string ViewName)
        {
            NXOpen.UF.UFSession uFSession = NXOpen.UF.UFSession.GetUFSession();

            NXOpen.Part workPart = Session.GetSession().Parts.Work;
            // The triad setting is read before it is switched off so the user's own setting can be
            // put back after the capture.
            bool visibility = workPart.Preferences.ScreenVisualization.TriadVisibility;
            string tempDriPath = Path.GetTempPath();
            // A GUID file name keeps concurrent or repeated captures from overwriting each other's
            // temp file.
            string tempPath = Path.Combine(tempDriPath, Guid.NewGuid().ToString() + ".png");
            Bitmap png = null;
            try
            {
                // The capture is taken shaded with edges whatever the user had, and this style is
                // not restored afterwards.
                if (workPart.ModelingViews.WorkView.RenderingStyle != View.RenderingStyleType.ShadedWithEdges)
                {
                    workPart.ModelingViews.WorkView.RenderingStyle = View.RenderingStyleType.ShadedWithEdges;
                }
                // The triad is hidden so it does not appear in the picture or count as model
                // pixels in the crop search.
                workPart.Preferences.ScreenVisualization.TriadVisibility = false;
                NXOpen.Layout layout = workPart.Layouts.Current;

                NXOpen.ModelingView mViews = (ModelingView)workPart.ModelingViews.FindObject(ViewName);
                // The named view takes the place of the work view in the current layout before the
                // screen is rendered to file.
                layout.ReplaceView(workPart.ModelingViews.WorkView, mViews, true);


                uFSession.Disp.CreateImage(tempPath, NXOpen.UF.UFDisp.ImageFormat.Png, NXOpen.UF.UFDisp.BackgroundColor.White);

                // This restore sits in the try block, so a failure in CreateImage leaves the triad
                // hidden.
                workPart.Preferences.ScreenVisualization.TriadVisibility = visibility;

                // The file is loaded while the temp PNG is still on disk; the temp file is not
                // deleted here.
                png = new Bitmap(tempPath);

                // ScreenCrop draws into a new bitmap, so png can be disposed in finally without
                // affecting the result.
                return ScreenCrop(png);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (png != null)
                {
                    png.Dispose();
                }
            }
        }

        #endregion
        /// <summary>
        /// screen and crop image for image file as a drawing view
        /// </summary>
        /// <returns></returns>
        #region
        private Bitmap GetDrawingScreenImage()
        {
            NXOpen.UF.UFSession uFSession = NXOpen.UF.UFSession.GetUFSession();
            NXOpen.Part workPart = Session.GetSession().Parts.Work;

            // The drawing is set to scale 1 before capture, and the previous scale is not
            // restored.
            workPart.Views.WorkView.SetScale(1);

            string tempDriPath = Path.GetTempPath();
            string tempPath = Path.Combine(tempDriPath, Guid.NewGuid().ToString() + ".png");
            Bitmap png = null;

            try
            {

                uFSession.Disp.CreateImage(tempPath, NXOpen.UF.UFDisp.ImageFormat.Png, NXOpen.UF.UFDisp.BackgroundColor.White);

                png = new Bitmap(tempPath);
                return ScreenCrop(png);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (png != null)
                {
                    png.Dispose();
                }
            }
        }


        #endregion
        /// <summary>
        /// crop image
        /// </summary>
        /// <param name="png"></param>
        /// <returns></returns>
        #region
        private Bitmap ScreenCrop(Bitmap png)
        {
            try
            {
                // Check if the image exists
                if (png == null)
                {
                    // Only happens for a null input; both callers always pass a loaded bitmap.
                    return null;
                }

                Rectangle resizeArea;
                Rectangle cropArea;
                // Calculate the target and source areas for the cropped image
                if (OffsetHeight != 0)
                {
                    FeatureCutImage2(out resizeArea, out cropArea, png);
                }
                else
                {
                    FeatureCutImage(out resizeArea, out cropArea, png);
                }

                // Create a new bitmap with the desired dimensions
                Bitmap resizedImage = new Bitmap(ImageWidth, ImageHeight);

                // Use a graphics object to draw the original image onto the resized image
                Graphics graphics = Graphics.FromImage(resizedImage);
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                // Fill the background of the resized image with a white color
                graphics.FillRectangle(Brushes.White, new Rectangle(0, 0, ImageWidth, ImageHeight));
                // Maps cropArea of the screenshot onto resizeArea, keeping the aspect ratio; the
                // rest of the target stays white.
                graphics.DrawImage(png, resizeArea, cropArea, GraphicsUnit.Pixel);
                return resizedImage;
            }
            catch (Exception)
            {
                // A bare rethrow keeps the original stack trace, unlike the throw ex used in the
                // capture methods.
                throw;
            }
        }
        /// <summary>
        /// Calculates the corresponding rectangular coordinates of the cut image in the original image based on the non-white pixels of the screenshot
        /// </summary>
        /// <param name="resizeArea"></param>
        /// <param name="cropArea"></param>
        /// <param name="png"></param>
        /// <returns></returns>
        private void FeatureCutImage(out Rectangle resizeArea , out Rectangle cropArea , Bitmap png)
        {
            // Define the spacing between the original image and the spacing for the cropped image
            int pixWOffset = 5;//px

            // Find the feature boundaries
            int featureMinX = pixWOffset;
            // If no non-white pixel is found in a direction, that edge stays 5 px in from the
            // screenshot border.
            int featureMaxX = png.Width - pixWOffset;
            int featureMinY = pixWOffset;
            int featureMaxY = png.Height - pixWOffset;

            // Columns are sampled every 10 px and rows every 5 px; the bottom 130 px are skipped
            // so on-screen overlays there are not mistaken for the model.
            for (int i = pixWOffset; i <= png.Width - 30; i += 10)
            {
                bool stop = false;
                for (int j = pixWOffset; j <= png.Height - pixWOffset - 130; j += pixWOffset)
                {
                    var tempBean = png.GetPixel(i, j);
                    if (!IsColorWhite(tempBean))
                    {
                        stop = true;
                        break;
                    }
                }
                if (stop)
                {
                    // Steps back one sampling step so the found edge lies inside the crop with a
                    // margin.
                    featureMinX = i - 10;
                    break;
                }
            }

            // The right edge scan stops at x = 140, so a model lying wholly left of that keeps the
            // default right edge.
            for (int i = png.Width - pixWOffset; i >= 140; i -= 10)
            {
                bool stop = false;
                for (int j = pixWOffset; j <= png.Height - pixWOffset; j += pixWOffset)
                {
                    var tempBean = png.GetPixel(i, j);
                    if (!IsColorWhite(tempBean))
                    {
                        stop = true;
                        break;
                    }
                }
                if (stop)
                {
                    featureMaxX = i + 10;
                    break;
                }
            }

            // The top scan starts at row 0, not at the 5 px offset used by the column scans.
            for (int j = 0; j <= png.Height - 130; j += 10)
            {
                bool stop = false;
                for (int i = pixWOffset; i <= png.Width - 20; i += pixWOffset)
                {
                    var tempBean = png.GetPixel(i, j);
                    if (!IsColorWhite(tempBean))
                    {
                        stop = true;
                        break;
                    }
                }
                if (stop)
                {
                    // Can go negative when the first non-white row is row 0; DrawImage then reads
                    // outside the source.
                    featureMinY = j - 10;
                    break;
                }
            }

            for (int j = png.Height - pixWOffset; j >= 140; j -= 10)
            {
                bool stop = false;
                // The bottom scan skips the first 135 px of each row, leaving out the lower-left
                // corner where overlays can sit.
                for (int i = pixWOffset + 130; i <= png.Width - 20; i += pixWOffset)
                {
                    var tempBean = png.GetPixel(i, j);
                    if (!IsColorWhite(tempBean))
                    {
                        stop = true;
                        break;
                    }
                }
                if (stop)
                {
                    featureMaxY = j + 10;
                    break;
                }
            }
            int xStart = 0;
            int yStart = 0;

            int tempFeatureW = featureMaxX - featureMinX;
            int tempFeatureH = featureMaxY - featureMinY;
            // The feature side that is longer relative to the target's aspect fills the target; e.g.
            // a 400x200 feature into 200x200 gives newH = 100 and yStart = 50.
            if ((long)tempFeatureW * ImageHeight > (long)tempFeatureH * ImageWidth)
            {
                int newH = (int)(((double)ImageWidth / (double)tempFeatureW) * tempFeatureH);
                yStart = ImageHeight / 2 - newH / 2;
                resizeArea = new Rectangle(xStart, yStart, ImageWidth, newH);
            }
            else
            {
                int newW = (int)(((double)ImageHeight / (double)tempFeatureH) * tempFeatureW);
                xStart = ImageWidth / 2 - newW / 2;
                resizeArea = new Rectangle(xStart, yStart, newW, ImageHeight);
            }

            cropArea = new Rectangle(featureMinX, featureMinY, tempFeatureW, tempFeatureH);
        }
        
        private void FeatureCutImage2(out Rectangle resizeArea, out Rectangle cropArea, Bitmap png)
        {
            // Crops an ImageWidth by ImageHeight window from the screen centre; e.g. a 1000 px
            // wide screen with ImageWidth 200 gives x1 = 400, x2 = 600.
            int x1 = (int)((png.Width - ImageWidth) / 2);
            int x2 = (int)(png.Width - x1);
            // A positive OffsetHeight moves the window up and a negative one moves it down.
            int y1 = (int)((png.Height - ImageHeight) / 2) - OffsetHeight;
            int y2 = (int)(png.Height / 2 + ImageHeight / 2) - OffsetHeight;

            int cropW = x2 - x1;
            int cropH = y2 - y1;

            int xStart = 0, yStart = 0;

            int tempFeatureW;
            int tempFeatureH;


            // cropW and cropH equal the target size, so the scaling keeps the crop at 1:1 with no
            // stretching.
            if (cropW > cropH)
            {
                int newH = (int)(((double)ImageWidth / (double)cropW) * cropH);
                tempFeatureW = ImageWidth;
                tempFeatureH = newH;
                yStart = ImageHeight / 2 - newH / 2;
            }
            else
            {
                int newW = (int)(((double)ImageHeight / (double)cropH) * cropW);
                tempFeatureW = newW;
                tempFeatureH = ImageHeight;
                xStart = ImageWidth / 2 - newW / 2;
            }

            resizeArea = new Rectangle(xStart, yStart, tempFeatureW, tempFeatureH);
            cropArea = new Rectangle(x1, y1, cropW, cropH);
        }

        /// <summary>
        /// Determine if the pixel color is white
        /// </summary>
        /// <param name="userColor"></param>
        /// <returns></returns>
        private bool IsColorWhite(Color userColor)
        {
            //get r,g,b value
            var r = userColor.R;
            var g = userColor.G;
            var b = userColor.B;
            // Only pure white counts as background, so anti-aliased near-white pixels are treated
            // as model.
            if (r == 255 && b == 255 && g == 255)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region image convert

        /// <summary>
        /// IMAGE TO BYTE[]
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        public static byte[] ImgToBytes(Image img)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] bytes = null;
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                bytes = ms.ToArray();
                // Disposes the caller's image; the caller must not use it afterwards.
                img.Dispose();
                return bytes;
            }
        }

        /// <summary>
        /// BITMAP TO BYTE[]
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public static byte[] BmpToBytes(Bitmap bmp)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] bytes = null;
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                bytes = ms.ToArray();
                bmp.Dispose();
                return bytes;
            }
        }

        /// <summary>
        /// GET BASE64 STRING
        /// </summary>
        /// <param name="imgPath"></param>
        /// <returns></returns>
        public static string GetImageBaseString(string imgPath)
        {
            // Returns null instead of throwing for a missing path.
            if (string.IsNullOrEmpty(imgPath) || !File.Exists(imgPath))
            {
                return null;
            }
            try
            {
                byte[] arr = ImgToBytes(Image.FromFile(imgPath));
                return Convert.ToBase64String(arr);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (File.Exists(imgPath))
                {
                    // The source file is deleted whether or not the encode succeeds, so this reads
                    // a file once and consumes it.
                    File.Delete(imgPath);
                }
            }
        }
    }
    #endregion
}
