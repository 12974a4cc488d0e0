/*
 * A wizard step for the electrode management type, the default base template, and that base's gap
 * templates. LoadData makes sure at least one base exists, fills the combo, and selects the
 * default. Selecting a base rebinds the grid to a BindingList that wraps that base's own template
 * list. Adding and deleting rows therefore change the config's list directly, and the dialog edits
 * rows in place. SaveData writes only the management type and the chosen base's name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using GalnoZo.Config;

namespace ValvaNia.PritarixWizard.Steps
{
    /// <summary>
    /// 步骤1：电极基础信息
    /// </summary>
    public class Step1_BasicInfo : WizardStepBase
    {
        private GroupBox groupManagement;
        private RadioButton radLayer;
        private RadioButton radAssemble;

        private Label lblBaseTemplate;
        private ComboBox cmbBaseTemplate;

        private GroupBox groupGap;
        private DataGridView dgvGapTemplates;
        private Button btnAddGap;
        private Button btnDeleteGap;

        /// <summary>
        /// Wraps the selected base's ElectrodeGapTemplates rather than copying them, so Add and
        /// Remove reach the config. It stays null until a base is selected.
        /// </summary>
        private BindingList<ElectrodeGapTemplate> gapBindingList;

        public override string StepTitle => "电极基础信息";
        public override string StepDescription => "设置电极管理类型及默认基准台火花间隙";

        public Step1_BasicInfo()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.Size = new Size(740, 420);

            groupManagement = new GroupBox
            {
                Location = new Point(20, 20),
                Size = new Size(300, 100),
                Text = "电极管理类型",
                Font = new Font("微软雅黑", 10F),
            };
            radLayer = new RadioButton
            {
                Location = new Point(20, 30),
                Size = new Size(200, 25),
                Text = "图层：图层管理电极",
                Font = new Font("微软雅黑", 9F),
                Checked = true,
            };
            radAssemble = new RadioButton
            {
                Location = new Point(20, 60),
                Size = new Size(200, 25),
                Text = "装配：使用组件管理",
                Font = new Font("微软雅黑", 9F),
            };
            groupManagement.Controls.Add(radLayer);
            groupManagement.Controls.Add(radAssemble);

            lblBaseTemplate = new Label
            {
                Location = new Point(340, 25),
                Size = new Size(110, 23),
                Text = "默认基准台模板：",
                TextAlign = ContentAlignment.MiddleLeft,
                Font = new Font("微软雅黑", 9F),
            };
            cmbBaseTemplate = new ComboBox
            {
                Location = new Point(450, 25),
                Size = new Size(200, 23),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("微软雅黑", 9F),
            };
            cmbBaseTemplate.SelectedIndexChanged += CmbBaseTemplate_SelectedIndexChanged;

            groupGap = new GroupBox
            {
                Location = new Point(20, 130),
                Size = new Size(700, 270),
                Text = "火花间隙模板（当前基准台）",
                Font = new Font("微软雅黑", 10F),
            };

            dgvGapTemplates = new DataGridView
            {
                Location = new Point(10, 25),
                Size = new Size(600, 200),
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoGenerateColumns = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                Font = new Font("微软雅黑", 9F),
            };

            dgvGapTemplates.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "名称", DataPropertyName = "Name", Width = 100 });
            dgvGapTemplates.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "选择粗工", DataPropertyName = "UseRough", Width = 70 });
            dgvGapTemplates.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "粗工间隙", DataPropertyName = "RoughGap", Width = 80 });
            dgvGapTemplates.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "粗工数量", DataPropertyName = "RoughCount", Width = 70 });
            dgvGapTemplates.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "粗工材质", DataPropertyName = "RoughMaterials", Width = 70 });
            dgvGapTemplates.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "选择精工", DataPropertyName = "UseFine", Width = 70 });
            dgvGapTemplates.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "精工间隙", DataPropertyName = "FineGap", Width = 80 });
            dgvGapTemplates.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "精工数量", DataPropertyName = "FineCount", Width = 70 });
            dgvGapTemplates.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "选择中工", DataPropertyName = "UseSemiFinish", Width = 70 });
            dgvGapTemplates.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "中工间隙", DataPropertyName = "SemiFinishGap", Width = 80 });
            dgvGapTemplates.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "中工数量", DataPropertyName = "SemiFinishCount", Width = 70 });

            btnAddGap = new Button
            {
                Location = new Point(620, 25),
                Size = new Size(70, 25),
                Text = "新增",
                Font = new Font("微软雅黑", 9F),
            };
            btnAddGap.Click += BtnAddGap_Click;

            btnDeleteGap = new Button
            {
                Location = new Point(620, 85),
                Size = new Size(70, 25),
                Text = "删除",
                Font = new Font("微软雅黑", 9F),
            };
            btnDeleteGap.Click += BtnDeleteGap_Click;

            Button btnEditGap = new Button
            {
                Location = new Point(620, 55),
                Size = new Size(70, 25),
                Text = "编辑",
                Font = new Font("微软雅黑", 9F),
            };
            btnEditGap.Click += BtnEditGap_Click;
            groupGap.Controls.Add(btnEditGap);

            dgvGapTemplates.CellDoubleClick += DgvGapTemplates_CellDoubleClick;

            groupGap.Controls.Add(dgvGapTemplates);
            groupGap.Controls.Add(btnAddGap);
            groupGap.Controls.Add(btnDeleteGap);

            this.Controls.Add(groupManagement);
            this.Controls.Add(lblBaseTemplate);
            this.Controls.Add(cmbBaseTemplate);
            this.Controls.Add(groupGap);

            this.ResumeLayout(false);
        }

        private void CmbBaseTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedBase = cmbBaseTemplate.SelectedItem as ElectrodeBaseConfig;
            if (selectedBase == null) return;
            // The list is created on the base itself, so templates added later are kept in the
            // config.
            if (selectedBase.ElectrodeGapTemplates == null)
                selectedBase.ElectrodeGapTemplates = new List<ElectrodeGapTemplate>();
            gapBindingList = new BindingList<ElectrodeGapTemplate>(selectedBase.ElectrodeGapTemplates);
            // The grid is cleared before it is bound to the new list of the newly chosen base.
            dgvGapTemplates.DataSource = null;
            dgvGapTemplates.DataSource = gapBindingList;
        }

        private void BtnDeleteGap_Click(object sender, EventArgs e)
        {
            if (dgvGapTemplates.CurrentRow != null)
            {
                // The row's bound item is the template object from gapBindingList. Removing it
                // also removes it from the base's list.
                var item = dgvGapTemplates.CurrentRow.DataBoundItem as ElectrodeGapTemplate;
                if (item != null)
                    gapBindingList.Remove(item);
            }
        }

        public override void LoadData(SystemConfig config)
        {
            if (config == null) return;
            // If the stored type is neither Layer nor Assemble, neither button ends up checked.
            radLayer.Checked = config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Layer;
            radAssemble.Checked = config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Assemble;

            if (config.ElectrodeBaseTemplateConfigs == null)
                config.ElectrodeBaseTemplateConfigs = new List<ElectrodeBaseConfig>();
            // Adding a base named 标准 when the list is empty guarantees the combo has an item, so
            // the SelectedIndex = 0 fallback below is valid.
            if (config.ElectrodeBaseTemplateConfigs.Count == 0)
            {
                var defaultBase = new ElectrodeBaseConfig { Name = "标准" };
                config.ElectrodeBaseTemplateConfigs.Add(defaultBase);
                config.DefaultElectrodeBaseConfigName = defaultBase.Name;
            }

            cmbBaseTemplate.Items.Clear();
            foreach (var b in config.ElectrodeBaseTemplateConfigs)
            {
                cmbBaseTemplate.Items.Add(b);
            }
            cmbBaseTemplate.DisplayMember = "Name";

            // Changing the selection fires CmbBaseTemplate_SelectedIndexChanged, which binds the
            // grid.
            var defaultBaseSelected = config.DefaultElectrodeBaseConfig;
            if (defaultBaseSelected != null)
                cmbBaseTemplate.SelectedItem = defaultBaseSelected;
            else
                cmbBaseTemplate.SelectedIndex = 0;
        }

        public override bool SaveData(SystemConfig config)
        {
            if (config == null) return false;
            // Any state other than Layer being checked is saved as Assemble.
            config.ElectrodeManagementType = radLayer.Checked ? ElectrodeManagementTypeEnum.Layer : ElectrodeManagementTypeEnum.Assemble;

            var selectedBase = cmbBaseTemplate.SelectedItem as ElectrodeBaseConfig;
            if (selectedBase != null)
            {
                config.DefaultElectrodeBaseConfigName = selectedBase.Name;
                // 间隙模板已在 BtnAddGap_Click、编辑、删除时通过 BindingList 直接修改了当前基准台的 ElectrodeGapTemplates
            }
            return true;
        }

        private void BtnAddGap_Click(object sender, EventArgs e)
        {
            // The template joins the list only if the dialog returns OK, so Cancel discards it.
            var newTemplate = new ElectrodeGapTemplate { Name = "新模板" };
            using (var dlg = new ElectrodeGapTemplateEditDialog(newTemplate, true))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    gapBindingList.Add(newTemplate);
                }
            }
        }

        private void BtnEditGap_Click(object sender, EventArgs e)
        {
            if (dgvGapTemplates.CurrentRow == null) return;
            var selected = dgvGapTemplates.CurrentRow.DataBoundItem as ElectrodeGapTemplate;
            if (selected == null) return;
            // The result is ignored because the dialog writes into the selected object only on OK.
            // Refresh then repaints the grid so the new values show.
            using (var dlg = new ElectrodeGapTemplateEditDialog(selected, isNew: false))
            {
                dlg.ShowDialog();
            }
            dgvGapTemplates.Refresh();
        }

        private void DgvGapTemplates_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row. The edit acts on CurrentRow.
            if (e.RowIndex < 0) return;
            BtnEditGap_Click(null, null);
        }

        public override bool ValidateStep() => true;
    }
}
