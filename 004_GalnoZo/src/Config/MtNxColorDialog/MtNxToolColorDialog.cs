/*
 * Provides a modal picker for NX colors with ids 1 to 216, shown as a grid of buttons, and keeps
 * the chosen color in Data. On Load the buttons are built, each tagged with its id and colored
 * through NxColorDataHelper. The numeric box is then set from Data, or to 1 when Data is null.
 * Clicking a button writes its id into the box. The box's change handler reloads Data, the
 * preview, the name and the highlighted button. Accept closes with OK so the caller can read Data;
 * Cancel closes with Cancel.
 */
using GalnoZo.Config.NxColorDialog;
using GalnoZo.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GalnoZo.Config.MtNxColorDialog
{
    public partial class MtNxToolColorDialog : Form
    {
        public MtNxToolColorDialog()
        {
            InitializeComponent();
        }
        public MtNxColorData Data { get; set; }
        /// <summary>
        /// Every color button is 23 by 23 pixels, and the dialog size is derived from this.
        /// </summary>
        private Size buttonSize = new Size(23, 23);
        Dictionary<int, Button> colorButtons;
        Button currentButton;
        /// <summary>
        /// Data already holds the last selection, because every change of the box reloads it.
        /// </summary>
        private void btAccept_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        private void btCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        private void MtNxToolColorDialog_Load(object sender, EventArgs e)
        {
            this.Icon = Resources.lanrelor_orange;
            InitrialColorButton();
        }
        void InitrialColorButton()
        {

            // There are 12 columns and 18 rows, so the client area is 12*23+80 = 356 wide and
            // 18*23+226 = 640 high.
            this.ClientSize = new Size(buttonSize.Width * 12 + 80, buttonSize.Height * 18 + 226);
            colorButtons = new Dictionary<int, Button>();
            int x = 0;
            int y = 0;
            // Ids run downward and a new row starts whenever the id divides by 12, the first one
            // included. The first row holds 216 to 205 at y = 25, and x runs 28, 51, 74 and so on.
            for (int i = 216; i >= 1; i--)
            {
                if (i % 12 == 0)
                {
                    x = 0;
                    y += buttonSize.Height + 2;
                }
                Button bt = new Button();
                bt.Name = string.Format("Button_{0}", i);
                bt.Text = "";
                bt.Size = this.buttonSize;
                bt.Location = new Point(28 + x, y);
                // An id missing from the color table falls back to the color of id 0.
                bt.BackColor = NxColorDataHelper.GetColorByid(i).NxColor;
                bt.Tag = i;
                bt.MouseClick += Color_Button_Click;
                groupBox1.Controls.Add(bt);
                colorButtons.Add(i, bt);
                x += buttonSize.Width;
            }
            // Value is set only after colorButtons is filled, so the highlight in NumtbColorIdChanged
            // can find its button.
            if (Data == null)
                NumtbColorId.Value = 1;
            else
                NumtbColorId.Value = Data.ColorId;
            // Setting Value raises ValueChanged only when the value differs. A Data with ColorId 0
            // leaves Value at its initial 0, so this direct call makes sure the preview and
            // highlight always run.
            NumtbColorIdChanged((int)NumtbColorId.Value);
        }
        private void Color_Button_Click(object sender, EventArgs e)
        {
            Button bt = (Button)sender;
            int id = 0;
            // Only integer tags are acted on, and InitrialColorButton gives every button one.
            if (bt.Tag == null || !int.TryParse(bt.Tag.ToString(), out id))
                return;
            NumtbColorId.Text = bt.Tag.ToString();

        }

        private void NumtbColorId_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown num = (NumericUpDown)sender;
            NumtbColorIdChanged((int)num.Value);
        }
        void NumtbColorIdChanged(int colorId)
        {
            // Data becomes the instance held in the helper's shared table, so the caller receives
            // that same object.
            Data = NxColorDataHelper.GetColorByid(colorId);
            pictureBox1.BackColor = Data.NxColor;
            tbColorName.Text = Data.ColorName;
            // The old highlight is cleared before the early return below.
            if (currentButton != null)
                currentButton.FlatStyle = FlatStyle.Standard;
            // colorButtons is still null if ValueChanged fires before the buttons exist. Id 0 has no
            // button, so after selecting it no button stays highlighted.
            if (colorButtons == null || !colorButtons.ContainsKey(Data.ColorId))
                return;
            currentButton = colorButtons[Data.ColorId];
            currentButton.FlatStyle = FlatStyle.Popup;
        }
    }
}
