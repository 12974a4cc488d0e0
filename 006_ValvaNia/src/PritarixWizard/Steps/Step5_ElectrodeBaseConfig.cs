/*
 * Builds a wizard page of labelled spinners and text boxes for the default electrode base
 * settings, and copies them to and from the DefaultElectrodeBaseConfig of a SystemConfig.
 * InitializeComponent lays out two group boxes through AddNumericRow and AddTextRow, which stack
 * rows by advancing a shared y coordinate passed by ref. LoadData fills the controls from the
 * config, converting stored numbers to decimal, and SaveData writes them back, casting
 * whole-number fields to int. Both exit early when the config or its base config is null, and
 * SaveData reports that case by returning false.
 */
using System.Windows.Forms;
using GalnoZo.Config;

namespace ValvaNia.PritarixWizard.Steps
{
    public class Step5_ElectrodeBaseConfig : WizardStepBase
    {
        public override string StepTitle => "电极基准台配置";
        public override string StepDescription => "设置电极基准台基础信息";

        private Label lblConfigName;
        /// <summary>
        /// Shows the base config's Name read-only; SaveData never writes this text back, so the
        /// name can only be changed elsewhere.
        /// </summary>
        private TextBox txtConfigName;
        private GroupBox groupBase1;
        private NumericUpDown numChamferSize;
        private NumericUpDown numRoundedCorner;
        private NumericUpDown numDatumPlaneFillet;
        private NumericUpDown numDistanceToSide;
        private NumericUpDown numBaseHeightCU;
        private NumericUpDown numBaseHeightGR;
        private NumericUpDown numBaseHeightNCThrough;
        private NumericUpDown numBaseHeightNCSide;
        private NumericUpDown numBaseHeightWireCut;
        private NumericUpDown numBaseHeightAvoidMilling;
        private GroupBox groupBase2;
        private NumericUpDown numExtrudHeight;
        private NumericUpDown numThreeAxisAdditionalLift;
        private NumericUpDown numBaseMinSize;
        private NumericUpDown numExtraWidening;
        private TextBox txtNCRemark;
        private TextBox txtEDMRemark;
        private TextBox txtCraftRemark;

        public Step5_ElectrodeBaseConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs once from the constructor and assigns every control field that LoadData and
        /// SaveData later read and write, so a row added here needs a matching line in both.
        /// SuspendLayout and ResumeLayout(false) keep the page from re-laying out after each added
        /// control.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Size = new System.Drawing.Size(740, 420);

            // 当前选中模板（只读，外部配置）
            lblConfigName = new Label { Location = new System.Drawing.Point(20, 10), Size = new System.Drawing.Size(100, 23), Text = "当前模板：", TextAlign = System.Drawing.ContentAlignment.MiddleLeft, Font = new System.Drawing.Font("微软雅黑", 9) };
            txtConfigName = new TextBox { Location = new System.Drawing.Point(120, 10), Size = new System.Drawing.Size(200, 23), ReadOnly = true, Font = new System.Drawing.Font("微软雅黑", 9), BackColor = System.Drawing.SystemColors.Control };

            // 电极基准台1
            groupBase1 = new GroupBox
            {
                Location = new System.Drawing.Point(20, 40),
                Size = new System.Drawing.Size(350, 330),
                Text = "电极基准台1",
                Font = new System.Drawing.Font("微软雅黑", 10)
            };

            int y1 = 25;
            // 基准台倒角尺寸 Min=1, Max=20, Step=1, 0位小数
            AddNumericRow(groupBase1, "基准台倒角尺寸：", ref y1, out numChamferSize, 1, 20, 3, 1, 0);
            // 基准台倒圆角尺寸 Min=0, Max=20, Step=0.1, 1位小数
            AddNumericRow(groupBase1, "基准台倒圆角尺寸：", ref y1, out numRoundedCorner, 0, 20, (decimal)1.0, (decimal)0.1, 1);
            // 基准平面倒圆角尺寸 Min=0, Max=5, Step=0.1, 1位小数
            AddNumericRow(groupBase1, "基准平面倒圆角尺寸：", ref y1, out numDatumPlaneFillet, 0, (decimal)5.0, (decimal)0.3, (decimal)0.1, 1);
            // 形体到基准侧面距离 Min=0.1, Max=100, Step=0.1, 1位小数
            AddNumericRow(groupBase1, "形体到基准侧面距离：", ref y1, out numDistanceToSide, (decimal)0.1, 100, (decimal)0.1, (decimal)0.1, 1);
            AddNumericRow(groupBase1, "紫铜电极基准台高度：", ref y1, out numBaseHeightCU, 1, 100, 6);
            AddNumericRow(groupBase1, "石墨电极基准台高度：", ref y1, out numBaseHeightGR, 1, 100, 8);
            AddNumericRow(groupBase1, "铣通电极基准台高度：", ref y1, out numBaseHeightNCThrough, 1, 100, 20);
            AddNumericRow(groupBase1, "侧铣电极基准台高度：", ref y1, out numBaseHeightNCSide, 1, 100, 10);
            AddNumericRow(groupBase1, "线割电极基准台高度：", ref y1, out numBaseHeightWireCut, 1, 100, 8);
            AddNumericRow(groupBase1, "避让电极基准台高度：", ref y1, out numBaseHeightAvoidMilling, 1, 100, 8);

