/*
 * A modal dialog that edits one gap template in place, split into a general tab and three tabs for
 * rough, fine and semi-finish passes. The constructor builds the controls, then LoadData copies
 * the template's fields into them, substituting fallbacks for null strings. OK copies every
 * control back into the same template object and closes the dialog with DialogResult.OK. Cancel
 * closes it without writing anything, so the caller's object changes only on OK. A null template
 * argument is replaced by a new one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using GalnoZo.Config;

namespace ValvaNia.PritarixWizard.Steps
{
    /// <summary>
    /// 火花间隙模板编辑对话框
    /// </summary>
    public class ElectrodeGapTemplateEditDialog : Form
    {
        /// <summary>
        /// The object being edited. Its fields are written only in BtnOK_Click.
        /// </summary>
        private ElectrodeGapTemplate _template;
        /// <summary>
        /// Only chooses the window title.
        /// </summary>
        private bool _isNew;

        // 常规
        private TabControl tabControl;
        private TabPage tabGeneral;
        private TabPage tabRough;
        private TabPage tabFine;
        private TabPage tabSemi;

        private TextBox txtName;
        private ComboBox cmbRoughness;
        private ComboBox cmbOrbitMode;
        private ComboBox cmbProcessingMethod;
        private ComboBox cmbShapeCategory;
        private ComboBox cmbToleranceTemplate;

        // 粗工
        private CheckBox chkUseRough;
        private TextBox txtRoughGap;
        private TextBox txtRoughCount;
        private ComboBox cmbRoughMaterial;

        // 精工
        private CheckBox chkUseFine;
        private TextBox txtFineGap;
        private TextBox txtFineCount;
        private ComboBox cmbFineMaterial;

        // 中工
        private CheckBox chkUseSemi;
        private TextBox txtSemiGap;
        private TextBox txtSemiCount;
        private ComboBox cmbSemiMaterial;

        private Button btnOK;
        private Button btnCancel;

        public ElectrodeGapTemplateEditDialog(ElectrodeGapTemplate template, bool isNew = false)
        {
            _template = template ?? new ElectrodeGapTemplate();
            _isNew = isNew;

            // This order is required because LoadData writes into controls that
            // InitializeComponent creates.
            InitializeComponent();
            LoadData();
        }

        private void InitializeComponent()
        {
            this.Text = _isNew ? "新增火花间隙模板" : "编辑火花间隙模板";
            this.Size = new Size(500, 420);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;

            tabControl = new TabControl { Location = new Point(12, 12), Size = new Size(460, 320) };

            // ---- 常规标签 ----
            tabGeneral = new TabPage("常规");
            int y = 15;
            int x = 20;
            AddLabel(tabGeneral, "名称：", x, y);
            txtName = AddTextBox(tabGeneral, 120, y, 300); y += 35;
            AddLabel(tabGeneral, "默认粗糙度VDI：", x, y);
            cmbRoughness = AddComboBox(tabGeneral, 120, y, 300);
            cmbRoughness.Items.AddRange(new object[] { "24", "12", "15", "18", "21", "27", "30", "33", "34", "37", "镜面" });
            y += 35;
            AddLabel(tabGeneral, "默认摇动模式：", x, y);
            cmbOrbitMode = AddComboBox(tabGeneral, 120, y, 300);
            cmbOrbitMode.Items.AddRange(new object[] { "1111", "2222" });
            y += 35;
            AddLabel(tabGeneral, "默认加工方式：", x, y);
            cmbProcessingMethod = AddComboBox(tabGeneral, 120, y, 300);
            cmbProcessingMethod.Items.AddRange(new object[] { "G101", "G102" });
            y += 35;
            AddLabel(tabGeneral, "默认形状类别：", x, y);
            cmbShapeCategory = AddComboBox(tabGeneral, 120, y, 300);
            cmbShapeCategory.Items.AddRange(new object[] { "产品", "筋条", "通孔", "清角", "插角", "盲孔" });
            y += 35;
            AddLabel(tabGeneral, "默认电极公差模板：", x, y);
            cmbToleranceTemplate = AddComboBox(tabGeneral, 120, y, 300);
            cmbToleranceTemplate.Items.AddRange(new object[] { "精密", "普通", "开粗" });

            // ---- 粗工标签 ----
            tabRough = new TabPage("粗工");
            chkUseRough = new CheckBox { Location = new Point(20, 20), Text = "选择粗工", Checked = true };
            txtRoughGap = AddLabeledTextBox(tabRough, "粗工火花间隙：", 20, 55, "-0.15");
            txtRoughCount = AddLabeledTextBox(tabRough, "粗工数量：", 20, 90, "1");
            AddLabel(tabRough, "粗工材质：", 20, 125);
            cmbRoughMaterial = AddComboBox(tabRough, 120, 125, 200);
            cmbRoughMaterial.Items.AddRange(new object[] { "CU", "GR" });
            tabRough.Controls.Add(chkUseRough);

            // ---- 精工标签 ----
            tabFine = new TabPage("精工");
            chkUseFine = new CheckBox { Location = new Point(20, 20), Text = "选择精工", Checked = true };
            txtFineGap = AddLabeledTextBox(tabFine, "精工火花间隙：", 20, 55, "-0.07");
            txtFineCount = AddLabeledTextBox(tabFine, "精工数量：", 20, 90, "1");
            AddLabel(tabFine, "精工材质：", 20, 125);
            cmbFineMaterial = AddComboBox(tabFine, 120, 125, 200);
            cmbFineMaterial.Items.AddRange(new object[] { "CU", "GR" });
            tabFine.Controls.Add(chkUseFine);

            // ---- 中工标签 ----
            tabSemi = new TabPage("中工");
            chkUseSemi = new CheckBox { Location = new Point(20, 20), Text = "选择中工", Checked = false };
            txtSemiGap = AddLabeledTextBox(tabSemi, "中工火花间隙：", 20, 55, "0.1");
            txtSemiCount = AddLabeledTextBox(tabSemi, "中工数量：", 20, 90, "1");
            AddLabel(tabSemi, "中工材质：", 20, 125);
            cmbSemiMaterial = AddComboBox(tabSemi, 120, 125, 200);
            cmbSemiMaterial.Items.AddRange(new object[] { "CU", "GR" });
            tabSemi.Controls.Add(chkUseSemi);

            tabControl.TabPages.Add(tabGeneral);
            tabControl.TabPages.Add(tabRough);
            tabControl.TabPages.Add(tabFine);
            tabControl.TabPages.Add(tabSemi);

            btnOK = new Button { Text = "确定", Location = new Point(290, 345), Size = new Size(80, 28) };
            btnOK.Click += BtnOK_Click;
            btnCancel = new Button { Text = "取消", Location = new Point(380, 345), Size = new Size(80, 28) };
            btnCancel.Click += (s, e) => this.DialogResult = DialogResult.Cancel;

            this.Controls.Add(tabControl);
            this.Controls.Add(btnOK);
            this.Controls.Add(btnCancel);
        }

        private void LoadData()
        {
            txtName.Text = _template.Name;
            // The `??` fallbacks cover null only, so an empty string is shown as empty.
            // DropDown-style combos accept any Text, including values not in their item lists.
            cmbRoughness.Text = _template.DefaultRoughnes ?? "24";
            cmbOrbitMode.Text = _template.DefaultOrbitMode ?? "1111";
            cmbProcessingMethod.Text = _template.DefaultProcessingMethod ?? "G101";
            cmbShapeCategory.Text = _template.DefaultShapeCategory ?? "产品";
            cmbToleranceTemplate.Text = _template.DefaultElectrodeToleranceTemplateConfigName ?? "普通";

            chkUseRough.Checked = _template.UseRough;
            // These values replace the default texts set in InitializeComponent, so those defaults
            // are never shown. Numbers are formatted with the current culture.
            txtRoughGap.Text = _template.RoughGap.ToString();
            txtRoughCount.Text = _template.RoughCount.ToString();
            cmbRoughMaterial.Text = _template.RoughMaterials ?? "CU";

            chkUseFine.Checked = _template.UseFine;
            txtFineGap.Text = _template.FineGap.ToString();
            txtFineCount.Text = _template.FineCount.ToString();
            cmbFineMaterial.Text = _template.FineMaterials ?? "CU";

            chkUseSemi.Checked = _template.UseSemiFinish;
            txtSemiGap.Text = _template.SemiFinishGap.ToString();
            txtSemiCount.Text = _template.SemiFinishCount.ToString();
            cmbSemiMaterial.Text = _template.SemiFinishMaterials ?? "CU";
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // Combo values are read from Text, not SelectedItem, so typed free text is stored
            // verbatim, including an empty string.
            _template.Name = txtName.Text;
            _template.DefaultRoughnes = cmbRoughness.Text;
            _template.DefaultOrbitMode = cmbOrbitMode.Text;
            _template.DefaultProcessingMethod = cmbProcessingMethod.Text;
            _template.DefaultShapeCategory = cmbShapeCategory.Text;
            _template.DefaultElectrodeToleranceTemplateConfigName = cmbToleranceTemplate.Text;

            _template.UseRough = chkUseRough.Checked;
            // Text that fails to parse falls back to the same defaults the boxes were created
            // with. For example, "abc" stores -0.15. Any integer that parses, even 0 or a negative
            // one, is stored as-is.
            _template.RoughGap = double.TryParse(txtRoughGap.Text, out double rg) ? rg : -0.15;
            _template.RoughCount = int.TryParse(txtRoughCount.Text, out int rc) ? rc : 1;
            _template.RoughMaterials = cmbRoughMaterial.Text;

            _template.UseFine = chkUseFine.Checked;
            _template.FineGap = double.TryParse(txtFineGap.Text, out double fg) ? fg : -0.07;
            _template.FineCount = int.TryParse(txtFineCount.Text, out int fc) ? fc : 1;
            _template.FineMaterials = cmbFineMaterial.Text;

            _template.UseSemiFinish = chkUseSemi.Checked;
            _template.SemiFinishGap = double.TryParse(txtSemiGap.Text, out double sg) ? sg : 0.1;
            _template.SemiFinishCount = int.TryParse(txtSemiCount.Text, out int sc) ? sc : 1;
            _template.SemiFinishMaterials = cmbSemiMaterial.Text;

            // Setting DialogResult on a modal form closes it, and ShowDialog returns this value to
            // the caller.
            DialogResult = DialogResult.OK;
        }

        // ---- 辅助方法 ----
        private Label AddLabel(Control parent, string text, int x, int y)
        {
            // Labels are a fixed 100 pixels wide, so inputs placed at x+100 or beyond sit to their
            // right.
            var lbl = new Label { Text = text, Location = new Point(x, y), Size = new Size(100, 23), TextAlign = ContentAlignment.MiddleLeft };
            parent.Controls.Add(lbl);
            return lbl;
        }

        private TextBox AddTextBox(Control parent, int x, int y, int width)
        {
            var txt = new TextBox { Location = new Point(x, y), Size = new Size(width, 23) };
            parent.Controls.Add(txt);
            return txt;
        }

        private ComboBox AddComboBox(Control parent, int x, int y, int width)
        {
            // DropDown, not DropDownList, so the user may type values outside the list.
            var cmb = new ComboBox { Location = new Point(x, y), Size = new Size(width, 23), DropDownStyle = ComboBoxStyle.DropDown };
            parent.Controls.Add(cmb);
            return cmb;
        }

        private TextBox AddLabeledTextBox(Control parent, string label, int x, int y, string defaultValue)
        {
            AddLabel(parent, label, x, y);
            // The default text is only a placeholder, because LoadData overwrites it.
            var txt = new TextBox { Location = new Point(x + 100, y), Size = new Size(200, 23), Text = defaultValue };
            parent.Controls.Add(txt);
            return txt;
        }
    }
}
