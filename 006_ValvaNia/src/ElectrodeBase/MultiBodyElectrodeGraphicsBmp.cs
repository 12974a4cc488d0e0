using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// Draws the picture of a multi-body electrode set: one cell per electrode, laid out in the
    /// set's matrix columns, each showing its spark gap type. The picture is saved to a file named
    /// by the data's BmpPath, and the cells are kept in the data's EleRec so a click in the
    /// picture can be traced back to its electrode.
    /// </summary>
    public class MultiBodyElectrodeGraphicsBmp
    {
        private const int CellWidth = 60;
        private const int CellHeight = 40;
        private const int Gap = 10;

        private readonly MultiBodyElectrodeData data;

        public MultiBodyElectrodeGraphicsBmp(MultiBodyElectrodeData data)
        {
            this.data = data;
        }

        /// <summary>Draws the picture and records the electrode cells.</summary>
        public void ToDarwing()
        {
            List<string> types = data.SparkGapTypes ?? new List<string>();
            int count = types.Count;
            int columns = Math.Max(1, data.MultiBodyAttribute != null ? data.MultiBodyAttribute.Matrix_Colunm : 1);
            if (count > 0 && columns > count) columns = count;
            int rows = Math.Max(1, (count + columns - 1) / columns);

            int width = Gap + columns * (CellWidth + Gap);
            int height = Gap + rows * (CellHeight + Gap);

            var positions = new List<MultiBodyPosition>();
            using (var bmp = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.Clear(Color.White);
                for (int i = 0; i < count; i++)
                {
                    int row = i / columns;
                    int column = i % columns;
                    var cell = new Rectangle(Gap + column * (CellWidth + Gap), Gap + row * (CellHeight + Gap), CellWidth, CellHeight);
                    string type = types[i] ?? string.Empty;
                    using (var brush = new SolidBrush(GetColor(type)))
                    {
                        g.FillRectangle(brush, cell);
                    }
                    g.DrawRectangle(Pens.Black, cell);
                    g.DrawString(type, font, Brushes.Black, cell, format);
                    positions.Add(new MultiBodyPosition { PosRegion = cell, PoleType = type });
                }

                string path = string.IsNullOrEmpty(data.BmpPath)
                    ? Path.Combine(Path.GetTempPath(), "MultiBodyElectrode_" + Guid.NewGuid().ToString("N") + ".bmp")
                    : data.BmpPath;
                bmp.Save(path, ImageFormat.Bmp);
                data.BmpPath = path;
            }
            data.EleRec = positions;
        }

        private static Color GetColor(string type)
        {
            switch (type)
            {
                case "R":
                    return Color.LightCoral;
                case "S":
                    return Color.Khaki;
                case "F":
                    return Color.LightGreen;
                default:
                    return Color.LightGray;
            }
        }
    }
}
