/*
 * Holds the settings of the create-electrode-base dialog on top of ElectrodeRetreatDirectionData:
 * base and blank sizes, offsets, chamfer corners, EDM gap and tolerance choices, machining flags
 * and remarks. Two string properties trigger lookups in
 * ConfigData.Config.DefaultElectrodeBaseConfig. Setting DefaultGapTemplate calls
 * SelectElectrodeGapTemplate, which picks the named gap template, and ReadGapTemplate then copies
 * its rough, semi-finish and fine values into this object. Setting ToleranceType calls
 * SelectTolerance, which picks the named tolerance template or falls back to the first one.
 * Computed properties add offsets or heights to the inherited XC, YC and ZC, and ChamferDirection
 * combines four corner flags into one flag value.
 */
using GalnoZo.Config;
using DormeTia;
using System.Linq;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 創建電極底座對話框數據類
    /// </summary>
    public class CreateElectrodeBaseDialogData : ElectrodeRetreatDirectionData
    {
        #region 參數設定

        /// <summary>
        /// 錯誤訊息
        /// </summary>
        public string ErrorInformation { get; set; }

        /// <summary>
        /// 生成工作層
        /// </summary>
        public int WorkLayer { get; set; }

        /// <summary>
        /// 底座参数用用选择的参数表拷贝
        /// </summary>
        public ElectrodeBaseConfig BaseConfig { get; set; }

        /// <summary>
        /// 勾选时，生成非标底座会检查底座料与料件干涉
        /// </summary>
        public bool IsBaseMaterialInterferenceCheck { get; set; } = true;

        /// <summary>
        /// 选择台阶
        /// </summary>
        public NonStandardMiddleTypeEnum SelectMiddleType { get; set; }

        /// <summary>
        /// 默认间隙模板
        /// </summary>
        public ElectrodeGapTemplate DefaultElectrodeGapTemplate { get; set; }

        /// <summary>
        /// 选择EDM间隙模板
        /// </summary>
        public void SelectElectrodeGapTemplate()
        {
            // Reads the shared base config on every call, so template list changes made elsewhere
            // are seen the next time a name is set.
            var config = ConfigData.Config.DefaultElectrodeBaseConfig;
            // Matches by exact name against the current DefaultGapTemplate value. An unknown name,
            // or null, gives gap == null.
            var gap = config.ElectrodeGapTemplates.Where(a => a.Name == DefaultGapTemplate).FirstOrDefault();
            // Work is skipped only when the named template exists and is already the selected one.
            // Re-setting the same name therefore keeps the gap values already copied into this
            // object, including any the user has edited since.
            if (gap == null || DefaultElectrodeGapTemplate == null || DefaultElectrodeGapTemplate.Name != gap.Name)
            {
                if (gap != null)
                {
                    // The Clone() results are stored here and as the config's
                    // LastElectrodeGapTemplate, not the list entry itself. The same name is
                    // therefore re-read from the list the next time it is chosen.
                    DefaultElectrodeGapTemplate = gap.Clone() as ElectrodeGapTemplate;
                    // This writes into the shared DefaultElectrodeBaseConfig, so the last chosen
                    // template is recorded on the config and not only on this object.
                    config.LastElectrodeGapTemplate = gap.Clone() as ElectrodeGapTemplate;
                }
                else
                {
                    // Unlike SelectTolerance, an unknown gap name clears the selection instead of
                    // falling back to the first list entry. ReadGapTemplate then uses the config's
                    // DefaultElectrodeGapConfig.
                    DefaultElectrodeGapTemplate = null;
                }
                // Runs for both branches, so the rough, semi-finish and fine fields are refreshed
                // even when the selection was just cleared.
                ReadGapTemplate();
            }
        }

        /// <summary>
        /// Backing field for DefaultGapTemplate. ReadGapTemplate also writes it directly, which
        /// avoids re-running the setter's lookup.
        /// </summary>
        private string _DefaultGapTemplate;

        /// <summary>
        /// 默认选择的EDM间隙模板
        /// </summary>
        public void ReadGapTemplate()
        {

            // Public, so a direct call re-copies the template values and overwrites any edits made
            // to the gap fields since the last selection.
            var eleGap = DefaultElectrodeGapTemplate;
            // When no template is selected, the values come from the config's
            // DefaultElectrodeGapConfig, and _DefaultGapTemplate keeps whatever name was last set,
            // even an unmatched one.
            if (eleGap == null)
                eleGap = ConfigData.Config.DefaultElectrodeBaseConfig.DefaultElectrodeGapConfig;
            else
                _DefaultGapTemplate = eleGap.Name;

            // If neither a selected template nor the config default exists, every gap-related
            // property keeps its previous value.
            if (eleGap != null)
            {

                // The three stages (rough, semi-finish, fine) are copied field by field. Each
                // stage has an on/off flag, a gap, a count and a material, and the Seimi*
                // properties receive the SemiFinish* values.
                this.UseRough = eleGap.UseRough;
                this.RoughGap = eleGap.RoughGap;
                this.RoughCount = eleGap.RoughCount;
                this.RoughMaterial = eleGap.RoughMaterials;

                this.UseSemiFinish = eleGap.UseSemiFinish;
                this.SeimiGap = eleGap.SemiFinishGap;
                this.SeimiCount = eleGap.SemiFinishCount;
                this.SeimiMaterial = eleGap.SemiFinishMaterials;

                this.UseFine = eleGap.UseFine;
                this.FineGap = eleGap.FineGap;
                this.FineCount = eleGap.FineCount;
                this.FineMaterial = eleGap.FineMaterials;

                // The template's defaults also set the roughness, orbit mode, processing method
                // and shape category, which are string properties defined further down.
                this.Roughness = eleGap.DefaultRoughnes;
                this.OrbitMode = eleGap.DefaultOrbitMode;
                this.ProcessingMethod = eleGap.DefaultProcessingMethod;
                this.ShapeCategory = eleGap.DefaultShapeCategory;
            }


        }

        /// <summary>
        /// 电极位号
        /// </summary>
        public string ElectrodeId { get; set; }

        /// <summary>
        /// 底座長(基塊坐標系)
        /// </summary>
        public double BaseXC
        {
            get
            {
                // The inherited XC is widened by BaseOffsetX. For example, XC 40 with offset 2
                // gives 42. With the default offset of 0 it equals XC.
                return this.XC + this.BaseOffsetX;
            }
        }

        /// <summary>
        /// 底座寬(基塊坐標系)
        /// </summary>
        public double BaseYC
        {
            get
            {
                // Same rule as BaseXC on the Y axis: YC 25 with BaseOffsetY 1.5 gives 26.5.
                return this.YC + this.BaseOffsetY;
            }
        }

        /// <summary>
        /// 底座高(基塊坐標系)
        /// </summary>
        public double BaseZC
        {
            get
            {
                // Reads BaseConfig, so BaseConfig must be assigned before this property or
                // BaseClampZC is read. For example, ZC 20 plus DefatltExtrudHeight 5 gives 25.
                return ZC + this.BaseConfig.DefatltExtrudHeight;
            }
        }

        /// <summary>
        /// 底座夾持後高度
        /// </summary>
        public double BaseClampZC
        {
            get
            {
                // This is BaseZC plus BaseHeight. With ZC 20, extrude height 5 and BaseHeight 10,
                // the result is 35.
                return ZC + this.BaseConfig.DefatltExtrudHeight + this.BaseHeight;
            }
        }

        /// <summary>
        /// 源坐标X
        /// </summary>
        public double OriginalX { get; set; } = 0;

        /// <summary>
        /// 源坐标Y
        /// </summary>
        public double OriginalY { get; set; } = 0;

        /// <summary>
        /// 源坐标Z
        /// </summary>
        public double OriginalZ { get; set; } = 0;

        /// <summary>
        /// 是否偏移了电极底座
        /// </summary>
        public bool IsOffsetOfBase { get; set; } = true;

        /// <summary>
        /// 底座X偏移
        /// </summary>
        public double BaseOffsetX { get; set; } = 0;

        /// <summary>
        /// 底座Y偏移
        /// </summary>
        public double BaseOffsetY { get; set; } = 0;

        /// <summary>
        /// 電極胚料长
        /// </summary>
        public double ELEShapeLength { get; set; } = 30;

        /// <summary>
        /// 電極胚料宽
        /// </summary>
        public double ELEShapeWidth { get; set; } = 30;

        /// <summary>
        /// 電極胚料高
        /// </summary>
        public double ELEShapeHeight { get; set; } = 30;

        /// <summary>
        /// 底座長
        /// </summary>
        public double BlankLength { get; set; } = 30;

        /// <summary>
        /// 底座寬
        /// </summary>
        public double BlankWidth { get; set; } = 30;

        /// <summary>
        /// 底座高
        /// </summary>
        public double BlankHeight { get; set; } = 30;

        /// <summary>
        /// 选择倒角方位点1
        /// </summary>
        public bool LeftTop { get; set; } = false;

        /// <summary>
        /// 选择倒角方位点2
        /// </summary>
        public bool RightTop { get; set; } = false;

        /// <summary>
        /// 选择倒角方位点3
        /// </summary>
        public bool LeftBot { get; set; } = false;

        /// <summary>
        /// 选择倒角方位点4
        /// </summary>
        public bool RightBot { get; set; } = false;

        /// <summary>
        /// 顯示选择的倒角方位，返回一个或多个枚举值
        /// </summary>
        public ChamferDirectionType ChamferDirection
        {
            get
            {
                // Starts from Default and ORs in one flag for each ticked corner. With all four
                // boxes unticked, the result is Default.
                ChamferDirectionType direction = ChamferDirectionType.Default;
                // The corners are independent checks, not else-if branches, so several can
                // combine. LeftTop and RightBot ticked give Default | LeftTop | RightBot.
                if (this.LeftTop == true)
                    direction = direction | ChamferDirectionType.LeftTop;
                if (this.RightTop == true)
                    direction = direction | ChamferDirectionType.RightTop;
                if (this.LeftBot == true)
                    direction = direction | ChamferDirectionType.LeftBot;
                if (this.RightBot == true)
                    direction = direction | ChamferDirectionType.RightBot;
                return direction;
            }
        }

        /// <summary>
        /// 默认选择的EDM间隙模板
        /// </summary>
        public string DefaultGapTemplate
        {
            get
            {
                // May differ from the name last assigned only in that ReadGapTemplate rewrites it
                // with the selected template's name, which for a match is the same string.
                return _DefaultGapTemplate;
            }
            set
            {
                // The field must be written before the call, because SelectElectrodeGapTemplate
                // looks up the name through this property.
                _DefaultGapTemplate = value;
                // Every assignment, including one from data binding, runs the lookup and may
                // overwrite the gap, roughness, orbit, method and shape fields.
                SelectElectrodeGapTemplate();
            }
        }

        /// <summary>
        /// 是否粗加工
        /// </summary>
        public bool UseRough { get; set; }

        /// <summary>
        /// 是否使用半精加工
        /// </summary>
        public bool UseSemiFinish { get; set; }

        /// <summary>
        /// 是否使用精加工
        /// </summary>
        public bool UseFine { get; set; }

        /// <summary>
        /// 粗加工材料
        /// </summary>
        public string RoughMaterial { get; set; }

        /// <summary>
        /// 半精材料
        /// </summary>
        public string SeimiMaterial { get; set; }

        /// <summary>
        /// 精加工材料
        /// </summary>
        public string FineMaterial { get; set; }

        /// <summary>
        /// 粗加工电极个数
        /// </summary>
        public int RoughCount { get; set; }

        /// <summary>
        /// 半精加工次数
        /// </summary>
        public int SeimiCount { get; set; }

        /// <summary>
        /// 精加工次数
        /// </summary>
        public int FineCount { get; set; }

        /// <summary>
        /// 粗加工间隙
        /// </summary>
        public double RoughGap { get; set; }

        /// <summary>
        /// 半精加工间隙
        /// </summary>
        public double SeimiGap { get; set; }

        /// <summary>
        /// 精加工间隙
        /// </summary>
        public double FineGap { get; set; }

        /// <summary>
        /// 勾选是否线割成型
        /// </summary>
        public bool IsWireCut { get; set; } = false;

        /// <summary>
        /// 侧铣成型 选择勾选时高速铣加工方法选侧铣
        /// 不勾选时 动态三维铣加工方法选踏铣
        /// </summary>
        public bool IsSideMilligng { get; set; } = false;

        /// <summary>
        /// 是否插入也
        /// </summary>
        public bool IsInsertIt { get; set; } = false;

        /// <summary>
        /// 是否合靠面
        /// </summary>
        public bool IsFitFace { get; set; } = false;

        /// <summary>
        /// 是否抛光
        /// </summary>
        public bool IsSmooth { get; set; } = false;

        /// <summary>
        /// 是否安全高度（避让）
        /// </summary>
        public bool IsAvoid { get; set; } = false;

        /// <summary>
        /// 是否穿丝
        /// </summary>
        public bool IsThrough { get; set; } = false;

        /// <summary>
        /// 是否车削
        /// </summary>
        public bool IsLathe { get; set; } = false;

        /// <summary>
        /// 是否镜面
        /// </summary>
        public bool IsMirrorFace { get; set; } = false;

        /// <summary>
        /// 是否咬花
        /// </summary>
        public bool IsTexture { get; set; } = false;

        /// <summary>
        /// 是否刻字
        /// </summary>
        public bool IsLettering { get; set; } = false;

        /// <summary>
        /// 是否清角
        /// </summary>
        public bool IsClearCorner { get; set; } = false;

        /// <summary>
        /// NC备注
        /// </summary>
        public string NCRemark { get; set; }

        /// <summary>
        /// 放電備注
        /// </summary>
        public string EDMReamrk { get; set; }

        /// <summary>
        /// 電極制作工藝
        /// </summary>
        public string ELEMakeCraft { get; set; }

        /// <summary>
        /// 軌跡方式
        /// </summary>
        public string OrbitMode
        {
            get;
            set;
        }

        /// <summary>
        /// 加工方法
        /// </summary>
        public string ProcessingMethod
        {
            get;
            set;
        }

        /// <summary>
        /// 加工方式
        /// </summary>
        public string ShapeCategory
        {
            get;
            set;
        }

        /// <summary>
        /// 凸台粗糙度
        /// </summary>
        public string Roughness
        {
            get;
            set;
        }

        /// <summary>
        /// EDMRemaining-放電利量（AA）
        /// </summary>
        public double EDMRemainingHeight
        {
            get;
            set;
        }

        /// <summary>
        /// DischargeArea-放電面積（cm^2）
        /// </summary>
        public double DischargeArea
        {
            get;
            set;
        }

        /// <summary>
        /// 勾选时底座是电机阵列
        /// </summary>
        public bool IsMultiMatrix { get; set; } = false;

        /// <summary>
        /// 勾選是否人工放電（非標）
        /// </summary>
        public bool IsManualEDM { get; set; } = false;

        /// <summary>
        /// 勾选使用特殊颜色区分原件底座
        /// </summary>
        public bool IsSpecialColor { get; set; } = false;

        /// <summary>
        /// 勾选是否在底座板加火花间隙偏移
        /// </summary>
        public bool IsSparkGapOffset { get; set; } = false;

        /// <summary>
        /// 勾选是生成底座，不生料底座
        /// </summary>
        public bool IsGenerateELEbaseOnly { get; set; } = false;

        /// <summary>
        /// 设计余量类型
        /// </summary>
        public DesignOffsetEnums DesignGapType { get; set; } = DesignOffsetEnums.FirstLevel;

        /// <summary>
        /// 额外扩大类型
        /// </summary>
        public ExtraWideningOnBothSidesEnum ExtraWideningOnBothSidesType { get; set; } = ExtraWideningOnBothSidesEnum.Vertical;

        /// <summary>
        /// The values are 0 and 1. ExtraWideningOnBothSidesType above defaults to Vertical.
        /// </summary>
        public enum ExtraWideningOnBothSidesEnum
        {
            /// <summary>
            /// 水平（不勾选 1级设计间隙时）
            /// </summary>
            Horizontal = 0,
            /// <summary>
            /// 垂直（不勾选 1级设计间隙时）
            /// </summary>
            Vertical = 1
        }

        /// <summary>
        /// 選擇的公差類型
        /// </summary>
        public string ToleranceType
        {
            get
            {
                return _ToleranceType;
            }
            set
            {
                // As with DefaultGapTemplate, the field is set first because SelectTolerance reads
                // _ToleranceType.
                _ToleranceType = value;
                // After this call the getter may return a different name than the one assigned. An
                // unknown name is replaced by the fallback template's name.
                SelectTolerance();
            }
        }

        /// <summary>
        /// 公差模板
        /// </summary>
        public ElectrodeToleranceTemplate ToleranceTypeTemplate { get; set; }

        /// <summary>
        /// 選擇公差類型
        /// </summary>
        private void SelectTolerance()
        {

            var config = ConfigData.Config.DefaultElectrodeBaseConfig;
            // Exact name match. Null or an unknown name gives tolerance == null and takes the
            // fallback path.
            var tolerance = config.ElectrodeToleranceTemplates.Where(a => a.Name == _ToleranceType).FirstOrDefault();
            // Same guard as the gap selection: nothing changes when the named template is already
            // the current one.
            if (tolerance == null || ToleranceTypeTemplate == null || ToleranceTypeTemplate.Name != tolerance.Name)
            {
                if (tolerance != null)
                {
                    // Stores the Clone() result, not the config list entry.
                    ToleranceTypeTemplate = tolerance.Clone() as ElectrodeToleranceTemplate;
                }
                else
                {
                    // Falls back to a clone of the first configured tolerance template. If the
                    // list is empty, the template becomes null.
                    ToleranceTypeTemplate = config.ElectrodeToleranceTemplates.FirstOrDefault()?.Clone() as ElectrodeToleranceTemplate;
                }
                if (ToleranceTypeTemplate != null)
                {
                    // Renames the selection to the template actually used. Setting "X" when only
                    // "A" and "B" exist leaves ToleranceType returning "A". With an empty list,
                    // the assigned name is kept.
                    _ToleranceType = ToleranceTypeTemplate.Name;
                }
            }

        }
        /// <summary>
        /// Backing field for ToleranceType, also overwritten by SelectTolerance.
        /// </summary>
        private string _ToleranceType;

        /// <summary>
        /// 电极铜 放电寸 间隙?
        /// </summary>
        public string ElectrodeResid { get; set; }

        /// <summary>
        /// 是否启动黑色件料号自动递增功能
        /// </summary>
        public bool IsBlackAutoIncremental { get; set; } = false;

        /// <summary>
        /// Cut datum values for each axis. Each is paired with an Is*cutEdit flag, and all three
        /// flags default to true.
        /// </summary>
        public double XCutDatumFace { get; set; }
        public double YCutDatumFace { get; set; }
        public double ZCutDatumFace { get; set; }
        public bool IsXcutEdit { get; set; } = true;
        public bool IsYcutEdit { get; set; } = true;
        public bool IsZcutEdit { get; set; } = true;

        /// <summary>
        /// Datum types exist only for X and Y and both default to ArbitraryCoordinate. The Z axis
        /// has only its value and edit flag.
        /// </summary>
        public CutDatumType CutDatumX { get; set; } = CutDatumType.ArbitraryCoordinate;
        public CutDatumType CutDatumY { get; set; } = CutDatumType.ArbitraryCoordinate;

        /// <summary>
        /// 手動检测点设置
        /// </summary>
        public bool Manual_Check_Point { get; set; } = false;

        /// <summary>
        /// 探針選擇
        /// </summary>
        public string Probe_Stylus { get; set; } = string.Empty;

        /// <summary>
        /// 后处理选择
        /// </summary>
        public string Postprocess_Name { get; set; } = string.Empty;

        /// <summary>
        /// 和入子的最小距离
        /// </summary> 
        public double BaseToPartMinDistance { get; set; } = 0;

        /// <summary>
        /// 底料和入子的最小距离
        /// </summary>
        public double BlankBaseToPartMinDistance { get; set; } = 0;

        #endregion
    }
}
