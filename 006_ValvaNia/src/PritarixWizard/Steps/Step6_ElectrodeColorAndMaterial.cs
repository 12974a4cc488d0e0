/*
 * Builds a wizard page that edits electrode color IDs and blank settings held in a SystemConfig's
 * DefaultElectrodeBaseConfig. Each color row pairs a 0–216 spinner with a swatch panel. Changing
 * the spinner recolors the swatch through NxColorDataHelper.GetColorByid, and clicking the swatch
 * opens a color dialog whose choice is written back into the spinner. Material rows are plain
 * numeric spinners. LoadData copies config values into the controls and refreshes every swatch,
 * SaveData casts them back to int or double, and both stop early when the config or its base
 * config is null.
 */
using System.Windows.Forms;
using NXOpen;
using NXOpen.UF;
using GalnoZo.Config;
using GalnoZo.Config.NxColorDialog;

namespace ValvaNia.PritarixWizard.Steps
{
    public class Step6_ElectrodeColorAndMaterial : WizardStepBase
    {
        public override string StepTitle => "电极颜色与毛坯";
        public override string StepDescription => "设置电极颜色及毛坯参数";

        private GroupBox groupColor;
        private NumericUpDown numColorCU;
        private NumericUpDown numColorGR;
        private NumericUpDown numColorOnlyDatum;
        private NumericUpDown numColorSpecial;
        private NumericUpDown numColorDatumPlane;
        private NumericUpDown numColorDatumSide;
        /// <summary>
        /// Swatches that display the color of the matching spinner's ID; they are only painted and
        /// are never read by SaveData.
        /// </summary>
        private Panel previewCU;
        private Panel previewGR;
        private Panel previewOnlyDatum;
        private Panel previewSpecial;
        private Panel previewDatumPlane;
        private Panel previewDatumSide;

        private GroupBox groupMaterial;
        private NumericUpDown numOffsetCU;
        private NumericUpDown numOffsetGR;
        private NumericUpDown numSizeIncremental;
        private NumericUpDown numClampHeight;
        private NumericUpDown numClampHeightNCSide;
        private NumericUpDown numClampHeightNCThrough;
        private NumericUpDown numPlateClampHeight;
        private NumericUpDown numPlateClampGRHeight;
        private NumericUpDown numMaterialMaxHeight;
        private NumericUpDown numGRClampHeight;

        public Step6_ElectrodeColorAndMaterial()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Color rows step 35 pixels to make room for the swatches, so six rows occupy y 25 through
        /// 200. Material rows step 30, so ten rows run from 25 to 295. Both fit inside 380-pixel
        /// groups.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Size = new System.Drawing.Size(740, 420);

            // 电极颜色
            groupColor = new GroupBox
            {
                Location = new System.Drawing.Point(20, 20),
                Size = new System.Drawing.Size(350, 380),
                Text = "电极颜色",
                Font = new System.Drawing.Font("微软雅黑", 10)
            };

            int yColor = 25;
            AddColorRow(groupColor, "紫铜电极默认颜色：", ref yColor, out numColorCU, out previewCU, 53);
            AddColorRow(groupColor, "石墨电极默认颜色：", ref yColor, out numColorGR, out previewGR, 210);
            AddColorRow(groupColor, "仅生成基准台颜色：", ref yColor, out numColorOnlyDatum, out previewOnlyDatum, 0);
            AddColorRow(groupColor, "特殊实体电极颜色：", ref yColor, out numColorSpecial, out previewSpecial, 0);
            AddColorRow(groupColor, "基准平面颜色：", ref yColor, out numColorDatumPlane, out previewDatumPlane, 108);
            AddColorRow(groupColor, "基准侧面颜色：", ref yColor, out numColorDatumSide, out previewDatumSide, 211);

            // 电极毛坯
            groupMaterial = new GroupBox
            {
                Location = new System.Drawing.Point(380, 20),
                Size = new System.Drawing.Size(350, 380),
                Text = "电极毛坯",
                Font = new System.Drawing.Font("微软雅黑", 10)
            };

