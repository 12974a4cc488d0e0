/*
 * A WinForms dialog that shows a preview image of a multi-body electrode and lets the user set a
 * spark-gap type for each electrode position by clicking on it. Mouse events on the picture
 * hit-test the regions in Data.EleRec and place a combo box over the region that was hit. Choosing
 * a value in the combo writes it into Data.SparkGapTypes at the same index, asks Data to redraw
 * its bitmap and then reloads that bitmap. Loading the form snapshots SparkGapTypes, and any close
 * other than OK puts the snapshot back. OK is accepted only when the list holds both an R entry
 * and an F entry.
 */
namespace ValvaNia.ElectrodeBase
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using GalnoZo.Base;
    using ValvaNia.Utils;

    public class MultiBodyElectrodeGapFrm : GalvoTor
    {
        /// <summary>
        /// Snapshot of Data.SparkGapTypes taken on load; it is assigned back on any close that is
        /// not OK.
        /// </summary>
        private List<string> LastSparkGapTypes { get; set; } = new List<string>();
        private FlowLayoutPanel flowLayoutPanel1;
        private Button btCancel;
        private Button btOK;
        private ComboBox cmbSparkGapTypes;
        private PictureBox pictureBox1;
        private IContainer components = null;

        public MultiBodyElectrodeGapFrm()
        {
            InitializeComponent();
        }

        public MultiBodyElectrodeData Data { get; set; }

        private MultiBodyPosition CurEleRec { get; set; }

        private int index { get; set; }

        private void MultiBodyElectrodeGapFrm_Load(object sender, EventArgs e)
        {
            this.Text = CreateElectrodeBaseRes.Multi_Body_Electrode;
            btCancel.Text = ToolsRes.Cancel;
            btOK.Text = ToolsRes.OK;
            LoadData();
        }

        private void LoadData()
        {
            // Items are copied one by one into a separate list, so later writes through
            // Data.SparkGapTypes[index] leave this snapshot unchanged.
            foreach (var item in Data.SparkGapTypes)
            {
                LastSparkGapTypes.Add(item);
            }

            // The only choices offered are R, S and F; the combo stays hidden until a click lands
            // on an electrode region.
            var source = new List<object>()
            {
                "R",
                "S",
                "F",
            };
            cmbSparkGapTypes.Items.AddRange(source.ToArray());
            cmbSparkGapTypes.Visible = false;

            ReadBmp();
            // The client area is sized to the image plus 45 pixels for the button panel docked at
            // the bottom; for example, a 500x400 image gives a 500x445 client area.
            this.ClientSize = new Size(pictureBox1.Image.Width, pictureBox1.Image.Height + 45);
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // These are prefix checks, so an entry such as "R1" counts as rough; null and empty
            // entries are ignored.
            bool hasR = Data.SparkGapTypes.Any(s => !string.IsNullOrEmpty(s) && s.StartsWith("R"));
            bool hasF = Data.SparkGapTypes.Any(s => !string.IsNullOrEmpty(s) && s.StartsWith("F"));
            if (!hasR || !hasF)
            {
                var msg = new System.Text.StringBuilder();
                msg.AppendLine("粗精一体电极必须同时包含粗工(R)和精工(F)！");
                if (!hasR) msg.AppendLine("  • 当前缺少：粗工(R)");
                if (!hasF) msg.AppendLine("  • 当前缺少：精工(F)");
                msg.AppendLine();
                msg.AppendLine("请在预览图中点击对应电极位置补充指定后再点击确定。");
                MessageBox.Show(msg.ToString(), "数据校验", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Returning without setting DialogResult keeps the form open so the user can add
                // the missing type.
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void MultiBodyElectrodeGapFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel, Esc (through CancelButton) and the close box all arrive here with a result
            // other than OK, which throws away every combo edit.
            if (this.DialogResult != DialogResult.OK)
            {
                Data.SparkGapTypes = LastSparkGapTypes; 
            }
        }

        private void ReadBmp()
        {
            // The image is copied into a new Bitmap before the stream is closed, so the picture
            // box keeps no link to the stream or the file once the using blocks end.
            using (var sr = new System.IO.StreamReader(Data.BmpPath))
            using (var img = System.Drawing.Image.FromStream(sr.BaseStream))
            {
                pictureBox1.Image = new System.Drawing.Bitmap(img);
            }
        }

        private void cmbSparkGapTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // index comes from the last ShowCombox hit in Data.EleRec that placed the combo. It is
            // used on SparkGapTypes too, so both lists must be in the same order.
            Data.SparkGapTypes[index] = cmbSparkGapTypes.Text;
            Data.CreateBmp();
            ReadBmp();
        }

        private void ShowCombox(int x, int y, bool Visible)
        {
            bool visible = false;
            int I = 0;
            MultiBodyPosition hitRec = null;
            foreach (var item in Data.EleRec)
            {
                if (item.PosRegion.IntersectsWith(new Rectangle(x, y, 1, 1)))
                {
                    visible = true;
                    hitRec = item;
                    break;
                }
                I++;
            }
            if (visible && !Visible)
            {
                index = I;
                CurEleRec = hitRec;
                // The combo is sized to the region width plus 5 and offset 14 and 13 pixels into
                // it; its text comes from the region's PoleType, not from SparkGapTypes.
                cmbSparkGapTypes.Width = CurEleRec.PosRegion.Width + 5;
                cmbSparkGapTypes.Location = new Point(CurEleRec.PosRegion.X + 14, CurEleRec.PosRegion.Y + 13);
                cmbSparkGapTypes.Text = CurEleRec.PoleType;
                cmbSparkGapTypes.Visible = true;
            }
            else if (!visible)
            {
                cmbSparkGapTypes.Visible = false;
            }
        }

        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            // Passing false forces the combo to move to the clicked region even when it is already
            // visible.
            ShowCombox(e.X, e.Y, false);
        }

        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            // Passing the current visibility means hovering hides the combo when the pointer
            // leaves every region but never moves it.
            ShowCombox(e.X, e.Y, cmbSparkGapTypes.Visible);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.cmbSparkGapTypes = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbSparkGapTypes
            // 
            this.cmbSparkGapTypes.FormattingEnabled = true;
            this.cmbSparkGapTypes.Location = new System.Drawing.Point(260, 126);
            this.cmbSparkGapTypes.Name = "cmbSparkGapTypes";
            this.cmbSparkGapTypes.Size = new System.Drawing.Size(118, 20);
            this.cmbSparkGapTypes.TabIndex = 0;
            this.cmbSparkGapTypes.SelectedIndexChanged += new System.EventHandler(this.cmbSparkGapTypes_SelectedIndexChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.btCancel);
            this.flowLayoutPanel1.Controls.Add(this.btOK);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 418);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(498, 40);
            this.flowLayoutPanel1.TabIndex = 1;
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(420, 3);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 28);
            this.btCancel.TabIndex = 1;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(339, 3);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 28);
            this.btOK.TabIndex = 0;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(498, 418);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            // 
            // MultiBodyElectrodeGapFrm
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(498, 458);
            this.Controls.Add(this.cmbSparkGapTypes);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.KeyPreview = true;
            this.Name = "MultiBodyElectrodeGapFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MultiBodyElectrodeGapFrm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MultiBodyElectrodeGapFrm_FormClosing);
            this.Load += new System.EventHandler(this.MultiBodyElectrodeGapFrm_Load);
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
