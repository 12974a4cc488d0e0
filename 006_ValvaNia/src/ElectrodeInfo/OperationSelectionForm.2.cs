/*
 * Export options dialog that sets the initial state of the part and PDF checkboxes, remembers the
 * part choice between runs, and hands back the chosen options. On load it reads saved preferences
 * under a fixed key, falling back to defaults. OK copies the three checkboxes into Operation and
 * closes with DialogResult.OK. Closing by any route saves the part checkbox. Set ExportPDF before
 * showing the dialog, because it decides which boxes start checked.
 */
using PelvaLio.Properties;
using DormeTia.Customer;
using System;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// 导出选项界面
    /// </summary>
    public partial class OperationSelectionForm : Form
    {
        private OperationSelectionFormCustomizeData customizeData = null;

        /// <summary>
        /// 偏好设置
        /// </summary>
        public OperationSelectionFormCustomizeData CustomizeData { get => customizeData; set => customizeData = value; }

        /// <summary>
        /// 是否导出PDF
        /// </summary>
        public bool ExportPDF { get; set; } = false;

        /// <summary>
        /// 操作选择
        /// </summary>
        public OperationSelection Operation { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public OperationSelectionForm()
        {
            InitializeComponent();
        }

        private void OperationSelectionForm_Load(object sender, EventArgs e)
        {
            Icon = Resources.lanrelor_orange;
            InitFormData();
        }

        /// <summary>
        /// 初始化窗体内容
        /// </summary>
        private void InitFormData()
        {
            //加载偏好配置
            CustomizeData = (OperationSelectionFormCustomizeData)CustomerData.GetCustomerData("41809047-A258-08AC-5164-3D68D00C0E59");
            // A missing record falls back to defaults, so CustomizeData is non-null from here on
            // when FormClosed saves it.
            if (CustomizeData == null)
            {
                CustomizeData = new OperationSelectionFormCustomizeData();
            }

            // With ExportPDF true, PDF is checked and the part box restores the saved choice.
            // Otherwise part is checked and PDF is cleared, ignoring the saved value.
            if (ExportPDF)
            {
                cbPart.Checked = CustomizeData.Part;
                cbPDF.Checked = true;
            }
            else
            {
                cbPart.Checked = true;
                cbPDF.Checked = false;
            }

            //---------------语言配置
            this.Text = ElectrodeExplorerRes.Export_selection;
            btCancel.Text = ElectrodeExplorerRes.Cancel;
            ctOK.Text = ElectrodeExplorerRes.OK;
            cbOverwrite.Text = ElectrodeExplorerRes.Overwrite_old_part_files;
        }

        private void ctOK_Click(object sender, EventArgs e)
        {
            Operation = new OperationSelection();
            Operation.Part = cbPart.Checked;
            Operation.PDF = cbPDF.Checked;
            Operation.OverwriteOldFile = cbOverwrite.Checked;
            // Setting DialogResult on a modal form closes it. Operation is assigned only here, so
            // after Cancel it keeps its earlier value, which is null for a new form.
            DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs after both OK and Cancel, so the part checkbox is saved whatever the outcome.
        /// </summary>
        private void OperationSelectionForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            CustomizeData.Part = cbPart.Checked;
            //保存偏好配置
            CustomerData.SaveCustomerData("41809047-A258-08AC-5164-3D68D00C0E59", CustomizeData);
        }
    }
}