            int yMat = 25;
            AddMaterialRow(groupMaterial, "铜电极毛坯单边偏置：", ref yMat, out numOffsetCU, (decimal)1.0, 100, 1, (decimal)0.1, 1);
            AddMaterialRow(groupMaterial, "石墨电极毛坯单边偏置：", ref yMat, out numOffsetGR, (decimal)1.0, 100, 1, (decimal)0.1, 1);
            AddMaterialRow(groupMaterial, "毛坯尺寸进制增量：", ref yMat, out numSizeIncremental, 5, 100, 5);
            AddMaterialRow(groupMaterial, "夹具底座装夹高度：", ref yMat, out numClampHeight, 18, 100, 18);
            AddMaterialRow(groupMaterial, "侧铣夹具底座装夹高度：", ref yMat, out numClampHeightNCSide, 30, 100, 30);
            AddMaterialRow(groupMaterial, "铣通夹具底座装夹高度：", ref yMat, out numClampHeightNCThrough, 1, 100, 1);
            AddMaterialRow(groupMaterial, "平板夹具底座装夹高度：", ref yMat, out numPlateClampHeight, 5, 100, 5);
            AddMaterialRow(groupMaterial, "平板夹具石墨增加高度：", ref yMat, out numPlateClampGRHeight, 10, 100, 10);
            AddMaterialRow(groupMaterial, "标准材料规格最大高度：", ref yMat, out numMaterialMaxHeight, 0, int.MaxValue, 100);
            AddMaterialRow(groupMaterial, "石墨夹具底座装夹高度：", ref yMat, out numGRClampHeight, 18, 100, 18);

            this.Controls.Add(groupColor);
            this.Controls.Add(groupMaterial);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Creates a label, a spinner and a clickable swatch, wires the two handlers that keep
        /// spinner and swatch in step, paints the swatch for defaultValue, and moves y down 35. The
        /// 0–216 whole-number range bounds every ID passed to the color lookup.
        /// </summary>
        private void AddColorRow(Control parent, string labelText, ref int y, out NumericUpDown ctrl, out Panel preview, int defaultValue)
        {
            Label lbl = new Label
            {
                Location = new System.Drawing.Point(15, y),
                Size = new System.Drawing.Size(140, 23),
                Text = labelText,
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                Font = new System.Drawing.Font("微软雅黑", 9)
            };

            ctrl = new NumericUpDown
            {
                Location = new System.Drawing.Point(155, y),
                Size = new System.Drawing.Size(80, 23),
                Minimum = 0,
                Maximum = 216,
                Value = defaultValue,
                Font = new System.Drawing.Font("微软雅黑", 9)
            };

            preview = new Panel
            {
                Location = new System.Drawing.Point(245, y),
                Size = new System.Drawing.Size(40, 23),
                BorderStyle = BorderStyle.FixedSingle,
                Cursor = Cursors.Hand
            };

            // 编辑时更新预览
            var localCtrl = ctrl;
            // C# lambdas cannot capture out parameters, so the handlers below capture these local
            // copies of ctrl and preview instead.
            var localPreview = preview;
            // Fires on every actual value change, whether the value is typed, stepped, set by the
            // click handler or set by LoadData.
            localCtrl.ValueChanged += (s, e) => UpdatePreviewFromNX((int)localCtrl.Value, localPreview);

            // 点击预览打开NX颜色选择
            localPreview.Click += (s, e) =>
            {
                // The dialog opens on the current ID; a null result leaves both spinner and swatch
                // unchanged.
                MtNxColorData dbColor = NxColorDataHelper.GetColorByDialog((int)localCtrl.Value);
                if (dbColor != null)
                {
                    // Setting Value raises ValueChanged and repaints from the lookup only when the
                    // ID differs. The next line paints the dialog's color directly, which covers
                    // the case where the ID is unchanged and no event fires.
                    localCtrl.Value = dbColor.ColorId;
                    localPreview.BackColor = dbColor.NxColor;
                }
            };

            // 初始化预览颜色
            UpdatePreviewFromNX(defaultValue, localPreview);

            parent.Controls.Add(lbl);
            parent.Controls.Add(ctrl);
            parent.Controls.Add(preview);
            y += 35;
        }

