/*
 * Runs an NX Block Styler dialog that collects the parameters of an electrode base and keeps a
 * CreateElectrodeBaseData object, the dialog fields and a live preview in step. initialize_cb
 * binds the blocks by name, fills lists and combo options from ConfigData and creates a keyboard
 * hook. dialogShown_cb installs the hook, draws a first preview and copies Data into the fields
 * through LoadData. Each edit reaches update_cb, which stores the changed value in Data, reruns
 * the dependent calculations, redraws through DwgElE and pushes recomputed sizes back with
 * UpDateUISize. apply_cb reads the final text values into Data, and Cancel_cb removes the hook and
 * the preview objects.
 */
using PelvaLio;
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.ElectrodeBase;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 创建碳电极对话框
    /// </summary>
    public class CreateElectrodeBaseDialog : DialogBase
    {
        #region Block Styler Controls
        // Block Styler Controls
        private NXOpen.BlockStyler.StringBlock stringEleID;
        /// <summary>
        /// The block fields are assigned once in initialize_cb from the block of the same name in
        /// the dialog definition. update_cb tells which block changed by comparing the incoming
        /// reference against these fields, so each control needs both a lookup there and a matching
        /// branch there.
        /// </summary>
        private NXOpen.BlockStyler.IntegerBlock integerLayer;
        private NXOpen.BlockStyler.Group groupMiddleType;
        private NXOpen.BlockStyler.Enumeration enumCentred;
        private NXOpen.BlockStyler.SpecifyPoint pointElectrodeCenter;
        private NXOpen.BlockStyler.FaceCollector faceDatumPlane;
        private NXOpen.BlockStyler.FaceCollector faceDatumFace;
        private NXOpen.BlockStyler.Button btClearDatum;
        private NXOpen.BlockStyler.Table table;
        private NXOpen.BlockStyler.Label labelX;
        private NXOpen.BlockStyler.Label labelY;
        private NXOpen.BlockStyler.Label labelZ;
        private NXOpen.BlockStyler.Toggle toggleCoordinateCenterRounding;
        /// <summary>
        /// Centre coordinates of the base. An edit is stored in Data.XC, Data.YC or Data.ZC, and
        /// UpDateUISize writes the recalculated centre back into all three after every size-related
        /// change.
        /// </summary>
        private NXOpen.BlockStyler.DoubleBlock fMidX;
        private NXOpen.BlockStyler.DoubleBlock fMidY;
        private NXOpen.BlockStyler.DoubleBlock fMidZ;
        /// <summary>
        /// Mirrors Data.IsOffsetOfBase. Its update_cb branch writes the Data value back into the
        /// toggle, so a click on it does not change the stored flag.
        /// </summary>
        private NXOpen.BlockStyler.Toggle toggleOffsetOfBase;
        /// <summary>
        /// Base offsets in X and Y. Edits go to Data.BaseOffsetX and Data.BaseOffsetY and also to
        /// the static LastOffsetX and LastOffsetY. LoadData fills these fields from Data, not from
        /// the statics.
        /// </summary>
        private NXOpen.BlockStyler.DoubleBlock fMidOX;
        private NXOpen.BlockStyler.DoubleBlock fMidOY;
        /// <summary>
        /// Bound to Data.BaseConfig.DefatltExtrudHeight. Besides typing, the Up and Down keys
        /// caught in HookCallback step this value by one and rewrite the field.
        /// </summary>
        private NXOpen.BlockStyler.DoubleBlock doubleExtrudHeight;
        private NXOpen.BlockStyler.Table table1;
        private NXOpen.BlockStyler.Label label05;
        private NXOpen.BlockStyler.Label label06;
        private NXOpen.BlockStyler.Label label07;
        private NXOpen.BlockStyler.Label label08;
        /// <summary>
        /// Shape length, width and height. UpDateUISize writes them from Data.ELEShapeLength,
        /// ELEShapeWidth and ELEShapeHeight, and update_cb has no branch that reads them back.
        /// </summary>
        private NXOpen.BlockStyler.DoubleBlock edL;
        private NXOpen.BlockStyler.DoubleBlock edW;
        private NXOpen.BlockStyler.DoubleBlock edH;
        private NXOpen.BlockStyler.Label label09;
        /// <summary>
        /// Base length, width and height. Typing a value marks that dimension as manual in Data
        /// (AutoCalcBaseLength or AutoCalcBaseWidth false, IsManealBaseHeight true) before
        /// Data.CalcRoughcast runs.
        /// </summary>
        private NXOpen.BlockStyler.DoubleBlock baL;
        private NXOpen.BlockStyler.DoubleBlock baW;
        private NXOpen.BlockStyler.DoubleBlock baH;
        private NXOpen.BlockStyler.Label label010;
        /// <summary>
        /// Blank length, width and height. LoadData enables them only when
        /// BaseConfig.IsManualBlankSize is set, and update_cb stores only values greater than zero.
        /// </summary>
        private NXOpen.BlockStyler.DoubleBlock bkL;
        private NXOpen.BlockStyler.DoubleBlock bkW;
        private NXOpen.BlockStyler.DoubleBlock bkH;
        private NXOpen.BlockStyler.Table tableMinDIst;
        private NXOpen.BlockStyler.Label labelBaseDistance;
        /// <summary>
        /// When set, Data.IsGenerateELEbaseOnly is true and the gap template, the table2 group and
        /// the whole tab control are disabled.
        /// </summary>
        private NXOpen.BlockStyler.Toggle toggleOnlyDatum;
        private NXOpen.BlockStyler.Table tableChamfer;
        private NXOpen.BlockStyler.Label label015;
        private NXOpen.BlockStyler.Label label016;
        private NXOpen.BlockStyler.Label labelBaseDistance1;
        private NXOpen.BlockStyler.Label label04;
        private NXOpen.BlockStyler.IntegerBlock integerChamfer;
        private NXOpen.BlockStyler.DoubleBlock doubleRoundCorners;
        /// <summary>
        /// Holds BaseConfig.BaseClampingHeight. update_cb raises any entry below 1 to 1, and
        /// UpDateUISize writes the stored value back, so the field then shows 1.
        /// </summary>
        private NXOpen.BlockStyler.IntegerBlock integerBlankHeight;
        private NXOpen.BlockStyler.Table tableBase;
        private NXOpen.BlockStyler.Label label023;
        /// <summary>
        /// Corner chamfer toggles, copied as a group into Data.LeftTop, RightTop, LeftBot and
        /// RightBot. With BaseConfig.IsUseSingleChamferDirection at most one of them stays checked.
        /// </summary>
        private NXOpen.BlockStyler.Toggle toggleLeftTop;
        private NXOpen.BlockStyler.Toggle toggleRightTop;
        private NXOpen.BlockStyler.Toggle toggleLeftBottom;
        private NXOpen.BlockStyler.Toggle toggleRightBottom;
        /// <summary>
        /// Gap template choice. InitUiData puts "None" as its first member, and LoadData falls back
        /// to member index 0 when the stored template name cannot be matched.
        /// </summary>
        private NXOpen.BlockStyler.Enumeration enumGapTemplate;
        private NXOpen.BlockStyler.Table table2;
        private NXOpen.BlockStyler.Label label013;
        private NXOpen.BlockStyler.Label label011;
        private NXOpen.BlockStyler.Label label012;
        /// <summary>
        /// Rough, semi-finish and finish settings. A change to the rough material is copied to the
        /// semi-finish and finish materials; the other two materials change independently.
        /// </summary>
        private NXOpen.BlockStyler.Toggle useRough;
        private NXOpen.BlockStyler.StringBlock stringRoughMaterials;
        private NXOpen.BlockStyler.IntegerBlock RoughCount;
        private NXOpen.BlockStyler.DoubleBlock RoughGap;
        private NXOpen.BlockStyler.Toggle useSemiFinish;
        private NXOpen.BlockStyler.StringBlock stringSemiFinishMaterials;
        private NXOpen.BlockStyler.IntegerBlock SemiFinishCount;
        private NXOpen.BlockStyler.DoubleBlock SemiFinishGap;
        private NXOpen.BlockStyler.Toggle useFine;
        private NXOpen.BlockStyler.StringBlock stringFinishMaterials;
        private NXOpen.BlockStyler.IntegerBlock FinishCount;
        private NXOpen.BlockStyler.DoubleBlock FinishGap;
        /// <summary>
        /// Edge selection used for the projected discharge area. buttonElectrodeArea is enabled
        /// only while this selection contains at least one Edge.
        /// </summary>
        private NXOpen.BlockStyler.CurveCollector edge_select0;
        private NXOpen.BlockStyler.Button buttonElectrodeArea;
        /// <summary>
        /// The "ActivePage" property is an index. LoadData picks it from BaseConfig.DefaultTabPage
        /// through GetDefaultTabPageIndex, and a successful area calculation switches to index 1.
        /// </summary>
        private NXOpen.BlockStyler.TabControl tabControl;
        private NXOpen.BlockStyler.Group tabPageInfo;
        private NXOpen.BlockStyler.Table table4;
        private NXOpen.BlockStyler.Label label01;
        /// <summary>
        /// Process toggles, each copied into one Data flag. Wire cut, side milling, through, avoid
        /// and lathe are read back from these toggles by AutoFillCraft to build the craft text.
        /// </summary>
        private NXOpen.BlockStyler.Toggle toggleWireCut;
        private NXOpen.BlockStyler.Toggle toggleNcSide;
        private NXOpen.BlockStyler.Toggle toggleCc;
        private NXOpen.BlockStyler.Toggle toggleFitFace;
        private NXOpen.BlockStyler.Toggle toggleJs;
        private NXOpen.BlockStyler.Toggle toggleBl;
        private NXOpen.BlockStyler.Label label014;
        private NXOpen.BlockStyler.Toggle toggleXT;
        private NXOpen.BlockStyler.Toggle toggleCE;
        private NXOpen.BlockStyler.Toggle toggleJM;
        private NXOpen.BlockStyler.Toggle toggleWM;
        private NXOpen.BlockStyler.Toggle toggleKZ;
        private NXOpen.BlockStyler.Toggle toggleQJ;
        private NXOpen.BlockStyler.Button buttonSelectNc;
        private NXOpen.BlockStyler.StringBlock stringNCRemark;
        private NXOpen.BlockStyler.Button buttonSelectEDM;
        private NXOpen.BlockStyler.StringBlock stringEDMRemark;
        private NXOpen.BlockStyler.Button buttonSelectMakeCraft;
        private NXOpen.BlockStyler.StringBlock stringEleMakeCraft;
        private NXOpen.BlockStyler.Group tabPage0;
        private NXOpen.BlockStyler.StringBlock stringRoughness;
        private NXOpen.BlockStyler.StringBlock stringOrbitMode;
        private NXOpen.BlockStyler.StringBlock stringShapeCategory;
        private NXOpen.BlockStyler.StringBlock stringProcessingMethod;
        private NXOpen.BlockStyler.DoubleBlock doubleEDMHeight;
        private NXOpen.BlockStyler.DoubleBlock doubleDimension;
        private NXOpen.BlockStyler.Enumeration enumDesignGapType;
        private NXOpen.BlockStyler.Group tabPage;
        /// <summary>
        /// Controls whether pointFixtureCenterPoint can be edited; the value is stored in
        /// Data.FixtureData.IsModifyFixtureCenterPoint.
        /// </summary>
        private NXOpen.BlockStyler.Toggle toggleModifyNCpoint;
        /// <summary>
        /// LoadData creates a Point in the work part at the computed clamp centre and selects it
        /// here. A later selection updates Data.FixturePoint.
        /// </summary>
        private NXOpen.BlockStyler.SpecifyPoint pointFixtureCenterPoint;
        private NXOpen.BlockStyler.Table table3;
        private NXOpen.BlockStyler.Toggle toggleClampingBlockGen;
        private NXOpen.BlockStyler.Toggle toggleClampingBlockShow;
        private NXOpen.BlockStyler.DoubleBlock ClampL;
        private NXOpen.BlockStyler.DoubleBlock ClampW;
        private NXOpen.BlockStyler.DoubleBlock ClampH;
        private NXOpen.BlockStyler.StringBlock stringClamping;
        private NXOpen.BlockStyler.StringBlock stringClampLengthen;
        private NXOpen.BlockStyler.StringBlock stringEDMHead;
        private NXOpen.BlockStyler.Group tabPage2;
        private NXOpen.BlockStyler.Table table9;
        private NXOpen.BlockStyler.Label labelX1;
        private NXOpen.BlockStyler.Label labelY1;
        private NXOpen.BlockStyler.Label labelZ1;
        private NXOpen.BlockStyler.Label labelCut;
        /// <summary>
        /// Cut datum face positions. LoadData enables X and Y only for axes whose CutDatumX or
        /// CutDatumY is not None, and Z whenever either is set; each edit marks that axis as edited
        /// in Data.
        /// </summary>
        private NXOpen.BlockStyler.DoubleBlock doubleXCut;
        private NXOpen.BlockStyler.DoubleBlock doubleYCut;
        private NXOpen.BlockStyler.DoubleBlock doubleZCut;
        /// <summary>
        /// Turns on editing of the discharge direction. It is disabled by LoadData when a cut datum
        /// is defined on X or Y.
        /// </summary>
        private NXOpen.BlockStyler.Toggle toggleEditDischargeDir;
        private NXOpen.BlockStyler.Table tableSideDirection;
        private NXOpen.BlockStyler.Toggle toggleSideDirectionEDM;
        private NXOpen.BlockStyler.Label label0;
        private NXOpen.BlockStyler.DoubleBlock doubleSideDistance;
        /// <summary>
        /// Side discharge direction type. The enum member index is cast directly to
        /// EDMSideDirectionEnum, and only the ThreeAxis value enables vectorDirection.
        /// </summary>
        private NXOpen.BlockStyler.Enumeration enumSideDirectionEDM;
        private NXOpen.BlockStyler.SpecifyVector vectorDirection;
        private NXOpen.BlockStyler.Group tabPage1;
        private NXOpen.BlockStyler.Table table5;
        private NXOpen.BlockStyler.Label label02;
        private NXOpen.BlockStyler.Toggle toggleIsEleSpecial;
        private NXOpen.BlockStyler.Toggle toggleManualEDM;
        private NXOpen.BlockStyler.Toggle toggleIsGapOffset;
        private NXOpen.BlockStyler.Label label03;
        private NXOpen.BlockStyler.Toggle toggleIsMultiMatrix;
        private NXOpen.BlockStyler.Toggle toggleManualCheckPoint;
        /// <summary>
        /// Tolerance template name. Changing it can set the shape category from the template's
        /// BindShapeCategory, and changing the shape category can set this back the other way.
        /// </summary>
        private NXOpen.BlockStyler.StringBlock stringToleranceTypeName;
        private NXOpen.BlockStyler.StringBlock stringElectrodeResid;
        /// <summary>
        /// Probe stylus list filled from ConfigData.Config.BasicProbeStylus, with an empty string
        /// inserted as the first item.
        /// </summary>
        private NXOpen.BlockStyler.StringBlock stringMeasuringNeedleName;
        private NXOpen.BlockStyler.Separator separator0;
        private NXOpen.BlockStyler.Table table7;
        private NXOpen.BlockStyler.Label label017;
        /// <summary>
        /// Extra widening type and amount. Either edit calls Data.UpdateBaseData(true) and redraws.
        /// </summary>
        private NXOpen.BlockStyler.Enumeration enumExtraWideningOnBothSides;
        private NXOpen.BlockStyler.IntegerBlock integerExtraWideningOnBothSides;
        private NXOpen.BlockStyler.Table table8;
        /// <summary>
        /// Automatic blank size increment flag and step, stored in Data.IsBlackAutoIncremental and
        /// BaseConfig.MaterialSizeIncremental.
        /// </summary>
        private NXOpen.BlockStyler.Toggle toggleBlackAutoIncremental;
        private NXOpen.BlockStyler.IntegerBlock integerBlackAutoIncremental;
        private NXOpen.BlockStyler.Group tabPage3;
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindowSetting;
        private NXOpen.BlockStyler.Toggle toggleShapeInterferenceCheck;
        private NXOpen.BlockStyler.Toggle toggleBaseMaterialInterferenceCheck;
        private NXOpen.BlockStyler.Toggle toggleShapeCheckTheInvertedHook;
        private NXOpen.BlockStyler.Toggle toggleGenerateInterferometricBodies;
        private NXOpen.BlockStyler.Toggle toggleCloseTheLayerAfterCreation;
        private NXOpen.BlockStyler.Toggle toggleCloseCurrentLayerAndOpenCreatedLayer;
        /// <summary>
        /// Stored in BaseConfig.IsHeightIncrementOfMaterialSize; a change reruns Data.CalcRoughcast
        /// and redraws.
        /// </summary>
        private NXOpen.BlockStyler.Toggle toggleHeightIncrementOfBlank;
        private NXOpen.BlockStyler.Toggle toggleCylinder;
        /// <summary>
        /// Turns drawing on or off: on redraws through PreviewBaseBox, off removes the drawn
        /// objects through ClearAllTags.
        /// </summary>
        private NXOpen.BlockStyler.Toggle togglePreview;
        #endregion
        #region Class data
        /// <summary>
        /// 键盘钩子
        /// </summary>
        private KeyboardHook KeyHook;
        /// <summary>
        /// Static, so the last typed base offsets outlive this dialog instance within the same
        /// process. They are written only by the fMidOX and fMidOY branches of update_cb.
        /// </summary>
        public static double LastOffsetX = 0;
        public static double LastOffsetY = 0;
        /// <summary>
        /// 保存最后一次输入的NC备注
        /// </summary>
        public static string LastNCRemark = string.Empty;
        /// <summary>
        /// 保存最后一次输入的放电备注
        /// </summary>
        public static string LastEDMRemark = string.Empty;
        /// <summary>
        /// 保存最后一次输入的制作工艺
        /// </summary>
        public static string LastCraftRemark = string.Empty;
        /// <summary>
        /// 电极数据
        /// </summary>
        public CreateElectrodeBaseData Data { get; set; }
        /// <summary>
        /// 电极绘制与预览
        /// </summary>
        public CreateElectrodeBaseHelper DwgElE { get; set; }
        #endregion
        #region Constructor
        // NX Custom Block UI Styler Dialog
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.CreateElectrodeBaseDialog;
        protected override ResourceManager DlxLableResource => CreateElectrodeBaseRes.ResourceManager;
        /// <summary>
        /// Called by Block Styler before the dialog is shown. The order matters: blocks are bound
        /// first because InitUiData writes list items into them, and the hook is created last.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                // Each FindBlock result is cast to the block type declared for that field; the
                // cast fails at run time if the dialog definition gives that name to a different
                // block type, and the catch below reports it.
                stringEleID = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringEleID");
                integerLayer = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerLayer");
                groupMiddleType = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupMiddleType");
                enumCentred = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumCentred");
                pointElectrodeCenter = (NXOpen.BlockStyler.SpecifyPoint)theDialog.TopBlock.FindBlock("pointElectrodeCenter");
                faceDatumPlane = (NXOpen.BlockStyler.FaceCollector)theDialog.TopBlock.FindBlock("faceDatumPlane");
                faceDatumFace = (NXOpen.BlockStyler.FaceCollector)theDialog.TopBlock.FindBlock("faceDatumFace");
                btClearDatum = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("btClearDatum");
                table = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table");
                labelX = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelX");
                labelY = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelY");
                labelZ = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelZ");
                toggleCoordinateCenterRounding = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleCoordinateCenterRounding");
                fMidX = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("fMidX");
                fMidY = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("fMidY");
                fMidZ = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("fMidZ");
                toggleOffsetOfBase = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleOffsetOfBase");
                fMidOX = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("fMidOX");
                fMidOY = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("fMidOY");
                doubleExtrudHeight = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleExtrudHeight");
                table1 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table1");
                label05 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label05");
                label06 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label06");
                label07 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label07");
                label08 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label08");
                edL = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("edL");
                edW = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("edW");
                edH = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("edH");
                label09 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label09");
                baL = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("baL");
                baW = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("baW");
                baH = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("baH");
                label010 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label010");
                bkL = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("bkL");
                bkW = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("bkW");
                bkH = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("bkH");
                tableMinDIst = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("tableMinDIst");
                labelBaseDistance = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelBaseDistance");
                toggleOnlyDatum = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleOnlyDatum");
                tableChamfer = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("tableChamfer");
                label015 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label015");
                label016 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label016");
                labelBaseDistance1 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelBaseDistance1");
                label04 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label04");
                integerChamfer = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerChamfer");
                doubleRoundCorners = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleRoundCorners");
                integerBlankHeight = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerBlankHeight");
                tableBase = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("tableBase");
                label023 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label023");
                toggleLeftTop = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleLeftTop");
                toggleRightTop = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleRightTop");
                toggleLeftBottom = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleLeftBottom");
                toggleRightBottom = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleRightBottom");
                enumGapTemplate = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumGapTemplate");
                table2 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table2");
                label013 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label013");
                label011 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label011");
                label012 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label012");
                useRough = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("useRough");
                stringRoughMaterials = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringRoughMaterials");
                RoughCount = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("RoughCount");
                RoughGap = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("RoughGap");
                useSemiFinish = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("useSemiFinish");
                stringSemiFinishMaterials = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringSemiFinishMaterials");
                SemiFinishCount = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("SemiFinishCount");
                SemiFinishGap = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("SemiFinishGap");
                useFine = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("useFine");
                stringFinishMaterials = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringFinishMaterials");
                FinishCount = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("FinishCount");
                FinishGap = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("FinishGap");
                edge_select0 = (NXOpen.BlockStyler.CurveCollector)theDialog.TopBlock.FindBlock("edge_select0");
                buttonElectrodeArea = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonElectrodeArea");
                tabControl = (NXOpen.BlockStyler.TabControl)theDialog.TopBlock.FindBlock("tabControl");
                tabPageInfo = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPageInfo");
                table4 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table4");
                label01 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label01");
                toggleWireCut = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleWireCut");
                toggleNcSide = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleNcSide");
                toggleCc = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleCc");
                toggleFitFace = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleFitFace");
                toggleJs = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleJs");
                toggleBl = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleBl");
                label014 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label014");
                toggleXT = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleXT");
                toggleCE = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleCE");
                toggleJM = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleJM");
                toggleWM = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleWM");
                toggleKZ = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleKZ");
                toggleQJ = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleQJ");
                buttonSelectNc = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSelectNc");
                stringNCRemark = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringNCRemark");
                buttonSelectEDM = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSelectEDM");
                stringEDMRemark = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringEDMRemark");
                buttonSelectMakeCraft = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSelectMakeCraft");
                stringEleMakeCraft = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringEleMakeCraft");
                tabPage0 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage0");
                stringRoughness = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringRoughness");
                stringOrbitMode = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringOrbitMode");
                stringShapeCategory = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringShapeCategory");
                stringProcessingMethod = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringProcessingMethod");
                doubleEDMHeight = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleEDMHeight");
                doubleDimension = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleDimension");
                enumDesignGapType = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumDesignGapType");
                tabPage = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage");
                toggleModifyNCpoint = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleModifyNCpoint");
                pointFixtureCenterPoint = (NXOpen.BlockStyler.SpecifyPoint)theDialog.TopBlock.FindBlock("pointFixtureCenterPoint");
                table3 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table3");
                toggleClampingBlockGen = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleClampingBlockGen");
                toggleClampingBlockShow = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleClampingBlockShow");
                ClampL = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("ClampL");
                ClampW = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("ClampW");
                ClampH = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("ClampH");
                stringClamping = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringClamping");
                stringClampLengthen = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringClampLengthen");
                stringEDMHead = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringEDMHead");
                tabPage2 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage2");
                table9 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table9");
                labelX1 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelX1");
                labelY1 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelY1");
                labelZ1 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelZ1");
                labelCut = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelCut");
                doubleXCut = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleXCut");
                doubleYCut = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleYCut");
                doubleZCut = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleZCut");
                toggleEditDischargeDir = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleEditDischargeDir");
                tableSideDirection = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("tableSideDirection");
                toggleSideDirectionEDM = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleSideDirectionEDM");
                label0 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label0");
                doubleSideDistance = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleSideDistance");
                enumSideDirectionEDM = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumSideDirectionEDM");
                vectorDirection = (NXOpen.BlockStyler.SpecifyVector)theDialog.TopBlock.FindBlock("vectorDirection");
                tabPage1 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage1");
                table5 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table5");
                label02 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label02");
                toggleIsEleSpecial = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleIsEleSpecial");
                toggleManualEDM = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleManualEDM");
                toggleIsGapOffset = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleIsGapOffset");
                label03 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label03");
                toggleIsMultiMatrix = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleIsMultiMatrix");
                toggleManualCheckPoint = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleManualCheckPoint");
                stringToleranceTypeName = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringToleranceTypeName");
                stringElectrodeResid = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringElectrodeResid");
                stringMeasuringNeedleName = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringMeasuringNeedleName");
                separator0 = (NXOpen.BlockStyler.Separator)theDialog.TopBlock.FindBlock("separator0");
                table7 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table7");
                label017 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label017");
                enumExtraWideningOnBothSides = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumExtraWideningOnBothSides");
                integerExtraWideningOnBothSides = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerExtraWideningOnBothSides");
                table8 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table8");
                toggleBlackAutoIncremental = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleBlackAutoIncremental");
                integerBlackAutoIncremental = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerBlackAutoIncremental");
                tabPage3 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage3");
                scrolledWindowSetting = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindowSetting");
                toggleShapeInterferenceCheck = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleShapeInterferenceCheck");
                toggleBaseMaterialInterferenceCheck = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleBaseMaterialInterferenceCheck");
                toggleShapeCheckTheInvertedHook = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleShapeCheckTheInvertedHook");
                toggleGenerateInterferometricBodies = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleGenerateInterferometricBodies");
                toggleCloseTheLayerAfterCreation = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleCloseTheLayerAfterCreation");
                toggleCloseCurrentLayerAndOpenCreatedLayer = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleCloseCurrentLayerAndOpenCreatedLayer");
                toggleHeightIncrementOfBlank = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleHeightIncrementOfBlank");
                toggleCylinder = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleCylinder");
                togglePreview = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("togglePreview");
                // ------------------
                InitUiData();

                // 初始化键盘钩子并注册回调
                KeyHook = new KeyboardHook();
                // The hook is only created and subscribed here. It starts delivering keys when
                // dialogShown_cb calls Install, and apply_cb and Cancel_cb uninstall it.
                KeyHook.HookCallBackKeyEvent += HookCallback;

            }
            catch (Exception ex)
            {
                // Any failure while binding or filling lists is shown to the user with the full
                // exception text instead of being thrown back to NX.
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// 添加动态UI数据
        /// </summary>
        private void InitUiData()
        {
            // Fills the drop-down lists and combo options from DefaultElectrodeBaseConfig. Each
            // text list is split on ";" and ",", and items that are empty or already present are
            // skipped, so the first spelling of a duplicate wins.
            ElectrodeBaseConfig dConfig = ConfigData.Config.DefaultElectrodeBaseConfig;

            // 匹配模板类型:
            List<string> templates = new List<string>();
            // 添加一个非空值
            templates.Add("None");
            // "None" goes first so the gap template enumeration always has a member even when no
            // named template exists; names that are empty or repeat an earlier one are skipped.
            foreach (ElectrodeGapTemplate eleTemplate in dConfig.ElectrodeGapTemplates)
            {
                if (string.IsNullOrEmpty(eleTemplate.Name) || templates.Contains(eleTemplate.Name))
                {
                    continue;
                }
                templates.Add(eleTemplate.Name);
            }
            //这一段代码的作用是：根据模板名称的总长度动态调整UI控件（如下拉框）的列数，使其能够合理地显示所有模板名称。
            int totalWidth = 25;  // 总宽度阈值
            int currentWidth = 0;
            int Datalength = 0;
            // UGII_LANG is compared in lower case, so "SIMPL_CHINESE" and "simpl_chinese" both
            // select the narrower threshold of 12; a missing variable is treated as an empty
            // string and falls to 25.
            string languageCode = Environment.GetEnvironmentVariable("UGII_LANG"); // 获取当前环境的语言代码。
            switch ((languageCode ?? string.Empty).ToLower())
            {
                case "simpl_chinese":
                    totalWidth = 12;  // 简体中文的宽度阈值
                    break;
                case "japanese":
                    totalWidth = 12;  // 日语的宽度阈值
                    break;
                default:
                    totalWidth = 25;  // 其他语言的默认宽度阈值
                    break;
            }
            // Counts names, including the one that crosses the threshold, until their summed
            // length reaches it. Example with threshold 25 and seven names of four characters
            // each: the sums run 4, 8, 12, 16, 20, 24, 28, so the loop stops at the seventh and
            // Datalength is 7.
            foreach (var item in templates)
            {
                Datalength++;                 // 统计当前长度
                currentWidth += item.Length;  // 计算当前总长度
                // 确定集合长度
                if (currentWidth >= totalWidth)
                {
                    break;
                }
            }
            // Fewer than four columns is raised to four. Example: names "None" and "A1" under
            // threshold 12 sum to 6, the loop ends after two names, and Datalength becomes 4.
            if (Datalength < 4)
            {
                Datalength = 4;
            }
            enumGapTemplate.GetProperties().SetInteger("NumberOfColumns", Datalength);
            //---------

            enumGapTemplate.GetProperties().SetEnumMembers("Value", templates.ToArray());
            // The same list is reused for tolerance template names. Unlike the gap templates, no
            // "None" entry is added, so this list can be empty.
            templates.Clear();
            foreach (var eleTemplate in dConfig.ElectrodeToleranceTemplates)
            {
                if (string.IsNullOrEmpty(eleTemplate.Name) || templates.Contains(eleTemplate.Name))
                {
                    continue;
                }
                templates.Add(eleTemplate.Name);
            }
            stringToleranceTypeName.GetProperties().SetStrings("ListItems", templates.ToArray());

            // 材料
            templates.Clear();
            // Items are not trimmed, so "Cu; Gr" gives "Cu" and " Gr" with a leading space, and
            // those count as different from "Gr" in the duplicate check.
            foreach (var item in dConfig.ElectrodeMaterialsBaseInformation.Split(new string[] { ";", ",", }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || templates.Contains(item))
                {
                    continue;
                }
                templates.Add(item);
            }
            // The one material list is offered to all three stages, so rough, semi-finish and
            // finish choose from the same names.
            stringRoughMaterials.GetProperties().SetStrings("ListItems", templates.ToArray());
            stringSemiFinishMaterials.GetProperties().SetStrings("ListItems", templates.ToArray());
            stringFinishMaterials.GetProperties().SetStrings("ListItems", templates.ToArray());

            // Each gap combo gets the values parsed from its config text. When the text yields no
            // number, the combo gets a single fallback value: -0.15 for rough, -0.10 for
            // semi-finish and -0.07 for finish.
            RoughGap.GetProperties().SetDoubleVector(
                "ComboOptions",
                ParseGapOptions(dConfig.RoughGapBaseInformation, -0.15));
            SemiFinishGap.GetProperties().SetDoubleVector(
                "ComboOptions",
                ParseGapOptions(dConfig.SemiFinishGapBaseInformation, -0.10));
            FinishGap.GetProperties().SetDoubleVector(
                "ComboOptions",
                ParseGapOptions(dConfig.FineGapBaseInformation, -0.07));

            // 轨迹弹性模式
            templates.Clear();
            // Orbit mode, processing method, shape category and roughness lists are built the same
            // way as the materials: split, skip empty or repeated items, then set as ListItems.
            foreach (var item in dConfig.OrbitModeBase.Split(new string[] { ";", ",", }, System.StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || templates.Contains(item))
                {
                    continue;
                }
                templates.Add(item);
            }
            stringOrbitMode.GetProperties().SetStrings("ListItems", templates.ToArray());
            // 加工方式
            templates.Clear();
            foreach (var item in dConfig.ProcessingMethodBase.Split(new string[] { ";", ",", }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || templates.Contains(item))
                {
                    continue;
                }
                templates.Add(item);
            }
            stringProcessingMethod.GetProperties().SetStrings("ListItems", templates.ToArray());

            // 形状类别
            templates.Clear();
            foreach (var item in dConfig.ShapeCategoryBase.Split(new string[] { ";", ",", }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || templates.Contains(item))
                {
                    continue;
                }
                templates.Add(item);
            }
            stringShapeCategory.GetProperties().SetStrings("ListItems", templates.ToArray());


            // 粗度
            templates.Clear();
            foreach (var item in dConfig.RoughnesBase.Split(new string[] { ";", ",", }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || templates.Contains(item))
                {
                    continue;
                }
                templates.Add(item);
            }
            stringRoughness.GetProperties().SetStrings("ListItems", templates.ToArray());

            // Fixture, extension pole and EDM head lists are set only when a default fixture
            // template exists. Each starts with "None" and takes the names in template order
            // without removing duplicates.
            if (dConfig.DefaultFixtureTemplate != null)
            {
                // 碳条夹紧
                templates.Clear();
                templates.Add("None");
                foreach (var item in dConfig.DefaultFixtureTemplate.ElectrodeFixtures)
                {
                    templates.Add(item.Name);
                }
                stringClamping.GetProperties().SetStrings("ListItems", templates.ToArray());

                // 碳条夹紧加长杆
                templates.Clear();
                templates.Add("None");
                foreach (var item in dConfig.DefaultFixtureTemplate.LongPoles)
                {
                    templates.Add(item.Name);
                }
                stringClampLengthen.GetProperties().SetStrings("ListItems", templates.ToArray());

                // 碳条夹紧电极头
                templates.Clear();
                templates.Add("None");
                foreach (var item in dConfig.DefaultFixtureTemplate.EDM_Heads)
                {
                    templates.Add(item.Name);
                }
                stringEDMHead.GetProperties().SetStrings("ListItems", templates.ToArray());
            }
            // 加工测针
            templates = ConfigData.Config.BasicProbeStylus.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // The leading empty item lets the stylus field be left blank; this list is rebuilt
            // from a new split and does not skip repeated names.
            templates.Insert(0, "");  // 默认值为空
            stringMeasuringNeedleName.GetProperties().SetStrings("ListItems", templates.ToArray());
            // 设计缝隙
            templates.Clear();
            // Display names are taken in Enum.GetValues order, which sorts by numeric value.
            // update_cb and LoadData convert between DesignOffsetEnums and the selected member by
            // a plain integer cast, so the list position must equal the enum value.
            Type type = typeof(DesignOffsetEnums);
            foreach (var item in Enum.GetValues(type))
            {
                string dispName = PubClass.GetItemDispName(type.GetField(item.ToString()));
                templates.Add(dispName);
            }
            enumDesignGapType.GetProperties().SetEnumMembers("Value", templates.ToArray());
            // The group holding the centring choice is hidden from the start.
            groupMiddleType.Show = false;
        }

        /// <summary>
        /// Parses a ";"- or ","-separated list of gap values for a combo box. Example: "-0.15;
        /// -0.1,-0.10" gives -0.15 and -0.1, since "-0.10" parses to the same double and is
        /// dropped; "abc" or an empty text gives just defaultValue.
        /// </summary>
        internal static double[] ParseGapOptions(string configValue, double defaultValue)
        {
            List<double> values = new List<double>();
            // A null config value is treated as empty. Because "," is a separator, no item can
            // contain a comma, so each piece is a single number or text.
            string[] items = (configValue ?? string.Empty).Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string item in items)
            {
                double parsedValue;
                // 先尝试固定英文小数点，再尝试系统设置值。
                if ((double.TryParse(item.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out parsedValue)
                    || double.TryParse(item.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out parsedValue))
                    && !values.Contains(parsedValue))
                {
                    // Duplicates are found by exact double equality after parsing, and the first
                    // occurrence keeps its place in the list.
                    values.Add(parsedValue);
                }
            }

            // An empty result would leave the combo without options, so the fallback value is
            // returned as the only entry.
            if (values.Count == 0)
            {
                values.Add(defaultValue);
            }
            return values.ToArray();
        }

        /// <summary>
        /// Casts the configured page to its integer value and keeps it only within 0 to 5. Example:
        /// a value of 7 or -1 returns 0, the first page.
        /// </summary>
        internal static int GetDefaultTabPageIndex(ElectrodeBaseDefaultTabPageEnum tabPage)
        {
            int index = (int)tabPage;
            return index >= 0 && index <= 5 ? index : 0;
        }

        public override int apply_cb()
        {
            // IsApplyed is set first, and the hook is uninstalled before ReadData, which copies
            // the final UI values into Data. If no base box has been drawn yet (EleGDI is null),
            // one is drawn before returning.
            DwgElE.IsApplyed = true;
            KeyHook.Uninstall();
            ReadData();
            if (DwgElE.EleGDI == null)
            {
                DwgElE.PreviewBaseBox();
            }
            return 0;
        }

        /// <summary>
        /// Removes the hook first so no arrow key can change the extrude height while the dialog
        /// closes, then deletes the drawn preview objects and clears IsApplyed before the base
        /// class handles the cancel.
        /// </summary>
        public override int Cancel_cb()
        {
            KeyHook.Uninstall();
            DwgElE.ClearAllTags();
            DwgElE.IsApplyed = false;
            return base.Cancel_cb();
        }

        /// <summary>
        /// Runs once the dialog is on screen. The hook is installed and a preview drawn before
        /// LoadData, and LoadData itself can redraw again as it writes sizes and chamfer corners.
        /// </summary>
        public override void dialogShown_cb()
        {
            KeyHook.Install();
            DwgElE.PreviewBaseBox();
            DwgElE.FirstDatumBodyInterferenceCheck();
            LoadData();
        }

        /// <summary>
        /// Handles one changed block per call by matching it against the bound fields in order.
        /// Size-related branches follow one pattern: store the value in Data, recalculate, redraw
        /// with PreviewBaseBox and refresh the size fields with UpDateUISize.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == stringEleID)
                {
                    Data.ElectrodeId = stringEleID.GetProperties().GetString("Value");
                }
                else if (block == integerLayer)
                {
                    Data.EleLayer = integerLayer.GetProperties().GetInteger("Value");
                }
                else if (block == toggleCoordinateCenterRounding)
                {
                    // Rounding changes the centre, so XY is recalculated and base data rebuilt
                    // before the fields are refreshed and the preview redrawn.
                    Data.BaseConfig.DefatltCoordinateCenterRounding = toggleCoordinateCenterRounding.GetProperties().GetLogical("Value");
                    Data.CalcXY();
                    Data.UpdateBaseData(true);
                    UpDateUISize();
                    DwgElE.PreviewBaseBox();
                }
                else if (block == fMidX)
                {
                    // X and Y centre edits move the fixture centre point and redraw, but do not
                    // call UpDateUISize, so other size fields are not rewritten here.
                    Data.XC = fMidX.GetProperties().GetDouble("Value");
                    Data.UpdateFixtureCenterPoint();
                    DwgElE.PreviewBaseBox();
                }
                else if (block == fMidY)
                {
                    Data.YC = fMidY.GetProperties().GetDouble("Value");
                    Data.UpdateFixtureCenterPoint();
                    DwgElE.PreviewBaseBox();
                }
                else if (block == fMidZ)
                {
                    // A Z change also reruns CalcRoughcast and updates the minimum base-to-part
                    // distance label, which is formatted to two decimals with "n2", e.g. 3.456
                    // shows as 3.46.
                    Data.ZC = fMidZ.GetProperties().GetDouble("Value");
                    Data.UpdateFixtureCenterPoint();
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    labelBaseDistance.GetProperties().SetString("Label", string.Format(CreateElectrodeBaseRes.Min_dist_from_datum_base_to_part, Data.BaseToPartMinDistance.ToString("n2")));
                    UpDateUISize();
                }
                else if (block == toggleOffsetOfBase)
                {
                    // Writes Data.IsOffsetOfBase back into the toggle, so the toggle reflects Data
                    // rather than the user's click.
                    toggleOffsetOfBase.GetProperties().SetLogical("Value", Data.IsOffsetOfBase);
                }
                else if (block == fMidOX)
                {
                    // The offset goes both to the static LastOffsetX and to Data, then base data
                    // is rebuilt with UpdateBaseData(true) before the fields and preview are
                    // refreshed.
                    LastOffsetX = fMidOX.GetProperties().GetDouble("Value");
                    Data.BaseOffsetX = LastOffsetX;
                    Data.UpdateBaseData(true);
                    UpDateUISize();
                    DwgElE.PreviewBaseBox();
                }
                else if (block == fMidOY)
                {
                    LastOffsetY = fMidOY.GetProperties().GetDouble("Value");
                    Data.BaseOffsetY = LastOffsetY;
                    Data.UpdateBaseData(true);
                    UpDateUISize();
                    DwgElE.PreviewBaseBox();
                }
                else if (block == doubleExtrudHeight)
                {
                    // Same value the Up and Down keys change in HookCallback; both paths rerun
                    // CalcRoughcast, redraw and refresh the sizes.
                    Data.BaseConfig.DefatltExtrudHeight = doubleExtrudHeight.GetProperties().GetDouble("Value");
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == baL)
                {
                    // Clearing AutoCalcBaseLength before CalcRoughcast marks the typed length as
                    // manual; baW and baH follow the same order with their own flags.
                    Data.BaseLength = baL.GetProperties().GetDouble("Value");
                    Data.AutoCalcBaseLength = false;
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == baW)
                {
                    Data.BaseWidth = baW.GetProperties().GetDouble("Value");
                    Data.AutoCalcBaseWidth = false;
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == baH)
                {
                    // IsManealBaseHeight is set so the typed height counts as manual. UpDateUISize
                    // may later read baH again when IsUsePreviousBaseHeight is on.
                    Data.BaseHeight = baH.GetProperties().GetDouble("Value");
                    Data.IsManealBaseHeight = true;
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == bkL)
                {
                    // Blank edits are read only in manual blank size mode. A value of zero or
                    // below is ignored: Data.BlankLength stays as it was and the field keeps the
                    // typed number until the next UpDateUISize.
                    if (Data.BaseConfig.IsManualBlankSize)
                    {
                        double blankLength = bkL.GetProperties().GetDouble("Value");
                        if (blankLength > 0.0)
                        {
                            Data.BlankLength = blankLength;
                            Data.IsManualBlankLength = true;
                            Data.CalcRoughcast();
                            DwgElE.PreviewBaseBox();
                            UpDateUISize();
                        }
                    }
                }
                else if (block == bkW)
                {
                    if (Data.BaseConfig.IsManualBlankSize)
                    {
                        double blankWidth = bkW.GetProperties().GetDouble("Value");
                        if (blankWidth > 0.0)
                        {
                            Data.BlankWidth = blankWidth;
                            Data.IsManualBlankWidth = true;
                            Data.CalcRoughcast();
                            DwgElE.PreviewBaseBox();
                            UpDateUISize();
                        }
                    }
                }
                else if (block == bkH)
                {
                    if (Data.BaseConfig.IsManualBlankSize)
                    {
                        double blankHeight = bkH.GetProperties().GetDouble("Value");
                        if (blankHeight > 0.0)
                        {
                            Data.BlankHeight = blankHeight;
                            Data.IsManualBlankHeight = true;
                            Data.CalcRoughcast();
                            DwgElE.PreviewBaseBox();
                            UpDateUISize();
                        }
                    }
                }
                else if (block == doubleRoundCorners)
                {
                    Data.BaseConfig.RoundedCorner = doubleRoundCorners.GetProperties().GetDouble("Value");
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == integerBlankHeight)
                {
                    // Example: entering 0 or -3 stores 1 in BaseConfig.BaseClampingHeight;
                    // UpDateUISize then writes 1 back into the field.
                    int clampingHeight = integerBlankHeight.GetProperties().GetInteger("Value");
                    if (clampingHeight < 1)
                    {
                        clampingHeight = 1;
                    }
                    Data.BaseConfig.BaseClampingHeight = clampingHeight;
                    Data.IsManealClampHeight = true;
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == toggleLeftTop || block == toggleRightTop || block == toggleLeftBottom || block == toggleRightBottom)
                {
                    // 只允许单一倒角方向
                    if (Data.BaseConfig.IsUseSingleChamferDirection)
                    {
                        // In single-direction mode the clicked toggle's new state is saved, all
                        // four are cleared, and that one state is restored. Example: LeftTop on,
                        // user checks RightBottom, result is RightBottom only; unchecking the one
                        // checked corner leaves all four off.
                        bool isChecked = block.GetProperties().GetLogical("Value");
                        toggleLeftTop.GetProperties().SetLogical("Value", false);
                        toggleRightTop.GetProperties().SetLogical("Value", false);
                        toggleLeftBottom.GetProperties().SetLogical("Value", false);
                        toggleRightBottom.GetProperties().SetLogical("Value", false);
                        block.GetProperties().SetLogical("Value", isChecked);
                    }
                    // All four corners are copied into Data on every corner click, whether or not
                    // single-direction mode is on.
                    Data.LeftTop = toggleLeftTop.GetProperties().GetLogical("Value");
                    Data.RightTop = toggleRightTop.GetProperties().GetLogical("Value");
                    Data.LeftBot = toggleLeftBottom.GetProperties().GetLogical("Value");
                    Data.RightBot = toggleRightBottom.GetProperties().GetLogical("Value");
                    DwgElE.PreviewBaseBox();
                }
                else if (block == enumGapTemplate)
                {
                    // The selected member's text becomes Data.DefaultGapTemplate. If Data then
                    // holds no template object, the config's last used template is taken and read
                    // into Data before the template values are written to the fields.
                    Data.DefaultGapTemplate = enumGapTemplate.GetProperties().GetEnumAsString("Value");
                    if (Data.DefaultElectrodeGapTemplate == null)
                    {
                        Data.DefaultElectrodeGapTemplate = ConfigData.Config.DefaultElectrodeBaseConfig.LastElectrodeGapTemplate;
                        Data.ReadGapTemplate();
                    }
                    UpdateUIGapTemplateData();
                }
                else if (block == useRough)
                {
                    Data.UseRough = useRough.GetProperties().GetLogical("Value");
                    ChangeMaterial();
                }
                else if (block == stringRoughMaterials)
                {
                    // The rough material is copied to the semi-finish and finish materials and
                    // shown in their fields, before the material state is refreshed and sizes
                    // recalculated.
                    Data.RoughMaterial = stringRoughMaterials.GetProperties().GetString("Value");
                    Data.SeimiMaterial = Data.RoughMaterial;
                    Data.FineMaterial = Data.RoughMaterial;
                    stringSemiFinishMaterials.GetProperties().SetString("Value", Data.SeimiMaterial);
                    stringFinishMaterials.GetProperties().SetString("Value", Data.FineMaterial);
                    Data.ChangeMaterialState();
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == RoughCount)
                {
                    // Counts and gaps are stored in Data only; they do not trigger a recalculation
                    // or redraw.
                    Data.RoughCount = RoughCount.GetProperties().GetInteger("Value");
                }
                else if (block == RoughGap)
                {
                    Data.RoughGap = RoughGap.GetProperties().GetDouble("Value");
                }
                else if (block == useSemiFinish)
                {
                    Data.UseSemiFinish = useSemiFinish.GetProperties().GetLogical("Value");
                    ChangeMaterial();
                }
                else if (block == stringSemiFinishMaterials)
                {
                    // Semi-finish and finish materials go through ChangeMaterial, which reads both
                    // of those fields again, so only the rough material is copied to the others.
                    Data.SeimiMaterial = stringSemiFinishMaterials.GetProperties().GetString("Value");
                    ChangeMaterial();
                }
                else if (block == SemiFinishCount)
                {
                    Data.SeimiCount = SemiFinishCount.GetProperties().GetInteger("Value");
                }
                else if (block == SemiFinishGap)
                {
                    Data.SeimiGap = SemiFinishGap.GetProperties().GetDouble("Value");
                }
                else if (block == useFine)
                {
                    Data.UseFine = useFine.GetProperties().GetLogical("Value");
                    ChangeMaterial();
                }
                else if (block == stringFinishMaterials)
                {
                    Data.FineMaterial = stringFinishMaterials.GetProperties().GetString("Value");
                    ChangeMaterial();
                }
                else if (block == FinishCount)
                {
                    Data.FineCount = FinishCount.GetProperties().GetInteger("Value");
                }
                else if (block == FinishGap)
                {
                    Data.FineGap = FinishGap.GetProperties().GetDouble("Value");
                }
                else if (block == edge_select0)
                {
                    // A null selection is treated as empty; the button is enabled only if at least
                    // one selected object is an Edge.
                    buttonElectrodeArea.Enable = (edge_select0.GetSelectedObjects() ?? Array.Empty<TaggedObject>())
                        .OfType<Edge>()
                        .Any();
                }
                else if (block == buttonElectrodeArea)
                {
                    // The tab switches to page index 1 only when the area could be calculated; on
                    // failure a warning was already shown and the page stays.
                    if (UpdateProjectedDischargeArea())
                    {
                        tabControl.GetProperties().SetInteger("ActivePage", 1);
                    }
                }
                else if (block == toggleWireCut)
                {
                    // Wire cut, side milling, avoid and through each change the base height
                    // through ChangeBaseHeight, recalculate, redraw, refresh sizes and rebuild the
                    // craft text.
                    Data.IsWireCut = toggleWireCut.GetProperties().GetLogical("Value");
                    Data.ChangeBaseHeight();
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                    AutoFillCraft();
                }
                else if (block == toggleNcSide)
                {
                    Data.IsSideMilligng = toggleNcSide.GetProperties().GetLogical("Value");
                    Data.ChangeBaseHeight();
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                    AutoFillCraft();
                }
                else if (block == toggleCc)
                {
                    Data.IsInsertIt = toggleCc.GetProperties().GetLogical("Value");
                }
                else if (block == toggleFitFace)
                {
                    Data.IsFitFace = toggleFitFace.GetProperties().GetLogical("Value");
                }
                else if (block == toggleJs)
                {
                    Data.IsSmooth = toggleJs.GetProperties().GetLogical("Value");
                }
                else if (block == toggleBl)
                {
                    Data.IsAvoid = toggleBl.GetProperties().GetLogical("Value");
                    Data.ChangeBaseHeight();
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    // Passing false makes UpDateUISize write Data.BaseHeight into baH instead of
                    // adopting the height already in the field, so the height from
                    // ChangeBaseHeight is what shows.
                    UpDateUISize(false);
                    AutoFillCraft();
                }
                else if (block == toggleXT)
                {
                    Data.IsThrough = toggleXT.GetProperties().GetLogical("Value");
                    Data.ChangeBaseHeight();
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                    AutoFillCraft();
                }
                else if (block == toggleCE)
                {
                    // Lathe and lettering store their flag and rebuild the craft text without any
                    // size recalculation.
                    Data.IsLathe = toggleCE.GetProperties().GetLogical("Value");
                    AutoFillCraft();
                }
                else if (block == toggleJM)
                {
                    Data.IsMirrorFace = toggleJM.GetProperties().GetLogical("Value");
                }
                else if (block == toggleWM)
                {
                    Data.IsTexture = toggleWM.GetProperties().GetLogical("Value");
                }
                else if (block == toggleKZ)
                {
                    Data.IsLettering = toggleKZ.GetProperties().GetLogical("Value");
                    AutoFillCraft();
                }
                else if (block == toggleQJ)
                {
                    Data.IsClearCorner = toggleQJ.GetProperties().GetLogical("Value");
                }
                else if (block == buttonSelectNc)
                {
                    // The remark picker starts from the current field text. Data takes whatever it
                    // returns, while the field is rewritten only when the result is not empty;
                    // ReadData reads the field again at apply.
                    string remark = stringNCRemark.GetProperties().GetString("WideValue");
                    remark = ElectrodeRemark.GetRemark(RemarkTypeEnum.NC, remark);
                    Data.NCRemark = remark;
                    if (!string.IsNullOrEmpty(remark))
                    {
                        stringNCRemark.GetProperties().SetString("WideValue", remark);
                    }
                }
                else if (block == stringNCRemark)
                {
                    // Typed remark text is read from "WideValue", the same property the pickers
                    // and LoadData write.
                    Data.NCRemark = stringNCRemark.GetProperties().GetString("WideValue");
                }
                else if (block == buttonSelectEDM)
                {
                    string remark = stringEDMRemark.GetProperties().GetString("WideValue");
                    remark = ElectrodeRemark.GetRemark(RemarkTypeEnum.EDM, remark);
                    Data.EDMReamrk = remark;
                    if (!string.IsNullOrEmpty(remark))
                    {
                        stringEDMRemark.GetProperties().SetString("WideValue", remark);
                    }
                }
                else if (block == stringEDMRemark)
                {
                    Data.EDMReamrk = stringEDMRemark.GetProperties().GetString("WideValue");
                }
                else if (block == buttonSelectMakeCraft)
                {
                    string remark = stringEleMakeCraft.GetProperties().GetString("WideValue");
                    remark = ElectrodeRemark.GetRemark(RemarkTypeEnum.Craft, remark);
                    Data.ELEMakeCraft = remark;
                    if (!string.IsNullOrEmpty(remark))
                    {
                        stringEleMakeCraft.GetProperties().SetString("WideValue", remark);
                    }
                }
                else if (block == stringEleMakeCraft)
                {
                    Data.ELEMakeCraft = stringEleMakeCraft.GetProperties().GetString("WideValue");
                }
                else if (block == stringOrbitMode)
                {
                    // Orbit mode, shape category, roughness and processing method are read as
                    // "WideValue" text.
                    Data.OrbitMode = stringOrbitMode.GetProperties().GetString("WideValue");
                }
                else if (block == stringShapeCategory)
                {
                    Data.ShapeCategory = stringShapeCategory.GetProperties().GetString("WideValue");
                    // 根据形状类别匹配公差模板
                    var ConfigInfo = ConfigData.Config.DefaultElectrodeBaseConfig;
                    // The first tolerance template bound to the chosen shape category, if it has a
                    // name, becomes Data.ToleranceType and is shown; with no match the tolerance
                    // type is left unchanged.
                    var template = ConfigInfo.ElectrodeToleranceTemplates.FirstOrDefault(t => t.BindShapeCategory == Data.ShapeCategory);
                    if (template != null && !string.IsNullOrEmpty(template.Name))
                    {
                        Data.ToleranceType = template.Name;
                        stringToleranceTypeName.GetProperties().SetString("WideValue", Data.ToleranceType);
                    }
                }
                else if (block == stringRoughness)
                {
                    Data.Roughness = stringRoughness.GetProperties().GetString("WideValue");
                }
                else if (block == stringProcessingMethod)
                {
                    Data.ProcessingMethod = stringProcessingMethod.GetProperties().GetString("WideValue");
                }
                else if (block == doubleEDMHeight)
                {
                    Data.EDMRemainingHeight = doubleEDMHeight.GetProperties().GetDouble("Value");
                }
                else if (block == doubleDimension)
                {
                    Data.DischargeArea = doubleDimension.GetProperties().GetDouble("Value");
                    // A typed discharge area can select a roughness; the roughness field is
                    // rewritten only when the match reports a change.
                    if (Data.AutoMatchRoughnessByProjectedArea())
                    {
                        stringRoughness.GetProperties().SetString("WideValue", Data.Roughness);
                    }
                }
                else if (block == enumDesignGapType)
                {
                    // The member index is cast straight to DesignOffsetEnums, relying on the list
                    // order built in InitUiData.
                    Data.DesignGapType = (DesignOffsetEnums)enumDesignGapType.GetProperties().GetEnum("Value");
                }
                else if (block == toggleEditDischargeDir)
                {
                    Data.IsEDMDirection = toggleEditDischargeDir.GetProperties().GetLogical("Value");
                    // Enabling direction editing can switch on the retract direction preview
                    // through UIChangeenumSideDirectionEDMEnable, then the vector block's enable
                    // state is recomputed.
                    UIChangeenumSideDirectionEDMEnable();
                    UIChangeVectorDirectionEnable();
                }
                else if (block == enumSideDirectionEDM)
                {
                    Data.SideDirectionType = (EDMSideDirectionEnum)enumSideDirectionEDM.GetProperties().GetEnum("Value");
                    UIChangeVectorDirectionEnable();
                    // After the type changes the distance field is reloaded from
                    // Data.ProcessingRetractDistance and the direction preview redrawn.
                    doubleSideDistance.GetProperties().SetDouble("Value", Data.ProcessingRetractDistance);
                    DwgElE.PreviewEDMDirection();
                }
                else if (block == toggleSideDirectionEDM)
                {
                    Data.IsPreviewDischargeRetractDirection = toggleSideDirectionEDM.GetProperties().GetLogical("Value");
                    DwgElE.PreviewEDMDirection();
                }
                else if (block == doubleSideDistance)
                {
                    // Distance and vector edits only update Data and redraw the direction preview;
                    // no base sizes are recalculated.
                    Data.ProcessingRetractDistance = doubleSideDistance.GetProperties().GetDouble("Value");
                    DwgElE.PreviewEDMDirection();
                }
                else if (block == vectorDirection)
                {
                    Data.Zvector3d = vectorDirection.GetProperties().GetVector("Vector");
                    DwgElE.PreviewEDMDirection();
                }
                else if (block == toggleModifyNCpoint)
                {
                    Data.FixtureData.IsModifyFixtureCenterPoint = toggleModifyNCpoint.GetProperties().GetLogical("Value");
                    UIChangepointFixtureCenterPointEnable();
                }
                else if (block == pointFixtureCenterPoint)
                {
                    // Only the first selected object is used. It is cast to Point, so a selected
                    // object of another type throws here and is reported by the catch at the end
                    // of update_cb.
                    TaggedObject selected = pointFixtureCenterPoint.GetProperties().GetTaggedObjectVector("SelectedObjects").FirstOrDefault();
                    if (selected != null)
                    {
                        Data.FixturePoint = ((Point)selected).Coordinates;
                        Data.UpdateFixtureCenterPoint();
                        DwgElE.PreviewFixture();
                    }
                }
                else if (block == toggleClampingBlockGen)
                {
                    // The generate flag is stored only; unlike the show toggle and the clamp sizes
                    // it does not redraw the fixture.
                    Data.FixtureData.IsFixtureGenerate = toggleClampingBlockGen.GetProperties().GetLogical("Value");
                }
                else if (block == toggleClampingBlockShow)
                {
                    Data.FixtureData.IsFixturePreview = toggleClampingBlockShow.GetProperties().GetLogical("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == ClampL)
                {
                    Data.FixtureData.Length = ClampL.GetProperties().GetDouble("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == ClampW)
                {
                    Data.FixtureData.Width = ClampW.GetProperties().GetDouble("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == ClampH)
                {
                    Data.FixtureData.Height = ClampH.GetProperties().GetDouble("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == stringClamping)
                {
                    // Picking a fixture by name turns off automatic fixture matching, recalculates
                    // and redraws, then reloads the clamp length, width and height fields from
                    // Data.
                    Data.IsAutoMatchFixture = false;
                    Data.FixtureName = stringClamping.GetProperties().GetString("Value");
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                    UpdateUIFixture();
                }
                else if (block == stringClampLengthen)
                {
                    // Extension pole and EDM head choices only redraw the fixture.
                    Data.LongPoleName = stringClampLengthen.GetProperties().GetString("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == stringEDMHead)
                {
                    Data.EDMHeadName = stringEDMHead.GetProperties().GetString("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == toggleManualEDM)
                {
                    Data.IsManualEDM = toggleManualEDM.GetProperties().GetLogical("Value");
                }
                else if (block == toggleIsEleSpecial)
                {
                    Data.IsSpecialColor = toggleIsEleSpecial.GetProperties().GetLogical("Value");
                    DwgElE.PreviewBaseBox();
                }
                else if (block == toggleIsGapOffset)
                {
                    Data.IsSparkGapOffset = toggleIsGapOffset.GetProperties().GetLogical("Value");
                    // ApplySparkGapOffsetNCRemark reports whether it changed Data.NCRemark; the NC
                    // remark field is rewritten only then.
                    if (Data.ApplySparkGapOffsetNCRemark())
                    {
                        stringNCRemark.GetProperties().SetString("WideValue", Data.NCRemark);
                    }
                }
                else if (block == toggleOnlyDatum)
                {
                    Data.IsGenerateELEbaseOnly = toggleOnlyDatum.GetProperties().GetLogical("Value");
                    // Base-only mode disables the gap template, the table2 group and the whole tab
                    // control, and clearing it enables them again.
                    enumGapTemplate.Enable = !Data.IsGenerateELEbaseOnly;
                    table2.Enable = !Data.IsGenerateELEbaseOnly;
                    tabControl.Enable = !Data.IsGenerateELEbaseOnly;
                }
                else if (block == toggleIsMultiMatrix)
                {
                    Data.IsMultiMatrix = toggleIsMultiMatrix.GetProperties().GetLogical("Value");
                    // The discharge area is recalculated and written through a PropertyList that
                    // is disposed afterwards; the roughness field is then rewritten from Data.
                    Data.CalcDischargeArea();
                    PropertyList pl = doubleDimension.GetProperties();
                    pl.SetDouble("Value", Data.DischargeArea);
                    pl.Dispose();
                    stringRoughness.GetProperties().SetString("WideValue", Data.Roughness);
                }
                else if (block == toggleManualCheckPoint)
                {
                    // Stored only in Data; LoadData always opens this toggle cleared without
                    // writing Data.Manual_Check_Point.
                    Data.Manual_Check_Point = toggleManualCheckPoint.GetProperties().GetLogical("Value");
                }
                else if (block == stringMeasuringNeedleName)
                {
                    Data.Probe_Stylus = stringMeasuringNeedleName.GetProperties().GetString("Value");
                }
                else if (block == enumExtraWideningOnBothSides)
                {
                    // The enum member index is cast to ExtraWideningOnBothSidesEnum, then base
                    // data is rebuilt with UpdateBaseData(true) and redrawn.
                    Data.ExtraWideningOnBothSidesType = (CreateElectrodeBaseDialogData.ExtraWideningOnBothSidesEnum)enumExtraWideningOnBothSides.GetProperties().GetEnum("Value");
                    Data.UpdateBaseData(true);
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == integerExtraWideningOnBothSides)
                {
                    Data.BaseConfig.ExtraWideningOnBothSides = integerExtraWideningOnBothSides.GetProperties().GetInteger("Value");
                    Data.UpdateBaseData(true);
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == stringToleranceTypeName)
                {
                    Data.ToleranceType = stringToleranceTypeName.GetProperties().GetString("WideValue");
                    // 根据公差模板匹配形状类别
                    var ConfigInfo = ConfigData.Config.DefaultElectrodeBaseConfig;
                    var template = ConfigInfo.ElectrodeToleranceTemplates.FirstOrDefault(t => t.Name == Data.ToleranceType);
                    if (template != null && !string.IsNullOrEmpty(template.BindShapeCategory))
                    {
                        Data.ShapeCategory = template.BindShapeCategory;
                        stringShapeCategory.GetProperties().SetString("WideValue", Data.ShapeCategory);
                    }
                }
                else if (block == stringElectrodeResid)
                {
                    Data.ElectrodeResid = stringElectrodeResid.GetProperties().GetString("Value");
                }
                else if (block == toggleBlackAutoIncremental)
                {
                    // Both the increment flag and its step rebuild base data, redraw and refresh
                    // sizes, so the blank fields show the new rounding at once.
                    Data.IsBlackAutoIncremental = toggleBlackAutoIncremental.GetProperties().GetLogical("Value");
                    Data.UpdateBaseData(true);
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == integerBlackAutoIncremental)
                {
                    Data.BaseConfig.MaterialSizeIncremental = integerBlackAutoIncremental.GetProperties().GetInteger("Value");
                    Data.UpdateBaseData(true);
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == integerChamfer)
                {
                    // Chamfer size only redraws; no size is recalculated.
                    Data.BaseConfig.ChamferSize = integerChamfer.GetProperties().GetInteger("Value");
                    DwgElE.PreviewBaseBox();
                }
                else if (block == doubleXCut)
                {
                    Data.XCutDatumFace = doubleXCut.GetProperties().GetDouble("Value");
                    // Each cut value sets its edited flag in Data and rebuilds the cut planes
                    // through DwgElE.CreateCutPlane.
                    Data.IsXcutEdit = true;
                    DwgElE.CreateCutPlane();
                }
                else if (block == doubleYCut)
                {
                    Data.YCutDatumFace = doubleYCut.GetProperties().GetDouble("Value");
                    Data.IsYcutEdit = true;
                    DwgElE.CreateCutPlane();
                }
                else if (block == doubleZCut)
                {
                    Data.ZCutDatumFace = doubleZCut.GetProperties().GetDouble("Value");
                    Data.IsZcutEdit = true;
                    DwgElE.CreateCutPlane();
                }
                else if (block == toggleShapeInterferenceCheck)
                {
                    // These check and layer toggles only store their flags for later use; they
                    // trigger no recalculation or redraw here.
                    Data.BaseConfig.IsShapeInterferenceCheck = toggleShapeInterferenceCheck.GetProperties().GetLogical("Value");
                }
                else if (block == toggleBaseMaterialInterferenceCheck)
                {
                    Data.IsBaseMaterialInterferenceCheck = toggleBaseMaterialInterferenceCheck.GetProperties().GetLogical("Value");
                }
                else if (block == toggleGenerateInterferometricBodies)
                {
                    Data.BaseConfig.IsGenerateInterferometricBodies = toggleGenerateInterferometricBodies.GetProperties().GetLogical("Value");
                }
                else if (block == toggleHeightIncrementOfBlank)
                {
                    // Changing the blank height increment mode reruns CalcRoughcast, redraws and
                    // refreshes the size fields.
                    Data.BaseConfig.IsHeightIncrementOfMaterialSize = toggleHeightIncrementOfBlank.GetProperties().GetLogical("Value");
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == toggleShapeCheckTheInvertedHook)
                {
                    Data.BaseConfig.IsShapeCheckTheInvertedHook = toggleShapeCheckTheInvertedHook.GetProperties().GetLogical("Value");
                }
                else if (block == toggleCloseTheLayerAfterCreation)
                {
                    Data.BaseConfig.IsCloseTheLayerAfterCreation = toggleCloseTheLayerAfterCreation.GetProperties().GetLogical("Value");
                }
                else if (block == toggleCloseCurrentLayerAndOpenCreatedLayer)
                {
                    Data.BaseConfig.IsCloseCurrentLayerAndOpenCreatedLayer = toggleCloseCurrentLayerAndOpenCreatedLayer.GetProperties().GetLogical("Value");
                }
                else if (block == toggleCylinder)
                {
                    // Switching to a cylinder electrode recalculates the blank, redraws and
                    // refreshes sizes.
                    Data.IsCylinderElectrode = toggleCylinder.GetProperties().GetLogical("Value");
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == togglePreview)
                {
                    Data.IsPreview = togglePreview.GetProperties().GetLogical("Value");
                    // Turning preview on draws the base again; turning it off deletes every drawn
                    // object through ClearAllTags.
                    if (Data.IsPreview)
                    {
                        DwgElE.PreviewBaseBox();
                    }
                    else
                    {
                        DwgElE.ClearAllTags();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from any branch are shown with the full exception text and swallowed, so
                // the dialog stays open in whatever partial state the branch reached.
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Zero is returned whether or not a branch threw.
            return 0;
        }

        #endregion
        #region Private 
        /// <summary>
        /// 初始化为上一次参数
        /// </summary>
        private void LoadData()
        {

            // Writes Data into the fields. Identity, layer, rounding, offsets and extrude height
            // go first, then UpDateUISize fills the dependent sizes.
            stringEleID.GetProperties().SetString("Value", Data.ElectrodeId);
            integerLayer.GetProperties().SetInteger("Value", Data.EleLayer);
            toggleCoordinateCenterRounding.GetProperties().SetLogical("Value", Data.BaseConfig.DefatltCoordinateCenterRounding);

            toggleOffsetOfBase.GetProperties().SetLogical("Value", Data.IsOffsetOfBase);
            fMidOX.GetProperties().SetDouble("Value", Data.BaseOffsetX);
            fMidOY.GetProperties().SetDouble("Value", Data.BaseOffsetY);
            doubleExtrudHeight.GetProperties().SetDouble("Value", Data.BaseConfig.DefatltExtrudHeight);
            // Runs with usePreviousBaseHeight true, so when IsUsePreviousBaseHeight is set and baH
            // already holds 1 or more, that value replaces Data.BaseHeight and the base is
            // recalculated.
            UpDateUISize();
            bool isEnable = Data.BaseConfig.IsManualBlankSize;
            // 当自动计算bkl,bkw,bkh的值为true时，不能手动修改下列值; 因为基础的高度还是有些地方依赖基础，则进行修改后要需重新计算基础
            bkL.Enable = isEnable;
            bkW.Enable = isEnable;
            bkH.Enable = isEnable;
            // Example: a distance of 3.456 is shown as 3.46 through the "n2" format.
            labelBaseDistance.GetProperties().SetString("Label", string.Format(CreateElectrodeBaseRes.Min_dist_from_datum_base_to_part, Data.BaseToPartMinDistance.ToString("n2")));

            doubleRoundCorners.GetProperties().SetDouble("Value", Data.BaseConfig.RoundedCorner);
            // 倒角方向设置
            if (Data.BaseConfig.ChamferDirection == ChamferDirectionType.None)
            {
                // With no configured chamfer corners the current toggle states win: they are copied into Data and
                // previewed.
                Data.LeftTop = toggleLeftTop.GetProperties().GetLogical("Value");
                Data.RightTop = toggleRightTop.GetProperties().GetLogical("Value");
                Data.LeftBot = toggleLeftBottom.GetProperties().GetLogical("Value");
                Data.RightBot = toggleRightBottom.GetProperties().GetLogical("Value");
                // 预览倒角方向
                DwgElE.PreviewBaseBox();
            }
            else
            {
                // With configured corners, Data's stored corners are written to the toggles, and no
                // preview is drawn at this point.
                toggleLeftTop.GetProperties().SetLogical("Value", Data.LeftTop);
                toggleLeftBottom.GetProperties().SetLogical("Value", Data.LeftBot);
                toggleRightTop.GetProperties().SetLogical("Value", Data.RightTop);
                toggleRightBottom.GetProperties().SetLogical("Value", Data.RightBot);
            }

            // The current enumeration members are read back so the stored template name can be
            // checked against them.
            var opts = enumGapTemplate.GetProperties().GetEnumMembers("Value").ToList();
            // 模板匹配
            // "没有模板匹配项或选择了上一次模板"
            if (string.IsNullOrEmpty(Data.DefaultGapTemplate) || !opts.Contains(Data.DefaultGapTemplate) || Data.DefaultGapTemplate == "None")
            {
                // Index 0 is "None", placed first in InitUiData. In this case values already in
                // the fields flow into Data through GetUIGapTemplateeData, with empty text fields
                // filled from Data.
                enumGapTemplate.GetProperties().SetEnum("Value", 0);
                GetUIGapTemplateeData();
            }
            else
            {
                // A matching name is selected and the template values in Data are written to the
                // fields.
                enumGapTemplate.GetProperties().SetEnumAsString("Value", Data.DefaultGapTemplate);
                UpdateUIGapTemplateData();
            }

            // 粗度自动匹配
            if (Data.AutoMatchRoughnessByProjectedArea())
            {
                // Roughness is rewritten only when the projected area match reports a change.
                stringRoughness.GetProperties().SetString("WideValue", Data.Roughness);
            }



            // Process toggles are restored from Data without calling AutoFillCraft, so the craft
            // text is not rebuilt here.
            toggleWireCut.GetProperties().SetLogical("Value", Data.IsWireCut);
            toggleNcSide.GetProperties().SetLogical("Value", Data.IsSideMilligng);
            toggleCc.GetProperties().SetLogical("Value", Data.IsInsertIt);
            toggleFitFace.GetProperties().SetLogical("Value", Data.IsFitFace);
            toggleJs.GetProperties().SetLogical("Value", Data.IsSmooth);
            toggleBl.GetProperties().SetLogical("Value", Data.IsAvoid);
            toggleXT.GetProperties().SetLogical("Value", Data.IsThrough);
            toggleCE.GetProperties().SetLogical("Value", Data.IsLathe);
            toggleJM.GetProperties().SetLogical("Value", Data.IsMirrorFace);
            toggleWM.GetProperties().SetLogical("Value", Data.IsTexture);
            toggleKZ.GetProperties().SetLogical("Value", Data.IsLettering);
            toggleQJ.GetProperties().SetLogical("Value", Data.IsClearCorner);

            // 电极备注
            // 1. 编辑时，使用实际值，否则使用上一次值
            // 2. 如果是第一次使用软件
            if (!Data.IsEdit && Data.BaseConfig.IsRetainLastRemarks)
            {
                // For a new electrode with IsRetainLastRemarks set, each non-empty static remark
                // from the last apply replaces Data's value; empty statics leave Data unchanged.
                if (!string.IsNullOrEmpty(LastNCRemark))
                {
                    Data.NCRemark = LastNCRemark;
                }
                if (!string.IsNullOrEmpty(LastEDMRemark))
                {
                    Data.EDMReamrk = LastEDMRemark;
                }
                if (!string.IsNullOrEmpty(LastCraftRemark))
                {
                    Data.ELEMakeCraft = LastCraftRemark;
                }
            }
            // The spark gap offset is applied to the NC remark before both remark fields are
            // written.
            Data.ApplySparkGapOffsetNCRemark();
            stringNCRemark.GetProperties().SetString("WideValue", Data.NCRemark);
            stringEDMRemark.GetProperties().SetString("WideValue", Data.EDMReamrk);

            // An empty craft falls back to the configured DefaultCraft, and stays empty if that is
            // empty too.
            if (string.IsNullOrEmpty(Data.ELEMakeCraft))
            {
                var ConfigInfo = ConfigData.Config.DefaultElectrodeBaseConfig;
                if (!string.IsNullOrEmpty(ConfigInfo.DefaultCraft))
                {
                    Data.ELEMakeCraft = ConfigInfo.DefaultCraft;
                }
            }
            stringEleMakeCraft.GetProperties().SetString("WideValue", Data.ELEMakeCraft);



            doubleEDMHeight.GetProperties().SetDouble("Value", Data.EDMRemainingHeight);
            doubleDimension.GetProperties().SetDouble("Value", Data.DischargeArea);

            // Same rule as the edge_select0 branch: enabled only if the current selection holds at
            // least one Edge.
            buttonElectrodeArea.Enable = (edge_select0.GetSelectedObjects() ?? Array.Empty<TaggedObject>())
                .OfType<Edge>()
                .Any();

            // Enum values are written as member indexes by integer cast, matching the casts in
            // update_cb.
            enumDesignGapType.GetProperties().SetEnum("Value", (int)Data.DesignGapType);
            toggleEditDischargeDir.GetProperties().SetLogical("Value", Data.IsEDMDirection);
            enumSideDirectionEDM.GetProperties().SetEnum("Value", (int)Data.SideDirectionType);
            toggleSideDirectionEDM.GetProperties().SetLogical("Value", Data.IsPreviewDischargeRetractDirection);
            doubleSideDistance.GetProperties().SetDouble("Value", Data.ProcessingRetractDistance);
            vectorDirection.GetProperties().SetVector("Vector", Data.Zvector3d);

            toggleClampingBlockGen.GetProperties().SetLogical("Value", Data.FixtureData.IsFixtureGenerate);
            toggleClampingBlockShow.GetProperties().SetLogical("Value", Data.FixtureData.IsFixturePreview);

            // Clamp sizes are written before the fixture, pole and head names.
            UpdateUIFixture();
            stringClamping.GetProperties().SetString("Value", Data.FixtureName);
            stringClampLengthen.GetProperties().SetString("Value", Data.LongPoleName);
            stringEDMHead.GetProperties().SetString("Value", Data.EDMHeadName);

            toggleManualEDM.GetProperties().SetLogical("Value", Data.IsManualEDM);
            toggleIsEleSpecial.GetProperties().SetLogical("Value", Data.IsSpecialColor);
            toggleIsGapOffset.GetProperties().SetLogical("Value", Data.IsSparkGapOffset);
            toggleOnlyDatum.GetProperties().SetLogical("Value", Data.IsGenerateELEbaseOnly);
            toggleIsMultiMatrix.GetProperties().SetLogical("Value", Data.IsMultiMatrix);

            // The toggle always opens cleared.
            toggleManualCheckPoint.GetProperties().SetLogical("Value", false);

            enumExtraWideningOnBothSides.GetProperties().SetEnum("Value", (int)Data.ExtraWideningOnBothSidesType);
            integerExtraWideningOnBothSides.GetProperties().SetInteger("Value", Data.BaseConfig.ExtraWideningOnBothSides);

            stringToleranceTypeName.GetProperties().SetString("WideValue", Data.ToleranceType);
            stringElectrodeResid.GetProperties().SetString("WideValue", Data.ElectrodeResid);
            toggleBlackAutoIncremental.GetProperties().SetLogical("Value", Data.IsBlackAutoIncremental);
            integerBlackAutoIncremental.GetProperties().SetInteger("Value", Data.BaseConfig.MaterialSizeIncremental);

            integerChamfer.GetProperties().SetInteger("Value", Data.BaseConfig.ChamferSize);

            toggleCylinder.GetProperties().SetLogical("Value", Data.IsCylinderElectrode);
            togglePreview.GetProperties().SetLogical("Value", Data.IsPreview);
            // 计算坐标修正点，并在中间模式中显示夹头中心点
            double[] ccp = CalcTools.GetAbsPoint(new double[] { Data.BaseXC, Data.BaseYC, Data.BaseClampZC + Data.BaseConfig.BaseClampingHeight });//预览所用中心点坐标
            Point3d point3d = new(ccp[0], ccp[1], ccp[2]);
            // A real Point is created in the work part because the point block takes a selected
            // TaggedObject rather than bare coordinates.
            Point fixtureCenterPoint = Session.GetSession().Parts.Work.Points.CreatePoint(point3d);
            pointFixtureCenterPoint.SetSelectedObjects(new TaggedObject[] { fixtureCenterPoint });

            // Example: CutDatumX set and CutDatumY None gives doubleXCut and doubleZCut enabled,
            // doubleYCut and toggleEditDischargeDir disabled. With neither set, all three cut
            // fields are disabled and the toggle enabled.
            if (Data.CutDatumX != CutDatumType.None || Data.CutDatumY != CutDatumType.None)
            {
                toggleEditDischargeDir.Enable = false;

                doubleXCut.Enable = false;
                doubleYCut.Enable = false;
                if (Data.CutDatumX != CutDatumType.None)
                {
                    doubleXCut.Enable = true;
                }
                if (Data.CutDatumY != CutDatumType.None)
                {
                    doubleYCut.Enable = true;
                }
                doubleZCut.Enable = true;
            }
            else
            {
                doubleXCut.Enable = false;
                doubleYCut.Enable = false;
                doubleZCut.Enable = false;

                toggleEditDischargeDir.Enable = true;
            }
            toggleModifyNCpoint.GetProperties().SetLogical("Value", Data.FixtureData.IsModifyFixtureCenterPoint);
            stringMeasuringNeedleName.GetProperties().SetString("Value", Data.Probe_Stylus);
            toggleShapeInterferenceCheck.GetProperties().SetLogical("Value", Data.BaseConfig.IsShapeInterferenceCheck);
            toggleBaseMaterialInterferenceCheck.GetProperties().SetLogical("Value", Data.IsBaseMaterialInterferenceCheck);
            toggleGenerateInterferometricBodies.GetProperties().SetLogical("Value", Data.BaseConfig.IsGenerateInterferometricBodies);
            toggleHeightIncrementOfBlank.GetProperties().SetLogical("Value", Data.BaseConfig.IsHeightIncrementOfMaterialSize);
            toggleShapeCheckTheInvertedHook.GetProperties().SetLogical("Value", Data.BaseConfig.IsShapeCheckTheInvertedHook);
            toggleCloseTheLayerAfterCreation.GetProperties().SetLogical("Value", Data.BaseConfig.IsCloseTheLayerAfterCreation);
            toggleCloseCurrentLayerAndOpenCreatedLayer.GetProperties().SetLogical("Value", Data.BaseConfig.IsCloseCurrentLayerAndOpenCreatedLayer);


            // Enable states are refreshed last, after the values they depend on are loaded; the
            // side direction call can turn on the retract preview.
            UIChangepointFixtureCenterPointEnable();
            UIChangeenumSideDirectionEDMEnable();
            UIChangeVectorDirectionEnable();
            // Out-of-range tab settings open the first page, as GetDefaultTabPageIndex returns 0
            // for them.
            tabControl.GetProperties().SetInteger("ActivePage", GetDefaultTabPageIndex(Data.BaseConfig.DefaultTabPage));
            // The material specs are checked against the active material as the final step of
            // loading.
            Data.STDMaterialSpec.ValidateMaterialSpecs(Data.GetActiveMaterial());
        }
        /// <summary>
        /// 更新材料
        /// </summary>
        private void ChangeMaterial()
        {
            // Semi-finish and finish materials are both read again from their fields before the
            // material state is refreshed, so either field's edit keeps the other's current text.
            Data.SeimiMaterial = stringSemiFinishMaterials.GetProperties().GetString("Value");
            Data.FineMaterial = stringFinishMaterials.GetProperties().GetString("Value");
            Data.ChangeMaterialState();
            Data.CalcRoughcast(); // 需要计算长宽
            DwgElE.PreviewBaseBox();
            UpDateUISize();
        }

        /// <summary>
        /// 更新投影面积，选择的线框必须位于同一平面，且垂直于电极Z向
        /// </summary>
        /// <returns></returns>
        private bool UpdateProjectedDischargeArea()
        {
            // The selected objects, Data.Body_tags and Data.ZvectorWcs go to the calculator. On
            // failure its message is shown as a warning and Data is left unchanged.
            if (!DischargeAreaCalculator.TryCalculateFromEdges(
                edge_select0.GetSelectedObjects(),
                Data.Body_tags,
                Data.ZvectorWcs,
                out double dischargeArea,
                out string message))
            {
                theUI.NXMessageBox.Show("计算放电面积", NXMessageBox.DialogType.Warning, message);
                return false;
            }

            // Rounded to four decimals before storing, e.g. 12.345678 becomes 12.3457.
            dischargeArea = Math.Round(dischargeArea, 4);
            Data.DischargeArea = dischargeArea;
            Data.AutoMatchRoughnessByProjectedArea();

            // The PropertyList is disposed in finally so it is released even if setting the value
            // throws.
            PropertyList pl = doubleDimension.GetProperties();
            try
            {
                pl.SetDouble("Value", dischargeArea);
            }
            finally
            {
                pl.Dispose();
            }
            // Roughness is written back whether or not the area match changed it.
            stringRoughness.GetProperties().SetString("WideValue", Data.Roughness);

            return true;
        }

        /// <summary>
        /// 更新尺寸显示
        /// </summary>
        /// <param name="usePreviousBaseHeight">true: 保留已存在的状态，例如手动输入的状态; false: 强制更新基准厚度</param>
        private void UpDateUISize(bool usePreviousBaseHeight = true)
        {
            // Writes Data's centre, shape, base and blank sizes into the fields. Base height can
            // go the other way: the field may be adopted into Data instead of being overwritten.
            fMidX.GetProperties().SetDouble("Value", Data.XC);
            fMidY.GetProperties().SetDouble("Value", Data.YC);
            fMidZ.GetProperties().SetDouble("Value", Data.ZC); //基准中心已增加电极厚度

            edL.GetProperties().SetDouble("Value", Data.ELEShapeLength);
            edW.GetProperties().SetDouble("Value", Data.ELEShapeWidth);
            edH.GetProperties().SetDouble("Value", Data.ELEShapeHeight);

            baL.GetProperties().SetDouble("Value", Data.BaseLength);
            baW.GetProperties().SetDouble("Value", Data.BaseWidth);
            // With the parameter and BaseConfig.IsUsePreviousBaseHeight both true and baH at least
            // 1.0, the field wins. Example: field 8 stores 8 as a manual height and recalculates;
            // field 0.5 is overwritten with Data.BaseHeight.
            double temBaseheight = baH.GetProperties().GetDouble("Value");
            if (usePreviousBaseHeight && Data.BaseConfig.IsUsePreviousBaseHeight && temBaseheight >= 1.0)
            {
                Data.BaseHeight = baH.GetProperties().GetDouble("Value");
                Data.IsManealBaseHeight = true;
                Data.CalcRoughcast(); // 需要计算长宽
                DwgElE.PreviewBaseBox();
            }
            else
            {
                baH.GetProperties().SetDouble("Value", Data.BaseHeight);
            }

            bkL.GetProperties().SetDouble("Value", Data.BlankLength);
            bkW.GetProperties().SetDouble("Value", Data.BlankWidth);
            bkH.GetProperties().SetDouble("Value", Data.BlankHeight);

            labelBaseDistance.GetProperties().SetString("Label", string.Format(CreateElectrodeBaseRes.Min_dist_from_datum_base_to_part, Data.BaseToPartMinDistance.ToString("n2")));

            doubleXCut.GetProperties().SetDouble("Value", Data.XCutDatumFace);
            doubleYCut.GetProperties().SetDouble("Value", Data.YCutDatumFace);
            doubleZCut.GetProperties().SetDouble("Value", Data.ZCutDatumFace);

            integerBlankHeight.GetProperties().SetInteger("Value", Data.BaseConfig.BaseClampingHeight);
            // With UseBaseSizeForDischargeArea the discharge area and the roughness matched from
            // it are refreshed together with the sizes.
            if (Data.BaseConfig.UseBaseSizeForDischargeArea)
            {
                doubleDimension.GetProperties().SetDouble("Value", Data.DischargeArea);
                Data.AutoMatchRoughnessByProjectedArea();
                stringRoughness.GetProperties().SetString("WideValue", Data.Roughness);
            }

        }

        /// <summary>
        /// Builds the craft text from the process toggles as they read in the dialog. Example: wire
        /// cut and through checked, with wire cut craft "W" and through craft "T" configured, gives
        /// "W,T".
        /// </summary>
        private void AutoFillCraft()
        {
            var ConfigInfo = ConfigData.Config.DefaultElectrodeBaseConfig;
            List<string> listInfo = new List<string>();
            bool isWireCut = toggleWireCut.GetProperties().GetLogical("Value");
            bool isSideMilligng = toggleNcSide.GetProperties().GetLogical("Value");
            bool isThrough = toggleXT.GetProperties().GetLogical("Value");
            bool isLathe = toggleCE.GetProperties().GetLogical("Value");
            bool isAvoid = toggleBl.GetProperties().GetLogical("Value");

            //增加碳条线切割模式与侧铣的组合工艺
            if (isWireCut && isSideMilligng && !string.IsNullOrEmpty(ConfigInfo.SideMillingAndWireCutDefaultCraft))
            {
                // With both wire cut and side milling and a combined craft configured, only the
                // combined craft is used; otherwise each configured single craft is added.
                listInfo.Add(ConfigInfo.SideMillingAndWireCutDefaultCraft);
            }
            else
            {
                if (isWireCut && !string.IsNullOrEmpty(ConfigInfo.WireCutDefaultCraft))
                    listInfo.Add(ConfigInfo.WireCutDefaultCraft);
                if (isSideMilligng && !string.IsNullOrEmpty(ConfigInfo.SideMillingDefaultCraft))
                    listInfo.Add(ConfigInfo.SideMillingDefaultCraft);
            }
            // Through, avoid and lathe crafts are appended after the wire cut and side milling
            // part when configured.
            if (isThrough && !string.IsNullOrEmpty(ConfigInfo.ThroughMillingDefaultCraft))
                listInfo.Add(ConfigInfo.ThroughMillingDefaultCraft);
            if (isAvoid && !string.IsNullOrEmpty(ConfigInfo.AvoidMillingDefaultCraft))
                listInfo.Add(ConfigInfo.AvoidMillingDefaultCraft);
            if (isLathe && !string.IsNullOrEmpty(ConfigInfo.LatheDefaultCraft))
                listInfo.Add(ConfigInfo.LatheDefaultCraft);
            // Repeated craft names are removed before joining with ",".
            string strinfo = string.Join(",", listInfo.Distinct().ToArray());
            // When no craft applies the field and Data keep their existing text.
            if (!string.IsNullOrEmpty(strinfo))
            {
                stringEleMakeCraft.GetProperties().SetString("WideValue", strinfo);
                Data.ELEMakeCraft = strinfo;
            }
        }


        /// <summary>
        /// 实际数据写入UI
        /// </summary>
        private void UpdateUIGapTemplateData()
        {
            // 是否使用粗精
            useRough.GetProperties().SetLogical("Value", Data.UseRough);
            // Writes the gap template values from Data into the fields, matches roughness from the
            // projected area, and records the chosen template name in
            // BaseConfig.DefaultElectrodeGapTemplateName.
            useSemiFinish.GetProperties().SetLogical("Value", Data.UseSemiFinish);
            useFine.GetProperties().SetLogical("Value", Data.UseFine);
            // 材料
            stringRoughMaterials.GetProperties().SetString("Value", Data.RoughMaterial);
            stringSemiFinishMaterials.GetProperties().SetString("Value", Data.SeimiMaterial);
            stringFinishMaterials.GetProperties().SetString("Value", Data.FineMaterial);
            RoughCount.GetProperties().SetInteger("Value", Data.RoughCount);
            SemiFinishCount.GetProperties().SetInteger("Value", Data.SeimiCount);
            FinishCount.GetProperties().SetInteger("Value", Data.FineCount);
            RoughGap.GetProperties().SetDouble("Value", Data.RoughGap);
            SemiFinishGap.GetProperties().SetDouble("Value", Data.SeimiGap);
            FinishGap.GetProperties().SetDouble("Value", Data.FineGap);
            Data.AutoMatchRoughnessByProjectedArea();
            stringRoughness.GetProperties().SetString("WideValue", Data.Roughness);
            stringOrbitMode.GetProperties().SetString("WideValue", Data.OrbitMode);
            stringShapeCategory.GetProperties().SetString("WideValue", Data.ShapeCategory);
            stringProcessingMethod.GetProperties().SetString("WideValue", Data.ProcessingMethod);
            Data.BaseConfig.DefaultElectrodeGapTemplateName = Data.DefaultGapTemplate;
            // A null tolerance type is shown as an empty string.
            stringToleranceTypeName.GetProperties().SetString("WideValue", Data.ToleranceType ?? string.Empty);
        }
        /// <summary>
        /// Data 填充为实际UI值
        /// </summary>
        private void GetUIGapTemplateeData()
        {
            // Flags, counts and gaps always move from the fields into Data. For each text field an
            // empty field is filled from Data, otherwise Data takes the field's text.
            Data.UseRough = useRough.GetProperties().GetLogical("Value");
            Data.UseSemiFinish = useSemiFinish.GetProperties().GetLogical("Value");
            Data.UseFine = useFine.GetProperties().GetLogical("Value");

            // Example: an empty rough material field with Data.RoughMaterial set shows Data's
            // material; a field holding text overwrites Data.
            if (string.IsNullOrEmpty(stringRoughMaterials.GetProperties().GetString("Value")))
            {
                stringRoughMaterials.GetProperties().SetString("Value", Data.RoughMaterial);
            }
            else
            {
                Data.RoughMaterial = stringRoughMaterials.GetProperties().GetString("Value");
            }

            if (string.IsNullOrEmpty(stringSemiFinishMaterials.GetProperties().GetString("Value")))
            {
                stringSemiFinishMaterials.GetProperties().SetString("Value", Data.SeimiMaterial);
            }
            else
            {
                Data.SeimiMaterial = stringSemiFinishMaterials.GetProperties().GetString("Value");
            }
            if (string.IsNullOrEmpty(stringFinishMaterials.GetProperties().GetString("Value")))
            {
                stringFinishMaterials.GetProperties().SetString("Value", Data.FineMaterial);
            }
            else
            {
                Data.FineMaterial = stringFinishMaterials.GetProperties().GetString("Value");
            }

            Data.RoughCount = RoughCount.GetProperties().GetInteger("Value");
            Data.SeimiCount = SemiFinishCount.GetProperties().GetInteger("Value");
            Data.FineCount = FinishCount.GetProperties().GetInteger("Value");
            Data.RoughGap = RoughGap.GetProperties().GetDouble("Value");
            Data.SeimiGap = SemiFinishGap.GetProperties().GetDouble("Value");
            Data.FineGap = FinishGap.GetProperties().GetDouble("Value");

            if (string.IsNullOrEmpty(stringRoughness.GetProperties().GetString("WideValue")))
            {
                stringRoughness.GetProperties().SetString("WideValue", Data.Roughness);
            }
            else
            {
                Data.Roughness = stringRoughness.GetProperties().GetString("WideValue");
            }

            if (string.IsNullOrEmpty(stringOrbitMode.GetProperties().GetString("WideValue")))
            {
                stringOrbitMode.GetProperties().SetString("WideValue", Data.OrbitMode);
            }
            else
            {
                Data.OrbitMode = stringOrbitMode.GetProperties().GetString("WideValue");
            }

            if (string.IsNullOrEmpty(stringShapeCategory.GetProperties().GetString("WideValue")))
            {
                stringShapeCategory.GetProperties().SetString("WideValue", Data.ShapeCategory);
            }
            else
            {
                Data.ShapeCategory = stringShapeCategory.GetProperties().GetString("WideValue");
            }

            if (string.IsNullOrEmpty(stringProcessingMethod.GetProperties().GetString("WideValue")))
            {
                stringProcessingMethod.GetProperties().SetString("WideValue", Data.ProcessingMethod);
            }
            else
            {
                Data.ProcessingMethod = stringProcessingMethod.GetProperties().GetString("WideValue");
            }
        }

        /// <summary>
        /// 更新夹紧的UI数据
        /// </summary>
        private void UpdateUIFixture()
        {
            // Refreshes the clamp length, width and height fields from Data.FixtureData.
            ClampL.GetProperties().SetDouble("Value", Data.FixtureData.Length);
            ClampW.GetProperties().SetDouble("Value", Data.FixtureData.Width);
            ClampH.GetProperties().SetDouble("Value", Data.FixtureData.Height);
        }
        /// <summary>
        /// 根据是否编辑放电方向设置侧向放电方向的可用状态
        /// </summary>
        private void UIChangeenumSideDirectionEDMEnable()
        {
            // The side direction list is usable only while direction editing is on. Turning
            // editing on also forces the retract direction preview on and redraws it.
            enumSideDirectionEDM.Enable = Data.IsEDMDirection;
            if (Data.IsEDMDirection && !Data.IsPreviewDischargeRetractDirection)
            {
                Data.IsPreviewDischargeRetractDirection = true;
                toggleSideDirectionEDM.GetProperties().SetLogical("Value", true);
                DwgElE.PreviewEDMDirection();
            }
        }

        private void UIChangeVectorDirectionEnable()
        {
            // The vector block is enabled only when direction editing is on and the side type is
            // ThreeAxis.
            vectorDirection.Enable = Data.IsEDMDirection && Data.SideDirectionType == EDMSideDirectionEnum.ThreeAxis;
        }

        private void UIChangepointFixtureCenterPointEnable()
        {
            // The fixture centre point can be picked only while modifying it is enabled.
            pointFixtureCenterPoint.Enable = Data.FixtureData.IsModifyFixtureCenterPoint;
        }


        #endregion

        #region Auxiliary methods

        /// <summary>
        /// 读取对话框的值
        /// </summary>
        private void ReadData()
        {
            // Reads the final text values at apply. The spark gap offset is applied to the NC
            // remark right after it is read, so Data holds the adjusted text while the field does
            // not.
            Data.NCRemark = stringNCRemark.GetProperties().GetString("WideValue");
            Data.ApplySparkGapOffsetNCRemark();
            Data.EDMReamrk = stringEDMRemark.GetProperties().GetString("WideValue");
            Data.ELEMakeCraft = stringEleMakeCraft.GetProperties().GetString("WideValue");
            Data.EDMRemainingHeight = doubleEDMHeight.GetProperties().GetDouble("Value");
            Data.ToleranceType = stringToleranceTypeName.GetProperties().GetString("WideValue");
            // Gap template flags, counts, gaps and text fields are synchronised with Data as in
            // LoadData's no-template path.
            GetUIGapTemplateeData();
            // With IsRetainLastRemarks the three remarks go to the static fields, which LoadData
            // uses for the next new electrode.
            if (Data.BaseConfig.IsRetainLastRemarks)
            {
                LastNCRemark = Data.NCRemark;
                LastEDMRemark = Data.EDMReamrk;
                LastCraftRemark = Data.ELEMakeCraft;
            }
        }

        /// <summary>
        /// 键盘事件回调函数
        /// </summary>
        /// <param name="vkCode"></param>
        private void HookCallback(int vkCode)
        {
            // Only Up and Down do anything; other keys fall through both checks.
            Keys key = (Keys)vkCode;
            switch (key)
            {
                case Keys.Up:
                    Data.BaseConfig.DefatltExtrudHeight += 1.0;
                    break;
                case Keys.Down:
                    // Down subtracts one unless the height is already zero or below. Example: 2.0
                    // becomes 1.0, then 0.0, and further presses leave it at 0.0.
                    Data.BaseConfig.DefatltExtrudHeight -= Data.BaseConfig.DefatltExtrudHeight <= 0.0 ? 0.0 : 1.0;
                    break;
            }
            // After either key the field shows the new height, the blank is recalculated, the
            // preview redrawn and the sizes refreshed.
            if (key == Keys.Up || key == Keys.Down)
            {
                doubleExtrudHeight.GetProperties().SetDouble("Value", Data.BaseConfig.DefatltExtrudHeight);
                Data.CalcRoughcast();
                DwgElE.PreviewBaseBox();
                UpDateUISize();
            }
        }
        #endregion
    }
}
