/*
 * A wizard page for the default creator name, the company name and, when electrode data upload is
 * on, the server address, port and login of the default automation server config. LoadData fills
 * the fields, using fixed fallbacks wherever a stored value is null, and shows or hides the server
 * panel according to UploadElectrodeData. SaveData always writes back the creator and company, but
 * writes the server fields only when that flag is set. Both methods go through
 * GetOrCreateServerConfig, so the first call creates the config entry and registers it as the
 * default. ValidateStep checks only that the creator and company are not blank.
 */
using System.Drawing;
using System.Windows.Forms;
using GalnoZo.Config;

namespace ValvaNia.PritarixWizard.Steps
{
    public class Step3_CompanyInfo : WizardStepBase
    {
        private Label lblMode;
        private Label lblCreator;
        private TextBox txtCreator;
        private Label lblCompany;
        private TextBox txtCompany;
        private Panel panelServer;
        private Label lblServerIp;
        private TextBox txtServerIp;
        private Label lblServerPort;
        private NumericUpDown numServerPort;
        private Label lblLoginName;
        private TextBox txtLoginName;
        private Label lblPassword;
        private TextBox txtPassword;

        public override string StepTitle => "公司信息";
        public override string StepDescription => "设置默认创建者、公司名称及服务器配置";

        public Step3_CompanyInfo()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Size = new Size(740, 420);
            
            int labelX = 20;
            int contentX = 125;
            int rowY = 10;

            // 0. 当前模式显示
            lblMode = new Label
            {
                Location = new Point(labelX, rowY),
                Size = new Size(400, 22),
                Font = new Font("微软雅黑", 9F, FontStyle.Bold),
                Text = "当前模式："
            };

            // 1. 默认创建者
            rowY = 45;
            lblCreator = new Label
            {
                Location = new Point(labelX, rowY),
                Size = new Size(100, 23),
                Text = "默认创建者：",
                TextAlign = ContentAlignment.MiddleLeft,
                Font = new Font("微软雅黑", 9F)
            };
            txtCreator = new TextBox
            {
                Location = new Point(contentX, rowY),
                Size = new Size(200, 23),
                Font = new Font("微软雅黑", 9F)
            };

            // 2. 公司名称
            rowY = 80;
            lblCompany = new Label
            {
                Location = new Point(labelX, rowY),
                Size = new Size(100, 23),
                Text = "公司名称：",
                TextAlign = ContentAlignment.MiddleLeft,
                Font = new Font("微软雅黑", 9F)
            };
            txtCompany = new TextBox
            {
                Location = new Point(contentX, rowY),
                Size = new Size(400, 23),
                Font = new Font("微软雅黑", 9F)
            };

            // 3. 服务器配置面板
            panelServer = new Panel
            {
                Location = new Point(labelX, 120),
                Size = new Size(500, 200),
                BorderStyle = BorderStyle.None
            };

            lblServerIp = new Label
            {
                Location = new Point(0, 10),
                Size = new Size(100, 23),
                Text = "服务器IP：",
                TextAlign = ContentAlignment.MiddleLeft,
                Font = new Font("微软雅黑", 9F)
            };
            txtServerIp = new TextBox
            {
                Location = new Point(105, 10),
                Size = new Size(200, 23),
                Font = new Font("微软雅黑", 9F)
            };

            lblServerPort = new Label
            {
                Location = new Point(0, 45),
                Size = new Size(100, 23),
                Text = "服务器端口：",
                TextAlign = ContentAlignment.MiddleLeft,
                Font = new Font("微软雅黑", 9F)
            };
            numServerPort = new NumericUpDown
            {
                Location = new Point(105, 45),
                Size = new Size(80, 23),
                Minimum = 1,
                Maximum = 65535,
                Value = 8024,
                Font = new Font("微软雅黑", 9F)
            };

            lblLoginName = new Label
            {
                Location = new Point(0, 80),
                Size = new Size(100, 23),
                Text = "登录名：",
                TextAlign = ContentAlignment.MiddleLeft,
                Font = new Font("微软雅黑", 9F)
            };
            txtLoginName = new TextBox
            {
                Location = new Point(105, 80),
                Size = new Size(200, 23),
                Font = new Font("微软雅黑", 9F)
            };

