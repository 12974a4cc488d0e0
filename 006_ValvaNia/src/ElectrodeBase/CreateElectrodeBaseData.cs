/*
 * Holds the electrode-base dialog's state and derives from it the base size, blank size, clamping
 * height, discharge area, fixture choice and the attributes written to the electrode. InitrialData
 * seeds coordinates and sizes from ShapeBox and the shapes. It then runs UpdateBaseData, which
 * calls ChangeMaterialState, CalcBenchmark and CalcRoughcast in that order, each reading what the
 * step before it set. CalcRoughcast picks a standard or computed blank, derives the base size back
 * from it, matches a fixture and moves the fixture centre. CheckData validates the input before
 * SetAttribute copies the values into ElectrodeData.Attribute, and ReadEditAttribute loads those
 * attributes back for editing. Several results are written into the shared BaseConfig object,
 * notably BaseClampingHeight, which later calculations read back.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using NXOpen.Utilities;
using ValvaNia.ElectrodeBase;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NXOpen.Drawings;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// Adds the calculations to the dialog data. The IsManual... and IsManeal... flags decide which
    /// computed values may overwrite what the user entered, so setting one of them freezes the
    /// matching value across later recalculations.
    /// </summary>
    public class CreateElectrodeBaseData : CreateElectrodeBaseDialogData
    {
        /// <summary>
        /// Electrode IDs already in use. CheckData asks the user to confirm before reusing one of
        /// them; it does not refuse it outright.
        /// </summary>
        public List<string> UsedNames { get; set; } = new List<string>();

        public OriginalPartStaus OriginalPartState { get; set; }

        public bool IsSelectDatumPlan { get; set; }

        public OtherAttributeTypeToLanrelorEnum OtherAttributeTypeToLanrelor { get; set; } = OtherAttributeTypeToLanrelorEnum.None;

        public List<Part> SteelParts { get; set; } = new List<Part>();

        public List<Tag> Body_tags { get; set; } = new List<Tag>();
        /// <summary>
        /// The electrode shapes. Their top-face areas feed the discharge area, their count splits
        /// the area for multi-matrix electrodes, and their bodies add to the mass.
        /// </summary>
        public List<ElectrodeShape> Shapes { get; set; } = new List<ElectrodeShape>();

        //手动输入了毛坯 标记
        public bool IsManealBaseHeight { get; set; }

        /// <summary>
        /// Set by ChangeBaseHeight for through, side-milling or avoid machining. While it is true,
        /// ApplyAutomaticClampingHeight and the fixture-change recalculation in CalcRoughcast leave
        /// BaseConfig.BaseClampingHeight as it is.
        /// </summary>
        public bool IsManealClampHeight { get; set; }

        /// <summary>
        /// While true, CalcRoughcast keeps the user's BlankLength and does not derive BaseLength
        /// from it. Any of the three manual blank flags also skips the standard-material lookup.
        /// </summary>
        public bool IsManualBlankLength { get; set; } = false;

        public bool IsManualBlankWidth { get; set; } = false;

        public bool IsManualBlankHeight { get; set; } = false;

        /// <summary>
        /// Switches GetMaterialSpecString to the "D...*..." form unless the config asks for length
        /// and width, and is stored on the electrode attribute.
        /// </summary>
        public bool IsCylinderElectrode { get; set; } = false;


        #region 用于编辑
        /// <summary>
        /// true 生成预览界面
        /// fasle:直接生成
        /// </summary>
        public bool IsPreview { get; set; } = true;
        /// <summary>
        /// 是否是编辑
        /// </summary>
        public bool IsEdit { get; set; } = false;

        /// <summary>
        /// 标记基准高度是否需要自动计算
        /// </summary>
        public bool AutoCalcBaseLength { get; set; } = true;
        /// <summary>
        /// 标记基准宽度是否需要自动计算
        /// </summary>
        public bool AutoCalcBaseWidth { get; set; } = true;
        /// <summary>
        /// 是否为异形电极
        /// </summary>
        public bool IsNonStandard { get; set; } = false;
        /// <summary>
        /// 编辑的电极
        /// </summary>
        public Component EditEleCom { get; set; }
        #endregion

        /// <summary>
        /// Set by ChangeMaterialState. It selects the GR offset distance in
        /// BlankUnilateralOffsetDistance, the GR base height in CalcRoughcast and the GR clamping
        /// heights in GetAutomaticClampingHeight.
        /// </summary>
        public bool IsGRMaterial { get; set; } = false;

        #region 治具电极关系
        /// <summary>
        /// Copies the configured default process flags into the dialog for a new electrode. Editing
        /// is skipped so that flags loaded from an existing electrode are not reset, and a missing
        /// config leaves every flag untouched.
        /// </summary>
        public void ApplyDefaultProcessTags()
        {
            if (IsEdit || BaseConfig == null)
            {
                return;
            }

            IsWireCut = BaseConfig.DefaultWireCut;
            IsSideMilligng = BaseConfig.DefaultSideMilling;
            IsInsertIt = BaseConfig.DefaultInsertIt;
            IsFitFace = BaseConfig.DefaultFitFace;
            IsSmooth = BaseConfig.DefaultSmooth;
            IsAvoid = BaseConfig.DefaultAvoid;
            IsThrough = BaseConfig.DefaultThrough;
            IsLathe = BaseConfig.DefaultLathe;
            IsMirrorFace = BaseConfig.DefaultMirrorFace;
            IsTexture = BaseConfig.DefaultTexture;
            IsLettering = BaseConfig.DefaultLettering;
            IsClearCorner = BaseConfig.DefaultClearCorner;
        }
        #endregion

        /// <summary>
        /// 计算切割高度
        /// </summary>
        /// <returns></returns>
        public double CuttingHeight()
        {
            // Shape height plus base height plus the gap between the base top (BaseZC) and the
            // shape's top. For example, height 20, base 8, BaseZC 1.5 and WcsMaxZ 0 give 29.5.
            // SetAttribute stores this value and also uses it, rounded to one decimal, in the
            // Specs string.
            return Math.Round(ShapeBox.WcsHeight + BaseHeight + (BaseZC - ShapeBox.WcsMaxZ), 3);
        }

        /// <summary>
        /// 计算电极使用的毛坯尺寸偏矩台的减少量。
        /// 公差留量必须使用它，不能直接使用铜公面板最后计算出来的毛坯尺寸。
        /// </summary>
        public double BlankUnilateralOffsetDistance
        {
            get
            {
                // The margin added on each side of the base to get the blank, chosen per material.
                // CalcRoughcast and the RequiredBlank... properties all read it, so they agree
                // with each other.
                return IsGRMaterial
                    ? BaseConfig.MaterialSizeUnilateralOffsetDistanceGR
                    : BaseConfig.MaterialSizeUnilateralOffsetDistance;
            }
        }

        /// <summary>
        /// 按当前电极形状和设置计算需要的原始毛坯长度（保留3位小数）。
        /// </summary>
        public double RequiredBlankLength
        {
            get
            {
                // For example, BaseLength 40 with an offset of 1 gives 42: one offset on each
                // side.
                return Math.Round(BaseLength + BlankUnilateralOffsetDistance * 2, 3);
            }
        }

        /// <summary>
        /// 按当前电极形状和设置计算需要的原始毛坯宽度（保留3位小数）。
        /// </summary>
        public double RequiredBlankWidth
        {
            get
            {
                return Math.Round(BaseWidth + BlankUnilateralOffsetDistance * 2, 3);
            }
        }

        /// <summary>
        /// 按当前电极形状和偏移设置计算需要的原始毛坯高度（保留3位小数）。
        /// </summary>
        public double RequiredBlankHeight
        {
            get
            {
                // Uses the same CalculateBlankHeight as CalcRoughcast, including the configured
                // minimum height, so the check matches what the panel computes.
                return Math.Round(CalculateBlankHeight(ShapeBox), 3);
            }
        }

        public double GetRequiredBlankSize(BlankSizeType blankSizeType)
        {
            switch (blankSizeType)
            {
                case BlankSizeType.Length:
                    return RequiredBlankLength;
                case BlankSizeType.Width:
                    return RequiredBlankWidth;
                case BlankSizeType.Height:
                    return RequiredBlankHeight;
                default:
                    // An unrecognised size type gives 0, so ValidateManualBlankSize accepts any
                    // positive value for it.
                    return 0;
            }
        }

        /// <summary>
        /// 校验用户手动输入的毛坯尺寸，低于计算值时会弹窗提示。
        /// </summary>
        /// <param name="blankSizeType">毛坯尺寸类型。</param>
        /// <param name="value">用户输入的毛坯尺寸。</param>
        /// <returns>输入有效返回true，弹出提示时返回false。</returns>
        public bool ValidateManualBlankSize(BlankSizeType blankSizeType, double value)
        {
            // NaN needs its own test because "NaN <= 0" is false, so NaN would otherwise reach the
            // size comparison.
            if (value <= 0 || double.IsNaN(value))
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt,
                    NXOpen.NXMessageBox.DialogType.Warning,
                    CreateElectrodeBaseRes.Blank_size_must_be_greater_than_zero);
                return false;
            }

            double requiredSize = GetRequiredBlankSize(blankSizeType);

            // Lets an entry sit just below the required size so that rounding of the displayed
            // value does not reject it. For example, 39.9995 against a requirement of 40 passes.
            const double inputMinimumToleranceValue = 0.001;

            if (value + inputMinimumToleranceValue >= requiredSize)
            {
                return true;
            }

            // The warning names both the entered value and the required value. Any type other than
            // length or width, including height, uses the height message.
            string message;
            switch (blankSizeType)
            {
                case BlankSizeType.Length:
                    message = string.Format(
                        CreateElectrodeBaseRes.Blank_length_less_than_required,
                        value,
                        requiredSize);
                    break;
                case BlankSizeType.Width:
                    message = string.Format(
                        CreateElectrodeBaseRes.Blank_width_less_than_required,
                        value,
                        requiredSize);
                    break;
                default:
                    message = string.Format(
                        CreateElectrodeBaseRes.Blank_height_less_than_required,
                        value,
                        requiredSize);
                    break;
            }

            NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt,
                NXOpen.NXMessageBox.DialogType.Warning,
                message);

            return false;
        }

        /// <summary>
        /// 基准面最大点Z坐标
        /// </summary>
        public double DatumPlaneMaxZ { get; set; }
        /// <summary>
        /// 标准材料配置对象,用于获取标准材料规格尺寸
        /// </summary>
        public ElectrodeStandardMaterialSpec STDMaterialSpec { get; set; }

        /// <summary>
        /// 主要的初始化数据方法
        /// </summary>
        public void InitrialData()
        {
            // The steps below run in a fixed order. XC and YC must exist before CalcBenchmark uses
            // them, and BaseHeight must be settled before CalculateBlankHeight reads it.
            DetailedBox box = ShapeBox;

            // Compares values rounded to two decimals, so a box whose width exceeds its length
            // only by noise stays Horizontal. A square box also ends up Horizontal.
            if (Math.Round(box.WcsWidth, 2) > Math.Round(box.WcsLength, 2))
            {
                ExtraWideningOnBothSidesType = ExtraWideningOnBothSidesEnum.Vertical;
            }
            else
            {
                ExtraWideningOnBothSidesType = ExtraWideningOnBothSidesEnum.Horizontal;
            }

            IsAutoMatchFixture = true;
            //记录放电面积
            var tempDischargeArea = 0D;
            foreach (var shape in Shapes)
            {
                tempDischargeArea += shape.TopFaceData.FaceArea;
            }

            // The plain top-face sum is replaced by the per-shape value CalcDischargeArea sets
            // next.
            DischargeArea = Math.Round(tempDischargeArea, 2);

            // Calls AutoMatchRoughnessByProjectedArea with the per-shape area. It is matched again
            // at the end, because CalcRoughcast may replace DischargeArea with the base area.
            CalcDischargeArea();

            //记录工艺提刀距离
            ResetDefaultProcessingRetractDistance();

            //初始化XY坐标
            OriginalX = box.WcsMinX + box.WcsLength / 2;
            // The origin is the centre of the shape box in X and Y and its top in Z.
            OriginalY = box.WcsMinY + box.WcsWidth / 2;
            OriginalZ = box.WcsMaxZ;

            // Starts from the offsets of the previous base, taken from LastOffsetX and LastOffsetY
            // on CreateElectrodeBaseDialog rather than from zero.
            BaseOffsetX = CreateElectrodeBaseDialog.LastOffsetX;
            BaseOffsetY = CreateElectrodeBaseDialog.LastOffsetY;

            //图形属性
            ELEShapeLength = box.WcsLength;
            ELEShapeWidth = box.WcsWidth;
            ELEShapeHeight = box.WcsHeight;

            // May round the centre to whole units, depending on the config; CalcBenchmark then
            // measures the deviation from this rounded centre.
            CalcXY();

            ChangeExtrudZ();

            // Only these four machining types change the base height. Otherwise IsManealBaseHeight
            // keeps its current value, and CalcRoughcast sets the default GR or CU height only
            // while that value is false.
            if (IsWireCut || IsAvoid || IsThrough || IsSideMilligng)                
            {
                ChangeBaseHeight();
            }

            // Passes false, so a missing standard material gives no prompt during initial setup.
            UpdateBaseData(false);
            // Runs again because CalcRoughcast may have replaced DischargeArea with the base-size
            // area; this keeps the roughness consistent with the final area.
            AutoMatchRoughnessByProjectedArea();


            // Records the assembly's current work layer for later use by the electrode.
            WorkLayer = PartASM.Layers.WorkLayer;
        }

        /// <summary>
        /// 按当前投影面积自动匹配标准粗糙度。未配置或没有匹配规则时保留原值。
        /// </summary>
        public bool AutoMatchRoughnessByProjectedArea()
        {
            // Skipped when editing, so a roughness read from the existing electrode's attributes
            // is not replaced. Returns true only when a matching rule supplied a non-blank value.
            if (IsEdit || BaseConfig == null)
            {
                return false;
            }

            var matchedRoughness = BaseConfig.MatchRoughnessByProjectedArea(DischargeArea);
            if (string.IsNullOrWhiteSpace(matchedRoughness))
            {
                return false;
            }

            Roughness = matchedRoughness;
            return true;
        }

        public const string SparkGapOffsetNCRemark = "火花间隙已扣体";

        /// <summary>
        /// 声明性：勾选"火花间隙已扣体"时，把统一文案追加到 NCRemark（加工备注）
        /// 的末尾，按子串判重：已含"火花间隙已扣体"则不再追加，避免重复。
        /// 用户后续在 NC 备注上手工增删文字不影响下次正确性 —— 这里每次执行都是
        /// "按需追加"而非精确相等匹配。
        /// 遵循"贫血模型"边界：这是数据转换（属性 → 另一属性），不是 UI 操作。
        /// </summary>
        /// <returns>true 表示本次调用确实修改了 NCRemark；false 表示无需修改</returns>
        public bool ApplySparkGapOffsetNCRemark()
        {
            // Returns true only when the text actually changed, compared ordinally. A null
            // NCRemark with the flag off stays null and returns false.
            var updated = AppendSparkGapOffsetNCRemark(NCRemark, BaseConfig, IsSparkGapOffset);

            if (string.Equals(updated, NCRemark, StringComparison.Ordinal))
            {
                return false;
            }

            NCRemark = updated;
            return true;
        }

        /// <summary>
        /// 纯函数：把统一文案按需追加到 remark 末尾。
        /// - isSparkGapOffset=false 或 config=null 或 AutoFillSparkGapOffsetToNCRemark=false → 原样返回
        /// - remark 已含 SparkGapOffsetNCRemark 子串 → 原样返回
        /// - 否则：原 remark 为空 → 返回统一文案；原 remark 非空 → trim 尾部空白后用半角“, ”连接
        /// </summary>
        public static string AppendSparkGapOffsetNCRemark(string remark, ElectrodeBaseConfig config, bool isSparkGapOffset)
        {
            // Nothing is appended unless the checkbox is ticked and the config enables auto-fill.
            // A null config counts as disabled.
            if (!isSparkGapOffset || config == null || !config.AutoFillSparkGapOffsetToNCRemark)
            {
                return remark;
            }
            // A substring test, so the remark is left alone even if the user moved the phrase into
            // the middle of other text.
            if (!string.IsNullOrEmpty(remark) &&
                remark.IndexOf(SparkGapOffsetNCRemark, StringComparison.Ordinal) >= 0)
            {
                return remark;
            }
            // A null, empty or whitespace-only remark becomes just the phrase. Otherwise trailing
            // blanks are trimmed and a comma plus the same phrase is appended; for example, "ABC
            // " becomes "ABC," followed by the phrase.
            return string.IsNullOrWhiteSpace(remark)
                ? SparkGapOffsetNCRemark
                : remark.TrimEnd() + ",火花间隙已扣体";
        }



        #region 铜公面板X,Y坐标计算
        /// <summary>
        /// 计算用 X,Y值
        /// </summary>
        public void CalcXY()
        {
            // With centre rounding on, an origin of (12.6, -3.4) becomes XC 13 and YC -3.
            // Math.Round rounds halves to the even neighbour, so 12.5 gives 12.
            if (BaseConfig.DefatltCoordinateCenterRounding)
            {
                XC = Math.Round(OriginalX, 0);
                YC = Math.Round(OriginalY, 0);
            }
            else
            {
                XC = OriginalX;
                YC = OriginalY;
            }
        }
        #endregion

        #region 铜公面板Z坐标

        public void ChangeExtrudZ()
        {
            // Z is always rounded to a whole unit, regardless of the centre-rounding setting that
            // CalcXY honours. For example, a shape top at 4.7 gives ZC 5.
            ZC = Math.Round(OriginalZ, 0);
        }
        #endregion

        #region 计算基本数据
        /// <summary>
        /// 计算基本
        /// </summary>
        public void UpdateBaseData(bool showMissingMaterialPrompt = true)
        {

            /*
             * 根据电极图形大小计算基本尺寸
             */

            ChangeMaterialState();
            // ChangeMaterialState must run first because IsGRMaterial controls the offset and
            // heights, and CalcRoughcast depends on the BaseLength and BaseWidth that
            // CalcBenchmark produces.
            CalcBenchmark();
            CalcRoughcast(showMissingMaterialPrompt);
        }

        /// <summary>
        /// 计算基准长宽
        /// </summary>
        public void CalcBenchmark()
        {
            DetailedBox box = ShapeBox;

            // Twice the larger distance from XC to either box edge, so the base stays centred on
            // XC and still covers the shape. For example, XC 0 with edges at -12 and 15 gives 30.
            var deviationX = Math.Max(Math.Abs(box.WcsMaxX - XC), Math.Abs(XC - box.WcsMinX)) * 2;
            var deviationY = Math.Max(Math.Abs(box.WcsMaxY - YC), Math.Abs(YC - box.WcsMinY)) * 2;

            //最后计算用的长宽
            double devWidth = 0, devLength = 0;

            double ledge = 0;
            // The hundredths part of the deviation. Above 0.14 the deviation is pushed up by one
            // before rounding to a whole number. For example, 30.20 gives a hundredths value of
            // 20, becomes 31.20 and rounds to 31, while 30.10 stays 30.
            ledge = Math.Round(deviationX * 100 % 100, 0);
            if (ledge > 14) //判断小数点 
            {
                deviationX += 1;
            }

            ledge = Math.Round(deviationY * 100 % 100, 0);
            if (ledge > 14) //判断小数点 
            {
                deviationY += 1;
            }

            //计算图形长宽加上放电留量
            var ymargin = Math.Max(Math.Abs(BaseOffsetX), BaseConfig.DistanceFromShapeToSide);
            var xmargin = Math.Max(Math.Abs(BaseOffsetY), BaseConfig.DistanceFromShapeToSide);
            devWidth = Math.Round(deviationX, 0) + ymargin * 2;
            devLength = Math.Round(deviationY, 0) + xmargin * 2;

            //最小尺寸
            var dif = BaseConfig.BaseMinSize;
            // A configured minimum below 10 is raised to 10, so every base side is at least 10.
            if (dif < 10)
            {
                dif = 10;
            }

            var bothSidesWidening = BaseConfig.ExtraWideningOnBothSides * 2;

            double mybaseLength = 0, mybaseWidth = 0;

            // The extra widening goes on the X-derived side for Horizontal and on the Y-derived
            // side for Vertical. In both cases each side is then raised to the minimum. For
            // example, devWidth 41 with widening 2×3 gives a length of 47.
            if (ExtraWideningOnBothSidesType == ExtraWideningOnBothSidesEnum.Horizontal)
            {
                if ((devWidth + bothSidesWidening) < dif)
                {
                    mybaseLength = dif;
                }
                else
                {
                    mybaseLength = (devWidth + bothSidesWidening);
                }

                if (devLength < dif)
                {
                    mybaseWidth = dif;
                }
                else
                {
                    mybaseWidth = devLength;
                }
            }
            else
            {
                if (devWidth < dif)
                {
                    mybaseLength = dif;
                }
                else
                {
                    mybaseLength = devWidth;
                }

                if ((devLength + bothSidesWidening) < dif)
                {
                    mybaseWidth = dif;
                }
                else
                {
                    mybaseWidth = (devLength + bothSidesWidening);
                }
            }

            // Each cut datum adds 5 to its axis after the minimum has been applied.
            if (CutDatumX != CutDatumType.None)
            {
                mybaseLength = mybaseLength + 5;
            }

            if (CutDatumY != CutDatumType.None)
            {
                mybaseWidth = mybaseWidth + 5;
            }

            // With auto-calculation off, the user's base sizes are kept and the values computed
            // here are discarded.
            if (AutoCalcBaseLength)
            {
                BaseLength = mybaseLength;
            }

            if (AutoCalcBaseWidth)
            {
                BaseWidth = mybaseWidth;
            }


        }
        #endregion

        #region 计算毛坯高度
        /// <summary>
        /// 计算与电极加工方式有关的高度
        /// </summary>
        public void ChangeBaseHeight()
        {
            // Starts from the current BaseHeight, which is kept unless one of the four machining
            // types below is ticked.
            var oldBaseHeight = BaseHeight;
            var newBaseClampingHeight = BaseConfig.BaseClampingHeight;

            //加工方式判断
            bool change = false;
            double baseHeight = 0;

            // With several types ticked, the tallest configured height wins. For example, wire cut
            // and avoid milling together give the larger of BaseHeightWireCut and
            // BaseHeightAvoidMilling.
            if (IsThrough)
            {
                baseHeight = Math.Max(baseHeight, BaseConfig.BaseHeightNCThrough);
                change = true;
            }

            if (IsSideMilligng)
            {
                baseHeight = Math.Max(baseHeight, BaseConfig.BaseHeightNCSide);
                change = true;
            }

            if (IsWireCut)
            {
                baseHeight = Math.Max(baseHeight, BaseConfig.BaseHeightWireCut);
                change = true;
            }

            if (IsAvoid)
            {
                baseHeight = Math.Max(baseHeight, BaseConfig.BaseHeightAvoidMilling);
                change = true;
            }

            // Marks the height as chosen by machining type, so CalcRoughcast will not replace it
            // with the default GR or CU height.
            IsManealBaseHeight = change;
            if (change)  //高度有变化
            {
                oldBaseHeight = baseHeight;
            }

            #region 夹装高度
            // For clamping height, through machining takes priority over side milling, and avoid
            // milling applies only when neither of those is ticked. Wire cut alone keeps the
            // configured clamping height and allows automatic updates.
            if (IsThrough)
            {
                IsManealClampHeight = true;
                newBaseClampingHeight = BaseConfig.BaseClampingHeightNCThrough;
            }
            else if (IsSideMilligng)
            {
                IsManealClampHeight = true;
                newBaseClampingHeight = BaseConfig.BaseClampingHeightNCSide;
            }
            else if (IsWireCut)
            {
                IsManealClampHeight = false;
            }
            else
            {
                IsManealClampHeight = false;
            }

            if (IsAvoid)
            {
                if (!IsThrough && !IsSideMilligng)
                {
                    IsManealClampHeight = true;
                    newBaseClampingHeight = BaseConfig.BaseClampingHeightAvoidMilling;
                }
            }
            #endregion

            BaseHeight = oldBaseHeight;
            // Writes into the shared BaseConfig, so CalculateBlankHeight, GetMassWeight and
            // UpdateFixtureCenterPoint all read this clamping height.
            BaseConfig.BaseClampingHeight = newBaseClampingHeight;
        }

        /// <summary>
        /// 改变耐磨铜材料状态
        /// </summary>
        public void ChangeMaterialState()
        {
            bool existGR = false;

            // Only ticked stages count. A GR material on an unticked stage does not switch the GR
            // settings on.
            if (UseRough && CreateElectrodeBase.CheckElectrodeGR(RoughMaterial))
            {
                existGR = true;
            }

            if (UseSemiFinish && CreateElectrodeBase.CheckElectrodeGR(SeimiMaterial))
            {
                existGR = true;
            }

            if (UseFine && CreateElectrodeBase.CheckElectrodeGR(FineMaterial))
            {
                existGR = true;
            }

            IsGRMaterial = existGR;
        }

        /// <summary>
        /// 自动匹配治具
        /// </summary>
        public void AutoMatchFixture()
        {
            // Runs only when auto-matching is on and there is a fixture template list and fixture
            // data; otherwise FixtureName is left unchanged.
            if (!IsAutoMatchFixture) return;
            if (BaseConfig?.DefaultFixtureTemplate?.ElectrodeFixtures == null) return;
            if (FixtureData == null) return;

            // 只取有范围配置的治具
            var rangeTemplates = BaseConfig.DefaultFixtureTemplate.ElectrodeFixtures
                .Where(f => f.BlankLengthMax > 0 && f.BlankWidthMax > 0).ToList();
            if (rangeTemplates.Count == 0) return;

            // The blank is compared orientation-free: its longer side against the template length
            // range and its shorter side against the width range.
            double longSide = Math.Max(BlankLength, BlankWidth);
            double shortSide = Math.Min(BlankLength, BlankWidth);

            ElectrodeFixtureTypeTemplate match = null;
            foreach (var tpl in rangeTemplates)
            {
                // Both bounds are inclusive, and the first template in list order that fits wins.
                // For example, a 60×40 blank fits a range of 50–80 by 30–50.
                if (tpl.BlankLengthMin <= longSide && longSide <= tpl.BlankLengthMax &&
                    tpl.BlankWidthMin <= shortSide && shortSide <= tpl.BlankWidthMax)
                {
                    match = tpl;
                    break;
                }
            }

            // With no fitting template, the current fixture name stays as it is.
            if (match != null && FixtureName != match.Name)
            {
                FixtureName = match.Name;
            }
        }

        /// <summary>
        /// 按治具类型和材料计算自动夹装高度。
        /// </summary>
        private int GetAutomaticClampingHeight()
        {
            // Flat fixtures use the screw clamping height, plus the configured GR increase for GR
            // material. Other fixtures use the GR clamping height for GR material and
            // DefaultCuClampingHeight otherwise.
            if (FixtureData != null && FixtureData.IsFlatFixture)
            {
                // 平面治具的夹装高度由设置统一控制，GR材料额外增加
                return BaseConfig.PlateClampLockScrewClampHeight
                    + (IsGRMaterial ? BaseConfig.FlatClampGRScrewToIncreaseClampHeight : 0);
            }

            if (IsGRMaterial)
            {
                return BaseConfig.GRBaseClampingHeight;
            }

            // 非GR非平面治具使用 DefaultCuClampingHeight
            return DefaultCuClampingHeight;
        }

        /// <summary>
        /// 自动夹装高度只能覆盖配置计算结果；一旦用户在毛坯/图档筛选里手动
        /// 输入夹装高度，后续材料或治具刷新不能再把它改回默认值。
        /// </summary>
        internal void ApplyAutomaticClampingHeight()
        {
            if (IsManealClampHeight || BaseConfig == null)
            {
                return;
            }

            // The result goes into the shared BaseConfig.BaseClampingHeight, which
            // CalculateBlankHeight reads next.
            BaseConfig.BaseClampingHeight = GetAutomaticClampingHeight();
        }

        /// <summary>
        /// 想管特殊电极仅仅修改毛坯高度放这里
        /// </summary>
        /// <param name="box"></param>
        /// <returns></returns>
        internal double CalculateBlankHeight(DetailedBox box)
        {
            double blankHeight;

            // With auto-increment on, the height is rounded and gets the +1 rule whenever size
            // increments are off overall, or are off for the ticked wire-cut or through machining.
            // Otherwise the raw sum goes to CalcTools.GetIncrementalMin with
            // MaterialSizeIncremental.
            if (IsBlackAutoIncremental)
            {
                if (!BaseConfig.IsHeightIncrementOfMaterialSize || (IsWireCut && !BaseConfig.IsHeightIncrementOfMaterialCut) || (IsThrough && !BaseConfig.IsHeightIncrementOfMaterialThrough))
                {
                    // Here the +1 sits inside Math.Round, while the branch without auto-increment
                    // adds it after rounding.
                    blankHeight = Math.Round(box.WcsHeight + BaseHeight + BaseConfig.BaseClampingHeight + (BaseZC - box.WcsMaxZ) +
                                             (BaseConfig.BaseClampingHeight < 5 ? 0 : 1));
                }
                else
                {
                    blankHeight = box.WcsHeight + BaseHeight + BaseConfig.BaseClampingHeight + (BaseZC - box.WcsMaxZ);
                    blankHeight = CalcTools.GetIncrementalMin(blankHeight, BaseConfig.MaterialSizeIncremental);
                }
            }
            else
            {
                // The clamping height is part of the sum and also decides whether the extra 1 is
                // added.
                blankHeight = Math.Round(box.WcsHeight + BaseHeight + BaseConfig.BaseClampingHeight + (BaseZC - box.WcsMaxZ)) +
                              (BaseConfig.BaseClampingHeight < 5 ? 0 : 1);
            }

            // Every branch passes through the configured minimum, if enabled.
            return ApplyMinimumBlankHeight(blankHeight);
        }

        internal double ApplyMinimumBlankHeight(double blankHeight)
        {
            // For example, with the minimum enabled at 30, a computed height of 25 becomes 30;
            // with it disabled, 25 is kept.
            return BaseConfig.IsMinimumBlankHeightEnabled
                ? Math.Max(blankHeight, BaseConfig.MinimumBlankHeight)
                : blankHeight;
        }

        /// <summary>
        /// 计算毛坯长宽高
        /// </summary>
        public void CalcRoughcast(bool showMissingMaterialPrompt = true)
        {
            DetailedBox box = ShapeBox;

            //毛坯尺寸偏公差直接按矩台反推毛坯
            double panelValue = BlankUnilateralOffsetDistance;

            //毛坯长度
            var calcLength = BaseLength + panelValue * 2;

            //毛坯宽度
            var calcWidth = BaseWidth + panelValue * 2;

            #region 铜公高度
            //根据类型赋值基础高度
            if (!IsManealBaseHeight)
            {
                if (IsGRMaterial)
                {
                    BaseHeight = BaseConfig.BaseHeightGR;
                }
                else
                {
                    BaseHeight = BaseConfig.BaseHeightCU;
                }

                if ((CutDatumX != CutDatumType.None || CutDatumY != CutDatumType.None) &&
                    BaseHeight < BaseConfig.BaseHeightNCSide)
                {
                    BaseHeight = BaseConfig.BaseHeightNCSide;
                }
            }

            #region 铜公夹装高度
            // The fixture state is saved before matching, so the code below can tell whether
            // AutoMatchFixture changed the fixture and whether the height must be recomputed.
            var oldFixtureIsFlat = FixtureData?.IsFlatFixture ?? false;
            var oldFixtureName = FixtureName; // 保存当前治具名称，用于判断治具是否变化
            

            // Puts the clamping height for the current fixture and material into BaseConfig before
            // the blank height is computed from it.
            ApplyAutomaticClampingHeight();

            //毛坯高度(根据基础高度，夹装高度，电极高度，电极顶止口高度，进行计算)
            var calcHeight = CalculateBlankHeight(box);

            if (!IsManualBlankHeight)
            {
                BlankHeight = calcHeight;
            }

            #endregion
            #endregion

            // If any blank size was typed in, the standard-material lookup is skipped entirely,
            // and only the non-manual sizes are recomputed below.
            var isManual = IsManualBlankLength || IsManualBlankWidth || IsManualBlankHeight;

            StandardMaterialSpec spec = null;
            if (!isManual)
            {
                var cuName = GetActiveMaterial();

                //SpecConfig.StandarSpecifications  标准特性参数
                spec = STDMaterialSpec.GetStandardSpec(calcLength, calcWidth, calcHeight, cuName, showMissingMaterialPrompt);
            }

            //如果有标准参数，赋值
            if (spec != null)
            {
                BlankLength = spec.Length;
                BlankWidth = spec.Width;
                ElectrodeData.Attribute.Is_Materials_inventory = spec.IsInventory;
            }
            else
            {                   
                // Without a standard spec, the sizes go through CalcTools.GetIncrementalMin when
                // auto-increment is on and are used raw otherwise; manual sizes are kept either
                // way.
                if (IsBlackAutoIncremental)
                {
                    if (!IsManualBlankLength)
                        BlankLength = CalcTools.GetIncrementalMin(calcLength, BaseConfig.MaterialSizeIncremental);

                    if (!IsManualBlankWidth)
                        BlankWidth = CalcTools.GetIncrementalMin(calcWidth, BaseConfig.MaterialSizeIncremental);
                }
                else
                {
                    if (!IsManualBlankLength)
                        BlankLength = calcLength;

                    if (!IsManualBlankWidth)
                        BlankWidth = calcWidth;
                }
            }

            #region 是否保留先前的基准尺寸数值
            //如果你选择了计算基准尺寸  计算出来毛坯尺寸 
            if (AutoCalcBaseLength && !IsManualBlankLength)
            {
                BaseLength = BlankLength - panelValue * 2;
            }

            if (AutoCalcBaseWidth && !IsManualBlankWidth)
            {
                BaseWidth = BlankWidth - panelValue * 2;
            }

            // Taken after the first ApplyAutomaticClampingHeight, so it holds the clamping height
            // that the current BlankHeight was computed with.
            var oldClampingHeight = BaseConfig.BaseClampingHeight;

            // 毛坯计算完成后再匹配治具，保证用最终的毛坯长宽判断标准治具范围
            AutoMatchFixture();

            // 治具变化后重新计算自动夹装高度，治具类型或夹装高度改变时重算毛坯高度
            if (FixtureData != null && oldFixtureName != FixtureName &&
                !IsManealClampHeight)
            {
                ApplyAutomaticClampingHeight();
                if (oldFixtureIsFlat != FixtureData.IsFlatFixture ||
                    oldClampingHeight != BaseConfig.BaseClampingHeight)
                {
                    calcHeight = CalculateBlankHeight(box);
                    if (!IsManualBlankHeight)
                    {
                        BlankHeight = calcHeight;
                    }
                }
            }


            #endregion

            #region 放电面积
            // Replaces the top-face area with the base footprint, split evenly over the shapes of
            // a multi-matrix electrode. For example, 40×30 with 3 shapes gives 400.
            if (BaseConfig.UseBaseSizeForDischargeArea)
            {
                var area = BaseLength * BaseWidth;
                var count = Shapes?.Count ?? 0;
                if (IsMultiMatrix && count > 0)
                {
                    //说明是多镶拼
                    area /= count;
                }
                DischargeArea = Math.Round(area, 2);
            }
            #endregion

            // The datum plane's height above the lowest point of the shape.
            DatumPlaneMaxZ = BaseZC - ShapeBox.WcsMinZ;

            // Must run last because it reads the final BaseLength, BaseWidth and clamping height.
            UpdateFixtureCenterPoint();
        }


        /// <summary>
        /// 更新治具中心点
        /// </summary>
        public void UpdateFixtureCenterPoint()
        {
            // The lower-left corner of the base at the base top, converted by
            // CalcTools.GetAbsPoint3d and stored with the base centre.
            double[] baseLeftBottomPoint = { BaseXC - BaseLength / 2, BaseYC - BaseWidth / 2, BaseZC };
            ElectrodeData.GraphicData.BaseLeftBottomAbsPoint = CalcTools.GetAbsPoint3d(baseLeftBottomPoint);

            double[] basePoint = { BaseXC, BaseYC, BaseZC };
            ElectrodeData.GraphicData.BaseAbsPoint = CalcTools.GetAbsPoint3d(basePoint);

            var selectPoint = FixturePoint;
            // A FixturePoint equal to the default Point3d means no point was picked, so the base
            // centre is used; otherwise the picked point is converted with CalcTools.GetWCSPoint.
            if (!selectPoint.Equals(new Point3d()))
            {
                basePoint = CalcTools.GetWCSPoint(FixturePoint);
            }

            // A flat fixture's centre sits the clamping height above BaseClampZC; other fixtures
            // use BaseClampZC itself.
            if (FixtureData.IsFlatFixture)
            {
                FixtureCentetPoint = new[] { basePoint[0], basePoint[1], BaseClampZC + BaseConfig.BaseClampingHeight };
            }
            else
            {
                FixtureCentetPoint = new[] { basePoint[0], basePoint[1], BaseClampZC };
            }

            // Combines the fixture centre's X and Y with the lowest Z of the shape box, converted
            // with CalcTools.GetAbsPoint.
            ElectrodeData.GraphicData.EleCenterPoint = CalcTools.GetAbsPoint(new[] { FixtureCentetPoint[0],
                FixtureCentetPoint[1], ShapeBox.WcsMinZ });
        }


        #endregion

        /// <summary>
        /// 90度电极标记 是否需要转换物件类型
        /// </summary>
        public bool IsOtherExistWcs { get; set; } = false;


        #region 数据检验方法


        /// <summary>
        /// 检查数据
        /// </summary>
        /// <returns></returns>
        public bool CheckData()
        {
            // The checks run in order and stop at the first failure. Only when all of them pass
            // are the edited component deleted and the attributes set.
            if (string.IsNullOrEmpty(ElectrodeId))
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.The_number_cannot_be_empty);
                return false;
            }

            if (!PubTools.InspectID(ElectrodeId))
                return false;

            // The file-name check applies to new electrodes and to edits that change the ID;
            // editing under the same name skips it.
            if ((!IsEdit || (EditEleCom != null && EditEleCom.DisplayName != ElectrodeId)) && PubTools.CheckFileNameExist(ElectrodeId))
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, "prt" + ToolsRes.The_file_already_exists);
                return false;
            }

            //检查相同编号的图纸
            if (!IsEdit && ExisDrawingEleId(ElectrodeId))
                return false;

            // A duplicate ID from UsedNames is only a warning. OK continues, and Cancel aborts the
            // whole check.
            if (UsedNames.Contains(ElectrodeId))
            {
                if (MessageBox.Show(string.Format(ToolsRes.The_number_already_exists_do_you_want_to_continue, ElectrodeId),
                    ToolsRes.Prompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                {
                    return false;
                }
            }

            if (!CheckEleMaxSize())
                return false;

            // Non-standard (special-shaped) electrodes skip the check that the base covers the
            // shape.
            if (!IsNonStandard && !CheckEleCenter())
                return false;

            if (!CheckGapExist())
                return false;

            //将情况属性属性按钮设为否
            if (EditEleCom != null)
            {
                // This runs after the size, centre and gap checks, so the edited component is
                // removed only when all of them pass.
                DeleteElectrodeBaseHelper helper = new DeleteElectrodeBaseHelper();
                helper.DelComponent(EditEleCom);
            }

            // Runs only after every check has passed and after any edited component has been
            // removed.
            SetAttribute();

            return true;
        }



        /// <summary>
        /// 存在相同编号的图纸页
        /// </summary>
        /// <param name="EleId"></param>
        /// <returns></returns>
        private bool ExisDrawingEleId(string EleId)
        {
            // Compares each sheet's Electorde_ID attribute with the ID, ignoring case. On the
            // first match it shows the sheet name in an error message and returns true.
            foreach (DrawingSheet drawingSheet in Session.GetSession().Parts.Work.DrawingSheets)
            {
                string sheetEleId = (string)PropertyTool.GetAttribute(drawingSheet, "Electorde_ID");
                if (!string.IsNullOrEmpty(sheetEleId))
                {
                    if (sheetEleId.ToUpper() == EleId.ToUpper())
                    {
                        UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error,
                            drawingSheet.Name + ToolsRes.The_drawing_already_has_the_same_number_please_delete_the_drawing_page);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 检测电极MAXSIZE
        /// </summary>
        /// <returns></returns>
        private bool CheckEleMaxSize()
        {
            // With no fixture selected, there is no limit to check.
            if (FixtureData.ElectrodeFixture == null)
            {
                return true;
            }
            var blankMax = Math.Max(BlankLength, BlankWidth);
            var blankMin = Math.Min(BlankLength, BlankWidth);
            var blankHeight = BlankHeight;
            var maxSize = FixtureData.ElectrodeFixture.ElectrodeMaxSize;
            if (!string.IsNullOrEmpty(maxSize))
            {
                // The limit is a "length*width*height" string. Fewer than three parts means no
                // check, and the first two parts are compared orientation-free. For example,
                // "100*80*60" against a 90×85×50 blank fails because 85 > 80.
                var allSize = maxSize.Split(new[] { "*" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (allSize.Count > 2)
                {
                    var RefMax = Math.Max(double.Parse(allSize[0]), double.Parse(allSize[1]));
                    var RefMin = Math.Min(double.Parse(allSize[0]), double.Parse(allSize[1]));
                    var RefHeight = double.Parse(allSize[2]);

                    if (blankMax > RefMax || blankMin > RefMin || blankHeight > RefHeight)
                    {
                        var msg = string.Format("{0} {1} {2}", FixtureData.ElectrodeFixture.Name,
                            ToolsRes.The_maximum_electrode_size_exceeds_the_limit, FixtureData.ElectrodeFixture.ElectrodeMaxSize);
                        // Exceeding the limit only asks the user; OK accepts the oversize and
                        // Cancel fails the check.
                        if (MessageBox.Show(msg, ToolsRes.Prompt, MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 检测电极尺寸范围
        /// </summary>
        /// <returns></returns>
        private bool CheckEleCenter()
        {
            double halfx = BaseLength / 2;
            double halfy = BaseWidth / 2;
            double x = BaseXC;
            double y = BaseYC;

            DetailedBox box = ShapeBox;

            // The base rectangle must reach or pass every edge of the shape box. For example, a
            // base centred at 0 with length 40 spans -20 to 20, so a shape reaching X 21 fails.
            if (x + halfx < box.WcsMaxX ||
                x - halfx > box.WcsMinX ||
                y + halfy < box.WcsMaxY ||
                y - halfy > box.WcsMinY)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error,
                    ToolsRes.The_base_is_out_of_electrode_range);
                return false;
            }

            return true;
        }

        private bool CheckGapExist()
        {
            // At least one of rough, semi-finish and fine must be ticked, and every ticked stage
            // needs a count of at least 1.
            if (!UseRough && !UseSemiFinish && !UseFine)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error,
                    ToolsRes.Please_tick_at_least_one_coarse__medium_and_fine_electrode);
                return false;
            }

            if (UseRough && RoughCount < 1)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error,
                    ToolsRes.Please_enter_the_number_of_rough_electrodes);
                return false;
            }

            if (UseSemiFinish && SeimiCount < 1)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error,
                    ToolsRes.Please_enter_the_number_of_semifine_electrodes);
                return false;
            }

            if (UseFine && FineCount < 1)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error, 
                    ToolsRes.Please_enter_the_number_of_fine_electrodes);
                return false;
            }

            return true;
        }

        #endregion

        #region 赋值给属性

        /// <summary>
        /// 计算放电面积
        /// </summary>
        public void CalcDischargeArea()
        {
            double dischargeArea = 0;

            //用电极图档总面积做放电面积
            var count = Shapes?.Count ?? 0;

            //电极面积计算
            foreach (var shape in Shapes)
            {
                dischargeArea += shape.TopFaceData.FaceArea;
            }

            // Multi-matrix electrodes store the average area per shape. For example, top faces of
            // 120, 130 and 150 give 400, and then 133.33.
            if (IsMultiMatrix)
            {
                dischargeArea = dischargeArea / count;
            }

            DischargeArea = Math.Round(dischargeArea, 2);

            // Re-matches the roughness every time the area is recomputed.
            AutoMatchRoughnessByProjectedArea();
        }

        /// <summary>
        /// 给属性赋值，去赋值给电极装配树
        /// </summary>
        public void SetAttribute()
        {
            var projectInformaion = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();

            // 先把勾选状态落地到 NCRemark，再让 descriptor 字段读到最新值
            ApplySparkGapOffsetNCRemark();

            var attr = ElectrodeData.Attribute;
            attr.Mould_ID = projectInformaion.Mold_Number;
            attr.Customer_Mould_ID = projectInformaion.Customer_Mold_Number;
            // The part count is stored as text in the project information and parsed as an integer
            // here.
            attr.Number_Of_Parts = int.Parse(projectInformaion.Number_Of_Parts);
            attr.Materials = projectInformaion.Materials;
            attr.Object_Name = projectInformaion.Mold_Name;

            attr.CreateAt = DateTime.Now;
            attr.DateModified = DateTime.Now;
            attr.Clamping_Block_Height = FixtureData.Height;
            attr.Clamping_Block_Name = FixtureData.GetSelectedFixtureName();
            attr.Creator = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
            attr.Electorde_ID = ElectrodeId;

            // An unticked stage stores a count of 0, a gap of 0 and no material. ReadEditAttribute
            // relies on this, treating a count above 0 as ticked.
            attr.Fine_Count = UseFine ? FineCount : 0;
            attr.Fine_Gap = UseFine ? FineGap : 0;
            attr.Fine_Materials = UseFine ? FineMaterial : string.Empty;

            attr.Rough_Count = UseRough ? RoughCount : 0;
            attr.Rough_Gap = UseRough ? RoughGap : 0;
            attr.Rough_Materials = UseRough ? RoughMaterial : string.Empty;

            attr.Semi_Finish_Count = UseSemiFinish ? SeimiCount : 0;
            attr.Semi_Finish_Gap = UseSemiFinish ? SeimiGap : 0;
            attr.Semi_Finish_Materials = UseSemiFinish ? SeimiMaterial : string.Empty;

            attr.Manual_Processing = IsManualEDM;
            attr.Gap_Offset_Body = IsSparkGapOffset;
            attr.Material_ID = ElectrodeResid;
            attr.Material_Spec = GetMaterialSpecString();

            // For example, a base of 40×30 with a cutting height of 29.46 gives "40*30*29.5". The
            // "n0" format adds group separators to large values, such as 1,200.
            attr.Specs = string.Format("{0}*{1}*{2}", BaseLength.ToString("n0"), BaseWidth.ToString("n0"), Math.Round(CuttingHeight(), 1).ToString("n1"));
            attr.Processing_Area = Math.Round(DischargeArea, 2);
            attr.Processing_Method = ProcessingMethod;
            attr.Processing_Remarks = NCRemark;
            attr.EDM_Remarks = EDMReamrk;
            attr.Process_Description = ELEMakeCraft;

            attr.Shake_Method = OrbitMode;
            attr.Electrode_Shape = ShapeCategory;

            attr.Shape_Height_Maximun = CuttingHeight();
            attr.Datum_Plane_Z_Maximun = DatumPlaneMaxZ;
            attr.Surface_Roughness = Roughness;
            attr.Tolerance_Type = ToleranceType;
            attr.Tolerance_Maximum = ToleranceTypeTemplate?.UpperTolerance ?? 0;
            attr.Tolerance_Minimum = ToleranceTypeTemplate?.LowerTolerance ?? 0;
            attr.Rotation_Angle = 0;
            attr.Processing_Side_Direction = SideDirectionType;
            attr.Processing_Retreat_Distance = Math.Round(ProcessingRetractDistance, 2);
            // The retreat remark is derived from the side direction through GetSideDirectioin.
            attr.EDM_Retreat_DistanceRemark = GetSideDirectioin(SideDirectionType);

            // A point-centred (non-standard) middle type or any cut datum stores the special-shaped type.
            attr.Object_Type = SelectMiddleType == NonStandardMiddleTypeEnum.Point ||
                               CutDatumX != CutDatumType.None || CutDatumY != CutDatumType.None
                ? ObjectTypeEnum.AlienElectrode
                : ObjectTypeEnum.GeneralElectrode;
            attr.Remarks = ElectrodeUse();

            attr.ObjectWeight = GetMassWeight();
            // The fixture centre is stored relative to the base centre, so a picked fixture point
            // shows up as a non-zero offset.
            attr.Fixture_Center_Offset_X = FixtureCentetPoint[0] - BaseXC;
            attr.Fixture_Center_Offset_Y = FixtureCentetPoint[1] - BaseYC;


            attr.Retreat_Vector_X = ZvectorWcs[0];
            attr.Retreat_Vector_Y = ZvectorWcs[1];
            attr.Retreat_Vector_Z = ZvectorWcs[2];

            attr.EDM_Remaining_Height = EDMRemainingHeight;
            attr.Manual_Check_Point = Manual_Check_Point;

            attr.Probe_Stylus = Probe_Stylus;

            attr.Postprocess_Name = Postprocess_Name;
            attr.BaseChamferDirection = ChamferDirection;
            attr.Design_Gap_Type = DesignGapType;

            //平面检验中分平面数量
            if (SelectMiddleType == NonStandardMiddleTypeEnum.Point)
            {
                //自定义
                attr.MiddleType = MiddleTypeEnum.Point;
            }
            else
            {
                //非自定义
                if (ElectrodeData.GraphicData.BaseDatumFaces.Count == 4)
                {
                    //四分
                    attr.MiddleType = MiddleTypeEnum.Symmetry;
                }
                else
                {
                    //二分
                    attr.MiddleType = MiddleTypeEnum.Unilateral;
                }
            }

            //结构类型
            Type type = typeof(MiddleTypeEnum);
            // Looks up the display name on the enum field that matches the stored MiddleType.
            attr.MiddleTypeName = PubClass.GetItemDispName(type.GetField(attr.MiddleType.ToString()));
            attr.IsCylinderElectrode = IsCylinderElectrode;
        }



        /// <summary>
        /// 用于电极用途
        /// </summary>
        /// <returns></returns>
        private string ElectrodeUse()
        {
            // Labels are joined with "," in a fixed order, whatever order the boxes were ticked
            // in. An empty result means no process flag is set.
            List<string> useNames = new List<string>();

            if (IsWireCut) useNames.Add(CreateElectrodeBaseRes.Wire_Cut);

            if (IsSideMilligng) useNames.Add(CreateElectrodeBaseRes.Side_Milling);

            if (IsSmooth) useNames.Add(CreateElectrodeBaseRes.Smooth);

            if (IsLathe) useNames.Add(CreateElectrodeBaseRes.Lathe);

            if (IsLettering) useNames.Add(CreateElectrodeBaseRes.Lettering);

            if (IsInsertIt) useNames.Add(CreateElectrodeBaseRes.Insert_It);

            if (IsFitFace) useNames.Add(CreateElectrodeBaseRes.Fit_Face);

            if (IsTexture) useNames.Add(CreateElectrodeBaseRes.Texture);

            if (IsThrough) useNames.Add(CreateElectrodeBaseRes.Mill_Through);

            if (IsClearCorner) useNames.Add(CreateElectrodeBaseRes.Clear_Corner);

            if (IsAvoid) useNames.Add(CreateElectrodeBaseRes.Avoid);

            if (IsMirrorFace) useNames.Add(CreateElectrodeBaseRes.Mirror_Face);


            if (useNames.Count > 0)
                return string.Join(",", useNames.ToArray());
            
            return string.Empty;
        }

        /// <summary>
        /// 获取电极体积
        /// 
        /// 电极重 = 底座质量 + 电极图形质量
        /// </summary>
        private double GetMassWeight()
        {
            List<Body> bodies = new List<Body>();

            // The base body is included only when a base body tag exists; each shape's body is
            // always added.
            if (ElectrodeData.GraphicData.Base_body_tag !=  Tag.Null) //底座
            {
                var baseBody = NXObjectManager.Get(ElectrodeData.GraphicData.Base_body_tag) as Body;
                bodies.Add(baseBody);
            }

            foreach (var shape in Shapes)
            {
                bodies.Add(NXObjectManager.Get(shape.ShapeBox.Tag) as Body);
            }

            // The bodies are passed to BodyTools.SolidDensity with 1 before their mass is
            // measured.
            BodyTools.SolidDensity(bodies, 1);

            var mass = BodyTools.GetMeasureBodyMass(bodies.ToArray());
            // Adds a clamping block of BlankLength × BaseWidth × clamping height, divided by
            // 1,000,000. For example, 50 × 48 × 15 gives 0.036.
            var clampingBlockMass = BlankLength * BaseWidth * BaseConfig.BaseClampingHeight / 1000000;
            mass += clampingBlockMass;
            return mass;
        }


        /// <summary>
        /// 获取材料规格
        /// </summary>
        /// <returns></returns>
        public string GetMaterialSpecString()
        {
            // A cylinder reports its larger side as the diameter plus the height, unless the
            // config asks for length and width. For example, 30×30×45 gives "D30*45".
            if (IsCylinderElectrode&&!BaseConfig.CylinderLengthWidth)
            {
              var  maxV = Math.Max(BlankLength, BlankWidth);
              return string.Format("D{0:N0}*{1:N0}", maxV, BlankHeight);
            }
           
            return string.Format("{0:N0}*{1:N0}*{2:N0}", BlankLength, BlankWidth, BlankHeight);
        }
        #endregion

        #region 编辑电极
        public void ReadEditAttribute()
        {
            var projectInformaion = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();
            // Runs first so that the material names read below already carry the configured
            // replacements.
            OtherMaterialReplacement();

            var attr = ElectrodeData.Attribute;
            FixtureName = attr.Clamping_Block_Name;
            FixtureData.Height = attr.Clamping_Block_Height;
            ElectrodeId = attr.Electorde_ID;
            // A stage counts as ticked when its stored count is above 0. An empty stored material
            // keeps the dialog's current material.
            UseFine = attr.Fine_Count > 0;
            if (UseFine)
            {
                FineCount = attr.Fine_Count;
                FineGap = attr.Fine_Gap;
                if (!string.IsNullOrEmpty(attr.Fine_Materials))
                {
                    FineMaterial = attr.Fine_Materials;
                }
            }

            UseRough = attr.Rough_Count > 0;
            if (UseRough)
            {
                RoughCount = attr.Rough_Count;
                RoughGap = attr.Rough_Gap;
                if (!string.IsNullOrEmpty(attr.Rough_Materials))
                {
                    RoughMaterial = attr.Rough_Materials;
                }
            }

            UseSemiFinish = attr.Semi_Finish_Count > 0;
            if (UseSemiFinish)
            {
                SeimiCount = attr.Semi_Finish_Count;
                SeimiGap = attr.Semi_Finish_Gap;
                if (!string.IsNullOrEmpty(attr.Semi_Finish_Materials))
                {
                    SeimiMaterial = attr.Semi_Finish_Materials;
                }
            }

            IsManualEDM = attr.Manual_Processing;
            IsSparkGapOffset = attr.Gap_Offset_Body;
            DesignGapType = attr.Design_Gap_Type;

            NCRemark = attr.Processing_Remarks;
            EDMReamrk = attr.EDM_Remarks;
            ELEMakeCraft = attr.Process_Description;

            // Empty stored texts leave the dialog defaults in place, but the remarks and tolerance
            // type are always overwritten.
            if (!string.IsNullOrEmpty(attr.Processing_Method))
            {
                ProcessingMethod = attr.Processing_Method;
            }

            if (!string.IsNullOrEmpty(attr.Shake_Method))
            {
                OrbitMode = attr.Shake_Method;
            }

            if (!string.IsNullOrEmpty(attr.Electrode_Shape))
            {
                ShapeCategory = attr.Electrode_Shape;
            }

            if (!string.IsNullOrEmpty(attr.Surface_Roughness))
            {
                Roughness = attr.Surface_Roughness;
            }

            ToleranceType = attr.Tolerance_Type;
            EDMRemainingHeight = attr.EDM_Remaining_Height;
            Probe_Stylus = attr.Probe_Stylus;
            IsCylinderElectrode = attr.IsCylinderElectrode;
        }

        /// <summary>
        /// 针对其他区域对材料的替换功能
        /// </summary>
        private void OtherMaterialReplacement()
        {
            var reg = BaseConfig.OtherElectrodeMaterialReg;
            if (string.IsNullOrEmpty(reg))
            {
                return;
            }

            // The config holds "pattern=replacement" entries separated by ';' or ','. Entries that
            // do not split into exactly two parts are ignored, and a repeated pattern makes
            // Dictionary.Add throw.
            var regArray = reg.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            Dictionary<string, string> oldNewRegPair = new Dictionary<string, string>();
            foreach (var item in regArray)
            {
                var regPair = item.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries).ToList(); ;
                if (regPair.Count == 2)
                {
                    oldNewRegPair.Add(regPair[0], regPair[1]);
                }

            }

            var attr = ElectrodeData.Attribute;
            // Each pattern is tested as a regular expression against the whole value, and any
            // match replaces the entire value. For example, a pattern "Cu" turns "RedCu" into the
            // replacement. Later pairs see values already replaced by earlier ones.
            foreach (var pair in oldNewRegPair)
            {
                var txt = attr.Rough_Materials;
                if (!string.IsNullOrEmpty(txt))
                {
                    var result = Regex.IsMatch(txt, pair.Key);
                    if (result)
                    {
                        attr.Rough_Materials = pair.Value;
                    }
                }

                txt = attr.Semi_Finish_Materials;
                if (!string.IsNullOrEmpty(txt))
                {
                    var result = Regex.IsMatch(txt, pair.Key);
                    if (result)
                    {
                        attr.Semi_Finish_Materials = pair.Value;
                    }
                }

                txt = attr.Fine_Materials;
                if (!string.IsNullOrEmpty(txt))
                {
                    var result = Regex.IsMatch(txt, pair.Key);
                    if (result)
                    {
                        attr.Fine_Materials = pair.Value;
                    }
                }


            }




        }

        #endregion
    }
}
