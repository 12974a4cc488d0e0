/*
 * Loads the NX color table from ugcolor.cdf in the UGII folder under the parent of the
 * application's startup directory. Lookups and a color-picking dialog are served from that table.
 * The table is built lazily on the first read of NxToolColros and kept in a static dictionary that
 * every caller shares. A lookup of an unknown id falls back to entry 0, which the loader always
 * provides. The TextBox and Button helpers parse an id typed into a box, then either open the
 * dialog or paint the button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.IO;
using System.Globalization;

namespace GalnoZo.Config.NxColorDialog
{
    /// <summary>
    /// NX颜色实体
    /// </summary>
    public class MtNxColorData
    {
        //颜色编号
        public int ColorId { get; set; }
        //颜色名称
        public string ColorName { get; set; }
        //颜色
        public Color NxColor { get; set; }

    }
    public class NxColorDataHelper
    {

        /// <summary>
        /// Keys are the ordinal of each accepted line, starting at 0, not a number read from the
        /// file.
        /// </summary>
        private static Dictionary<int, MtNxColorData> _NxToolColros;
        public static Dictionary<int, MtNxColorData> NxToolColros
        {
            get
            {
                // The table is rebuilt whenever it is null or empty.
                if (_NxToolColros == null
                   || _NxToolColros.Count < 1)
                {
                    InitNxToolColor();
                }
                return _NxToolColros;
            }
        }

        private static void InitNxToolColor()
        {
            _NxToolColros = new Dictionary<int, MtNxColorData>();
            string startPath = System.Windows.Forms.Application.StartupPath;
            DirectoryInfo directory = new DirectoryInfo(startPath);
            string ugiiPath = Path.Combine(directory.Parent.FullName, "UGII");
            string cdfPath = Path.Combine(ugiiPath, "ugcolor.cdf");
            string[] nxColorlines = File.Exists(cdfPath) ? File.ReadAllLines(cdfPath, Encoding.GetEncoding("GB2312")) : new string[0];
            int colorId = 0;
            foreach (var colorItem in nxColorlines)
            {
                var itemData = colorItem.Split(new string[] { "  " }, StringSplitOptions.RemoveEmptyEntries).ToList();
                // A line with fewer than four double-space-separated fields is skipped without
                // using up an id, so the ids stay contiguous.
                if (itemData.Count < 4) continue;
           
                // Only the first space-separated token of each field is parsed; double.Parse uses
                // the invariant culture.
                var red = double.Parse(itemData[1].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries)[0], CultureInfo.InvariantCulture);
                var green = double.Parse(itemData[2].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries)[0], CultureInfo.InvariantCulture);
                var blue = double.Parse(itemData[3].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries)[0], CultureInfo.InvariantCulture);
                MtNxColorData colorData = new MtNxColorData();
                colorData.ColorId = colorId;
                colorData.ColorName = itemData[0];
                // Channels are scaled from 0–1 to 0–255 and truncated, so 0.5 gives 127. A value
                // outside 0–1 falls outside the range, and Color.FromArgb throws
                // ArgumentException.
                colorData.NxColor = Color.FromArgb((int)(red * 255), (int)(green * 255), (int)(blue * 255));
                _NxToolColros.Add(colorId, colorData);
                colorId++;
            }
            // Entry 0 exists whenever any line was parsed, so this adds the fixed "Background"
            // entry only when the file is missing or yields nothing. That keeps the fallback in
            // GetColorByid valid.
            if (_NxToolColros.Count < 1
                || !_NxToolColros.ContainsKey(0))
            {
                MtNxColorData colorData = new MtNxColorData();
                colorData.ColorName = "Background";
                colorData.NxColor = Color.FromArgb(209,211,214);
                _NxToolColros.Add(0, colorData);
            }
        }
        public static void GetColorToText(System.Windows.Forms.TextBox txt1)
        {
            if (!int.TryParse(txt1.Text, out var colorId)) return;
            // An id with no entry opens the dialog on entry 0. Cancelling then writes back that
            // entry's id, so "999" becomes "0".
            txt1.Text = GetColorByDialog(colorId).ColorId.ToString();
            txt1.Focus();
        }

        public static void ChangedButtonColor(System.Windows.Forms.TextBox txt1, System.Windows.Forms.Button button1)
        {
            if (!int.TryParse(txt1.Text, out var colorId)) return;
            button1.BackColor = GetColorByid(colorId).NxColor;
        }
        public static MtNxColorData GetColorByDialog(int id)
        {
            MtNxColorDialog.MtNxToolColorDialog frm = new MtNxColorDialog.MtNxToolColorDialog();
            frm.Data = GetColorByid(id);
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                return frm.Data;
            else
                return GetColorByid(id);
        }
        public static MtNxColorData GetColorByid(int id)
        {

            if (NxToolColros.ContainsKey(id))
                return NxToolColros[id];
            else
                return NxToolColros[0];
        }
    }
}