            lblPassword = new Label
            {
                Location = new Point(0, 115),
                Size = new Size(100, 23),
                Text = "登录密码：",
                TextAlign = ContentAlignment.MiddleLeft,
                Font = new Font("微软雅黑", 9F)
            };
            txtPassword = new TextBox
            {
                Location = new Point(105, 115),
                Size = new Size(200, 23),
                Font = new Font("微软雅黑", 9F),
                PasswordChar = '*'
            };

            // 组装服务器面板
            panelServer.Controls.Add(lblServerIp);
            panelServer.Controls.Add(txtServerIp);
            panelServer.Controls.Add(lblServerPort);
            panelServer.Controls.Add(numServerPort);
            panelServer.Controls.Add(lblLoginName);
            panelServer.Controls.Add(txtLoginName);
            panelServer.Controls.Add(lblPassword);
            panelServer.Controls.Add(txtPassword);

            // 组装主面板
            this.Controls.Add(lblMode);
            this.Controls.Add(lblCreator);
            this.Controls.Add(txtCreator);
            this.Controls.Add(lblCompany);
            this.Controls.Add(txtCompany);
            this.Controls.Add(panelServer);
            
            this.ResumeLayout(false);
        }

        public override void LoadData(SystemConfig config)
        {
            // With a null config the controls keep the values set when the page was built, for
            // example port 8024.
            if (config == null) return;
            AutomationServerConfig c = GetOrCreateServerConfig(config);
            
            txtCreator.Text = c.DefaultCreatorName ?? "Pritarix";
            txtCompany.Text = c.CompanyName ?? "Pritarix Intelligent Technology Co., Ltd";
            txtServerIp.Text = c.ServerIpAddress ?? "192.168.1.66";
            // ServerPort must lie within 1–65535, because the NumericUpDown setter throws for a
            // value outside Minimum and Maximum.
            numServerPort.Value = c.ServerPort;
            txtLoginName.Text = c.LoginName ?? "admin";
            txtPassword.Text = c.Password ?? "123456";
            
            // 根据 UploadElectrodeData 设置显示当前模式
            if (config.UploadElectrodeData)
            {
                // The panel's visibility follows the same flag that SaveData checks, so the server
                // fields are visible exactly when they will be saved.
                lblMode.Text = "当前模式：联机版（已启用数据上传）";
                lblMode.ForeColor = Color.FromArgb(0, 122, 204);
                panelServer.Visible = true;
            }
            else
            {
                lblMode.Text = "当前模式：单机版（仅本地使用）";
                lblMode.ForeColor = Color.Gray;
                panelServer.Visible = false;
            }
        }

        public override bool SaveData(SystemConfig config)
        {
            if (config == null) return false;

            AutomationServerConfig c = GetOrCreateServerConfig(config);

            c.DefaultCreatorName = txtCreator.Text;
            c.CompanyName = txtCompany.Text;
            
            // 只有在联机版时才保存服务器配置
            if (config.UploadElectrodeData)
            {
                c.ServerIpAddress = txtServerIp.Text;
                c.ServerPort = (int)numServerPort.Value;
                c.LoginName = txtLoginName.Text;
                c.Password = txtPassword.Text;
            }

            return true;
        }

        public override bool ValidateStep()
        {
            // Only the creator and company are checked; the server fields are not validated, even
            // in connected mode.
            if (string.IsNullOrWhiteSpace(txtCreator.Text))
            {
                MessageBox.Show("默认创建者名称不能为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtCreator.Focus();
                return false;
            }
            if (string.IsNullOrWhiteSpace(txtCompany.Text))
            {
                MessageBox.Show("公司名称不能为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtCompany.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// When there is no default entry, this builds one with ID 1, appends it to
        /// AutomationServerConfigs (so that list must be non-null) and sets the default name to its
        /// Name. An existing entry whose ID is 0 is changed to 1 in place.
        /// </summary>
        private AutomationServerConfig GetOrCreateServerConfig(SystemConfig config)
        {
            var c = config.DefaultAutomationServerConfig;
            if (c == null)
            {
                c = new AutomationServerConfig();
                c.ID = 1;
                config.AutomationServerConfigs.Add(c);
                config.DefaultAutomationServerConfigName = c.Name;
            }
            // 如果 ID 为空或为0，设置默认值
            if (c.ID == 0)
            {
                c.ID = 1;
            }
            return c;
        }
    }
}
