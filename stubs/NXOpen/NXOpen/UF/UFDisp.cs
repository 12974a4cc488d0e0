// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;

namespace NXOpen.UF
{
    /// <summary>Display calls: nothing is drawn; an image file is written blank.</summary>
    public partial class UFDisp
    {
        public enum ViewType { Working, Current, UseWorkView, UseActivePlus, UseActiveMinus }

        public enum TextRef { BaseLlc, BaseLlcBottom, BaseCenter, Middle }

        public enum ImageFormat { Tiff, Gif, Jpeg, Png, Bmp }

        public enum BackgroundColor { White, Original }

        public enum PolyMarker { Asterisk, Star, Point, Circle }

        public void SetHighlight(Tag obj, int highlight)
        {
            if (NXOpen.Utilities.NXObjectManager.Get(obj) is DisplayableObject d)
            {
                if (highlight != 0) d.Highlight(); else d.Unhighlight();
            }
        }

        /// <summary>Highlights (1) or unhighlights (0) each of the first count objects.</summary>
        public void SetHighlights(int count, Tag[] objects, int highlight)
        {
            for (int i = 0; objects != null && i < count && i < objects.Length; i++) SetHighlight(objects[i], highlight);
        }

        public void Refresh() { }

        /// <summary>The colour's name and RGB values (0..1); the stand-in's palette is a mid grey.</summary>
        public void AskColor(int color, int colorModel, out string colorName, double[] values)
        {
            colorName = "Color" + color;
            if (values != null) for (int i = 0; i < values.Length && i < 3; i++) values[i] = 0.5;
        }

        public void AddItemToDisplay(Tag item) { }

        public void DisplayTemporaryLine(Tag view, ViewType viewType, double[] start, double[] end, ref UFObj.DispProps props) { }

        public void DisplayTemporaryText(Tag view, ViewType viewType, string text, double[] position, TextRef textRef, ref UFObj.DispProps props, double charSize, int orientation) { }

        /// <summary>Writes a blank 1x1 image to the file.</summary>
        public void CreateImage(string fileName, ImageFormat format, BackgroundColor background)
        {
            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(1, 1))
            {
                bmp.SetPixel(0, 0, System.Drawing.Color.White);
                bmp.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
            }
        }
    }
}