            // 电极基准台2
            groupBase2 = new GroupBox
            {
                Location = new System.Drawing.Point(380, 40),
                Size = new System.Drawing.Size(340, 330),
                Text = "电极基准台2",
                Font = new System.Drawing.Font("微软雅黑", 10)
            };

            int y2 = 25;
            // 默认形体拉伸高度 Min=0, Max=100, Step=0.1, 1位小数
            AddNumericRow(groupBase2, "默认形体拉伸高度：", ref y2, out numExtrudHeight, 0, 100, (decimal)2.0, (decimal)0.1, 1);
            // 三轴联动回退额外距离 不限范围, Step=0.1, 3位小数
            AddNumericRow(groupBase2, "三轴联动回退额外距离：", ref y2, out numThreeAxisAdditionalLift, decimal.MinValue, decimal.MaxValue, 0, (decimal)0.1, 3);
            AddNumericRow(groupBase2, "基准台长宽最小尺寸：", ref y2, out numBaseMinSize, 10, 100, 18);
            AddNumericRow(groupBase2, "基准台两边额外加宽：", ref y2, out numExtraWidening, 0, 100, 3);

            // 添加备注输入框
            y2 += 5;
            AddTextRow(groupBase2, "CNC加工备注：", ref y2, out txtNCRemark);
            AddTextRow(groupBase2, "EDM放电备注：", ref y2, out txtEDMRemark);
            AddTextRow(groupBase2, "电极工艺备注：", ref y2, out txtCraftRemark);

            this.Controls.Add(lblConfigName);
            this.Controls.Add(txtConfigName);
            this.Controls.Add(groupBase1);
            this.Controls.Add(groupBase2);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Adds one label and one spinner to parent at the current y, then moves y down 30 pixels
        /// so consecutive calls stack. In group 1 the ten rows sit at y 25, 55 … 295 and end inside
        /// the 330-pixel box. The default increment of 1 and 0 decimal places give whole-number
        /// spinners, as used for the base heights.
        /// </summary>
        private void AddNumericRow(Control parent, string labelText, ref int y, out NumericUpDown ctrl,
            decimal min, decimal max, decimal defaultValue, decimal increment = 1, int decimalPlaces = 0)
        {
            Label lbl = new Label
            {
                Location = new System.Drawing.Point(15, y),
                Size = new System.Drawing.Size(140, 23),
                Text = labelText,
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                Font = new System.Drawing.Font("微软雅黑", 9)
            };

            // Minimum and Maximum are assigned before Value in this initializer, so the default is
            // checked against the requested range, since NumericUpDown throws when Value falls
            // outside Minimum..Maximum.
            ctrl = new NumericUpDown
            {
                Location = new System.Drawing.Point(155, y),
                Size = new System.Drawing.Size(180, 23),
                Minimum = min,
                Maximum = max,
                Value = defaultValue,
                DecimalPlaces = decimalPlaces,
                Increment = increment,
                Font = new System.Drawing.Font("微软雅黑", 9)
            };

            parent.Controls.Add(lbl);
            parent.Controls.Add(ctrl);
            y += 30;
        }

        /// <summary>
        /// Uses the same geometry and 30-pixel step as AddNumericRow. In group 2 the four numeric
        /// rows leave y at 145, and the extra 5 pixels place the three remark rows at 150, 180 and
        /// 210.
        /// </summary>
        private void AddTextRow(Control parent, string labelText, ref int y, out TextBox ctrl)
        {
            Label lbl = new Label
            {
                Location = new System.Drawing.Point(15, y),
                Size = new System.Drawing.Size(140, 23),
                Text = labelText,
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                Font = new System.Drawing.Font("微软雅黑", 9)
            };

            ctrl = new TextBox
            {
                Location = new System.Drawing.Point(155, y),
                Size = new System.Drawing.Size(180, 23),
                Font = new System.Drawing.Font("微软雅黑", 9)
            };

            parent.Controls.Add(lbl);
            parent.Controls.Add(ctrl);
            y += 30;
        }

