/*
 * Hosts six step controls in one content panel and shows one at a time, with every step reading
 * from and writing to the single Config object. The constructor builds the designer controls,
 * gathers the indicator labels, adds the steps and opens step 1. Each ShowStep call hides the old
 * step, shows the new one, loads Config into it, and refreshes the subtitle, buttons and
 * indicator. Next and Finish call ValidateStep and then SaveData, and stop if either returns
 * false; Previous saves without validating.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using GalnoZo.Config;
using ValvaNia.PritarixWizard.Steps;

namespace ValvaNia.PritarixWizard
{
    /// <summary>
    /// 系统初始化配置向导主窗体
    /// 引导用户逐步完成基础信息、上传选项、公司配置、电极图纸、基准台配置、电极颜色与毛坯的设置
    /// </summary>
    public class WizardForm : Form
    {
        #region ==================== 属性 ====================

        /// <summary>
        /// 配置对象，所有步骤共享的数据模型
        /// </summary>
        public SystemConfig Config { get; set; }

        #endregion

        #region ==================== 私有字段 ====================

        /// <summary>向导步骤列表</summary>
        private List<WizardStepBase> steps = new List<WizardStepBase>();

        /// <summary>当前步骤索引（从 0 开始）</summary>
        private int currentStepIndex = -1;

        /// <summary>步骤指示器圆圈标签数组</summary>
        private Label[] stepCircles;

        /// <summary>步骤指示器名称标签数组</summary>
        private Label[] stepNames;

        #endregion

        #region ==================== 构造函数 ====================

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="existingConfig">已有配置（修改模式），null 则创建新配置</param>
        public WizardForm(SystemConfig existingConfig = null)
        {
            // Must run first, because InitStepIndicator and InitSteps read the designer-created
            // labels and ContentPanel, which are null until this call.
            InitializeComponent();
            // With an existing config, the steps write into a deep copy of it, so Cancel leaves the
            // caller's object untouched; the caller takes Config on OK.
            this.Config = existingConfig != null ? (SystemConfig)existingConfig.Clone() : new SystemConfig();
            // Must come before ShowStep(0), which calls UpdateStepIndicator and needs stepCircles
            // to be filled.
            InitStepIndicator();
            InitSteps();
            ShowStep(0);
        }

        #endregion

        #region ==================== 初始化 ====================

        /// <summary>
        /// 初始化步骤指示器（圆圈数组 + 区域裁剪）
        /// </summary>
        private void InitStepIndicator()
        {
            // Circle i, name i and steps[i] are matched by index. UpdateStepIndicator reads
            // stepNames using the length of stepCircles, so both arrays must have the same length
            // and the same order.
            stepCircles = new Label[]
            {
                lblStep1, lblStep2, lblStep3, lblStep4, lblStep5, lblStep6
            };
            stepNames = new Label[]
            {
                lblStepName1, lblStepName2, lblStepName3, lblStepName4, lblStepName5, lblStepName6
            };

            // 设置每个圆圈为圆形（通过区域裁剪）
            foreach (var circle in stepCircles)
            {
                MakeCircle(circle);
            }

            // Paints the step-0 state once here; ShowStep(0) in the constructor paints it again.
            UpdateStepIndicator(0);
        }

        /// <summary>
        /// 将 Label 裁剪为正圆形
        /// </summary>
        private void MakeCircle(Label lbl)
        {
            // The ellipse covers the label's size at this moment, and on the 24x24 labels that
            // makes a circle. The region is not rebuilt later, so a resized label keeps its old
            // outline.
            var path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddEllipse(0, 0, lbl.Width, lbl.Height);
            lbl.Region = new Region(path);
        }

        /// <summary>
        /// 更新步骤指示器的视觉状态
        /// </summary>
        /// <param name="currentStep">当前步骤索引（从 0 开始）</param>
        public void UpdateStepIndicator(int currentStep)
        {
            // Example: currentStep = 2 turns circles and names 0, 1 and 2 blue, and leaves 3, 4
            // and 5 gray.
            for (int i = 0; i < stepCircles.Length; i++)
            {
                if (i <= currentStep)
                {
                    // 已完成或当前步骤：蓝色
                    stepCircles[i].BackColor = Color.FromArgb(0, 122, 204);
                    stepNames[i].ForeColor = Color.FromArgb(0, 122, 204);
                }
                else
                {
                    // 未完成步骤：灰色
                    stepCircles[i].BackColor = Color.LightGray;
                    stepNames[i].ForeColor = Color.Gray;
                }
            }
        }

        /// <summary>
        /// 初始化所有向导步骤并添加到 ContentPanel
        /// </summary>
        private void InitSteps()
        {
            // The order of these steps is the navigation order, and it must match the label order
            // in InitStepIndicator.
            steps.Add(new Step1_BasicInfo());        // 步骤1: 基础信息
            steps.Add(new Step2_Upload());           // 步骤2: 上传选项
            steps.Add(new Step3_CompanyInfo());      // 步骤3: 公司配置
            steps.Add(new Step4_ElectrodeDrawing());   // 步骤4: 电极图纸
            steps.Add(new Step5_ElectrodeBaseConfig());   // 步骤5: 基准台配置
            steps.Add(new Step6_ElectrodeColorAndMaterial());    // 步骤6: 电极颜色与毛坯

            foreach (var step in steps)
            {
                // Every step fills ContentPanel and sits on top of the others, so Visible alone
                // decides which one the user sees.
                step.Dock = DockStyle.Fill;
                step.Visible = false;
                ContentPanel.Controls.Add(step);
            }
        }

        /// <summary>
        /// 显示指定步骤，隐藏其他步骤
        /// </summary>
        /// <param name="index">步骤索引（从 0 开始）</param>
        private void ShowStep(int index)
        {
            // Any index outside the list is ignored, and the current step stays shown.
            if (index < 0 || index >= steps.Count) return;

            // 隐藏当前步骤
            if (currentStepIndex >= 0 && currentStepIndex < steps.Count)
                steps[currentStepIndex].Visible = false;

            // 显示新步骤
            currentStepIndex = index;
            steps[currentStepIndex].Visible = true;
            // LoadData runs on every visit, so a step reached again through Previous or Next
            // refills its controls from Config, including values saved on earlier visits.
            steps[currentStepIndex].LoadData(this.Config);

            // 更新标题
            lblSubTitle.Text = $"步骤 {index + 1}/{steps.Count}：{steps[currentStepIndex].StepDescription}";

            // 更新按钮状态
            btnPrevious.Enabled = currentStepIndex > 0;
            // On the last step (index 5 of 6), Next is hidden and Finish is shown; on every other
            // step it is the reverse.
            btnNext.Visible = currentStepIndex < steps.Count - 1;
            btnFinish.Visible = currentStepIndex == steps.Count - 1;

            // 更新步骤指示器
            UpdateStepIndicator(currentStepIndex);
        }

        #endregion

        #region ==================== 事件处理 ====================

        /// <summary>
        /// 上一步按钮点击事件 - 返回上一步，当前步骤数据自动保存
        /// </summary>
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            // The SaveData result is not checked and no validation runs, so going back is never
            // blocked.
            steps[currentStepIndex].SaveData(this.Config);
            ShowStep(currentStepIndex - 1);
        }

        /// <summary>
        /// 下一步按钮点击事件 - 前进到下一步，当前步骤数据自动保存
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            var step = steps[currentStepIndex];
            // A false from either the validation or the save keeps the wizard on the current step.
            if (!step.ValidateStep()) return;
            if (!step.SaveData(this.Config)) return;
            ShowStep(currentStepIndex + 1);
        }

        /// <summary>
        /// 完成按钮点击事件 - 验证当前步骤，保存数据并关闭向导
        /// </summary>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            var step = steps[currentStepIndex];
            if (!step.ValidateStep()) return;
            // Only the current step is validated and saved here; earlier steps are not checked
            // again.
            if (!step.SaveData(this.Config)) return;

            // A caller that used ShowDialog gets OK back and can then read Config.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// 取消按钮点击事件 - 关闭向导，返回 Cancel
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // What earlier steps saved went only into the wizard's copy, which is dropped here.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion

        #region ==================== 窗体设计器 ====================

        private System.ComponentModel.IContainer components = null;

        private Panel TopPanel;
        private Panel BottomPanel;
        private Panel StepIndicator;
        private Panel ContentPanel;
        private Label lblSubTitle;
        private Label lblTitle;
        private Button btnCancel;
        private Button btnFinish;
        private Button btnNext;
        private Button btnPrevious;
        /// <summary>
        /// InitStepIndicator places these labels into its arrays by their number, not by the order
        /// they are declared here.
        /// </summary>
        private Label lblStep1;
        private Label lblStep4;
        private Label lblStep3;
        private Label lblStep2;
        private Label lblStepName1;
        private Label lblStepName2;
        private Label lblStepName3;
        private Label lblStepName4;
        /// <summary>
        /// These connector lines are never recolored by UpdateStepIndicator.
        /// </summary>
        private Panel linePanel1;
        private Panel linePanel2;
        private Panel linePanel3;
        private Label lblStep6;
        private Label lblStep5;
        private Panel linePanel5;
        private Panel linePanel4;
        private Label lblStepName6;
        private Label lblStepName5;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // components is disposed only when it was created; the base form then disposes its
            // child controls.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking follows the reverse of the order controls are added to the form. TopPanel takes
        /// rows 0 to 60, BottomPanel takes the bottom 60 rows, StepIndicator sits at 60 to 120, and
        /// ContentPanel fills the 381 rows left over from 561.
        /// </summary>
        private void InitializeComponent()
        {
            this.TopPanel = new Panel();
            this.lblSubTitle = new Label();
            this.lblTitle = new Label();
            this.BottomPanel = new Panel();
            this.btnPrevious = new Button();
            this.btnCancel = new Button();
            this.btnFinish = new Button();
            this.btnNext = new Button();
            this.StepIndicator = new Panel();
            this.linePanel3 = new Panel();
            this.linePanel2 = new Panel();
            this.linePanel1 = new Panel();
            this.lblStepName4 = new Label();
            this.lblStepName3 = new Label();
            this.lblStepName2 = new Label();
            this.lblStepName1 = new Label();
            this.lblStep4 = new Label();
            this.lblStep3 = new Label();
            this.lblStep2 = new Label();
            this.lblStep1 = new Label();
            this.ContentPanel = new Panel();
            this.lblStep5 = new Label();
            this.lblStep6 = new Label();
            this.linePanel4 = new Panel();
            this.linePanel5 = new Panel();
            this.lblStepName5 = new Label();
            this.lblStepName6 = new Label();
            this.TopPanel.SuspendLayout();
            this.BottomPanel.SuspendLayout();
            this.StepIndicator.SuspendLayout();
            this.SuspendLayout();
            // 
            // TopPanel
            // 
            this.TopPanel.Controls.Add(this.lblSubTitle);
            this.TopPanel.Controls.Add(this.lblTitle);
            this.TopPanel.Dock = DockStyle.Top;
            this.TopPanel.Location = new Point(0, 0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new Size(784, 60);
            this.TopPanel.TabIndex = 0;
            // 
            // lblSubTitle
            // 
            this.lblSubTitle.AutoSize = true;
            this.lblSubTitle.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lblSubTitle.ForeColor = Color.Gray;
            this.lblSubTitle.Location = new Point(20, 40);
            this.lblSubTitle.Name = "lblSubTitle";
            this.lblSubTitle.Size = new Size(164, 17);
            this.lblSubTitle.TabIndex = 1;
            this.lblSubTitle.Text = "请按步骤完成系统初始化配置";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new Font("微软雅黑", 14F);
            this.lblTitle.Location = new Point(20, 15);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(183, 25);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "星河系统配置向导";
            // 
            // BottomPanel
            // 
            this.BottomPanel.Controls.Add(this.btnPrevious);
            this.BottomPanel.Controls.Add(this.btnCancel);
            this.BottomPanel.Controls.Add(this.btnFinish);
            this.BottomPanel.Controls.Add(this.btnNext);
            this.BottomPanel.Dock = DockStyle.Bottom;
            this.BottomPanel.Location = new Point(0, 501);
            this.BottomPanel.Name = "BottomPanel";
            this.BottomPanel.Size = new Size(784, 60);
            this.BottomPanel.TabIndex = 1;
            // 
            // btnPrevious
            // 
            this.btnPrevious.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnPrevious.Enabled = false;
            this.btnPrevious.Location = new Point(454, 17);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new Size(75, 23);
            this.btnPrevious.TabIndex = 3;
            this.btnPrevious.Text = "上一步";
            this.btnPrevious.UseVisualStyleBackColor = true;
            this.btnPrevious.Click += new EventHandler(this.btnPrevious_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.Location = new Point(697, 17);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnFinish
            // 
            this.btnFinish.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnFinish.Location = new Point(616, 17);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new Size(75, 23);
            this.btnFinish.TabIndex = 1;
            this.btnFinish.Text = "完成";
            this.btnFinish.UseVisualStyleBackColor = true;
            this.btnFinish.Visible = false;
            this.btnFinish.Click += new EventHandler(this.btnFinish_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnNext.Location = new Point(535, 17);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new Size(75, 23);
            this.btnNext.TabIndex = 0;
            this.btnNext.Text = "下一步";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            // 
            // StepIndicator
            // 
            this.StepIndicator.BackColor = Color.FromArgb(245, 245, 245);
            this.StepIndicator.Controls.Add(this.lblStepName6);
            this.StepIndicator.Controls.Add(this.lblStepName5);
            this.StepIndicator.Controls.Add(this.linePanel5);
            this.StepIndicator.Controls.Add(this.lblStep6);
            this.StepIndicator.Controls.Add(this.linePanel4);
            this.StepIndicator.Controls.Add(this.linePanel3);
            this.StepIndicator.Controls.Add(this.lblStep5);
            this.StepIndicator.Controls.Add(this.linePanel2);
            this.StepIndicator.Controls.Add(this.linePanel1);
            this.StepIndicator.Controls.Add(this.lblStepName4);
            this.StepIndicator.Controls.Add(this.lblStepName3);
            this.StepIndicator.Controls.Add(this.lblStepName2);
            this.StepIndicator.Controls.Add(this.lblStepName1);
            this.StepIndicator.Controls.Add(this.lblStep4);
            this.StepIndicator.Controls.Add(this.lblStep3);
            this.StepIndicator.Controls.Add(this.lblStep2);
            this.StepIndicator.Controls.Add(this.lblStep1);
            this.StepIndicator.Dock = DockStyle.Top;
            this.StepIndicator.Location = new Point(0, 60);
            this.StepIndicator.Name = "StepIndicator";
            this.StepIndicator.Size = new Size(784, 60);
            this.StepIndicator.TabIndex = 2;
            // 
            // linePanel3
            // 
            this.linePanel3.BackColor = Color.FromArgb(200, 200, 200);
            this.linePanel3.Location = new Point(324, 24);
            this.linePanel3.Name = "linePanel3";
            this.linePanel3.Size = new Size(100, 2);
            this.linePanel3.TabIndex = 10;
            // 
            // linePanel2
            // 
            this.linePanel2.BackColor = Color.FromArgb(200, 200, 200);
            this.linePanel2.Location = new Point(188, 24);
            this.linePanel2.Name = "linePanel2";
            this.linePanel2.Size = new Size(100, 2);
            this.linePanel2.TabIndex = 9;
            // 
            // linePanel1
            // 
            this.linePanel1.BackColor = Color.FromArgb(200, 200, 200);
            this.linePanel1.Location = new Point(52, 24);
            this.linePanel1.Name = "linePanel1";
            this.linePanel1.Size = new Size(100, 2);
            this.linePanel1.TabIndex = 8;
            // 
            // lblStepName4
            // 
            this.lblStepName4.Font = new Font("微软雅黑", 8F);
            this.lblStepName4.ForeColor = Color.Gray;
            this.lblStepName4.Location = new Point(406, 38);
            this.lblStepName4.Name = "lblStepName4";
            this.lblStepName4.Size = new Size(80, 20);
            this.lblStepName4.TabIndex = 7;
            this.lblStepName4.Text = "电极图纸";
            this.lblStepName4.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblStepName3
            // 
            this.lblStepName3.Font = new Font("微软雅黑", 8F);
            this.lblStepName3.ForeColor = Color.Gray;
            this.lblStepName3.Location = new Point(266, 37);
            this.lblStepName3.Name = "lblStepName3";
            this.lblStepName3.Size = new Size(80, 20);
            this.lblStepName3.TabIndex = 6;
            this.lblStepName3.Text = "公司配置";
            this.lblStepName3.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblStepName2
            // 
            this.lblStepName2.Font = new Font("微软雅黑", 8F);
            this.lblStepName2.ForeColor = Color.Gray;
            this.lblStepName2.Location = new Point(133, 37);
            this.lblStepName2.Name = "lblStepName2";
            this.lblStepName2.Size = new Size(80, 20);
            this.lblStepName2.TabIndex = 5;
            this.lblStepName2.Text = "上传选项";
            this.lblStepName2.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblStepName1
            // 
            this.lblStepName1.Font = new Font("微软雅黑", 8F);
            this.lblStepName1.ForeColor = Color.FromArgb(0, 122, 204);
            this.lblStepName1.Location = new Point(3, 38);
            this.lblStepName1.Name = "lblStepName1";
            this.lblStepName1.Size = new Size(71, 20);
            this.lblStepName1.TabIndex = 4;
            this.lblStepName1.Text = "基础信息";
            this.lblStepName1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblStep4
            // 
            this.lblStep4.BackColor = Color.LightGray;
            this.lblStep4.Font = new Font("微软雅黑", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.lblStep4.ForeColor = Color.White;
            this.lblStep4.Location = new Point(430, 13);
            this.lblStep4.Name = "lblStep4";
            this.lblStep4.Size = new Size(24, 24);
            this.lblStep4.TabIndex = 3;
            this.lblStep4.Text = "4";
            this.lblStep4.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblStep3
            // 
            this.lblStep3.BackColor = Color.LightGray;
            this.lblStep3.Font = new Font("微软雅黑", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.lblStep3.ForeColor = Color.White;
            this.lblStep3.Location = new Point(294, 13);
            this.lblStep3.Name = "lblStep3";
            this.lblStep3.Size = new Size(24, 24);
            this.lblStep3.TabIndex = 2;
            this.lblStep3.Text = "3";
            this.lblStep3.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblStep2
            // 
            this.lblStep2.BackColor = Color.LightGray;
            this.lblStep2.Font = new Font("微软雅黑", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.lblStep2.ForeColor = Color.White;
            this.lblStep2.Location = new Point(158, 13);
            this.lblStep2.Name = "lblStep2";
            this.lblStep2.Size = new Size(24, 24);
            this.lblStep2.TabIndex = 1;
            this.lblStep2.Text = "2";
            this.lblStep2.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblStep1
            // 
            this.lblStep1.BackColor = Color.FromArgb(0, 122, 204);
            this.lblStep1.Font = new Font("微软雅黑", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.lblStep1.ForeColor = Color.White;
            this.lblStep1.Location = new Point(22, 14);
            this.lblStep1.Name = "lblStep1";
            this.lblStep1.Size = new Size(24, 24);
            this.lblStep1.TabIndex = 0;
            this.lblStep1.Text = "1";
            this.lblStep1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // ContentPanel
            // 
            this.ContentPanel.Dock = DockStyle.Fill;
            this.ContentPanel.Location = new Point(0, 120);
            this.ContentPanel.Name = "ContentPanel";
            this.ContentPanel.Padding = new Padding(20);
            this.ContentPanel.Size = new Size(784, 381);
            this.ContentPanel.TabIndex = 3;
            // 
            // lblStep5
            // 
            this.lblStep5.BackColor = Color.LightGray;
            this.lblStep5.Font = new Font("微软雅黑", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.lblStep5.ForeColor = Color.White;
            this.lblStep5.Location = new Point(566, 14);
            this.lblStep5.Name = "lblStep5";
            this.lblStep5.Size = new Size(24, 24);
            this.lblStep5.TabIndex = 11;
            this.lblStep5.Text = "5";
            this.lblStep5.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblStep6
            // 
            this.lblStep6.BackColor = Color.LightGray;
            this.lblStep6.Font = new Font("微软雅黑", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.lblStep6.ForeColor = Color.White;
            this.lblStep6.Location = new Point(702, 13);
            this.lblStep6.Name = "lblStep6";
            this.lblStep6.Size = new Size(24, 24);
            this.lblStep6.TabIndex = 12;
            this.lblStep6.Text = "6";
            this.lblStep6.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // linePanel4
            // 
            this.linePanel4.BackColor = Color.FromArgb(200, 200, 200);
            this.linePanel4.Location = new Point(460, 24);
            this.linePanel4.Name = "linePanel4";
            this.linePanel4.Size = new Size(100, 2);
            this.linePanel4.TabIndex = 11;
            // 
            // linePanel5
            // 
            this.linePanel5.BackColor = Color.FromArgb(200, 200, 200);
            this.linePanel5.Location = new Point(596, 24);
            this.linePanel5.Name = "linePanel5";
            this.linePanel5.Size = new Size(100, 2);
            this.linePanel5.TabIndex = 12;
            // 
            // lblStepName5
            // 
            this.lblStepName5.Font = new Font("微软雅黑", 8F);
            this.lblStepName5.ForeColor = Color.Gray;
            this.lblStepName5.Location = new Point(541, 37);
            this.lblStepName5.Name = "lblStepName5";
            this.lblStepName5.Size = new Size(80, 20);
            this.lblStepName5.TabIndex = 13;
            this.lblStepName5.Text = "基准台配置";
            this.lblStepName5.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblStepName6
            // 
            this.lblStepName6.Font = new Font("微软雅黑", 8F);
            this.lblStepName6.ForeColor = Color.Gray;
            this.lblStepName6.Location = new Point(676, 37);
            this.lblStepName6.Name = "lblStepName6";
            this.lblStepName6.Size = new Size(80, 20);
            this.lblStepName6.TabIndex = 8;
            this.lblStepName6.Text = "颜色与毛坯";
            this.lblStepName6.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // WizardForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 561);
            this.Controls.Add(this.ContentPanel);
            this.Controls.Add(this.StepIndicator);
            this.Controls.Add(this.BottomPanel);
            this.Controls.Add(this.TopPanel);
            this.Name = "WizardForm";
            this.Text = "系统配置向导";
            this.TopPanel.ResumeLayout(false);
            this.TopPanel.PerformLayout();
            this.BottomPanel.ResumeLayout(false);
            this.StepIndicator.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
