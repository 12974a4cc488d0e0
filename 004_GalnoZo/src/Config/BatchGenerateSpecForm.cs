using System;
using System.Windows.Forms;

namespace GalnoZo.Config
{
    /// <summary>
    /// Collects length and width ranges with steps, a material and an inventory flag; a caller
    /// reads the properties after OK. At most 5000 size combinations are accepted.
    /// </summary>
    public class BatchGenerateSpecForm : Form
    {
        private NumericUpDown nudLenMin;
        private NumericUpDown nudLenMax;
        private NumericUpDown nudLenStep;
        private NumericUpDown nudWidMin;
        private NumericUpDown nudWidMax;
        private NumericUpDown nudWidStep;
        private TextBox txtMaterialReg;
        private ComboBox cmbInventory;

        public int LengthMin
        {
            get
            {
                return (int)nudLenMin.Value;
            }
        }

        public int LengthMax
        {
            get
            {
                return (int)nudLenMax.Value;
            }
        }

        public int LengthStep
        {
            get
            {
                return (int)nudLenStep.Value;
            }
        }

        public int WidthMin
        {
            get
            {
                return (int)nudWidMin.Value;
            }
        }

        public int WidthMax
        {
            get
            {
                return (int)nudWidMax.Value;
            }
        }

        public int WidthStep
        {
            get
            {
                return (int)nudWidStep.Value;
            }
        }

        public string MaterialReg
        {
            get
            {
                return txtMaterialReg.Text.Trim();
            }
        }

        public bool IsInventory
        {
            get
            {
                // Index 0 is "True".
                return cmbInventory.SelectedIndex == 0;
            }
        }

        public BatchGenerateSpecForm()
        {
            this.Text = GalnoZo.Config.ConfigFormRes.Batch_Generate_Spec;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Icon = GalnoZo.Properties.Resources.lanrelor_orange;
            this.ClientSize = new System.Drawing.Size(560, 330);

            Label lblLen = new Label();
            lblLen.Text = GalnoZo.Config.ConfigFormRes.Spec_Length;
            lblLen.AutoSize = true;
            lblLen.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            lblLen.Location = new System.Drawing.Point(14, 14);
            this.Controls.Add(lblLen);

            // Defaults give lengths 100 to 150 step 10 (6 values) and widths 30 to 50 step 5 (5
            // values), 30 combinations.
            nudLenMin = AddNumber(14, 40, 80, 100);
            nudLenMax = AddNumber(170, 40, 80, 150);
            nudLenStep = AddNumber(310, 40, 80, 10);
            AddLabel(GalnoZo.Config.ConfigFormRes.Min, 14, 66);
            AddLabel(GalnoZo.Config.ConfigFormRes.Max, 170, 66);
            AddLabel(GalnoZo.Config.ConfigFormRes.Interval, 310, 66);

            Label lblWid = new Label();
            lblWid.Text = GalnoZo.Config.ConfigFormRes.Spec_Width;
            lblWid.AutoSize = true;
            lblWid.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            lblWid.Location = new System.Drawing.Point(14, 92);
            this.Controls.Add(lblWid);

            nudWidMin = AddNumber(14, 118, 80, 30);
            nudWidMax = AddNumber(170, 118, 80, 50);
            nudWidStep = AddNumber(310, 118, 80, 5);
            AddLabel(GalnoZo.Config.ConfigFormRes.Min, 14, 144);
            AddLabel(GalnoZo.Config.ConfigFormRes.Max, 170, 144);
            AddLabel(GalnoZo.Config.ConfigFormRes.Interval, 310, 144);

            // 材质（名称来自标准件配置）
            string materialLabel = typeof(StandardMaterialSpecConfig).GetProperty("MaterialReg").GetItemDispName();
            // The property name must match StandardMaterialSpecConfig, since GetProperty returns
            // null for a name it lacks. An empty display name falls back to a fixed label.
            if (string.IsNullOrEmpty(materialLabel))
                materialLabel = "Material";
            Label lblMat = new Label();
            lblMat.Text = materialLabel;
            lblMat.AutoSize = true;
            lblMat.Location = new System.Drawing.Point(14, 180);
            this.Controls.Add(lblMat);

            txtMaterialReg = new TextBox();
            txtMaterialReg.Location = new System.Drawing.Point(14, 202);
            txtMaterialReg.Width = 520;
            this.Controls.Add(txtMaterialReg);

            // 库存（名称来自标准件配置）
            string inventoryLabel = typeof(StandardMaterialSpecConfig).GetProperty("IsInventory").GetItemDispName();
            if (string.IsNullOrEmpty(inventoryLabel))
                inventoryLabel = "Inventory";
            Label lblInv = new Label();
            lblInv.Text = inventoryLabel;
            lblInv.AutoSize = true;
            lblInv.Location = new System.Drawing.Point(14, 240);
            this.Controls.Add(lblInv);

            cmbInventory = new ComboBox();
            cmbInventory.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbInventory.Location = new System.Drawing.Point(110, 236);
            cmbInventory.Width = 80;
            cmbInventory.Items.Add("True");
            cmbInventory.Items.Add("False");
            cmbInventory.SelectedIndex = 0;
            this.Controls.Add(cmbInventory);

            Button btnGen = new Button();
            btnGen.Text = GalnoZo.Config.ConfigFormRes.Generate;
            btnGen.Width = 110;
            btnGen.Height = 32;
            btnGen.Location = new System.Drawing.Point(310, 268);
            // btnGen has no DialogResult, so the dialog closes only when BtnGenerate_Click accepts
            // the input.
            btnGen.Click += new EventHandler(BtnGenerate_Click);
            this.Controls.Add(btnGen);
            this.AcceptButton = btnGen;

            Button btnCancel = new Button();
            btnCancel.Text = GalnoZo.Config.ConfigFormRes.Cancel;
            btnCancel.Width = 110;
            btnCancel.Height = 32;
            btnCancel.Location = new System.Drawing.Point(430, 268);
            btnCancel.DialogResult = DialogResult.Cancel;
            this.Controls.Add(btnCancel);
            this.CancelButton = btnCancel;
        }

