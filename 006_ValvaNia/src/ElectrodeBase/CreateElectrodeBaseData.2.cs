/*
 * Derives an electrode base's size, its blank (stock) size, its cutting height and its fixture
 * centre from the shape bounding box (ShapeBox) and BaseConfig, checks the dialog input, and fills
 * the electrode attribute record. InitrialData seeds origin and shape sizes from the box, then
 * runs CalcXY, ChangeExtrudZ and UpdateBaseData, which chains ChangeMaterialState, CalcBenchmark,
 * CalcRoughcast and finally UpdateFixtureCenterPoint. CheckData runs its checks in a fixed order
 * and calls CreateAttribute only when all of them pass. ReadEditAttribute loads a stored attribute
 * back into the dialog fields for editing, after SpecialData has rewritten material names.
 * BaseConfig.BaseClampingHeight is written by ChangeBaseHeight and CalcRoughcast and read by later
 * height, fixture-point and weight steps, so the call order matters.
 */
using DocumentFormat.OpenXml.Drawing.Charts;
using GalnoZo.Config.ConfigData.Config;
using DormeTia;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.Utilities;
using NXOpenUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Point3d = NXOpen.Point3d;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 创建电极底座数据
    /// </summary>
    public class CreateElectrodeBaseData: CreateElectrodeBaseDialogData
    {
        /// <summary>
        /// 创建前原始装配外显状态
        /// </summary>
        public OriginalPartStaus OriginalPartState { get; set; }
        /// <summary>
        /// 已使用的编号
        /// </summary>
        public List<string> UsedNames { get; set; } = new List<string>();
        /// <summary>
        /// 电极钢坯
        /// </summary>
        public List<Part> SteelParts { get; set; } = new List<Part>();
        /// <summary>
        /// 资源实体body tag
        /// </summary>
        public List<Tag> Body_tags { get; set; } = new List<Tag>();

        /// <summary>
        /// 电极形状
        /// </summary>
        public List<ElectrodeShape> Shapes { get; set; } = new List<ElectrodeShape>();

        /// <summary>
        /// 是否选择了基准面
        /// </summary>
        public bool IsSelectDatumPlan { get; set; }

        /// <summary>
        /// 是否采用人为设置底座高度
        /// </summary>
        public bool IsManealBaseHeight { get; set; }
        /// <summary>
        /// 是否采用人为设置夹紧高度
        /// </summary>
        public bool IsManealClampHeight { get; set; }
        /// <summary>
        /// 是否黄铜材料
        /// </summary>
        public bool IsGRMaterial { get; set; }

        /// <summary>
        /// 返回切割高度值
        /// </summary>
        public double CuttingHeight()
        {
            // Shape height plus base height plus the gap between BaseZC and the shape top, rounded
            // to 3 decimals. Example: WcsHeight 12.3456, BaseHeight 15, BaseZC 0, WcsMaxZ 0 gives
            // 27.346.
            return Math.Round(ShapeBox.WcsHeight + BaseHeight + (BaseZC - ShapeBox.WcsMaxZ), 3);
        }

        /// <summary>
        /// 是否编辑
        /// </summary>
        public bool IsEdit { get; set; }
        /// <summary>
        /// 加工探测DatumPlane最大高度
        /// </summary>
        public double DatumPlaneMaxZ { get; set; }


        /// <summary>
        /// 是否自动计算底座长度
        /// </summary>
        public bool AutoCalcBaseLength { get; set; } = true;

        /// <summary>
        /// 是否自动计算底座宽度
        /// </summary>
        public bool AutoCalcBaseWidth { get; set; } = true;

        /// <summary>
        /// 是否非标创建
        /// </summary>
        public bool IsNonStandard { get; set; } = false;

        /// <summary>
        /// 是否选择其它方向WCS
        /// </summary>
        public bool IsOtherExistWcs { get; set; } = false;

        /// <summary>
        /// 料胚大小
        /// </summary>
        public ElectrodeStandardMaterialSpec STDMaterialSpec { get; set; }

        /// <summary>
        /// 加载初始化数据
        /// </summary>
        public void InitrialData()
        {
            // 宽度大于长度时垂直方向外扩，否则水平方向外扩
            DetailedBox wcsBox = ShapeBox;
            // Both sizes are rounded to 2 decimals before comparing, so 30.004 against 30.001
            // counts as equal. Equal sizes fall to Horizontal.
            if (Math.Round(wcsBox.WcsWidth, 2) > Math.Round(wcsBox.WcsLength, 2))
            {
                ExtraWideningOnBothSidesType = CreateElectrodeBaseDialogData.ExtraWideningOnBothSidesEnum.Vertical;
            }
            else
            {
                ExtraWideningOnBothSidesType = CreateElectrodeBaseDialogData.ExtraWideningOnBothSidesEnum.Horizontal;
            }
            // 电极面积
            double eleArea = 0;
            // DischargeArea is the sum of every shape's top face area. An empty Shapes list gives
            // 0.
            foreach (ElectrodeShape shape in Shapes)
            {
                eleArea += shape.TopFaceData.FaceArea;
            }
            DischargeArea = Math.Round(eleArea, 2);
            // The retract distance clears the shape height by 0.5.
            ProcessingRetractDistance = wcsBox.WcsHeight + 0.5;
            // The origin is the box centre in WCS X and Y, with Z at the box top.
            OriginalX = wcsBox.WcsMinX + wcsBox.WcsLength / 2;
            OriginalY = wcsBox.WcsMinY + wcsBox.WcsWidth / 2;
            OriginalZ = wcsBox.WcsMaxZ;
            // The offsets are taken from the static values kept on CreateElectrodeBaseDialog, so a
            // new base starts with the previous dialog's offsets.
            BaseOffsetX = CreateElectrodeBaseDialog.LastOffsetX;
            BaseOffsetY = CreateElectrodeBaseDialog.LastOffsetY;
            ELEShapeLength = wcsBox.WcsLength;
            ELEShapeWidth = wcsBox.WcsWidth;
            ELEShapeHeight = wcsBox.WcsHeight;

            // XC, YC and ZC must be set before UpdateBaseData, because CalcBenchmark measures the
            // box against XC and YC.
            CalcXY();
            ChangeExtrudZ();
            UpdateBaseData();

            // Records the work layer of PartASM at initialisation time.
            WorkLayer = PartASM.Layers.WorkLayer;
        }

        /// <summary>
        /// 计算XYZ
        /// </summary>
        public void CalcXY()
        {
            // When centre rounding is configured, XC and YC snap to whole numbers, for example
            // 12.6 to 13. Math.Round defaults to round-half-to-even, so 12.5 becomes 12.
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
        /// <summary>
        /// 计算Z
        /// </summary>
        public void ChangeExtrudZ()
        {
            // Z is always rounded to a whole number, whatever the centre-rounding setting.
            ZC = Math.Round(OriginalZ, 0);
        }

        /// <summary>
        /// 更新底座基础数据
        /// </summary>
        public void UpdateBaseData()
        {
            // 判断料胚是否是黄铜材料
            ChangeMaterialState();
            // 计算基准
            CalcBenchmark();
            // 计算毛坯
            CalcRoughcast();

        }

        /// <summary>
        /// 计算基准
        /// </summary>
        public void CalcBenchmark()
        {
            DetailedBox wcsBox = ShapeBox;

            // Twice the larger distance from the centre to either box edge, so a base centred on a
            // rounded XC or YC still covers the box. Example: MinX 0, MaxX 25, XC 13 gives max(12,
            // 13) * 2 = 26.
            double minlength = Math.Max(Math.Abs(wcsBox.WcsMaxX - XC), Math.Abs(XC - wcsBox.WcsMinX)) * 2;
            double minwidth = Math.Max(Math.Abs(wcsBox.WcsMaxY - YC), Math.Abs(YC - wcsBox.WcsMinY)) * 2;
            double centerlength = 0;
            double centerwidth = 0;
            double remainder = 0;
            // The remainder is the fractional part in hundredths. Above 14 (a fraction over 0.14),
            // 1 is added before the whole-number rounding below. Example: 26.3 gives a remainder
            // of 30, becomes 27.3 and rounds to 27, while 26.1 gives 10 and stays at 26.
            remainder = Math.Round(minlength * 100 % 100, 0);
            if (remainder > 14)
            {
                minlength += 1;
            }
            remainder = Math.Round(minwidth * 100 % 100, 0);
            if (remainder > 14)
            {
                minwidth += 1;
            }
            // 基座据外框电极最小距离
            double disX = BaseConfig.DistanceFromShapeToSide;
            double disY = BaseConfig.DistanceFromShapeToSide;
            // 计算X,Y偏移，判断偏移值大小如果偏移值大于默认值就用偏移值作为扩大设置值，否则使用默认值
            disX = Math.Max(Math.Abs(BaseOffsetX), disX);
            disY = Math.Max(Math.Abs(BaseOffsetY), disY);
            // Example: a rounded minimum of 27 with a margin of 5 gives 27 + 5 * 2 = 37.
            centerlength = Math.Round(minlength, 0) + disX * 2;
            centerwidth = Math.Round(minwidth, 0) + disY * 2;

            // 最小底座尺寸
            double minBaseValue = BaseConfig.BaseMinSize;
            // Whatever the configured minimum, a base is never smaller than 10.
            if (minBaseValue < 10)
            {
                minBaseValue = 10;
            }
            // 两边延伸量
            double extraWidth = BaseConfig.ExtraWideningOnBothSides * 2;
            // 根据是水平方向还是垂直方向来进行处理
            if (ExtraWideningOnBothSidesType == CreateElectrodeBaseDialogData.ExtraWideningOnBothSidesEnum.Horizontal)
            {
                if (centerlength + extraWidth < minBaseValue)
                {
                    BaseLength = minBaseValue;
                }
                else
                {
                    BaseLength = centerlength + extraWidth;
                }

                // 宽度方向不加外扩
                if (centerwidth < minBaseValue)
                {
                    BaseWidth = minBaseValue;
                }
                else
                {
                    BaseWidth = centerwidth;
                }
            }
            else
            {
                // 长度方向不加外扩
                if (centerlength < minBaseValue)
                {
                    BaseLength = minBaseValue;
                }
                else
                {
                    BaseLength = centerlength;
                }

                if (centerwidth + extraWidth < minBaseValue)
                {
                    BaseWidth = minBaseValue;
                }
                else
                {
                    BaseWidth = centerwidth + extraWidth;
                }
            }
            // A datum cut on an axis adds 5 to that dimension after the minimum-size clamp.
            if (CutDatumX != BaseData.BaseCutEnum.Default)
            {
                BaseLength += 5;
            }
            if (CutDatumY != BaseData.BaseCutEnum.Default)
            {
                BaseWidth += 5;
            }
        }

        /// <summary>
        /// 调整底座高度
        /// </summary>
        public void ChangeBaseHeight()
        {
            // 修改高度状态
            double height = BaseHeight;
            // Priority is Through, then side milling, then wire cut, and the first true flag wins.
            // The manual flags set here stop CalcRoughcast from overwriting the height or clamp
            // height.
            int clampHeight = BaseConfig.BaseClampingHeight;
            if (IsThrough)
            {
                IsManealBaseHeight = true;
                IsManealClampHeight = true;
                height = BaseConfig.BaseHeightNCThrough;
                clampHeight = BaseConfig.BaseClampingHeightNCThrough;
            }
            else if (IsSideMilligng)
            {
                IsManealBaseHeight = true;
                IsManealClampHeight = true;
                height = BaseConfig.BaseHeightNCSide;
                clampHeight = BaseConfig.BaseClampingHeightNCSide;
            }
            else if (IsWireCut)
            {
                // Wire cut fixes only the base height. The clamp height keeps its current config
                // value here and stays automatic, so CalcRoughcast recalculates it.
                IsManealBaseHeight = true;
                IsManealClampHeight = false;
                height = BaseConfig.BaseHeightWireCut;
            }
            else
            {
                // With no special process, the height is left as it is, but both flags are
                // cleared, so the next CalcRoughcast replaces it with the material default.
                IsManealBaseHeight = false;
                IsManealClampHeight = false;
            }
            BaseHeight = height;
            // Writes into the shared BaseConfig object, which later height and weight calculations
            // read.
            BaseConfig.BaseClampingHeight = clampHeight;
        }

        /// <summary>
        /// 更新状况
        /// </summary>
        public void ChangeMaterialState()
        {
            // Only enabled stages count: a GR material on an unticked stage does not make the
            // blank GR.
            bool isGR = false;
            // 判断3档电极材料是否是黄铜，只要粗中精有一个是黄铜，则为黄铜料胚
            if (UseRough && CreateElectrodeBase.CheckElectrodeGR(RoughMaterial))
            {
                isGR = true;
            }
            if (UseSemiFinish && CreateElectrodeBase.CheckElectrodeGR(SeimiMaterial))
            {
                isGR = true;
            }
            if (UseFine && CreateElectrodeBase.CheckElectrodeGR(FineMaterial))
            {
                isGR = true;
            }
            IsGRMaterial = isGR;
        }

        /// <summary>
        /// 计算毛坯
        /// </summary>
        public void CalcRoughcast()
        {
            DetailedBox wcsBox = ShapeBox;
            // The intermediate blank is the base grown by the unilateral offset on each side.
            // Example: base 37 with offset 2 gives 41.
            double lengthOfTheSquareIntermediateRoughcast = BaseLength + BaseConfig.MaterialSizeUnilateralOffsetDistance * 2;
            double widthOfTheSquareIntermediateRoughcast = BaseWidth + BaseConfig.MaterialSizeUnilateralOffsetDistance * 2;
            // 人为设置高度，否则就自动计算
            if (!IsManealBaseHeight)
            {
                // 黄铜材料与其它材料使用不同的底座高度
                if (IsGRMaterial)
                {
                    BaseHeight = BaseConfig.BaseHeightGR;
                }
                else
                {
                    BaseHeight = BaseConfig.BaseHeightCU;
                }
                // 切基准时底座高度不小于侧铣底座高度
                if ((CutDatumX != BaseData.BaseCutEnum.Default || CutDatumY != BaseData.BaseCutEnum.Default) && BaseHeight < BaseConfig.BaseHeightNCSide)
                {
                    BaseHeight = BaseConfig.BaseHeightNCSide;
                }
            }

            // 加夹紧高度
            if (!IsManealClampHeight)
            {
                // The automatic clamp height depends on the fixture: a flat fixture uses the
                // plate-clamp screw height, plus the GR increment for GR blanks; any other fixture
                // uses the default config value. The result is stored back into BaseConfig.
                if (FixtureData.IsFlatFixture)
                {
                    int defultClampHeight = 0;

                    if (IsGRMaterial)
                    {
                        defultClampHeight = BaseConfig.PlateClampLockScrewClampHeight + BaseConfig.FlatClampGRScrewToIncreaseClampHeight;
                    }
                    else
                    {
                        defultClampHeight = BaseConfig.PlateClampLockScrewClampHeight;
                    }
                    BaseConfig.BaseClampingHeight = defultClampHeight;
                }
                else
                {
                    BaseConfig.BaseClampingHeight = ConfigData.Config.DefaultElectrodeBaseConfig.BaseClampingHeight;
                }

            }
            double cuttingHeightOfTheTheSquareIntermediateRoughcast = 0;
            // 是否开启递式加厚，未按递增取料时四舍五入，否则进入材料递进计算
            if (IsBlackAutoIncremental)
            {
                // This path is taken when auto-increment is on but the increment switch for the
                // active case is off. Here the extra 1 sits inside the rounding. Example: height
                // 20.3, base 15, clamp 6, zero Z gap gives 41.3 + 1 = 42.3, rounded to 42.
                if (!BaseConfig.IsHeightIncrementOfMaterialSize || (IsWireCut && !BaseConfig.IsHeightIncrementOfMaterialCut) || (IsThrough && !BaseConfig.IsHeightIncrementOfMaterialThrough))
                {
                    cuttingHeightOfTheTheSquareIntermediateRoughcast = Math.Round(wcsBox.WcsHeight + BaseHeight + BaseConfig.BaseClampingHeight + (BaseZC - wcsBox.WcsMaxZ) + (BaseConfig.BaseClampingHeight < 5 ? 0 : 1), 0);
                }
                else
                {
                    // 按材料递增量计算最小厚度
                    cuttingHeightOfTheTheSquareIntermediateRoughcast = CalcTools.GetIncrementalMin(wcsBox.WcsHeight + BaseHeight + BaseConfig.BaseClampingHeight + (BaseZC - wcsBox.WcsMaxZ), BaseConfig.MaterialSizeIncremental);
                }
            }
            else
            {
                // With auto-increment off, clamping height is part of the sum and also decides
                // whether 1 is added. Only the sum is rounded here, not the extra 1.
                cuttingHeightOfTheTheSquareIntermediateRoughcast = Math.Round(wcsBox.WcsHeight + BaseHeight + BaseConfig.BaseClampingHeight + (BaseZC - wcsBox.WcsMaxZ)) + (BaseConfig.BaseClampingHeight < 5 ? 0 : 1);
            }
            // 如果时压板夹具最小高度为30
            if (FixtureData.IsFlatFixture && cuttingHeightOfTheTheSquareIntermediateRoughcast < 30)
            {
                // Adds 30 minus the rounded height. Example: 27.4 gains 3 and becomes 30.4, while
                // 29.6 rounds to 30, gains nothing and stays 29.6.
                cuttingHeightOfTheTheSquareIntermediateRoughcast += 30 - Math.Round(cuttingHeightOfTheTheSquareIntermediateRoughcast, 0);
            }
            // BlankHeight is final here; a standard spec below changes only length and width.
            BlankHeight = cuttingHeightOfTheTheSquareIntermediateRoughcast;
            double disFromClampZToMinZ = BaseConfig.BaseClampingHeight + CuttingHeight() + 1;
            // 根据最大三档电极材料来确认材料取值 STDMaterialSpec
            List<string> materials = new List<string>() { RoughMaterial, SeimiMaterial, FineMaterial };
            // 获得不为空的3档材料中最后一档电极的材料
            StandardMaterialSpec standardSpec = STDMaterialSpec.GetStandardSpec(lengthOfTheSquareIntermediateRoughcast, widthOfTheSquareIntermediateRoughcast, cuttingHeightOfTheTheSquareIntermediateRoughcast, materials.Where(m => !string.IsNullOrEmpty(m)).LastOrDefault());
            // A standard spec supplies length, width and the inventory flag. Without one, the
            // intermediate sizes are used, stepped through GetIncrementalMin when auto-increment
            // is on.
            if (standardSpec != null)
            {
                BlankLength = standardSpec.Length;
                BlankWidth = standardSpec.Width;
                ElectrodeData.Attribute.Is_Materials_inventory = standardSpec.IsInventory;
            }
            else
            {
                // 是否启动递式加厚
                if (IsBlackAutoIncremental)
                {
                    // 材料尺寸长度
                    BlankLength = CalcTools.GetIncrementalMin(lengthOfTheSquareIntermediateRoughcast, BaseConfig.MaterialSizeIncremental);

                    BlankWidth = CalcTools.GetIncrementalMin(widthOfTheSquareIntermediateRoughcast, BaseConfig.MaterialSizeIncremental);

                }
                else
                {
                    BlankLength = lengthOfTheSquareIntermediateRoughcast;
                    BlankWidth = widthOfTheSquareIntermediateRoughcast;
                }
            }

            // Base sizes are derived back from the final blank, so the base grows to fill standard
            // stock. Example: blank 50, offset 2 gives base 46. With the auto flags off, the base
            // sizes stay as set earlier.
            if (AutoCalcBaseLength)
            {
                BaseLength = BlankLength - BaseConfig.MaterialSizeUnilateralOffsetDistance * 2;
            }
            if (AutoCalcBaseWidth)
            {
                BaseWidth = BlankWidth - BaseConfig.MaterialSizeUnilateralOffsetDistance * 2;
            }
            // The depth from the base reference Z down to the shape bottom.
            DatumPlaneMaxZ = BaseZC - ShapeBox.WcsMinZ;
            // Runs last, because it reads the final BaseLength, BaseWidth and clamp height.
            UpdateFixtureCenterPoint();
        }
        /// <summary>
        /// 更新夹紧Z轴center点
        /// </summary>
        public void UpdateFixtureCenterPoint()
        {
            // 更新底座左下角坐标
            double[] baseLDPoint = new double[] { this.BaseXC - this.BaseLength / 2f, this.BaseYC - this.BaseWidth / 2, this.BaseZC };
            ElectrodeData.GraphicData.BaseLeftBottomAbsPoint = CalcTools.GetAbsPoint3d(baseLDPoint);

            // 获得绝对坐标系中心点
            double[] basePoint = new double[] { this.BaseXC, this.BaseYC, this.BaseZC };
            this.ElectrodeData.GraphicData.BaseAbsPoint = CalcTools.GetAbsPoint3d(basePoint);
            Point3d ptOnFixture = this.FixturePoint;
            // A default Point3d is (0, 0, 0), so a fixture point exactly at the absolute origin is
            // treated as unset, and the base centre XY is kept.
            if (!ptOnFixture.Equals(new Point3d()))
            {
                basePoint = CalcTools.GetWCSPoint(this.FixturePoint);
            }
            if (FixtureData.IsFlatFixture)
            {
                // On a flat fixture, the clamp centre Z is raised by the current clamp height.
                FixtureCentetPoint = new double[] { basePoint[0], basePoint[1], this.BaseClampZC + this.BaseConfig.BaseClampingHeight };
            }
            else
            {
                FixtureCentetPoint = new double[] { basePoint[0], basePoint[1], this.BaseClampZC };
            }
            // The electrode centre uses the fixture XY and the shape's lowest WCS Z, converted to
            // absolute coordinates.
            this.ElectrodeData.GraphicData.EleCenterPoint = CalcTools.GetAbsPoint(new double[] { FixtureCentetPoint[0], FixtureCentetPoint[1], ShapeBox.WcsMinZ });
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <returns></returns>
        public bool CheckData()
        {
            // 检查编号
            if (string.IsNullOrEmpty(ElectrodeId))
            {
                // Checks run in order, and the first failure returns false. CreateAttribute is
                // reached only when every check passes.
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.The_number_cannot_be_empty);
                return false;
            }
            if (!PubTools.InspectID(ElectrodeId))
            {
                return false;
            }

            // An existing part file with this ID stops creation.
            if (PubTools.CheckFileNameExist(ElectrodeId))
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, "prt" + ToolsRes.The_file_already_exists);
                return false;
            }

            // 检查是否存在重复图纸
            if (!IsEdit && CheckDuplicateDrawing(ElectrodeId))
            {
                return false;
            }
            if (UsedNames.Contains(ElectrodeId))
            {
                // A used number is only a warning: OK continues, Cancel stops.
                if (System.Windows.Forms.MessageBox.Show(string.Format(ToolsRes.The_number_already_exists_do_you_want_to_continue, ElectrodeId), ToolsRes.Prompt, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.Cancel)
                {
                    return false;
                }
            }
            // 检查材料和夹具是否吻合
            if (!CheckFixtureSize())
            {
                return false;
            }

            // 非标电极不需要验证
            if (!IsNonStandard)
            {
                // 验证超出范围
                if (!CheckBaseRange())
                {
                    return false;
                }
            }

            // 验证数据
            if (!CheckElectrodeCount())
            {
                return false;
            }
            CreateAttribute();
            return true;
        }

        /// <summary>
        /// 重复图纸检查
        /// </summary>
        /// <returns></returns>
        private bool CheckDuplicateDrawing(string electrodeId)
        {
            // Scans every drawing sheet of the work part. The "Electorde_ID" attribute is compared
            // case-insensitively, and the first match shows an error and reports a duplicate.
            foreach (DrawingSheet drawingSheets in Session.GetSession().Parts.Work.DrawingSheets)
            {
                string propertyId = PropertyTool.GetAttribute(drawingSheets, "Electorde_ID") as string;
                if (!string.IsNullOrEmpty(propertyId) && propertyId.ToUpper() == electrodeId.ToUpper())
                {
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error, drawingSheets.Name + ToolsRes.The_drawing_already_has_the_same_number_please_delete_the_drawing_page);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 材料和夹具是否吻合
        /// </summary>
        /// <returns></returns>
        private bool CheckFixtureSize()
        {
            // With no fixture, no size limit, or a limit with fewer than three parts, the check
            // passes.
            if (FixtureData.ElectrodeFixture == null)
            {
                return true;
            }
            // Length and width are compared independent of orientation: the larger blank side
            // against the larger limit. Example: limit "100*80*60" with blank 70 x 90 x 50 gives
            // 90 <= 100, 70 <= 80 and 50 <= 60, so it passes.
            double flength = Math.Max(this.BlankLength, this.BlankWidth);
            double fwidth = Math.Min(this.BlankLength, this.BlankWidth);
            double fheight = this.BlankHeight;
            string maxSize = FixtureData.ElectrodeFixture.ElectrodeMaxSize;
            if (string.IsNullOrEmpty(maxSize))
            {
                return true;
            }
            List<string> sizelist = maxSize.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (sizelist.Count <= 2)
            {
                return true;
            }
            // double.Parse throws on text that is not a number in the current culture.
            double maxLength = Math.Max(double.Parse(sizelist[0]), double.Parse(sizelist[1]));
            double maxWidth = Math.Min(double.Parse(sizelist[0]), double.Parse(sizelist[1]));
            double maxheight = double.Parse(sizelist[2]);
            if (flength <= maxLength && fwidth <= maxWidth && fheight <= maxheight)
            {
                return true;
            }
            string msg = string.Format("{0} {1} {2}", FixtureData.ElectrodeFixture.Name, ToolsRes.The_maximum_electrode_size_exceeds_the_limit, FixtureData.ElectrodeFixture.ElectrodeMaxSize);
            // Exceeding the limit is a warning: OK accepts the oversized blank, Cancel stops.
            DialogResult re = System.Windows.Forms.MessageBox.Show(msg, ToolsRes.Prompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            if (re == DialogResult.Cancel)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证超出范围
        /// </summary>
        /// <returns></returns>
        private bool CheckBaseRange()
        {
            double x = this.BaseLength / 2;
            double y = this.BaseWidth / 2;
            double pointX = BaseXC;
            double pointY = BaseYC;
            DetailedBox wcsBox = ShapeBox;
            // The base rectangle around BaseXC and BaseYC must reach or pass all four box edges;
            // touching an edge counts as inside.
            if (pointX + x >= wcsBox.WcsMaxX && pointX - x <= wcsBox.WcsMinX && pointY + y >= wcsBox.WcsMaxY && pointY - y <= wcsBox.WcsMinY)
            {
                return true;
            }
            else
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error, ToolsRes.The_base_is_out_of_electrode_range);
                return false;
            }
        }

        /// <summary>
        /// 验证数据
        /// </summary>
        /// <returns></returns>
        private bool CheckElectrodeCount()
        {
            // At least one stage must be ticked, and every ticked stage needs a count of 1 or
            // more.
            if (!UseRough && !UseSemiFinish && !UseFine)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error, ToolsRes.Please_tick_at_least_one_coarse__medium_and_fine_electrode);
                return false;
            }
            if (UseRough && RoughCount < 1)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error, ToolsRes.Please_enter_the_number_of_rough_electrodes);
                return false;
            }
            if (UseSemiFinish && SeimiCount < 1)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error, ToolsRes.Please_enter_the_number_of_semifine_electrodes);
                return false;
            }
            if (UseFine && FineCount < 1)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error, ToolsRes.Please_enter_the_number_of_fine_electrodes);
                return false;
            }
            return true;
        }


        /// <summary>
        /// 创建数据属性
        /// </summary>
        private void CreateAttribute()
        {
            ElectrodeProjectInformaion eleInfo = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();
            ElectrodeAttribute eleArrtibute = ElectrodeData.Attribute;
            eleArrtibute.Mould_ID = eleInfo.Mold_Number;
            eleArrtibute.Customer_Mould_ID = eleInfo.Customer_Mold_Number;
            // int.Parse throws if the project's part count is not integer text.
            eleArrtibute.Number_Of_Parts = int.Parse(eleInfo.Number_Of_Parts);
            eleArrtibute.Materials = eleInfo.Materials;
            eleArrtibute.Object_Name = eleInfo.Mold_Name;
            // Creation and modification times are both set to now.
            eleArrtibute.CreateAt = DateTime.Now;
            eleArrtibute.DateModified = DateTime.Now;
            eleArrtibute.Clamping_Block_Height = FixtureData.Height;
            eleArrtibute.Clamping_Block_Name = FixtureData.GetSelectedFixtureName();
            eleArrtibute.Creator = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
            // 电极编号
            eleArrtibute.Electorde_ID = ElectrodeId;
            // 精
            eleArrtibute.Fine_Count = UseFine ? FineCount : 0;
            eleArrtibute.Fine_Gap = UseFine ? FineGap : 0;
            eleArrtibute.Fine_Materials = UseFine ? FineMaterial : string.Empty;
            // 粗
            eleArrtibute.Rough_Count = UseRough ? RoughCount : 0;
            eleArrtibute.Rough_Gap = UseRough ? RoughGap : 0;
            eleArrtibute.Rough_Materials = UseRough ? RoughMaterial : string.Empty;

            eleArrtibute.Semi_Finish_Count = UseSemiFinish ? SeimiCount : 0;
            eleArrtibute.Semi_Finish_Gap = UseSemiFinish ? SeimiGap : 0;
            eleArrtibute.Semi_Finish_Materials = UseSemiFinish ? SeimiMaterial : string.Empty;

            // 是否手工
            eleArrtibute.Manual_Processing = IsManualEDM;
            // 是否收缩电极
            eleArrtibute.Gap_Offset_Body = IsSparkGapOffset;

            eleArrtibute.Material_ID = ElectrodeResid;
            double length = BlankLength;
            double width = BlankWidth;
            // The "n0" format prints whole numbers with culture group separators. Example: 50, 40
            // and 42 give "50*40*42".
            eleArrtibute.Material_Spec = string.Format("{0}*{1}*{2}", length.ToString("n0"), width.ToString("n0"), BlankHeight.ToString("n0"));
            // Specs holds the base length and width and the cutting height with one decimal.
            eleArrtibute.Specs = string.Format("{0}*{1}*{2}", BaseLength.ToString("n0"), BaseWidth.ToString("n0"), Math.Round(this.CuttingHeight(), 1).ToString("n1"));
            eleArrtibute.Processing_Area = Math.Round(DischargeArea, 2);
            eleArrtibute.Processing_Method = ProcessingMethod;
            eleArrtibute.Processing_Remarks = NCRemark;
            eleArrtibute.EDM_Remarks = EDMReamrk;
            eleArrtibute.Process_Description = ELEMakeCraft;
            eleArrtibute.Shake_Method = OrbitMode;
            eleArrtibute.Electrode_Shape = ShapeCategory;
            // 最大修削深度
            eleArrtibute.Shape_Height_Maximun = CuttingHeight();
            // 最大测深
            eleArrtibute.Datum_Plane_Z_Maximun = DatumPlaneMaxZ;
            eleArrtibute.Surface_Roughness = Roughness;
            eleArrtibute.Tolerance_Type = ToleranceType;
            eleArrtibute.Tolerance_Maximum = this.ToleranceTypeTemplate != null ? this.ToleranceTypeTemplate.UpperTolerance : 0;
            eleArrtibute.Tolerance_Minimum = this.ToleranceTypeTemplate != null ? this.ToleranceTypeTemplate.LowerTolerance : 0;
            eleArrtibute.Rotation_Angle = 0;

            eleArrtibute.Processing_Side_Direction = SideDirectionType;
            eleArrtibute.Processing_Retreat_Distance = Math.Round(ProcessingRetractDistance, 2);
            eleArrtibute.EDM_Retreat_DistanceRemark = GetSideDirectioin(this.SideDirectionType);
            // 电极类型
            if (SelectMiddleType != NonStandardMiddleTypeEnum.Oversize && CutDatumX == BaseData.BaseCutEnum.Default && CutDatumY == BaseData.BaseCutEnum.Default)
            {
                eleArrtibute.Object_Type = ObjectTypeEnum.BaseComponent;
            }
            else
            {
                eleArrtibute.Object_Type = ObjectTypeEnum.Base;
            }

            // 备注
            eleArrtibute.Remarks = GetRemarks();
            // 计算重量
            eleArrtibute.ObjectWeight = GetWeight();
            // 夹紧中心点
            eleArrtibute.Fixture_Center_Offset_X = FixtureCentetPoint[0] - BaseXC;
            eleArrtibute.Fixture_Center_Offset_Y = FixtureCentetPoint[1] - BaseYC;
            // 退刀向量
            eleArrtibute.Retreat_Vector_X = ZvectorWcs[0];
            eleArrtibute.Retreat_Vector_Y = ZvectorWcs[1];
            eleArrtibute.Retreat_Vector_Z = ZvectorWcs[2];
            eleArrtibute.EDM_Remaining_Height = EDMRemainingHeight;
            eleArrtibute.Manual_Check_Point = Manual_Check_Point;
            eleArrtibute.Probe_Stylus = Probe_Stylus;
            eleArrtibute.Postprocess_Name = Postprocess_Name;
            eleArrtibute.BaseChamferDirection = ChamferDirection;
            eleArrtibute.Design_Gap_Type = DesignGapType;
            // 创建的时候判断底座的面数
            if (SelectMiddleType == NonStandardMiddleTypeEnum.Oversize)
            {
                eleArrtibute.MiddleType = MiddleTypeEnum.Oversize;
            }
            else
            {
                // Exactly 4 datum faces gives Four_Side; any other count, including 0, gives
                // Three_Side.
                if (ElectrodeData.GraphicData.BaseDatumFaces.Count == 4)
                {
                    eleArrtibute.MiddleType = MiddleTypeEnum.Four_Side;
                }
                else
                {
                    eleArrtibute.MiddleType = MiddleTypeEnum.Three_Side;
                }
            }
            Type ty = typeof(DormeTia.MiddleTypeEnum);
            // The display name is read from the matching enum field through reflection.
            eleArrtibute.MiddleTypeName = GalnoZo.PubClass.GetItemDispName(ty.GetField(eleArrtibute.MiddleType.ToString()));
        }

        /// <summary>
        /// 返回底座说明
        /// </summary>
        private string GetRemarks()
        {
            // Remarks are collected in a fixed order and joined with commas. No flags set gives an
            // empty string.
            List<string> remarks = new List<string>();
            if (IsWireCut)
            {
                remarks.Add(CreateElectrodeBaseRes.Wire_Cut);
            }

            if (IsSideMilligng)
            {
                remarks.Add(CreateElectrodeBaseRes.Side_Milling);
            }

            if (IsSmooth)
            {
                remarks.Add(CreateElectrodeBaseRes.Smooth);
            }

            if (IsLathe)
            {
                remarks.Add(CreateElectrodeBaseRes.Lathe);
            }

            if (IsLettering)
            {
                remarks.Add(CreateElectrodeBaseRes.Lettering);
            }

            if (IsInsertIt)
            {
                remarks.Add(CreateElectrodeBaseRes.Insert_It);
            }

            if (IsFitFace)
            {
                remarks.Add(CreateElectrodeBaseRes.Fit_Face);
            }

            if (IsTexture)
            {
                remarks.Add(CreateElectrodeBaseRes.Texture);
            }

            if (IsThrough)
            {
                remarks.Add(CreateElectrodeBaseRes.Mill_Through);
            }

            if (IsClearCorner)
            {
                remarks.Add(CreateElectrodeBaseRes.Clear_Corner);
            }
            if (IsAvoid)
            {
                remarks.Add(CreateElectrodeBaseRes.Avoid);
            }
            if (IsMirrorFace)
            {
                remarks.Add(CreateElectrodeBaseRes.Mirror_Face);
            }
            if (remarks.Count > 0)
            {
                return string.Join(",", remarks.ToArray());
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 获得重量
        /// </summary>
        private double GetWeight()
        {
            List<Body> bodies = new List<Body>();
            // The base body is included only when its tag is set, and each shape's ShapeBox body
            // is added after it.
            if (ElectrodeData.GraphicData.Base_body_tag != Tag.Null)
            {
                Body baseBody = NXObjectManager.Get(ElectrodeData.GraphicData.Base_body_tag) as Body;
                bodies.Add(baseBody);
            }
            // 电极重量
            foreach (ElectrodeShape shape in Shapes)
            {
                bodies.Add(NXObjectManager.Get(shape.ShapeBox.Tag) as Body);
            }
            // Density 1 is passed to BodyTools.SolidDensity before the mass is measured.
            BodyTools.SolidDensity(bodies, 1);
            double mass = BodyTools.GetMeasureBodyMass(bodies.ToArray());
            // Adds a clamp block term of BlankLength times BaseWidth times clamp height, divided
            // by 1e6. Example: 50 * 40 * 6 / 1e6 = 0.012.
            double ccHeight= BlankLength * BaseWidth * BaseConfig.BaseClampingHeight / 1000000.0;
            mass += ccHeight;
            return mass;
        }
        /// <summary>
        /// 编辑预加载数据
        /// </summary>
        public void ReadEditAttribute()
        {
            ElectrodeProjectInformaion eleInfo = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();
            // Material substitutions must run on the attribute before its materials are copied
            // into the dialog fields.
            SpecialData();
            ElectrodeAttribute eleArrtibute = ElectrodeData.Attribute;
            FixtureName = eleArrtibute.Clamping_Block_Name;
            FixtureData.Height = eleArrtibute.Clamping_Block_Height;
            ElectrodeId = eleArrtibute.Electorde_ID;
            // A stage counts as ticked when its stored count is above 0. A material is copied only
            // when it is non-empty, so otherwise the current dialog material stays.
            UseFine = eleArrtibute.Fine_Count > 0;
            if (UseFine)
            {
                FineCount = eleArrtibute.Fine_Count;
                FineGap = eleArrtibute.Fine_Gap;
                if (!string.IsNullOrEmpty(eleArrtibute.Fine_Materials))
                {
                    FineMaterial = eleArrtibute.Fine_Materials;
                }
            }
            UseRough = eleArrtibute.Rough_Count > 0;
            if (UseRough)
            {
                RoughCount = eleArrtibute.Rough_Count;
                RoughGap = eleArrtibute.Rough_Gap;
                if (!string.IsNullOrEmpty(eleArrtibute.Rough_Materials))
                {
                    RoughMaterial = eleArrtibute.Rough_Materials;
                }
            }
            UseSemiFinish = eleArrtibute.Semi_Finish_Count > 0;
            if (UseSemiFinish)
            {
                SeimiCount = eleArrtibute.Semi_Finish_Count;
                SeimiGap = eleArrtibute.Semi_Finish_Gap;
                if (!string.IsNullOrEmpty(eleArrtibute.Semi_Finish_Materials))
                {
                    SeimiMaterial = eleArrtibute.Semi_Finish_Materials;
                }
            }
            IsManualEDM = eleArrtibute.Manual_Processing;
            IsSparkGapOffset = eleArrtibute.Gap_Offset_Body;
            DesignGapType = eleArrtibute.Design_Gap_Type;
            NCRemark = eleArrtibute.Processing_Remarks;
            EDMReamrk = eleArrtibute.EDM_Remarks;
            ELEMakeCraft = eleArrtibute.Process_Description;
            // Empty stored strings keep the dialog's current selection for these fields.
            if (!string.IsNullOrEmpty(eleArrtibute.Processing_Method))
            {
                ProcessingMethod = eleArrtibute.Processing_Method;
            }
            if (!string.IsNullOrEmpty(eleArrtibute.Shake_Method))
            {

                OrbitMode = eleArrtibute.Shake_Method;
            }
            if (!string.IsNullOrEmpty(eleArrtibute.Electrode_Shape))
            {
                ShapeCategory = eleArrtibute.Electrode_Shape;
            }
            if (!string.IsNullOrEmpty(eleArrtibute.Surface_Roughness))
            {
                Roughness = eleArrtibute.Surface_Roughness;
            }
            ToleranceType = eleArrtibute.Tolerance_Type;
            EDMRemainingHeight = eleArrtibute.EDM_Remaining_Height;
            Probe_Stylus = eleArrtibute.Probe_Stylus;
        }

        /// <summary>
        /// 特殊数据
        /// </summary>
        private void SpecialData()
        {
            // The config string holds "pattern=replacement" entries separated by ';' or ','. With
            // none set, nothing is changed.
            string rep = BaseConfig.OtherElectrodeMaterialReg;
            if (string.IsNullOrEmpty(rep)) { return; }
            var regList = rep.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            Dictionary<string, string> regDic = new Dictionary<string, string>();//替换材料字典
            foreach (var reg in regList)
            {
                List<string> regs= reg.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                // Entries that do not split into exactly two parts are ignored. Dictionary.Add
                // throws on a repeated pattern.
                if (regs.Count == 2)
                {
                    regDic.Add(regs[0], regs[1]);
                }
            }
            ElectrodeAttribute eleArrtibute = ElectrodeData.Attribute;
            // Each key is a regular expression matched anywhere in the material name, and a match
            // replaces the whole name with the value. Example: "A.*=B" turns "A12" into "B".
            // Because the attribute is updated in place, a later entry can match an already
            // replaced value.
            foreach (var kv in regDic)
            {
                string getMaterilStr = eleArrtibute.Rough_Materials;
                if (!string.IsNullOrEmpty(getMaterilStr) && System.Text.RegularExpressions.Regex.IsMatch(getMaterilStr, kv.Key))
                {
                    eleArrtibute.Rough_Materials = kv.Value;
                }

                getMaterilStr = eleArrtibute.Semi_Finish_Materials;
                if (!string.IsNullOrEmpty(getMaterilStr) && System.Text.RegularExpressions.Regex.IsMatch(getMaterilStr, kv.Key))
                {
                    eleArrtibute.Semi_Finish_Materials = kv.Value;
                }
                getMaterilStr = eleArrtibute.Fine_Materials;
                if (!string.IsNullOrEmpty(getMaterilStr) && System.Text.RegularExpressions.Regex.IsMatch(getMaterilStr, kv.Key))
                {
                    eleArrtibute.Fine_Materials = kv.Value;
                }
            }
        }
    }
}