        /// <summary>
        /// With no base config, the template box shows 无 and the spinners keep their construction
        /// defaults. Each stored value must lie within its spinner's range, because assigning Value
        /// outside Minimum..Maximum throws; for example, a ChamferSize of 0 against Minimum 1 would
        /// throw.
        /// </summary>
        public override void LoadData(SystemConfig config)
        {
            if (config == null) return;
            var baseConfig = config.DefaultElectrodeBaseConfig;
            if (baseConfig == null)
            {
                txtConfigName.Text = "无";
                return;
            }

            txtConfigName.Text = baseConfig.Name;
            numChamferSize.Value = (decimal)baseConfig.ChamferSize;
            numRoundedCorner.Value = (decimal)baseConfig.RoundedCorner;
            numDatumPlaneFillet.Value = (decimal)baseConfig.DatumPlaneFilletSize;
            numDistanceToSide.Value = (decimal)baseConfig.DistanceFromShapeToSide;
            numBaseHeightCU.Value = (decimal)baseConfig.BaseHeightCU;
            numBaseHeightGR.Value = (decimal)baseConfig.BaseHeightGR;
            numBaseHeightNCThrough.Value = (decimal)baseConfig.BaseHeightNCThrough;
            numBaseHeightNCSide.Value = (decimal)baseConfig.BaseHeightNCSide;
            numBaseHeightWireCut.Value = (decimal)baseConfig.BaseHeightWireCut;
            numBaseHeightAvoidMilling.Value = (decimal)baseConfig.BaseHeightAvoidMilling;
            numExtrudHeight.Value = (decimal)baseConfig.DefatltExtrudHeight;
            numThreeAxisAdditionalLift.Value = (decimal)baseConfig.ThreeAxisAdditionalLift;
            numBaseMinSize.Value = (decimal)baseConfig.BaseMinSize;
            numExtraWidening.Value = (decimal)baseConfig.ExtraWideningOnBothSides;
            txtNCRemark.Text = baseConfig.ElectrodeNCRemark ?? "";
            txtEDMRemark.Text = baseConfig.ElectrodeEDMRemark ?? "";
            txtCraftRemark.Text = baseConfig.ElectrodeCraft ?? "";
        }

        /// <summary>
        /// Writes every spinner and remark into the existing base config object in place. When
        /// either reference is null nothing is written and false is returned. Whole-number settings
        /// are cast to int, which drops any fraction toward zero (6.0 becomes 6), while the
        /// one-decimal fields go to double, so 0.3 stays 0.3.
        /// </summary>
        public override bool SaveData(SystemConfig config)
        {
            if (config == null) return false;
            var baseConfig = config.DefaultElectrodeBaseConfig;
            if (baseConfig == null) return false;

            baseConfig.ChamferSize = (int)numChamferSize.Value;
            baseConfig.RoundedCorner = (double)numRoundedCorner.Value;
            baseConfig.DatumPlaneFilletSize = (double)numDatumPlaneFillet.Value;
            baseConfig.DistanceFromShapeToSide = (double)numDistanceToSide.Value;
            baseConfig.BaseHeightCU = (int)numBaseHeightCU.Value;
            baseConfig.BaseHeightGR = (int)numBaseHeightGR.Value;
            baseConfig.BaseHeightNCThrough = (int)numBaseHeightNCThrough.Value;
            baseConfig.BaseHeightNCSide = (int)numBaseHeightNCSide.Value;
            baseConfig.BaseHeightWireCut = (int)numBaseHeightWireCut.Value;
            baseConfig.BaseHeightAvoidMilling = (int)numBaseHeightAvoidMilling.Value;
            baseConfig.DefatltExtrudHeight = (double)numExtrudHeight.Value;
            baseConfig.ThreeAxisAdditionalLift = (double)numThreeAxisAdditionalLift.Value;
            baseConfig.BaseMinSize = (int)numBaseMinSize.Value;
            baseConfig.ExtraWideningOnBothSides = (int)numExtraWidening.Value;
            baseConfig.ElectrodeNCRemark = txtNCRemark.Text;
            baseConfig.ElectrodeEDMRemark = txtEDMRemark.Text;
            baseConfig.ElectrodeCraft = txtCraftRemark.Text;

            return true;
        }

        /// <summary>
        /// Always accepts the page; the spinner ranges are the only limits placed on input.
        /// </summary>
        public override bool ValidateStep()
        {
            return true;
        }
    }
}