        /// <summary>
        /// Minimum and Maximum are set before Value, since a value outside the current range
        /// throws; with the default maximum of 100, a default of 150 would fail.
        /// </summary>
        private NumericUpDown AddNumber(int x, int y, int width, decimal value)
        {
            NumericUpDown nud = new NumericUpDown();
            nud.Minimum = 0;
            nud.Maximum = 9999;
            nud.Value = value;
            nud.Location = new System.Drawing.Point(x, y);
            nud.Width = width;
            this.Controls.Add(nud);
            return nud;
        }

        private void AddLabel(string text, int x, int y)
        {
            Label lbl = new Label();
            lbl.Text = text;
            lbl.AutoSize = true;
            lbl.Location = new System.Drawing.Point(x, y);
            this.Controls.Add(lbl);
        }

        /// <summary>
        /// Counts values from min stepping by step, with max added as the last value when a step
        /// doesn't land on it. 100 to 150 step 10 gives 6; 30 to 50 step 15 gives 3 (30, 45, 50). A
        /// step below 1 counts as 1; min above max gives 0.
        /// </summary>
        private int CountSeries(int min, int max, int step)
        {
            if (step < 1)
                step = 1;
            if (min > max)
                return 0;
            int n = (max - min) / step + 1;
            if (min + (n - 1) * step != max)
                n = n + 1;
            return n;
        }

        private void BtnGenerate_Click(object sender, EventArgs e)
        {
            // Both checks show the same message and leave the dialog open.
            if (nudLenMin.Value > nudLenMax.Value || nudWidMin.Value > nudWidMax.Value)
            {
                MessageBox.Show(GalnoZo.Config.ConfigFormRes.Batch_generate_spec_invalid_range, GalnoZo.Config.ConfigFormRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (nudLenStep.Value < 1 || nudWidStep.Value < 1)
            {
                MessageBox.Show(GalnoZo.Config.ConfigFormRes.Batch_generate_spec_invalid_range, GalnoZo.Config.ConfigFormRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The product is taken as long; with at most 10000 values per axis (0 to 9999, step 1)
            // it stays well within range.
            long lenCount = CountSeries((int)nudLenMin.Value, (int)nudLenMax.Value, (int)nudLenStep.Value);
            long widCount = CountSeries((int)nudWidMin.Value, (int)nudWidMax.Value, (int)nudWidStep.Value);
            long total = lenCount * widCount;
            // Over 5000 combinations is refused with the count shown.
            if (total > 5000)
            {
                MessageBox.Show(string.Format(GalnoZo.Config.ConfigFormRes.Batch_generate_spec_too_many, total), GalnoZo.Config.ConfigFormRes.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
