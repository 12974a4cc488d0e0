/*
 * Shows a picture of electrode positions and lets the user set a spark gap type for each one.
 * Hovering over or clicking a region in Data.EleRec places a combo box with the fixed choices R, S
 * and F on that region. Choosing a value writes it into Data.SparkGapTypes at the region's index,
 * asks Data to rebuild the bitmap and reloads the picture. The list is copied when the form loads.
 * Any close other than OK puts that copy back, so edits only survive when the user confirms.
 */
using GalnoZo.Base;
using GalnoZo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeBase
{
    public partial class MultiBodyElectrodeGapFrm : GalvoTor
    {
        public MultiBodyElectrodeGapFrm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be set before the form loads, because Form_Load reads SparkGapTypes and BmpPath
        /// from it.
        /// </summary>
        public MultiBodyElectrodeData Data { get; set; }

        #region combobox
        void Form_Load(object sender, EventArgs e)
        {
            this.Text = CreateElectrodeBaseRes.Multi_Body_Electrode;
            btCancel.Text = Utils.ToolsRes.Cancel;
            btOK.Text = Utils.ToolsRes.OK;
            
            InitUI();
        }
       
        private void InitUI()
        {
            // The strings are copied into a separate list, so later writes into Data.SparkGapTypes
            // by index leave this snapshot unchanged for a later cancel.
            foreach (string item in Data.SparkGapTypes)
            {
                this.OriginalSparkGapTypes.Add(item);
            }

            var comboxitems = new List<object>
            {
                "R",
                "S",
                "F",
            };
            // The combo box holds only these three entries and stays hidden until the pointer
            // reaches a region.
            this.cmbSparkGapTypes.Items.AddRange(comboxitems.ToArray());
            this.cmbSparkGapTypes.Visible = false;
            
            LoadImage();
            // The client area matches the image plus 45 pixels for the button strip; an image of
            // 498 by 413 gives 498 by 458.
            this.ClientSize = new Size(pictureBox1.Image.Width,pictureBox1.Image.Height+45);
        }
        #endregion

        #region 事件
        void btOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        void btCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        
        void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel, Escape and the window's close box all land here without OK, and each
            // restores the snapshot taken at load.
            if (this.DialogResult != DialogResult.OK)
            {
                Data.SparkGapTypes = this.OriginalSparkGapTypes;
            }
        }
        #endregion

        #region image
        /// <summary>
        ///  设置图片
        /// </summary>
        private void LoadImage()
        {
            // Image.FromStream needs its stream for the image's whole life, so the image is copied
            // into a new Bitmap; that lets the stream and the source image be disposed at once.
            using (StreamReader sr = new StreamReader(Data.BmpPath))
            using (Image img = Image.FromStream(sr.BaseStream))
            {
                pictureBox1.Image = new Bitmap(img);
            }
        }
        #endregion

        #region combobox
        private void cmbSparkGapTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ElectrodeIndex is the position in Data.EleRec of the region the combo was last
            // placed on, used here as the index into SparkGapTypes.
            Data.SparkGapTypes[this.ElectrodeIndex] = this.cmbSparkGapTypes.Text;
            // CreateBmp runs before LoadImage reads Data.BmpPath again, so the picture is rebuilt
            // from the updated list.
            Data.CreateBmp();
            LoadImage(); 
        }
        #endregion
        
        #region 控制组合列表
        /// <summary>
        /// Position in Data.EleRec of the region last used to place the combo box; it stays 0 until
        /// the first hit.
        /// </summary>
        private int ElectrodeIndex { get; set; }
        /// <summary>
        /// Snapshot filled in InitUI and restored by Form_FormClosing unless the form closes with
        /// OK.
        /// </summary>
        private List<string> OriginalSparkGapTypes { get; set; } = new List<string>();

        private MultiBodyPosition CurrentEdmPosition { get; set; }
        /// <summary>
        /// </summary>
        /// <param name="isDrow">当前cmb呈现消息，则不再处理</param>
        private void DrowPic(int x, int y,bool isDrow)
        {
            // Regions are checked in list order and the first one whose rectangle meets the 1×1
            // pixel at the point wins; index counts the entries passed, so a point in the third
            // region gives 2.
            bool hit = false;
            int index = 0;
            MultiBodyPosition hitPosition = null;
            foreach (var item in Data.EleRec)
            {
                if (item.PosRegion.IntersectsWith(new Rectangle(x, y, 1, 1)))
                {
                    hit= true;
                    hitPosition = item;
                    break;
                }
                index++;
            }

            // The combo box is only moved when isDrow is false, and leaving every region hides it
            // in either case.
            if (hit && !isDrow)
            {
                ElectrodeIndex = index;
                CurrentEdmPosition = hitPosition;
                // The combo box is 5 pixels wider than the region and offset by 14 and 13; a
                // region at (100, 50) and 60 wide gives a combo box at (114, 63) that is 65 wide.
                this.cmbSparkGapTypes.Width = CurrentEdmPosition.PosRegion.Width + 5;
                this.cmbSparkGapTypes.Location = new Point(CurrentEdmPosition.PosRegion.X + 14, CurrentEdmPosition.PosRegion.Y + 13);
                this.cmbSparkGapTypes.Text = CurrentEdmPosition.PoleType;
                this.cmbSparkGapTypes.Visible = true;
            }
            else if(!hit)
            {
                this.cmbSparkGapTypes.Visible = false;
            }
        }
        
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            // A click always moves the combo box to the region under the pointer, even while it is
            // already shown.
            DrowPic(e.X, e.Y, false);
        }

        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            // While the combo box is shown, moving over other regions leaves it in place, so the
            // user can reach it. While it is hidden, hovering over a region shows it.
            DrowPic(e.X, e.Y, this.cmbSparkGapTypes.Visible);
        }
        #endregion
    }
}
