/*
 * A wizard page that picks the default electrode drawing config, edits that config's template path
 * and projection angle, and opens template parts in NX. LoadData adds a default entry when the
 * list is empty, fills the combo with the config objects themselves, selects the default entry and
 * copies it into the controls while _isLoading suppresses the change handlers. After that, user
 * edits are written straight into the selected object. SaveData records the selection as the
 * default and copies the controls into it once more. The path helpers convert between the relative
 * paths stored in configs and absolute paths under the application base directory.
 * OpenTemplateFile resolves a path, minimizes the wizard, opens the part through the NX session
 * and switches to drafting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NXOpen;
using Point = System.Drawing.Point;
using GalnoZo.Config;

namespace ValvaNia.PritarixWizard.Steps
{
    public class Step4_ElectrodeDrawing : WizardStepBase
    {
        private Label lblDefaultConfig;
        private ComboBox cmbDefaultConfig;
        private GroupBox groupDetail;
        private Label lblTemplateName;
        private TextBox txtTemplateName;
        private Button btnBrowseTemplate;
        private Button btnOpenTemplate;
        private Label lblProjection;
        private RadioButton radFirstAngle;
        private RadioButton radThirdAngle;
        private GroupBox groupQuickOpen;
        private Button btnOpenA4EDM;
        private Button btnOpenElectrodePortrait;
        private Button btnOpenPartPortrait;
        /// <summary>
        /// Kept from LoadData so that GetProgramBillTemplatePath can read the program bill configs;
        /// it stays null until LoadData runs.
        /// </summary>
        private SystemConfig _config;

        public override string StepTitle => "电极图纸配置";
        public override string StepDescription => "设置默认电极图纸模板及投影视角";

        /// <summary>
        /// While true, the combo, text and radio handlers return at once, so filling controls from
        /// code neither writes into config objects nor reloads the UI.
        /// </summary>
        private bool _isLoading = false;

        public Step4_ElectrodeDrawing()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            Size = new Size(740, 420);

            int innerWidth = 700;

            lblDefaultConfig = new Label
            {
                Location = new Point(20, 20),
                Size = new Size(120, 23),
                Text = "默认图纸配置：",
                TextAlign = ContentAlignment.MiddleLeft,
                Font = new Font("微软雅黑", 9F)
            };
            cmbDefaultConfig = new ComboBox
            {
                Location = new Point(140, 20),
                Size = new Size(300, 23),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("微软雅黑", 9F)
            };
            cmbDefaultConfig.SelectedIndexChanged += CmbDefaultConfig_SelectedIndexChanged;

            groupDetail = new GroupBox
            {
                Location = new Point(20, 60),
                Size = new Size(innerWidth, 200),
                Text = "图纸配置详情",
                Font = new Font("微软雅黑", 10F)
            };

            lblTemplateName = new Label
            {
                Location = new Point(20, 35),
                Size = new Size(100, 23),
                Text = "模板名称：",
                TextAlign = ContentAlignment.MiddleLeft,
                Font = new Font("微软雅黑", 9F)
            };
            txtTemplateName = new TextBox
            {
                Location = new Point(120, 35),
                Size = new Size(400, 23),
                Font = new Font("微软雅黑", 9F)
            };
            txtTemplateName.TextChanged += TxtTemplateName_TextChanged;
            btnBrowseTemplate = new Button
            {
                Location = new Point(530, 34),
                Size = new Size(80, 25),
                Text = "选择...",
                Font = new Font("微软雅黑", 9F)
            };
            btnBrowseTemplate.Click += BtnBrowseTemplate_Click;
            btnOpenTemplate = new Button
            {
                Location = new Point(620, 34),
                Size = new Size(70, 25),
                Text = "打开",
                Font = new Font("微软雅黑", 9F),
                ForeColor = Color.FromArgb(0, 122, 204)
            };
            btnOpenTemplate.Click += BtnOpenTemplate_Click;

            lblProjection = new Label
            {
                Location = new Point(20, 75),
                Size = new Size(100, 23),
                Text = "投影视角：",
                TextAlign = ContentAlignment.MiddleLeft,
                Font = new Font("微软雅黑", 9F)
            };
            radFirstAngle = new RadioButton
            {
                Location = new Point(120, 75),
                Size = new Size(100, 23),
                Text = "第一视角",
                Font = new Font("微软雅黑", 9F)
            };
            radFirstAngle.CheckedChanged += ProjectionAngle_CheckedChanged;
            radThirdAngle = new RadioButton
            {
                Location = new Point(230, 75),
                Size = new Size(100, 23),
                Text = "第三视角",
                Font = new Font("微软雅黑", 9F)
            };
            radThirdAngle.CheckedChanged += ProjectionAngle_CheckedChanged;

            groupDetail.Controls.Add(lblTemplateName);
            groupDetail.Controls.Add(txtTemplateName);
            groupDetail.Controls.Add(btnBrowseTemplate);
            groupDetail.Controls.Add(btnOpenTemplate);
            groupDetail.Controls.Add(lblProjection);
            groupDetail.Controls.Add(radFirstAngle);
            groupDetail.Controls.Add(radThirdAngle);

            groupQuickOpen = new GroupBox
            {
                Location = new Point(20, 270),
                Size = new Size(innerWidth, 100),
                Text = "快捷打开模板文件（在 NX 中编辑）",
                Font = new Font("微软雅黑", 10F)
            };

            const int qbW = 200;
            const int qbH = 28;
            const int qbGap = 20;
            int qbTop = 30;
            btnOpenA4EDM = new Button
            {
                Location = new Point(20, qbTop),
                Size = new Size(qbW, qbH),
                Text = "打开电极图纸模板",
                Font = new Font("微软雅黑", 9F)
            };
            btnOpenA4EDM.Click += (s, e) => OpenTemplateFile(GetDrawingTemplatePath());
            btnOpenElectrodePortrait = new Button
            {
                Location = new Point(20 + qbW + qbGap, qbTop),
                Size = new Size(qbW, qbH),
                Text = "打开电极程序单模板",
                Font = new Font("微软雅黑", 9F)
            };
            btnOpenElectrodePortrait.Click += (s, e) => OpenTemplateFile(GetProgramBillTemplatePath(SheetProgramTemplateType.Program));
            btnOpenPartPortrait = new Button
            {
                Location = new Point(20 + (qbW + qbGap) * 2, qbTop),
                Size = new Size(qbW, qbH),
                Text = "打开钢件程序单模板",
                Font = new Font("微软雅黑", 9F)
            };
            btnOpenPartPortrait.Click += (s, e) => OpenTemplateFile(GetProgramBillTemplatePath(SheetProgramTemplateType.Steelworkpiece));

            groupQuickOpen.Controls.Add(btnOpenA4EDM);
            groupQuickOpen.Controls.Add(btnOpenElectrodePortrait);
            groupQuickOpen.Controls.Add(btnOpenPartPortrait);

            Controls.Add(lblDefaultConfig);
            Controls.Add(cmbDefaultConfig);
            Controls.Add(groupDetail);
            Controls.Add(groupQuickOpen);

            ResumeLayout(false);
        }

        public override void LoadData(SystemConfig config)
        {
            // The flag is raised before the null check, so the early return below has to clear it
            // as well.
            _isLoading = true;
            _config = config;
            
            if (config == null)
            {
                _isLoading = false;
                return;
            }

            if (config.ElectrodeDrawingConfigs == null)
                config.ElectrodeDrawingConfigs = new System.Collections.Generic.List<ElectrodeDrawingConfig>();

            // 如果为空，默认创建一个
            if (config.ElectrodeDrawingConfigs.Count == 0)
            {
                // This seeded entry is added to the config itself, so it is persisted along with
                // everything else.
                var defaultConfig = new ElectrodeDrawingConfig
                {
                    Name = "A4_EDM",
                    TemplateName = "\\application\\A4_EDM.prt",
                    ProjectionAngle = SheetProjectionAngle.Third
                };
                config.ElectrodeDrawingConfigs.Add(defaultConfig);
                config.DefaultElectrodeDrawingConfigName = defaultConfig.Name;
            }

            // 填充列表
            cmbDefaultConfig.Items.Clear();
            foreach (var item in config.ElectrodeDrawingConfigs)
            {
                // The items are the live config objects, and DisplayMember shows their Name; every
                // handler edits the selected object by reference.
                cmbDefaultConfig.Items.Add(item);
            }
            cmbDefaultConfig.DisplayMember = "Name";

            var defaultElectrodeConfig = config.DefaultElectrodeDrawingConfig;
            if (defaultElectrodeConfig != null)
                cmbDefaultConfig.SelectedItem = defaultElectrodeConfig;
            else
                cmbDefaultConfig.SelectedIndex = 0;

            // SelectedIndexChanged was suppressed by _isLoading, so the chosen entry is copied
            // into the controls explicitly here.
            var selectedConfig = cmbDefaultConfig.SelectedItem as ElectrodeDrawingConfig;
            if (selectedConfig != null)
                LoadConfigToUI(selectedConfig);
            
            _isLoading = false;
        }

        public override bool SaveData(SystemConfig config)
        {
            if (config == null) return false;

            // 保存当前选中的为默认配置
            var selectedConfig = cmbDefaultConfig.SelectedItem as ElectrodeDrawingConfig;
            if (selectedConfig != null)
            {
                // The handlers have already synced these values; copying them again makes the
                // object match the controls even when a change happened while the handlers were
                // suppressed.
                config.DefaultElectrodeDrawingConfigName = selectedConfig.Name;
                // 确保更新当前UI中的数据到实际配置对象
                selectedConfig.TemplateName = txtTemplateName.Text;
                // Any state other than the first-angle radio being checked is saved as Third,
                // including neither radio being checked.
                selectedConfig.ProjectionAngle = radFirstAngle.Checked
                    ? SheetProjectionAngle.First
                    : SheetProjectionAngle.Third;
            }

            return true;
        }

        public override bool ValidateStep()
        {
            if (cmbDefaultConfig.SelectedItem == null)
            {
                MessageBox.Show("请选择一个默认电极图纸配置！", "提示", 
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (string.IsNullOrWhiteSpace(txtTemplateName.Text))
            {
                MessageBox.Show("模板名称不能为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtTemplateName.Focus();
                return false;
            }

            return true;
        }

        private void CmbDefaultConfig_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching entries reloads the controls, and each entry keeps its own earlier edits
            // because the handlers write into that entry's object.
            if (_isLoading) return;
            
            var selectedConfig = cmbDefaultConfig.SelectedItem as ElectrodeDrawingConfig;
            if (selectedConfig != null)
            {
                LoadConfigToUI(selectedConfig);
            }
        }

        private void LoadConfigToUI(ElectrodeDrawingConfig config)
        {
            if (config == null) return;

            txtTemplateName.Text = config.TemplateName ?? "";
            
            // Any angle value other than First is shown as third angle. Setting the radios fires
            // ProjectionAngle_CheckedChanged, which writes the same value back to the selected
            // object.
            if (config.ProjectionAngle == SheetProjectionAngle.First)
            {
                radFirstAngle.Checked = true;
                radThirdAngle.Checked = false;
            }
            else
            {
                radFirstAngle.Checked = false;
                radThirdAngle.Checked = true;
            }
        }

        private void TxtTemplateName_TextChanged(object sender, EventArgs e)
        {
            // Writes through on every keystroke, so the Open button and the quick-open button see
            // the current text without a save.
            if (_isLoading) return;
            var selectedConfig = cmbDefaultConfig.SelectedItem as ElectrodeDrawingConfig;
            if (selectedConfig != null)
                selectedConfig.TemplateName = txtTemplateName.Text;
        }

        private void ProjectionAngle_CheckedChanged(object sender, EventArgs e)
        {
            if (_isLoading) return;
            var selectedConfig = cmbDefaultConfig.SelectedItem as ElectrodeDrawingConfig;
            if (selectedConfig != null)
            {
                selectedConfig.ProjectionAngle = radFirstAngle.Checked 
                    ? SheetProjectionAngle.First 
                    : SheetProjectionAngle.Third;
            }
        }

        private void BtnBrowseTemplate_Click(object sender, EventArgs e)
        {
            // The dialog opens in the folder of the current template when that file resolves and
            // exists, and in the application base directory otherwise.
            using (var openDialog = new OpenFileDialog())
            {
                openDialog.Filter = "PRT模板文件|*.prt|所有文件|*.*";
                openDialog.Title = "选择电极图纸模板";

                if (!string.IsNullOrEmpty(txtTemplateName.Text))
                {
                    try
                    {
                        string fullPath = GetFullPath(txtTemplateName.Text);
                        if (System.IO.File.Exists(fullPath))
                        {
                            openDialog.InitialDirectory = System.IO.Path.GetDirectoryName(fullPath);
                            openDialog.FileName = System.IO.Path.GetFileName(fullPath);
                        }
                        else
                        {
                            openDialog.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;
                        }
                    }
                    catch (Exception) { }
                }

                if (openDialog.ShowDialog() == DialogResult.OK)
                {
                    // 转换为相对路径
                    string relativePath = MakeRelativePath(AppDomain.CurrentDomain.BaseDirectory, openDialog.FileName);
                    txtTemplateName.Text = relativePath;
                }
            }
        }

        #region 路径辅助
        private void BtnOpenTemplate_Click(object sender, EventArgs e)
        {
            var selectedConfig = cmbDefaultConfig.SelectedItem as ElectrodeDrawingConfig;
            if (selectedConfig == null || string.IsNullOrEmpty(selectedConfig.TemplateName))
            {
                MessageBox.Show("当前没有选中的模板或模板路径为空。", "提示", 
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Reads the path from the object rather than the textbox; the two match because
            // TextChanged keeps them in sync.
            OpenTemplateFile(selectedConfig.TemplateName);
        }

        /// <summary>
        /// 电极图纸模板路径（「图纸配置详情」中的模板）
        /// </summary>
        private string GetDrawingTemplatePath()
        {
            var selectedConfig = cmbDefaultConfig.SelectedItem as ElectrodeDrawingConfig;
            if (selectedConfig != null && !string.IsNullOrEmpty(selectedConfig.TemplateName))
                return selectedConfig.TemplateName;
            // Used when nothing is selected or the selected entry's template path is empty.
            return @"\application\A4_EDM.prt";
        }

        /// <summary>
        /// 获取程序单首页模板路径
        /// </summary>
        private string GetProgramBillTemplatePath(SheetProgramTemplateType type)
        {
            if (_config?.ProgramBillTemplateConfigs != null)
            {
                // The first entry with a matching program type wins. Without a usable entry, each
                // type falls back to its own fixed path.
                var cfg = _config.ProgramBillTemplateConfigs.FirstOrDefault(p => p.ProgramType == type);
                if (cfg != null && !string.IsNullOrEmpty(cfg.FirstPageTemplateName))
                    return cfg.FirstPageTemplateName;
            }
            return type == SheetProgramTemplateType.Program
                ? @"\application\ElectrodePortrait1st.prt"
                : @"\application\PartPortrait1st.prt";
        }

        /// <summary>
        /// 将相对路径转换为完整路径
        /// </summary>
        private string GetFullPath(string relativePath)
        {
            if (string.IsNullOrEmpty(relativePath))
                return string.Empty;

            // A path beginning with a double backslash is returned unchanged.
            if (relativePath.StartsWith(@"\\"))
                return relativePath;
            // Leading separators are trimmed, because Path.Combine would otherwise treat the path
            // as rooted and drop baseDir. For example, \application\A4_EDM.prt becomes
            // application\A4_EDM.prt under the base directory.
            string cleanPath = relativePath.TrimStart('\\', '/');
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            
            // 优先原始逻辑: BaseDirectory + "\" + relative
            string combinedPath = System.IO.Path.Combine(baseDir, cleanPath);

            // 如果文件没存在，尝试剥离 startup\ 后再查找，兼容不同机器的部署目录
            if (!System.IO.File.Exists(combinedPath))
            {
                if (cleanPath.StartsWith("startup\\", StringComparison.OrdinalIgnoreCase) || cleanPath.StartsWith("startup/", StringComparison.OrdinalIgnoreCase))
                {
                    // Substring(7) removes the word startup, and TrimStart removes the separator
                    // after it. For example, startup\application\x.prt becomes application\x.prt.
                    string strippedPath = cleanPath.Substring(7).TrimStart('\\', '/');
                    string strippedCombined = System.IO.Path.Combine(baseDir, strippedPath);
                    if (System.IO.File.Exists(strippedCombined))
                    {
                        return strippedCombined;
                    }
                }

                // 如果基础目录没找到，尝试往上找一级 (有些机器上把 startup 也算作 Base 里的一部分)
                string parentDir = System.IO.Path.GetDirectoryName(baseDir.TrimEnd('\\', '/'));
                if (!string.IsNullOrEmpty(parentDir))
                {
                    string parentCombined = System.IO.Path.Combine(parentDir, cleanPath);
                    if (System.IO.File.Exists(parentCombined))
                        return parentCombined;
                }
            }

            // When no candidate exists, the first combination is returned, so the caller's
            // existence check reports that path.
            return combinedPath;
        }

        /// <summary>
        /// 将绝对路径转换为相对路径
        /// </summary>
        private string MakeRelativePath(string fromPath, string toPath)
        {
            // The trailing backslash makes Uri treat fromPath as a directory; without it, the last
            // folder counts as a file name and the result gains a parent step.
            var fromUri = new Uri(fromPath.EndsWith("\\") ? fromPath : fromPath + "\\");
            var toUri = new Uri(toPath);
            var relativeUri = fromUri.MakeRelativeUri(toUri);
            // When no relative form can be built, the absolute path is kept. Otherwise, escapes
            // such as %20 are decoded and URI slashes are turned back into backslashes.
            if (relativeUri.IsAbsoluteUri)
                return toPath;
            return Uri.UnescapeDataString(relativeUri.ToString()).Replace('/', '\\');
        }

        /// <summary>
        /// 打开模板文件
        /// </summary>
        private void OpenTemplateFile(string relativePath)
        {
            // Declared outside the try block so that the drafting switch after it can use the
            // session and the part.
            Session theSession = null;
            BasePart basePart = null;

            try
            {
                string fullPath = GetFullPath(relativePath);
                
                if (!System.IO.File.Exists(fullPath))
                {
                    MessageBox.Show($"文件不存在：\n{fullPath}\n\n请确认文件已放置在 application 文件夹中。", "提示",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // 最小化窗口，避免打开模板时弹出的对话框被挡在窗口下面
                var parentForm = this.ParentForm;
                if (parentForm != null)
                {
                    // DoEvents lets the minimize take effect before NX starts opening the part and
                    // showing its own dialogs.
                    parentForm.WindowState = FormWindowState.Minimized;
                    parentForm.TopMost = false;
                    Application.DoEvents();
                }

                theSession = Session.GetSession();
                if (theSession == null)
                {
                    MessageBox.Show("无法获取 NX 会话，请确保在 NX 环境中运行。", "错误",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // 打开文件
                PartLoadStatus loadStatus;
                basePart = theSession.Parts.OpenBaseDisplay(
                    fullPath,
                    out loadStatus);

                // 等待并处理所有消息和对话框，确保所有操作完成
                for (int i = 0; i < 20; i++)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }

                // The success message appears only when every component loaded; partial loads end
                // without a message.
                if (basePart != null && loadStatus.NumberUnloadedParts == 0)
                {
                    MessageBox.Show($"模板文件已打开：{System.IO.Path.GetFileName(fullPath)}", "成功",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"打开文件失败：\n{ex.Message}{ex.StackTrace}", "错误",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning here skips the switch to drafting after any failure while opening.
                return;
            }

            // 切换到制图模块（尽量确保文件打开）
            if (basePart != null && theSession != null)
            {
                try
                {
                    theSession.ApplicationSwitchImmediate("UG_APP_DRAFTING");
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"切换制图模块失败：{ex.Message}{ex.StackTrace}", "警告",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
        #endregion
    }
}
