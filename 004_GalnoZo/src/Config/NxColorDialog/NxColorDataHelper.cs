/*
 * Loads the NX color table from ugcolor.cdf and serves it as a static dictionary from color id to
 * name and System.Drawing color. The table is read lazily and rebuilt when empty. Entry 0 is
 * always added if the file does not supply it, and GetColorByid falls back to entry 0 for any
 * unknown id. GetColorByDialog runs MtNxToolColorDialog. The two TextBox helpers parse an id from
 * the text and then either open the dialog or paint a button with that color.
 */
using GalnoZo.Config.MtNxColorDialog;
using NXOpen;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace GalnoZo.Config.NxColorDialog
{
    public class MtNxColorData
    {
        public int ColorId { get; set; }
        public string ColorName { get; set; }
        public System.Drawing.Color NxColor { get; set; }
    }
    public class NxColorDataHelper
    {
        /// <summary>
        /// A single cache shared by every caller; it is filled on the first read of NxToolColros.
        /// </summary>
        private static Dictionary<int, MtNxColorData> _NxToolColros;
        public static Dictionary<int, MtNxColorData> NxToolColros
        {
            get
            {
                if (_NxToolColros == null || _NxToolColros.Count<1)
                    InitNxToolColor();
                return _NxToolColros;
            }
        }
        private static void InitNxToolColor()
        {
            _NxToolColros = new Dictionary<int, MtNxColorData>();
            string dttoolpath = System.Windows.Forms.Application.StartupPath;
            DirectoryInfo dradir = new DirectoryInfo(dttoolpath);
            string myPath = System.IO.Path.Combine(dradir.Parent.FullName, "UGII");
            string path = System.IO.Path.Combine(myPath, "ugcolor.cdf");
            // A missing file yields no lines, so the table holds only the background entry 0.
            String[] lines = System.IO.File.Exists(path)
                ? System.IO.File.ReadAllLines(path, Encoding.GetEncoding("GB2312"))
                : new String[0];
            // Ids come from the order of the accepted lines, starting at 0, not from the file's
            // contents.
            int id = 0;
            foreach (String str in lines)
            {
                // Fields are separated by runs of at least two spaces. The first field is the
                // name, and the first space-separated token of each of the next three fields is a
                // color component.
                List<string> tmp = str.Split(new string[] { "  " }, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (tmp.Count < 4)
                    continue;
                // Components are fractions of 1, parsed in the invariant culture and truncated, so
                // 0.5 gives 127. Parse throws on a malformed value.
                double r = Double.Parse(tmp[1].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries)[0], System.Globalization.CultureInfo.InvariantCulture);
                double g = Double.Parse(tmp[2].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries)[0], System.Globalization.CultureInfo.InvariantCulture);
                double b = Double.Parse(tmp[3].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries)[0], System.Globalization.CultureInfo.InvariantCulture);
                _NxToolColros.Add(id, new MtNxColorData
                {
                    ColorId = id,
                    ColorName = tmp[0],
                    NxColor = System.Drawing.Color.FromArgb((int)(r * 255),
                    (int)(g * 255), (int)(b * 255))
                });
                id++;
            }
            // This guarantees an entry 0, which the fallback in GetColorByid depends on.
            if (_NxToolColros.Count < 1 || !_NxToolColros.ContainsKey(0))
                _NxToolColros.Add(0, new MtNxColorData { ColorName = "Background", NxColor = System.Drawing.Color.FromArgb(209, 211, 214)
                });
        }
        /// <summary>
        /// Text that is not an integer is left unchanged. Otherwise the dialog opens and the
        /// resulting id is written back. After Cancel an unknown id such as 999 becomes "0".
        /// </summary>
        public static void GetColorToText(System.Windows.Forms.TextBox txt1)
        {
            int colorId;
            if (!int.TryParse(txt1.Text, out colorId))
                return;
            txt1.Text = GetColorByDialog(colorId).ColorId.ToString();
            txt1.Focus();
        }
        /// <summary>
        /// A non-integer text leaves the button as it is; an unknown id paints it in the background
        /// color.
        /// </summary>
        public static void ChangedButtonColor(System.Windows.Forms.TextBox txt1, System.Windows.Forms.Button button1)
        {
            int colorId;
            if (!int.TryParse(txt1.Text, out colorId))
                return;
            button1.BackColor = GetColorByid(colorId).NxColor;
        }
        public static MtNxColorData GetColorByDialog(int id)
        {
            MtNxToolColorDialog frm = new MtNxToolColorDialog() { Data = GetColorByid(id) };
            // On OK the dialog's Data is the last color selected in it.
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                return frm.Data;
            return GetColorByid(id);
        }

        public static MtNxColorData GetColorByid(int id)
        {

            // Reading NxToolColros loads the table if it is not loaded yet.
            if (NxToolColros.ContainsKey(id))
                return NxToolColros[id];

            return NxToolColros[0];
        }
    }
}