        /// <summary>
        /// Stacks rows with the same 30-pixel step as the base-config page, but the wider 155-pixel
        /// label pushes the spinner to x 170. Minimum and Maximum precede Value in the initializer,
        /// so each default is checked against the requested range.
        /// </summary>
        private void AddMaterialRow(Control parent, string labelText, ref int y, out NumericUpDown ctrl,
            decimal min, decimal max, decimal defaultValue, decimal increment = 1, int decimalPlaces = 0)
        {
            Label lbl = new Label
            {
                Location = new System.Drawing.Point(15, y),
                Size = new System.Drawing.Size(155, 23),
                Text = labelText,
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                Font = new System.Drawing.Font("微软雅黑", 9)
            };

            ctrl = new NumericUpDown
            {
                Location = new System.Drawing.Point(170, y),
                Size = new System.Drawing.Size(100, 23),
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
        /// Looks up the NX color record for the ID and copies its display color onto the panel. It
        /// is called from the ValueChanged handler, from AddColorRow for the initial default, and
        /// from LoadData.
        /// </summary>
        private void UpdatePreviewFromNX(int colorId, Panel preview)
        {
            MtNxColorData dbColor = NxColorDataHelper.GetColorByid(colorId);
            preview.BackColor = dbColor.NxColor;
        }

        /// <summary>
        /// Leaves every control at its construction default when the config or base config is null.
        /// Assigning a spinner raises ValueChanged only when the value changes, so the explicit
        /// UpdatePreviewFromNX after each color assignment keeps the swatch in step even when the
        /// stored ID equals the default, such as a stored CU color of 53.
        /// </summary>
        public override void LoadData(SystemConfig config)
        {
            if (config == null) return;
            var baseConfig = config.DefaultElectrodeBaseConfig;
            if (baseConfig == null) return;

            numColorCU.Value = baseConfig.DefaultColorCU;
            UpdatePreviewFromNX(baseConfig.DefaultColorCU, previewCU);
            numColorGR.Value = baseConfig.DefaultColorGR;
            UpdatePreviewFromNX(baseConfig.DefaultColorGR, previewGR);
            numColorOnlyDatum.Value = baseConfig.OnlyDatumColor;
            UpdatePreviewFromNX(baseConfig.OnlyDatumColor, previewOnlyDatum);
            numColorSpecial.Value = baseConfig.EleSpecialColor;
            UpdatePreviewFromNX(baseConfig.EleSpecialColor, previewSpecial);
            numColorDatumPlane.Value = baseConfig.DatumPlaneColor;
            UpdatePreviewFromNX(baseConfig.DatumPlaneColor, previewDatumPlane);
            numColorDatumSide.Value = baseConfig.DatumSideFaceColor;
            UpdatePreviewFromNX(baseConfig.DatumSideFaceColor, previewDatumSide);
            // The offsets are stored as doubles and converted to decimal. Each stored value must
            // fall within its spinner's range, which is 1.0 to 100 for the CU offset, or the Value
            // setter throws.
            numOffsetCU.Value = (decimal)baseConfig.MaterialSizeUnilateralOffsetDistance;
            numOffsetGR.Value = (decimal)baseConfig.MaterialSizeUnilateralOffsetDistanceGR;
            numSizeIncremental.Value = baseConfig.MaterialSizeIncremental;
            numClampHeight.Value = baseConfig.BaseClampingHeight;
            numClampHeightNCSide.Value = baseConfig.BaseClampingHeightNCSide;
            numClampHeightNCThrough.Value = baseConfig.BaseClampingHeightNCThrough;
            numPlateClampHeight.Value = baseConfig.PlateClampLockScrewClampHeight;
            numPlateClampGRHeight.Value = baseConfig.FlatClampGRScrewToIncreaseClampHeight;
            // This spinner accepts any non-negative height that fits the int stored in the config.
            numMaterialMaxHeight.Value = baseConfig.StandardMaterialMaxHeight;
            numGRClampHeight.Value = baseConfig.GRBaseClampingHeight;
        }

        /// <summary>
        /// Writes all sixteen spinners into the existing base config in place and returns true. A
        /// null config or base config writes nothing and returns false.
        /// </summary>
        public override bool SaveData(SystemConfig config)
        {
            if (config == null) return false;
            var baseConfig = config.DefaultElectrodeBaseConfig;
            if (baseConfig == null) return false;

            baseConfig.DefaultColorCU = (int)numColorCU.Value;
            baseConfig.DefaultColorGR = (int)numColorGR.Value;
            baseConfig.OnlyDatumColor = (int)numColorOnlyDatum.Value;
            baseConfig.EleSpecialColor = (int)numColorSpecial.Value;
            baseConfig.DatumPlaneColor = (int)numColorDatumPlane.Value;
            baseConfig.DatumSideFaceColor = (int)numColorDatumSide.Value;
            // Only the two offsets keep their tenths as double; every other field is cast to int,
            // which drops any fraction toward zero.
            baseConfig.MaterialSizeUnilateralOffsetDistance = (double)numOffsetCU.Value;
            baseConfig.MaterialSizeUnilateralOffsetDistanceGR = (double)numOffsetGR.Value;
            baseConfig.MaterialSizeIncremental = (int)numSizeIncremental.Value;
            baseConfig.BaseClampingHeight = (int)numClampHeight.Value;
            baseConfig.BaseClampingHeightNCSide = (int)numClampHeightNCSide.Value;
            baseConfig.BaseClampingHeightNCThrough = (int)numClampHeightNCThrough.Value;
            baseConfig.PlateClampLockScrewClampHeight = (int)numPlateClampHeight.Value;
            baseConfig.FlatClampGRScrewToIncreaseClampHeight = (int)numPlateClampGRHeight.Value;
            baseConfig.StandardMaterialMaxHeight = (int)numMaterialMaxHeight.Value;
            baseConfig.GRBaseClampingHeight = (int)numGRClampHeight.Value;

            return true;
        }

        /// <summary>
        /// Always accepts the page; input limits come from the spinner ranges alone.
        /// </summary>
        public override bool ValidateStep()
        {
            return true;
        }
    }
}
