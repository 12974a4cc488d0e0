/*
 * A wizard step that maps one checkbox to config.UploadElectrodeData. LoadData copies the flag
 * into the box, and SaveData copies it back. ValidateStep always passes.
 */
using System.Drawing;
using System.Windows.Forms;
using GalnoZo.Config;

namespace ValvaNia.PritarixWizard.Steps
{
    /// <summary>
    /// 步骤2：上传选项
    /// </summary>
    public class Step2_Upload : WizardStepBase
    {
        private GroupBox groupUpload;
        private CheckBox chkUploadElectrodeData;

        public override string StepTitle => "上传选项";
        public override string StepDescription => "配置电极数据上传策略";

        public Step2_Upload()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.Size = new Size(740, 420);

            groupUpload = new GroupBox
            {
                Location = new Point(20, 20),
                Size = new Size(400, 220),
                Text = "上传选项",
                Font = new Font("微软雅黑", 10F),
            };

            chkUploadElectrodeData = new CheckBox
            {
                Location = new Point(20, 30),
                Size = new Size(300, 22),
                Text = "上传电极数据",
                Font = new Font("微软雅黑", 9F),
            };

            groupUpload.Controls.Add(chkUploadElectrodeData);
            this.Controls.Add(groupUpload);

            this.ResumeLayout(false);
        }

        public override void LoadData(SystemConfig config)
        {
            if (config == null) return;
            chkUploadElectrodeData.Checked = config.UploadElectrodeData;
        }

        /// <summary>
        /// Returns false only for a null config, and nothing is written in that case.
        /// </summary>
        public override bool SaveData(SystemConfig config)
        {
            if (config == null) return false;
            config.UploadElectrodeData = chkUploadElectrodeData.Checked;
            return true;
        }

        public override bool ValidateStep() => true;
    }
}
