/*
 * Holds the settings of the dialog that creates an electrode base: its name, origin and offsets,
 * shape and blank sizes, chamfer corners, gap stages, usage flags, remarks, EDM parameters and
 * cut-datum choices. Assigning DefaultGapTemplate looks the name up in the global default
 * electrode base config and deep-clones the match into DefaultElectrodeGapTemplate and the
 * config's LastElectrodeGapTemplate. ReadGapTemplate then copies the stage gaps, counts, materials
 * and the other defaults onto this object. That copy can assign ToleranceType, whose setter
 * resolves a cloned tolerance template from BaseConfig, or from the global default when BaseConfig
 * is null. Assigning BaseConfig also refreshes DefaultCuClampingHeight, and BaseZC, and through it
 * BaseClampZC, needs BaseConfig to be non-null.
 */
using GalnoZo.Config;
using DormeTia;
using System;
using System.Linq;
namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// Extends the retraction-direction data and overrides its three-axis retraction distance and
    /// condition with values taken from BaseConfig and the cut-datum settings.
    /// </summary>
    public class CreateElectrodeBaseDialogData : ElectrodeRetreatDirectionData
    {
        /// <summary>
        /// 错误说明
        /// </summary>
        public string ErrorInformation { get; set; }
        /// <summary>
        /// 工作图层
        /// </summary>
        public int WorkLayer { get; set; }
        /// <summary>
        /// 电极基础配置
        /// </summary>
        private ElectrodeBaseConfig _BaseConfig;
        /// <summary>
        /// 电极基础配置
        /// </summary>
        public ElectrodeBaseConfig BaseConfig
        {
            get
            {
                return _BaseConfig;
            }
            set
            {
                _BaseConfig = value;

                // A null config is stored, but DefaultCuClampingHeight keeps whatever value it had
                // before.
                if (value != null)
                {
                    // This is the only place DefaultCuClampingHeight is written, because its
                    // setter is private.
                    DefaultCuClampingHeight = value.BaseClampingHeight;
                }
            }
        }
        /// <summary>
        /// 铜公压块高度
        /// </summary>
        public int DefaultCuClampingHeight { get; private set; }

        /// <summary>
        /// 默认铜公间隙模板
        /// </summary>
        public ElectrodeGapTemplate DefaultElectrodeGapTemplate { get; set; }
        /// <summary>
        /// 默认铜公间隙模板
        /// </summary>
        public void SelectElectrodeGapTemplate()
        {
            // The lookup always uses the global default config, never BaseConfig, even when
            // BaseConfig is set.
            var elecConfig = ConfigData.Config.DefaultElectrodeBaseConfig;

            var gapTemplate = elecConfig.ElectrodeGapTemplates.Where(g => g.Name == DefaultGapTemplate).FirstOrDefault();

            // Reloads only when the name was not found, no template is loaded yet, or the loaded
            // template has a different name. Assigning the same name twice therefore returns early
            // on the second call, so gap values the user edited on this object are not
            // overwritten.
            if (gapTemplate == null || DefaultElectrodeGapTemplate == null || DefaultElectrodeGapTemplate.Name != gapTemplate.Name)
            {
                // Both stored copies are separate clones, so later edits to
                // DefaultElectrodeGapTemplate do not reach the config list or
                // LastElectrodeGapTemplate.
                if (gapTemplate != null)
                {
                    //深拷贝获取到的模板
                    DefaultElectrodeGapTemplate = gapTemplate.Clone() as ElectrodeGapTemplate;
                    //存储间隙模板到配置表中以供加载
                    elecConfig.LastElectrodeGapTemplate = gapTemplate.Clone() as ElectrodeGapTemplate;
                }
                else
                {
                    // Clearing the template makes ReadGapTemplate fall back to the config's
                    // DefaultElectrodeGapConfig. The unknown name stays in _DefaultGapTemplate.
                    DefaultElectrodeGapTemplate = null;
                }
                // Runs after DefaultElectrodeGapTemplate is settled, because ReadGapTemplate reads
                // that property to choose its source.
                ReadGapTemplate();
            }
        }

        /// <summary>
        /// 读取间隙模板数据
        /// </summary>
        public void ReadGapTemplate()
        {
            //用户默认模板
            ElectrodeGapTemplate gapCfg = DefaultElectrodeGapTemplate;
            // 用户默认模板为空时
            if (gapCfg == null)
            {
                // The fallback does not change _DefaultGapTemplate, so the displayed name can
                // differ from the template whose values were loaded.
                gapCfg = ConfigData.Config.DefaultElectrodeBaseConfig.DefaultElectrodeGapConfig;
            }
            else //用户默认模板不为空的时候
            {
                // Writes the backing field and not the property, because the property setter would
                // call SelectElectrodeGapTemplate again and re-enter this method.
                _DefaultGapTemplate = gapCfg.Name;
            }
            //从模板中提取数据
            if (gapCfg != null)
            {
                // When both the user template and the config fallback are null, none of these
                // fields are touched and they keep their previous values.
                UseRough = gapCfg.UseRough;
                RoughGap = gapCfg.RoughGap;
                RoughCount = gapCfg.RoughCount;
                RoughMaterial = gapCfg.RoughMaterials;

                UseSemiFinish = gapCfg.UseSemiFinish;
                // The semi-finish stage values go into the Seimi-named properties.
                SeimiGap = gapCfg.SemiFinishGap;
                SeimiCount = gapCfg.SemiFinishCount;
                SeimiMaterial = gapCfg.SemiFinishMaterials;

                UseFine = gapCfg.UseFine;
                FineGap = gapCfg.FineGap;
                FineCount = gapCfg.FineCount;
                FineMaterial = gapCfg.FineMaterials;

                // These four defaults are overwritten unconditionally, even when the template
                // holds null or empty strings.
                Roughness = gapCfg.DefaultRoughnes;
                OrbitMode = gapCfg.DefaultOrbitMode;
                ProcessingMethod = gapCfg.DefaultProcessingMethod;
                ShapeCategory = gapCfg.DefaultShapeCategory;
                // A blank template name leaves the current ToleranceType in place. Otherwise the
                // assignment runs ChangeTolerance through the property setter.
                if (!string.IsNullOrWhiteSpace(gapCfg.DefaultElectrodeToleranceTemplateConfigName))
                {
                    ToleranceType = gapCfg.DefaultElectrodeToleranceTemplateConfigName;
                }
            }
        }

        /// <summary>
        /// 铜公名称
        /// </summary>
        public string ElectrodeId { get; set; }


        /// <summary>
        /// 原始点X坐标
        /// </summary>
        public double OriginalX { get; set; }

        /// <summary>
        /// 原始点Y坐标
        /// </summary>
        public double OriginalY { get; set; }

        /// <summary>
        /// 原始点Z坐标
        /// </summary>
        public double OriginalZ { get; set; }

        /// <summary>
        /// 底座X偏移值
        /// </summary>
        public double BaseOffsetX { get; set; }

        /// <summary>
        /// 底座Y偏移值
        /// </summary>
        public double BaseOffsetY { get; set; }

        /// <summary>
        /// 补铜X坐标
        /// </summary>
        public double BaseXC { get { return XC + BaseOffsetX; } }
        /// <summary>
        /// 补铜Y坐标
        /// </summary>
        public double BaseYC { get { return YC + BaseOffsetY; } }
        /// <summary>
        /// Without a BaseConfig, no additional three-axis lift is added.
        /// </summary>
        protected override double ThreeAxisAdditionalRetractDistance => BaseConfig?.ThreeAxisAdditionalLift ?? 0.0;
        /// <summary>
        /// Three-axis retraction is used whenever the base class asks for it, or when either the X
        /// or the Y cut datum is set to anything other than None.
        /// </summary>
        protected override bool UsesThreeAxisRetraction
        {
            get
            {
                return base.UsesThreeAxisRetraction || CutDatumX != CutDatumType.None || CutDatumY != CutDatumType.None;
            }
        }
        /// <summary>
        /// 补铜Z坐标
        /// </summary>
        public double BaseZC
        {
            get
            {
                // Raises the base ZC by the configured extrude height. For example, ZC 5 and
                // DefatltExtrudHeight 3 give 8. It throws when BaseConfig is null.
                return ZC + BaseConfig.DefatltExtrudHeight;
            }
        }

        /// <summary>
        /// 补铜压块Z坐标
        /// </summary>
        public double BaseClampZC
        {
            get
            {
                // Stacks BaseHeight on top of BaseZC. For example, BaseZC 8 and BaseHeight 20 give
                // 28.
                return BaseZC + BaseHeight;
            }
        }

        /// <summary>
        /// 电极长度
        /// </summary>
        public double ELEShapeLength { get; set; }
        /// <summary>
        /// 电极宽度
        /// </summary>
        public double ELEShapeWidth { get; set; }
        /// <summary>
        /// 电极高度
        /// </summary>
        public double ELEShapeHeight { get; set; }

        /// <summary>
        /// 毛坯长度
        /// </summary>
        public double BlankLength { set; get; }
        /// <summary>
        /// 毛坯宽度
        /// </summary>
        public double BlankWidth { set; get; }
        /// <summary>
        /// 毛坯高度
        /// </summary>
        public double BlankHeight { set; get; }

        #region 倒角
        /// <summary>
        /// 左上
        /// </summary>
        public bool LeftTop { set; get; }
        /// <summary>
        /// 右上
        /// </summary>
        public bool RightTop { set; get; }
        /// <summary>
        /// 左下
        /// </summary>
        public bool LeftBot { set; get; }
        /// <summary>
        /// 右下
        /// </summary>
        public bool RightBot { set; get; }

        /// <summary>
        /// 倒角方向
        /// </summary>
        public ChamferDirectionType ChamferDirection
        {
            get
            {
                // Rebuilt on each read from the four corner flags, so it never goes stale. No
                // corners selected yields None.
                ChamferDirectionType directionOfChamfering = ChamferDirectionType.None;

                // Each selected corner is OR-ed in. For example, LeftTop and RightBot together
                // yield LeftTop | RightBot.
                if (LeftTop)
                    directionOfChamfering |= ChamferDirectionType.LeftTop;
                if (RightTop)
                    directionOfChamfering |= ChamferDirectionType.RightTop;
                if (LeftBot)
                    directionOfChamfering |= ChamferDirectionType.LeftBottom;
                if (RightBot)
                    directionOfChamfering |= ChamferDirectionType.RightBottom;

                return directionOfChamfering;
            }
        }
        #endregion

        #region 间隙
        /// <summary>
        /// ReadGapTemplate also writes this field directly, bypassing the setter below.
        /// </summary>
        string _DefaultGapTemplate;
        /// <summary>
        /// 默认铜公间隙模板
        /// </summary>
        public string DefaultGapTemplate
        {
            get
            {
                return _DefaultGapTemplate;
            }
            set
            {
                _DefaultGapTemplate = value;
                // Every assignment, including one with the same value, runs the lookup. That may
                // reload all gap, material, roughness and tolerance fields from the template.
                SelectElectrodeGapTemplate();
            }
        }
        /// <summary>
        /// 粗加工
        /// </summary>
        public bool UseRough { get; set; }
        /// <summary>
        /// 半精加工
        /// </summary>
        public bool UseSemiFinish { get; set; }
        /// <summary>
        /// 精加工
        /// </summary>
        public bool UseFine { get; set; }
        /// <summary>
        /// 粗加工材料
        /// </summary>
        public string RoughMaterial { get; set; }
        /// <summary>
        /// 半精加工材料
        /// </summary>
        public string SeimiMaterial { get; set; }
        /// <summary>
        /// 精加工材料
        /// </summary>
        public string FineMaterial { get; set; }
        /// <summary>
        /// 获取当前启用的材料（精 > 半精 > 粗）
        /// </summary>
        public string GetActiveMaterial()
        {
            // Checks stages in the order fine, semi-finish, rough, and skips a stage whose
            // material is blank. For example, UseFine with FineMaterial "  " and UseSemiFinish
            // with " Cu " returns "Cu". If no enabled stage has a material, it returns null.
            if (UseFine && !string.IsNullOrWhiteSpace(FineMaterial))
                return FineMaterial.Trim();
            if (UseSemiFinish && !string.IsNullOrWhiteSpace(SeimiMaterial))
                return SeimiMaterial.Trim();
            if (UseRough && !string.IsNullOrWhiteSpace(RoughMaterial))
                return RoughMaterial.Trim();
            return null;
        }
        /// <summary>
        /// 粗加工次数
        /// </summary>
        public int RoughCount { get; set; }
        /// <summary>
        /// 半加工次数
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
        #endregion

        #region 电极用途

        /// <summary>
        /// 线割
        /// </summary>
        public bool IsWireCut { get; set; }
        /// <summary>
        /// 清侧面
        /// </summary>
        public bool IsSideMilligng { get; set; }
        /// <summary>
        /// 插入清根
        /// </summary>
        public bool IsInsertIt { get; set; }
        /// <summary>
        /// 清面
        /// </summary>
        public bool IsFitFace { get; set; }
        /// <summary>
        /// 修整公差
        /// </summary>
        public bool IsSmooth { get; set; }
        /// <summary>
        /// 躲铜公
        /// </summary>
        public bool IsAvoid { get; set; }
        /// <summary>
        /// 导针孔
        /// </summary>
        public bool IsThrough { get; set; }
        /// <summary>
        /// 旋转
        /// </summary>
        public bool IsLathe { get; set; }
        /// <summary>
        /// 镜像
        /// </summary>
        public bool IsMirrorFace { get; set; }
        /// <summary>
        /// 花纹
        /// </summary>
        public bool IsTexture { get; set; }
        /// <summary>
        /// 打字
        /// </summary>
        public bool IsLettering { get; set; }
        /// <summary>
        /// 转角
        /// </summary>
        public bool IsClearCorner { get; set; }
        #endregion

        #region 加工备注

        /// <summary>
        /// NC备注
        /// </summary>
        public string NCRemark { get; set; }
        /// <summary>
        /// 放电加工备注
        /// </summary>
        public string EDMReamrk { get; set; }
        /// <summary>
        /// 电极制造备注
        /// </summary>
        public string ELEMakeCraft { get; set; }

        /// <summary>
        /// 运行方式
        /// </summary>
        public string OrbitMode { get; set; }

        /// <summary>
        /// 加工方法
        /// </summary>
        public string ProcessingMethod { get; set; }

        /// <summary>
        /// 形状类别
        /// </summary>
        public string ShapeCategory { get; set; }

        /// <summary>
        /// 表面粗糙度
        /// </summary>
        public string Roughness { get; set; }

        #endregion

        #region 电火花参数

        /// <summary>
        /// 剩余位移高度
        /// </summary>
        public double EDMRemainingHeight { get; set; }
        /// <summary>
        /// 放电面积
        /// </summary>
        public double DischargeArea { get; set; }
        /// <summary>
        /// 插破类型
        /// </summary>
        public ExtraWideningOnBothSidesEnum ExtraWideningOnBothSidesType { get; set; }

        /// <summary>
        /// Nested enum naming the two widening directions chosen through
        /// ExtraWideningOnBothSidesType.
        /// </summary>
        public enum ExtraWideningOnBothSidesEnum
        {
            Horizontal,
            Vertical
        }



        /// <summary>
        /// 放电公差
        /// </summary>
        private string _ToleranceType;
        public string ToleranceType
        {
            get
            {
                return _ToleranceType;
            }
            set
            {
                // The field is set before ChangeTolerance runs, because that method matches
                // templates against _ToleranceType.
                _ToleranceType = value;
                ChangeTolerance();
            }
        }
        public ElectrodeToleranceTemplate ToleranceTypeTemplate { get; set; }

        private void ChangeTolerance()
        {
            //放电公差索引
            var config = BaseConfig ?? ConfigData.Config.DefaultElectrodeBaseConfig;
            // Matching is ordinal and case-sensitive. A null config, a null template list or no
            // match all give null.
            var getToleranceTemplate = config?.ElectrodeToleranceTemplates?.FirstOrDefault(item => string.Equals(item.Name, _ToleranceType, StringComparison.Ordinal));
            if (getToleranceTemplate == null)
            {
                // An unknown name clears the template but keeps the name as given in
                // _ToleranceType.
                ToleranceTypeTemplate = null;
                return;
            }
            // A new clone is taken only when the name changes, so edits made to the current
            // tolerance template survive when the same name is assigned again.
            if (ToleranceTypeTemplate == null || !string.Equals(ToleranceTypeTemplate.Name, getToleranceTemplate.Name, StringComparison.Ordinal))
            {
                ToleranceTypeTemplate = getToleranceTemplate.Clone() as ElectrodeToleranceTemplate;
            }
            if (ToleranceTypeTemplate != null)
            {
                // Sets the field and not the property, so ChangeTolerance is not re-entered
                // through the setter.
                _ToleranceType = ToleranceTypeTemplate.Name;
            }
        }
        #endregion

        #region 性能优化

        /// <summary>
        /// 电极电阻名称
        /// </summary>
        public string ElectrodeResid { get; set; }
        #endregion
        #region 补铜黑块自动编辑
        /// <summary>
        /// 是否自动编辑补铜黑块
        /// </summary>
        public bool IsBlackAutoIncremental { get; set; }
        #endregion
        #region 补铜座切分面
        /// <summary>
        /// Per-axis cut datum face values, each paired with the Is*cutEdit flag for the same axis
        /// just below.
        /// </summary>
        public double XCutDatumFace { get; set; }
        public double YCutDatumFace { get; set; }
        public double ZCutDatumFace { get; set; }

        public bool IsXcutEdit { get; set; }
        public bool IsYcutEdit { get; set; }
        public bool IsZcutEdit { get; set; }

        /// <summary>
        /// X向补铜座插件切分面
        /// </summary>
        public CutDatumType CutDatumX { get; set; }
        /// <summary>
        /// Y向补铜座插件切分面
        /// </summary>
        public CutDatumType CutDatumY { get; set; }

        #endregion

        /// <summary>
        /// 补铜座到产品最小距离
        /// </summary>
        public double BaseToPartMinDistance { get; set; }

        /// <summary>
        /// 毛坯补铜座到产品最小距离
        /// </summary>
        public double BlankBaseToPartMinDistance { get; set; }

        /// <summary>
        /// 检查补铜间隙干涉
        /// </summary>
        public bool IsBaseMaterialInterferenceCheck { get; set; } = true;

        /// <summary>
        /// 多个基座引用共享一个补铜座
        /// </summary>
        public NonStandardMiddleTypeEnum SelectMiddleType { get; set; } = NonStandardMiddleTypeEnum.Face;

        /// <summary>
        /// 镜向Z轴偏移补长
        /// </summary>
        public bool IsOffsetOfBase { get; set; } = true;

        /// <summary>
        /// 多矩阵
        /// </summary>
        public bool IsMultiMatrix { get; set; } = false;

        /// <summary>
        /// 手工下电极
        /// </summary>
        public bool IsManualEDM { get; set; } = false;

        /// <summary>
        /// 特殊颜色
        /// </summary>
        public bool IsSpecialColor { get; set; } = false;
        /// <summary>
        /// 偏置侧面(放电间隙偏移)
        /// </summary>
        public bool IsSparkGapOffset { get; set; } = false;

        /// <summary>
        /// 点检点
        /// </summary>
        public bool Manual_Check_Point { set; get; }

        /// <summary>
        /// 仅生成电极号
        /// </summary>
        public bool IsGenerateELEbaseOnly { get; set; } = false;
        /// <summary>
        /// 设计侧面偏移方式
        /// </summary>
        public DesignOffsetEnums DesignGapType { get; set; } = DesignOffsetEnums.AllOffset;
        /// <summary>
        /// 测头
        /// </summary>
        public string Probe_Stylus { set; get; } = string.Empty;
        /// <summary>
        /// 后处理
        /// </summary>
        public string Postprocess_Name { set; get; } = string.Empty;
        /// <summary>
        /// 自动匹配夹具
        /// </summary>
        public bool IsAutoMatchFixture{ get; set; } = true;
    }
}
