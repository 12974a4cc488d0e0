/*
 * Drives an NX Block UI Styler dialog for building an electrode base. It binds the layout's blocks
 * to fields, fills their choice lists from ConfigData, copies the Data object into the controls,
 * routes each user edit back into Data, and asks the DwgElE helper to redraw previews. Callers
 * must set Data and DwgElE before the dialog is shown, because dialogShown_cb and every handler
 * dereference both. The callbacks run in this order: initialize_cb looks up blocks, fills lists
 * and creates the keyboard hook; dialogShown_cb installs the hook, draws the first preview and
 * calls InitView; update_cb handles each change; apply_cb or Cancel_cb uninstalls the hook and
 * sets DwgElE.IsApplyed. Edits that affect geometry follow one pattern: store the value, let Data
 * recompute, redraw the base box, then write Data's derived sizes back through
 * BaseLengthWidthHightValue.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Button = NXOpen.BlockStyler.Button;
using Group = NXOpen.BlockStyler.Group;
using Keys = System.Windows.Forms.Keys;
using Label = NXOpen.BlockStyler.Label;
using TabControl = NXOpen.BlockStyler.TabControl;

namespace ValvaNia.ElectrodeBase
{
    //------------------------------------------------------------------------------
    // Represents the Block UI Styler dialog
    //------------------------------------------------------------------------------
    public class CreateElectrodeBaseDialog : DialogBase
    {
        #region 类变量

        /// <summary>
        /// 上一次输入的补偿数据
        /// </summary>
        public static double LastOffsetX = 0;
        /// <summary>
        /// Both offsets are static, so the last values typed into fMidOX and fMidOY outlive this
        /// dialog instance. The fMidOX and fMidOY branches of update_cb write them and copy them
        /// straight into Data.BaseOffsetX and BaseOffsetY. InitView fills those two fields from
        /// Data, not from these statics.
        /// </summary>
        public static double LastOffsetY = 0;
        #endregion

        #region Block Styler 控件

        /// <summary>
        /// Each block field is bound once in initialize_cb by FindBlock, using an ID of the same
        /// spelling. The exceptions are roughCount, roughGap, semiFinishCount, semiFinishGap,
        /// finishCount, finishGap and clampL/W/H, whose layout IDs begin with a capital letter.
        /// Renaming a block on either side means changing the lookup string to match.
        /// </summary>
        private StringBlock stringEleID;
        private IntegerBlock integerLayer;
        private Group groupMiddleType;
        private Enumeration enumCentred;
        private SpecifyPoint pointElectrodeCenter;
        private FaceCollector faceDatumPlane;
        private FaceCollector faceDatumFace;
        private Button btClearDatum;
        private Table table;
        private Label labelX;
        private Label labelY;
        private Label labelZ;
        private Toggle toggleCoordinateCenterRounding;
        private DoubleBlock fMidX;
        private DoubleBlock fMidY;
        private DoubleBlock fMidZ;
        private Toggle toggleOffsetOfBase;
        private DoubleBlock fMidOX;
        private DoubleBlock fMidOY;
        private DoubleBlock doubleExtrudHeight;
        private Table table1;
        private Label label05;
        private Label label06;
        private Label label07;
        private Label label08;
        /// <summary>
        /// edL, edW and edH only display Data.ELEShapeLength, ELEShapeWidth and ELEShapeHeight,
        /// written by BaseLengthWidthHightValue. update_cb has no branch for them, so a value typed
        /// there is not stored in Data.
        /// </summary>
        private DoubleBlock edL;
        private DoubleBlock edW;
        private DoubleBlock edH;
        private Label label09;
        /// <summary>
        /// baL, baW and baH are displayed from Data and also editable. An edit clears Data's
        /// automatic length or width calculation, or marks the height as manual, before the blank
        /// is recomputed.
        /// </summary>
        private DoubleBlock baL;
        private DoubleBlock baW;
        private DoubleBlock baH;
        private Label label010;
        /// <summary>
        /// bkL, bkW and bkH show Data.BlankLength, BlankWidth and BlankHeight after each recompute.
        /// Like the shape fields, they have no branch in update_cb.
        /// </summary>
        private DoubleBlock bkL;
        private DoubleBlock bkW;
        private DoubleBlock bkH;
        private Table tableMinDIst;
        private Label labelBaseDistance;
        private Toggle toggleOnlyDatum;
        private Table tableChamfer;
        private Label label015;
        private Label label016;
        private Label labelBaseDistance1;
        private Label label04;
        private IntegerBlock integerChamfer;
        private DoubleBlock doubleRoundCorners;
        private IntegerBlock integerBlankHeight;
        private Table tableBase;
        private Label label023;
        private Toggle toggleLeftTop;
        private Toggle toggleRightTop;
        private Toggle toggleLeftBottom;
        private Toggle toggleRightBottom;
        private Enumeration enumGapTemplate;
        private Table table2;
        private Label label013;
        private Label label011;
        private Label label012;
        /// <summary>
        /// Each machining stage (rough, semi-finish, finish) has a use toggle, a material string, a
        /// count and a gap. RefreshMachiningGroupControls and ReadMachiningGroupControls move these
        /// to and from Data as one group.
        /// </summary>
        private Toggle useRough;
        private StringBlock stringRoughMaterials;
        private IntegerBlock roughCount;
        private DoubleBlock roughGap;
        private Toggle useSemiFinish;
        private StringBlock stringSemiFinishMaterials;
        private IntegerBlock semiFinishCount;
        private DoubleBlock semiFinishGap;
        private Toggle useFine;
        private StringBlock stringFinishMaterials;
        private IntegerBlock finishCount;
        private DoubleBlock finishGap;
        private TabControl tabControl;
        private Group tabPageInfo;
        private Table table4;
        private Label label01;
        private Toggle toggleWireCut;
        private Toggle toggleNcSide;
        private Toggle toggleCc;
        private Toggle toggleFitFace;
        private Toggle toggleJs;
        private Toggle toggleBl;
        private Label label014;
        private Toggle toggleXT;
        private Toggle toggleCE;
        private Toggle toggleJM;
        private Toggle toggleWM;
        private Toggle toggleKZ;
        private Toggle toggleQJ;
        private Button buttonSelectNc;
        private StringBlock stringNCRemark;
        private Button buttonSelectEDM;
        private StringBlock stringEDMRemark;
        private Button buttonSelectMakeCraft;
        private StringBlock stringEleMakeCraft;
        private Group tabPage0;
        private StringBlock stringRoughness;
        private StringBlock stringOrbitMode;
        private StringBlock stringShapeCategory;
        private StringBlock stringProcessingMethod;
        private DoubleBlock doubleEDMHeight;
        private DoubleBlock doubleDimension;
        private Enumeration enumDesignGapType;
        private Group tabPage;
        /// <summary>
        /// toggleModifyNCpoint gates pointFixtureCenterPoint through UpdateFixturePointEnable.
        /// InitView fills the point block with a point it creates in the work part.
        /// </summary>
        private Toggle toggleModifyNCpoint;
        private SpecifyPoint pointFixtureCenterPoint;
        private Table table3;
        private Toggle toggleClampingBlockGen;
        private Toggle toggleClampingBlockShow;
        private DoubleBlock clampL;
        private DoubleBlock clampW;
        private DoubleBlock clampH;
        private StringBlock stringClamping;
        private StringBlock stringClampLengthen;
        private StringBlock stringEDMHead;
        private Group tabPage2;
        private Table table9;
        private Label labelX1;
        private Label labelY1;
        private Label labelZ1;
        private Label labelCut;
        /// <summary>
        /// The three cut fields hold Data.XCutDatumFace, YCutDatumFace and ZCutDatumFace. InitView
        /// decides which of them are enabled from Data.CutDatumX and CutDatumY.
        /// </summary>
        private DoubleBlock doubleXCut;
        private DoubleBlock doubleYCut;
        private DoubleBlock doubleZCut;
        private Toggle toggleEditDischargeDir;
        private Table tableSideDirection;
        private Toggle toggleSideDirectionEDM;
        private Label label0;
        private DoubleBlock doubleSideDistance;
        private Enumeration enumSideDirectionEDM;
        /// <summary>
        /// Editable only when discharge direction editing is on and the side direction type is
        /// InvertedHook; see UpdateVectorDirectionEnable.
        /// </summary>
        private SpecifyVector vectorDirection;
        private Group tabPage1;
        private Table table5;
        private Label label02;
        private Toggle toggleIsEleSpecial;
        private Toggle toggleManualEDM;
        private Toggle toggleIsGapOffset;
        private Label label03;
        private Toggle toggleIsMultiMatrix;
        private Toggle toggleManualCheckPoint;
        private StringBlock stringToleranceTypeName;
        private StringBlock stringElectrodeResid;
        private StringBlock stringMeasuringNeedleName;
        private Separator separator0;
        private Table table7;
        private Label label017;
        private Enumeration enumExtraWideningOnBothSides;
        private IntegerBlock integerExtraWideningOnBothSides;
        private Table table8;
        private Toggle toggleBlackAutoIncremental;
        private IntegerBlock integerBlackAutoIncremental;
        private Group tabPage3;
        private ScrolledWindow scrolledWindowSetting;
        private Toggle toggleShapeInterferenceCheck;
        private Toggle toggleBaseMaterialInterferenceCheck;
        private Toggle toggleShapeCheckTheInvertedHook;
        private Toggle toggleGenerateInterferometricBodies;
        private Toggle toggleCloseTheLayerAfterCreation;
        private Toggle toggleHeightIncrementOfBlank;

        #endregion

        #region 重写属性和方法

        /// <summary>
        /// Returns the dialog layout bytes embedded as the CreateElectrodeBaseDialog resource of
        /// PelvaLio.Properties.Resources.
        /// </summary>
        protected override byte[] DlxResource
        {
            get { return PelvaLio.Properties.Resources.CreateElectrodeBaseDialog; }
        }

        /// <summary>
        /// Resource manager of CreateElectrodeBaseRes, the same class whose
        /// Min_dist_from_datum_base_to_part format string fills labelBaseDistance.
        /// </summary>
        protected override ResourceManager DlxLableResource
        {
            get { return CreateElectrodeBaseRes.ResourceManager; }
        }

        // ------------------------------------------------------------------------------
        // Constructor for NX Styler class
        // ------------------------------------------------------------------------------
        public CreateElectrodeBaseDialog()
        {
        }

        // ------------------------------------------------------------------------------
        // This callback is used to initialize the dialog.
        // ------------------------------------------------------------------------------
        public override void initialize_cb()
        {
            // The keyboard hook is created only after every lookup and InitBlock have succeeded.
            // dialogShown_cb, apply_cb and Cancel_cb all use it, so they depend on this block
            // running to its end.
            try
            {
                // FindBlock returns a UIBlock, which is cast to the concrete type. If the block's
                // type differs from the cast, an InvalidCastException is thrown and the catch
                // below shows it in an error box.
                stringEleID = (StringBlock)theDialog.TopBlock.FindBlock("stringEleID");
                integerLayer = (IntegerBlock)theDialog.TopBlock.FindBlock("integerLayer");
                groupMiddleType = (Group)theDialog.TopBlock.FindBlock("groupMiddleType");
                enumCentred = (Enumeration)theDialog.TopBlock.FindBlock("enumCentred");
                pointElectrodeCenter = (SpecifyPoint)theDialog.TopBlock.FindBlock("pointElectrodeCenter");
                faceDatumPlane = (FaceCollector)theDialog.TopBlock.FindBlock("faceDatumPlane");
                faceDatumFace = (FaceCollector)theDialog.TopBlock.FindBlock("faceDatumFace");
                btClearDatum = (Button)theDialog.TopBlock.FindBlock("btClearDatum");
                table = (Table)theDialog.TopBlock.FindBlock("table");
                labelX = (Label)theDialog.TopBlock.FindBlock("labelX");
                labelY = (Label)theDialog.TopBlock.FindBlock("labelY");
                labelZ = (Label)theDialog.TopBlock.FindBlock("labelZ");
                toggleCoordinateCenterRounding = (Toggle)theDialog.TopBlock.FindBlock("toggleCoordinateCenterRounding");
                fMidX = (DoubleBlock)theDialog.TopBlock.FindBlock("fMidX");
                fMidY = (DoubleBlock)theDialog.TopBlock.FindBlock("fMidY");
                fMidZ = (DoubleBlock)theDialog.TopBlock.FindBlock("fMidZ");
                toggleOffsetOfBase = (Toggle)theDialog.TopBlock.FindBlock("toggleOffsetOfBase");
                fMidOX = (DoubleBlock)theDialog.TopBlock.FindBlock("fMidOX");
                fMidOY = (DoubleBlock)theDialog.TopBlock.FindBlock("fMidOY");
                doubleExtrudHeight = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleExtrudHeight");
                table1 = (Table)theDialog.TopBlock.FindBlock("table1");
                label05 = (Label)theDialog.TopBlock.FindBlock("label05");
                label06 = (Label)theDialog.TopBlock.FindBlock("label06");
                label07 = (Label)theDialog.TopBlock.FindBlock("label07");
                label08 = (Label)theDialog.TopBlock.FindBlock("label08");
                edL = (DoubleBlock)theDialog.TopBlock.FindBlock("edL");
                edW = (DoubleBlock)theDialog.TopBlock.FindBlock("edW");
                edH = (DoubleBlock)theDialog.TopBlock.FindBlock("edH");
                label09 = (Label)theDialog.TopBlock.FindBlock("label09");
                baL = (DoubleBlock)theDialog.TopBlock.FindBlock("baL");
                baW = (DoubleBlock)theDialog.TopBlock.FindBlock("baW");
                baH = (DoubleBlock)theDialog.TopBlock.FindBlock("baH");
                label010 = (Label)theDialog.TopBlock.FindBlock("label010");
                bkL = (DoubleBlock)theDialog.TopBlock.FindBlock("bkL");
                bkW = (DoubleBlock)theDialog.TopBlock.FindBlock("bkW");
                bkH = (DoubleBlock)theDialog.TopBlock.FindBlock("bkH");
                tableMinDIst = (Table)theDialog.TopBlock.FindBlock("tableMinDIst");
                labelBaseDistance = (Label)theDialog.TopBlock.FindBlock("labelBaseDistance");
                toggleOnlyDatum = (Toggle)theDialog.TopBlock.FindBlock("toggleOnlyDatum");
                tableChamfer = (Table)theDialog.TopBlock.FindBlock("tableChamfer");
                label015 = (Label)theDialog.TopBlock.FindBlock("label015");
                label016 = (Label)theDialog.TopBlock.FindBlock("label016");
                labelBaseDistance1 = (Label)theDialog.TopBlock.FindBlock("labelBaseDistance1");
                label04 = (Label)theDialog.TopBlock.FindBlock("label04");
                integerChamfer = (IntegerBlock)theDialog.TopBlock.FindBlock("integerChamfer");
                doubleRoundCorners = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleRoundCorners");
                integerBlankHeight = (IntegerBlock)theDialog.TopBlock.FindBlock("integerBlankHeight");
                tableBase = (Table)theDialog.TopBlock.FindBlock("tableBase");
                label023 = (Label)theDialog.TopBlock.FindBlock("label023");
                toggleLeftTop = (Toggle)theDialog.TopBlock.FindBlock("toggleLeftTop");
                toggleRightTop = (Toggle)theDialog.TopBlock.FindBlock("toggleRightTop");
                toggleLeftBottom = (Toggle)theDialog.TopBlock.FindBlock("toggleLeftBottom");
                toggleRightBottom = (Toggle)theDialog.TopBlock.FindBlock("toggleRightBottom");
                enumGapTemplate = (Enumeration)theDialog.TopBlock.FindBlock("enumGapTemplate");
                table2 = (Table)theDialog.TopBlock.FindBlock("table2");
                label013 = (Label)theDialog.TopBlock.FindBlock("label013");
                label011 = (Label)theDialog.TopBlock.FindBlock("label011");
                label012 = (Label)theDialog.TopBlock.FindBlock("label012");
                useRough = (Toggle)theDialog.TopBlock.FindBlock("useRough");
                stringRoughMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringRoughMaterials");
                // The count, gap and clamp block IDs start with a capital letter while their
                // fields do not. The lookup string must match the ID in the layout, not the field
                // name.
                roughCount = (IntegerBlock)theDialog.TopBlock.FindBlock("RoughCount");
                roughGap = (DoubleBlock)theDialog.TopBlock.FindBlock("RoughGap");
                useSemiFinish = (Toggle)theDialog.TopBlock.FindBlock("useSemiFinish");
                stringSemiFinishMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringSemiFinishMaterials");
                semiFinishCount = (IntegerBlock)theDialog.TopBlock.FindBlock("SemiFinishCount");
                semiFinishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("SemiFinishGap");
                useFine = (Toggle)theDialog.TopBlock.FindBlock("useFine");
                stringFinishMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringFinishMaterials");
                finishCount = (IntegerBlock)theDialog.TopBlock.FindBlock("FinishCount");
                finishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("FinishGap");
                tabControl = (TabControl)theDialog.TopBlock.FindBlock("tabControl");
                tabPageInfo = (Group)theDialog.TopBlock.FindBlock("tabPageInfo");
                table4 = (Table)theDialog.TopBlock.FindBlock("table4");
                label01 = (Label)theDialog.TopBlock.FindBlock("label01");
                toggleWireCut = (Toggle)theDialog.TopBlock.FindBlock("toggleWireCut");
                toggleNcSide = (Toggle)theDialog.TopBlock.FindBlock("toggleNcSide");
                toggleCc = (Toggle)theDialog.TopBlock.FindBlock("toggleCc");
                toggleFitFace = (Toggle)theDialog.TopBlock.FindBlock("toggleFitFace");
                toggleJs = (Toggle)theDialog.TopBlock.FindBlock("toggleJs");
                toggleBl = (Toggle)theDialog.TopBlock.FindBlock("toggleBl");
                label014 = (Label)theDialog.TopBlock.FindBlock("label014");
                toggleXT = (Toggle)theDialog.TopBlock.FindBlock("toggleXT");
                toggleCE = (Toggle)theDialog.TopBlock.FindBlock("toggleCE");
                toggleJM = (Toggle)theDialog.TopBlock.FindBlock("toggleJM");
                toggleWM = (Toggle)theDialog.TopBlock.FindBlock("toggleWM");
                toggleKZ = (Toggle)theDialog.TopBlock.FindBlock("toggleKZ");
                toggleQJ = (Toggle)theDialog.TopBlock.FindBlock("toggleQJ");
                buttonSelectNc = (Button)theDialog.TopBlock.FindBlock("buttonSelectNc");
                stringNCRemark = (StringBlock)theDialog.TopBlock.FindBlock("stringNCRemark");
                buttonSelectEDM = (Button)theDialog.TopBlock.FindBlock("buttonSelectEDM");
                stringEDMRemark = (StringBlock)theDialog.TopBlock.FindBlock("stringEDMRemark");
                buttonSelectMakeCraft = (Button)theDialog.TopBlock.FindBlock("buttonSelectMakeCraft");
                stringEleMakeCraft = (StringBlock)theDialog.TopBlock.FindBlock("stringEleMakeCraft");
                tabPage0 = (Group)theDialog.TopBlock.FindBlock("tabPage0");
                stringRoughness = (StringBlock)theDialog.TopBlock.FindBlock("stringRoughness");
                stringOrbitMode = (StringBlock)theDialog.TopBlock.FindBlock("stringOrbitMode");
                stringShapeCategory = (StringBlock)theDialog.TopBlock.FindBlock("stringShapeCategory");
                stringProcessingMethod = (StringBlock)theDialog.TopBlock.FindBlock("stringProcessingMethod");
                doubleEDMHeight = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleEDMHeight");
                doubleDimension = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleDimension");
                enumDesignGapType = (Enumeration)theDialog.TopBlock.FindBlock("enumDesignGapType");
                tabPage = (Group)theDialog.TopBlock.FindBlock("tabPage");
                toggleModifyNCpoint = (Toggle)theDialog.TopBlock.FindBlock("toggleModifyNCpoint");
                pointFixtureCenterPoint = (SpecifyPoint)theDialog.TopBlock.FindBlock("pointFixtureCenterPoint");
                table3 = (Table)theDialog.TopBlock.FindBlock("table3");
                toggleClampingBlockGen = (Toggle)theDialog.TopBlock.FindBlock("toggleClampingBlockGen");
                toggleClampingBlockShow = (Toggle)theDialog.TopBlock.FindBlock("toggleClampingBlockShow");
                clampL = (DoubleBlock)theDialog.TopBlock.FindBlock("ClampL");
                clampW = (DoubleBlock)theDialog.TopBlock.FindBlock("ClampW");
                clampH = (DoubleBlock)theDialog.TopBlock.FindBlock("ClampH");
                stringClamping = (StringBlock)theDialog.TopBlock.FindBlock("stringClamping");
                stringClampLengthen = (StringBlock)theDialog.TopBlock.FindBlock("stringClampLengthen");
                stringEDMHead = (StringBlock)theDialog.TopBlock.FindBlock("stringEDMHead");
                tabPage2 = (Group)theDialog.TopBlock.FindBlock("tabPage2");
                table9 = (Table)theDialog.TopBlock.FindBlock("table9");
                labelX1 = (Label)theDialog.TopBlock.FindBlock("labelX1");
                labelY1 = (Label)theDialog.TopBlock.FindBlock("labelY1");
                labelZ1 = (Label)theDialog.TopBlock.FindBlock("labelZ1");
                labelCut = (Label)theDialog.TopBlock.FindBlock("labelCut");
                doubleXCut = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleXCut");
                doubleYCut = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleYCut");
                doubleZCut = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleZCut");
                toggleEditDischargeDir = (Toggle)theDialog.TopBlock.FindBlock("toggleEditDischargeDir");
                tableSideDirection = (Table)theDialog.TopBlock.FindBlock("tableSideDirection");
                toggleSideDirectionEDM = (Toggle)theDialog.TopBlock.FindBlock("toggleSideDirectionEDM");
                label0 = (Label)theDialog.TopBlock.FindBlock("label0");
                doubleSideDistance = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleSideDistance");
                enumSideDirectionEDM = (Enumeration)theDialog.TopBlock.FindBlock("enumSideDirectionEDM");
                vectorDirection = (SpecifyVector)theDialog.TopBlock.FindBlock("vectorDirection");
                tabPage1 = (Group)theDialog.TopBlock.FindBlock("tabPage1");
                table5 = (Table)theDialog.TopBlock.FindBlock("table5");
                label02 = (Label)theDialog.TopBlock.FindBlock("label02");
                toggleIsEleSpecial = (Toggle)theDialog.TopBlock.FindBlock("toggleIsEleSpecial");
                toggleManualEDM = (Toggle)theDialog.TopBlock.FindBlock("toggleManualEDM");
                toggleIsGapOffset = (Toggle)theDialog.TopBlock.FindBlock("toggleIsGapOffset");
                label03 = (Label)theDialog.TopBlock.FindBlock("label03");
                toggleIsMultiMatrix = (Toggle)theDialog.TopBlock.FindBlock("toggleIsMultiMatrix");
                toggleManualCheckPoint = (Toggle)theDialog.TopBlock.FindBlock("toggleManualCheckPoint");
                stringToleranceTypeName = (StringBlock)theDialog.TopBlock.FindBlock("stringToleranceTypeName");
                stringElectrodeResid = (StringBlock)theDialog.TopBlock.FindBlock("stringElectrodeResid");
                stringMeasuringNeedleName = (StringBlock)theDialog.TopBlock.FindBlock("stringMeasuringNeedleName");
                separator0 = (Separator)theDialog.TopBlock.FindBlock("separator0");
                table7 = (Table)theDialog.TopBlock.FindBlock("table7");
                label017 = (Label)theDialog.TopBlock.FindBlock("label017");
                enumExtraWideningOnBothSides = (Enumeration)theDialog.TopBlock.FindBlock("enumExtraWideningOnBothSides");
                integerExtraWideningOnBothSides = (IntegerBlock)theDialog.TopBlock.FindBlock("integerExtraWideningOnBothSides");
                table8 = (Table)theDialog.TopBlock.FindBlock("table8");
                toggleBlackAutoIncremental = (Toggle)theDialog.TopBlock.FindBlock("toggleBlackAutoIncremental");
                integerBlackAutoIncremental = (IntegerBlock)theDialog.TopBlock.FindBlock("integerBlackAutoIncremental");
                tabPage3 = (Group)theDialog.TopBlock.FindBlock("tabPage3");
                scrolledWindowSetting = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindowSetting");
                toggleShapeInterferenceCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleShapeInterferenceCheck");
                toggleBaseMaterialInterferenceCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleBaseMaterialInterferenceCheck");
                toggleShapeCheckTheInvertedHook = (Toggle)theDialog.TopBlock.FindBlock("toggleShapeCheckTheInvertedHook");
                toggleGenerateInterferometricBodies = (Toggle)theDialog.TopBlock.FindBlock("toggleGenerateInterferometricBodies");
                toggleCloseTheLayerAfterCreation = (Toggle)theDialog.TopBlock.FindBlock("toggleCloseTheLayerAfterCreation");
                toggleHeightIncrementOfBlank = (Toggle)theDialog.TopBlock.FindBlock("toggleHeightIncrementOfBlank");

                #region 控件初始化

                // InitBlock writes list contents into several of the fields bound above, so it
                // must run after all the lookups.
                InitBlock();

                #endregion

                // The hook is only created and subscribed here. dialogShown_cb installs it, and
                // apply_cb or Cancel_cb uninstall it. Its key events go to OnHookCallBackKeyEvent,
                // which steps the extrude height.
                keyboardHook = new KeyboardHook();
                keyboardHook.HookCallBackKeyEvent += OnHookCallBackKeyEvent;
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, is shown in an NX error box.
                // Nothing here closes the dialog.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Fills the choice lists of the enumeration and string blocks from
        /// ConfigData.Config.DefaultElectrodeBaseConfig and from DesignOffsetEnums, and sets the
        /// gap template enumeration's column count. It only prepares the lists; InitView picks the
        /// selected values from Data later and relies on the gap template list starting with
        /// "None".
        /// </summary>
        private void InitBlock()
        {
            //初始化枚举控件
            ElectrodeBaseConfig baseConfig = ConfigData.Config.DefaultElectrodeBaseConfig;

            // One list is reused for each control and cleared before each fill. The gap template
            // list starts with "None", so index 0 always means no template; InitView depends on
            // this.
            List<string> strs = new List<string>();

            //增加无
            strs.Add("None");
            //读取默认配置
            foreach (var item in baseConfig.ElectrodeGapTemplates)
            {
                // Names that are null, empty or already in the list are skipped, so each name
                // appears once. A template named "None" is also dropped, because "None" is already
                // the first entry.
                if (string.IsNullOrEmpty(item.Name) || strs.Contains(item.Name))
                {

                }
                else
                {
                    strs.Add(item.Name);
                }
            }

            //重新计算列
            int MaxNum = 25;
            // The column count is the number of leading names whose lengths add up to at least
            // MaxNum characters, with a minimum of 4. Example with MaxNum 25: "None" plus six
            // 3-letter names totals 4+18=22; the seventh name brings it to 25 at item 8, so Lines
            // is 8. If the threshold is never reached, Lines is the total name count, e.g. 3,
            // which is then raised to 4.
            int SumString = 0;
            int Lines = 0;

            // UGII_LANG is compared in lower case. An unset variable becomes an empty string and
            // falls to the default of 25 characters; simpl_chinese and japanese use 12 instead.
            string language = (Environment.GetEnvironmentVariable("UGII_LANG") ?? string.Empty).ToLower();

            switch (language)
            {
                case "simpl_chinese":
                case "japanese":
                    MaxNum = 12;
                    break;
                default:
                    MaxNum = 25;
                    break;
            }
            foreach (var item in strs)
            {
                Lines = Lines + 1;
                SumString = SumString + item.Length;

                if (SumString >= MaxNum)
                {
                    break;
                }
            }
            if (Lines < 4)
            {
                Lines = 4;
            }
            // NumberOfColumns is set before the members are assigned. A list whose names never
            // reach the threshold gets one column per name, but never fewer than 4.
            enumGapTemplate.GetProperties().SetInteger("NumberOfColumns", Lines);
            enumGapTemplate.GetProperties().SetEnumMembers("Value", strs.ToArray());

            //放电公差
            strs.Clear();
            // Tolerance template names get the same null, empty and duplicate filter. They get no
            // leading "None" entry, and they go to the ListItems of a string block rather than to
            // an enumeration.
            foreach (var item in baseConfig.ElectrodeToleranceTemplates)
            {
                if (string.IsNullOrEmpty(item.Name) || strs.Contains(item.Name))
                {

                }
                else
                {
                    strs.Add(item.Name);
                }
            }

            stringToleranceTypeName.GetProperties().SetStrings("ListItems", strs.ToArray());

            //初始化字符控件
            strs.Clear();
            //材质
            List<string> materialInformationBase = baseConfig.ElectrodeMaterialsBaseInformation.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // The material setting is one string split on ";" and ",". The split drops empty
            // pieces and the check below drops duplicates, so "Cu;Gr,,Cu" gives Cu and Gr. Pieces
            // are not trimmed, so " Gr" and "Gr" count as different entries.
            foreach (var item in materialInformationBase)
            {
                if (string.IsNullOrEmpty(item) || strs.Contains(item))
                {

                }
                else
                {
                    strs.Add(item);
                }

            }
            // All three stage material blocks receive the same list; each call gets its own array
            // from ToArray.
            stringRoughMaterials.GetProperties().SetStrings("ListItems", strs.ToArray());
            stringSemiFinishMaterials.GetProperties().SetStrings("ListItems", strs.ToArray());
            stringFinishMaterials.GetProperties().SetStrings("ListItems", strs.ToArray());

            strs.Clear();
            //轨迹模式
            List<string> OrbitModeBases = baseConfig.OrbitModeBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // The orbit mode, processing method, shape category and roughness lists are built the
            // same way, each from its own delimited string in the base config.
            foreach (var item in OrbitModeBases)
            {
                if (string.IsNullOrEmpty(item) || strs.Contains(item))
                {

                }
                else
                {
                    strs.Add(item);
                }
            }
            stringOrbitMode.GetProperties().SetStrings("ListItems", strs.ToArray());

            strs.Clear();
            //加工方式
            List<string> ProcessingMethodBase = baseConfig.ProcessingMethodBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (var item in ProcessingMethodBase)
            {
                if (string.IsNullOrEmpty(item) || strs.Contains(item))
                {

                }
                else
                {
                    strs.Add(item);
                }
            }
            stringProcessingMethod.GetProperties().SetStrings("ListItems", strs.ToArray());

            strs.Clear();
            //形状类别
            List<string> shapeCategoryBases = baseConfig.ShapeCategoryBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (var item in shapeCategoryBases)
            {
                if (string.IsNullOrEmpty(item) || strs.Contains(item))
                {

                }
                else
                {
                    strs.Add(item);
                }
            }
            stringShapeCategory.GetProperties().SetStrings("ListItems", strs.ToArray());

            strs.Clear();
            //粗糙度
            List<string> RoughnesBase = baseConfig.RoughnesBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (var item in RoughnesBase)
            {
                if (string.IsNullOrEmpty(item) || strs.Contains(item))
                {

                }
                else
                {
                    strs.Add(item);
                }
            }
            stringRoughness.GetProperties().SetStrings("ListItems", strs.ToArray());

            //装夹方式初始化
            if (baseConfig.DefaultFixtureTemplate != null)
            {
                // The fixture, long pole and EDM head lists are filled only when the config has a
                // default fixture template; otherwise these three blocks keep the items from the
                // layout. Each list starts with "None". Unlike the lists above, names are added
                // without any empty or duplicate check.
                strs.Clear();
                strs.Add("None");
                foreach (var item in baseConfig.DefaultFixtureTemplate.ElectrodeFixtures)
                {
                    strs.Add(item.Name);
                }
                stringClamping.GetProperties().SetStrings("ListItems", strs.ToArray());

                strs.Clear();
                strs.Add("None");
                foreach (var item in baseConfig.DefaultFixtureTemplate.LongPoles)
                {
                    strs.Add(item.Name);
                }
                stringClampLengthen.GetProperties().SetStrings("ListItems", strs.ToArray());

                strs.Clear();
                strs.Add("None");
                foreach (var item in baseConfig.DefaultFixtureTemplate.EDM_Heads)
                {
                    strs.Add(item.Name);
                }
                stringEDMHead.GetProperties().SetStrings("ListItems", strs.ToArray());
            }

            //量针初始化
            strs = ConfigData.Config.BasicProbeStylus.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // The probe stylus list comes from ConfigData.Config, not from the electrode base
            // config. An empty string is inserted at index 0 as its first choice, and the list is
            // not de-duplicated. Assigning to strs replaces the shared list with a new one, and
            // the Clear below empties that new list.
            strs.Insert(0, "");
            stringMeasuringNeedleName.GetProperties().SetStrings("ListItems", strs.ToArray());

            strs.Clear();
            // 放电设计间隙
            Type enumType = typeof(DesignOffsetEnums);
            // Enum.GetValues yields the DesignOffsetEnums members in ascending value order, and
            // PubClass.GetItemDispName supplies each member's display name from its field.
            // InitView and update_cb convert between member and list index with a plain int cast,
            // so the member values must run 0, 1, 2… in this order for the index to match.
            foreach (object itemEnum in Enum.GetValues(enumType))
            {
                string displayName = PubClass.GetItemDispName(enumType.GetField(itemEnum.ToString()));
                strs.Add(displayName);
            }
            // After the members are set, the middle-type group is hidden so the dialog opens
            // without it. No code in this class shows it again.
            enumDesignGapType.GetProperties().SetEnumMembers("Value", strs.ToArray());

            // 默认跳过基本信息修改页面
            groupMiddleType.Show = false;
        }

        //暴露对象
        public CreateElectrodeBaseData Data { get; set; }

        /// <summary>
        /// Wraps the dwgEle field. Every preview, cut plane, interference check and clean-up call
        /// goes through it, so it must be assigned before the dialog is shown.
        /// </summary>
        public CreateElectrodeBaseHelper DwgElE
        {
            get => dwgEle;
            set => dwgEle = value;
        }

        /// <summary>
        /// Copies Data into every control when the dialog is shown and sets the enable states that
        /// depend on it. Two steps write into Data instead: the corner toggles when no chamfer
        /// direction is configured, and the machining group when no valid gap template is named.
        /// </summary>
        private void InitView()
        {
            //初始化第一个页
            tabControl.GetProperties().SetInteger("ActivePage", 0);

            //初始化基本信息页
            stringEleID.GetProperties().SetString("Value", Data.ElectrodeId);
            // The first tab is activated before any values are written. The centre rounding toggle
            // and the extrude height show values from Data.BaseConfig rather than from Data
            // itself, and update_cb writes changes back to that same object.
            integerLayer.GetProperties().SetInteger("Value", Data.EleLayer);
            toggleCoordinateCenterRounding.GetProperties().SetLogical("Value", Data.BaseConfig.DefatltCoordinateCenterRounding);
            toggleOffsetOfBase.GetProperties().SetLogical("Value", Data.IsOffsetOfBase);
            fMidOX.GetProperties().SetDouble("Value", Data.BaseOffsetX);
            fMidOY.GetProperties().SetDouble("Value", Data.BaseOffsetY);
            doubleExtrudHeight.GetProperties().SetDouble("Value", Data.BaseConfig.DefatltExtrudHeight);
            //基准体
            BaseLengthWidthHightValue();
            //基准体到放电面关系
            labelBaseDistance.GetProperties().SetString("Label", string.Format(CreateElectrodeBaseRes.Min_dist_from_datum_base_to_part, Data.BaseToPartMinDistance.ToString("n2")));
            //毛坯避让
            doubleRoundCorners.GetProperties().SetDouble("Value", Data.BaseConfig.RoundedCorner);
            // With ChamferDirection None, the corner toggles keep whatever the layout gave them,
            // Data is overwritten from them, and the base box is redrawn. With any other
            // direction, Data's corner flags are written into the toggles and there is no redraw
            // here.
            if (Data.BaseConfig.ChamferDirection == ChamferDirectionType.None)
            {
                Data.LeftTop = toggleLeftTop.GetProperties().GetLogical("Value");
                Data.RightTop = toggleRightTop.GetProperties().GetLogical("Value");
                Data.LeftBot = toggleLeftBottom.GetProperties().GetLogical("Value");
                Data.RightBot = toggleRightBottom.GetProperties().GetLogical("Value");
                DwgElE.PreviewBaseBox();
            }
            else
            {
                toggleLeftTop.GetProperties().SetLogical("Value", Data.LeftTop);
                toggleLeftBottom.GetProperties().SetLogical("Value", Data.LeftBot);
                toggleRightTop.GetProperties().SetLogical("Value", Data.RightTop);
                toggleRightBottom.GetProperties().SetLogical("Value", Data.RightBot);
            }

            //初始化默认间隙列表
            List<string> strs = enumGapTemplate.GetProperties().GetEnumMembers("Value").ToList();
            // The stored template name is used only if it is non-empty, is one of the members
            // InitBlock added, and is not "None". In every other case index 0 ("None") is selected
            // and the stage values are read from the controls, with empty text fields filled from
            // Data. A valid name is selected by its text, and Data's stage values are pushed into
            // the controls.
            if (string.IsNullOrEmpty(Data.DefaultGapTemplate) || !strs.Contains(Data.DefaultGapTemplate) || Data.DefaultGapTemplate == "None")
            {
                enumGapTemplate.GetProperties().SetEnum("Value", 0);
                //默认模板不会重置默认间隙，因此手动重置参数检查列表
                ReadMachiningGroupControls();
            }
            else
            {
                enumGapTemplate.GetProperties().SetEnumAsString("Value", Data.DefaultGapTemplate);
                //设置默认间隙
                RefreshMachiningGroupControls();
            }

            //初始化粗中精面
            toggleWireCut.GetProperties().SetLogical("Value", Data.IsWireCut);
            // These process flags are plain copies. In update_cb only the wire cut, side milling
            // and through flags trigger ChangeBaseHeight and a recompute.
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

            //初始化备注
            stringNCRemark.GetProperties().SetString("WideValue", Data.NCRemark);
            // Remarks use the WideValue property, the same one apply_cb reads back.
            stringEDMRemark.GetProperties().SetString("WideValue", Data.EDMReamrk);
            stringEleMakeCraft.GetProperties().SetString("WideValue", Data.ELEMakeCraft);

            //电极描述
            doubleEDMHeight.GetProperties().SetDouble("Value", Data.EDMRemainingHeight);
            doubleDimension.GetProperties().SetDouble("Value", Data.DischargeArea);

            //基本设置                                                                       
            enumDesignGapType.GetProperties().SetEnum("Value", (int)Data.DesignGapType);
            // The discharge direction values are written here, before UpdateSideDirectionEnable
            // and UpdateVectorDirectionEnable run at the end of this method. Both helpers read
            // Data.IsEDMDirection and the side direction type.
            toggleEditDischargeDir.GetProperties().SetLogical("Value", Data.IsEDMDirection);
            // SetEnum uses the integer value of the EDMSideDirectionEnum as the member index, so
            // each enum value must equal its list position.
            enumSideDirectionEDM.GetProperties().SetEnum("Value", (int)Data.SideDirectionType);

            toggleSideDirectionEDM.GetProperties().SetLogical("Value", Data.IsPreviewDischargeRetractDirection);
            doubleSideDistance.GetProperties().SetDouble("Value", Data.ProcessingRetractDistance);
            vectorDirection.GetProperties().SetVector("Vector", Data.Zvector3d);

            //选择对象初始化状态
            toggleClampingBlockGen.GetProperties().SetLogical("Value", Data.FixtureData.IsFixtureGenerate);
            toggleClampingBlockShow.GetProperties().SetLogical("Value", Data.FixtureData.IsFixturePreview);

            //装夹方式初始化
            clampL.GetProperties().SetDouble("Value", Data.FixtureData.Length);
            // Clamp sizes come from Data.FixtureData. RefreshFixtureSize writes the same three
            // values again after a fixture change in update_cb.
            clampW.GetProperties().SetDouble("Value", Data.FixtureData.Width);
            clampH.GetProperties().SetDouble("Value", Data.FixtureData.Height);
            stringClamping.GetProperties().SetString("Value", Data.FixtureName);
            stringClampLengthen.GetProperties().SetString("Value", Data.LongPoleName);
            stringEDMHead.GetProperties().SetString("Value", Data.EDMHeadName);

            // 列表
            toggleManualEDM.GetProperties().SetLogical("Value", Data.IsManualEDM);
            toggleIsEleSpecial.GetProperties().SetLogical("Value", Data.IsSpecialColor);
            toggleIsGapOffset.GetProperties().SetLogical("Value", Data.IsSparkGapOffset);
            toggleOnlyDatum.GetProperties().SetLogical("Value", Data.IsGenerateELEbaseOnly);
            toggleIsMultiMatrix.GetProperties().SetLogical("Value", Data.IsMultiMatrix);
            // The manual check point toggle always starts unchecked. Data.Manual_Check_Point is
            // written only by update_cb when the user changes the toggle.
            toggleManualCheckPoint.GetProperties().SetLogical("Value", false);
            enumExtraWideningOnBothSides.GetProperties().SetEnum("Value", (int)Data.ExtraWideningOnBothSidesType);
            // The widening type comes from Data but its size from Data.BaseConfig. The
            // auto-increment size and the chamfer size below are also on BaseConfig.
            integerExtraWideningOnBothSides.GetProperties().SetInteger("Value", Data.BaseConfig.ExtraWideningOnBothSides);
            stringToleranceTypeName.GetProperties().SetString("WideValue", Data.ToleranceType);
            stringElectrodeResid.GetProperties().SetString("WideValue", Data.ElectrodeResid);
            toggleBlackAutoIncremental.GetProperties().SetLogical("Value", Data.IsBlackAutoIncremental);
            integerBlackAutoIncremental.GetProperties().SetInteger("Value", Data.BaseConfig.MaterialSizeIncremental);
            integerChamfer.GetProperties().SetInteger("Value", Data.BaseConfig.ChamferSize);

            //切削泄放
            double[] cutDatums = CalcTools.GetAbsPoint(new double[] { Data.BaseXC, Data.BaseYC, Data.BaseClampZC + Data.BaseConfig.BaseClampingHeight });
            // The fixture centre point is built from Data.BaseXC and BaseYC, plus BaseClampZC
            // raised by BaseConfig.BaseClampingHeight, and converted by CalcTools.GetAbsPoint;
            // e.g. BaseClampZC 10 with clamping height 5 gives a z input of 15. Each call creates
            // a new point object in the work part and preselects it in pointFixtureCenterPoint.
            Point3d cutDatum = new Point3d(cutDatums[0], cutDatums[1], cutDatums[2]);
            var point = Session.GetSession().Parts.Work.Points.CreatePoint(cutDatum);
            pointFixtureCenterPoint.SetSelectedObjects(new TaggedObject[] { point });

            // If either cut datum coordinate is non-zero, the discharge direction toggle is
            // locked, only the X or Y cut field for a non-zero coordinate is enabled, and Z is
            // enabled. For example, CutDatumX 3 and CutDatumY 0 leave X and Z enabled and Y
            // locked. With both coordinates zero, all three cut fields are locked and the
            // direction toggle is enabled.
            if (Data.CutDatumX != 0 || Data.CutDatumY != 0)
            {
                toggleEditDischargeDir.Enable = false;
                doubleXCut.Enable = false;
                doubleYCut.Enable = false;

                if (Data.CutDatumX != 0)
                {
                    doubleXCut.Enable = true;
                }
                if (Data.CutDatumY != 0)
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


            // Set before UpdateFixturePointEnable runs below, although that helper reads
            // Data.FixtureData.IsModifyFixtureCenterPoint rather than the toggle.
            toggleModifyNCpoint.GetProperties().SetLogical("Value", Data.FixtureData.IsModifyFixtureCenterPoint);

            stringMeasuringNeedleName.GetProperties().SetString("Value", Data.Probe_Stylus);

            //设定页面
            // 设置干涉检查页

            toggleShapeInterferenceCheck.GetProperties().SetLogical("Value", Data.BaseConfig.IsShapeInterferenceCheck);
            // Of the settings page toggles, only the base material check comes from Data. The
            // others show Data.BaseConfig, and their update_cb branches change Data.BaseConfig.
            toggleBaseMaterialInterferenceCheck.GetProperties().SetLogical("Value", Data.IsBaseMaterialInterferenceCheck);
            toggleGenerateInterferometricBodies.GetProperties().SetLogical("Value", Data.BaseConfig.IsGenerateInterferometricBodies);
            toggleHeightIncrementOfBlank.GetProperties().SetLogical("Value", Data.BaseConfig.IsHeightIncrementOfMaterialSize);
            toggleShapeCheckTheInvertedHook.GetProperties().SetLogical("Value", Data.BaseConfig.IsShapeCheckTheInvertedHook);
            toggleCloseTheLayerAfterCreation.GetProperties().SetLogical("Value", Data.BaseConfig.IsCloseTheLayerAfterCreation);

            // The three enable helpers run last because they read Data flags written above.
            // UpdateSideDirectionEnable can also switch the retract preview on and redraw it.
            UpdateFixturePointEnable();

            UpdateSideDirectionEnable();

            UpdateVectorDirectionEnable();
        }

        //------------------------------------------------------------------------------
        // Callback Name: update_cb
        //------------------------------------------------------------------------------
        public override int update_cb(UIBlock block)
        {
            // Called once per changed block. The chain compares the block reference with each
            // field, runs only the first match, and ignores blocks without a branch. Each branch
            // copies the new value into Data; where geometry depends on it, the branch also
            // recomputes through Data, redraws through DwgElE and writes derived values back with
            // BaseLengthWidthHightValue. Any exception is shown in an NX error box.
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
                    // Rounding is stored on Data.BaseConfig. CalcXY runs before UpdateBaseData,
                    // and here the fields are refreshed before the base box is redrawn, unlike
                    // most branches below.
                    Data.BaseConfig.DefatltCoordinateCenterRounding = toggleCoordinateCenterRounding.GetProperties().GetLogical("Value");
                    Data.CalcXY();
                    Data.UpdateBaseData();
                    BaseLengthWidthHightValue();
                    DwgElE.PreviewBaseBox();

                }
                else if (block == fMidX)
                {
                    // X and Y centre edits update the fixture centre and redraw, without
                    // recomputing the blank or refreshing other fields. The Z branch also calls
                    // CalcRoughcast and refreshes the distance label and every size field.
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
                    Data.ZC = fMidZ.GetProperties().GetDouble("Value");
                    Data.UpdateFixtureCenterPoint();
                    //重算毛坯
                    Data.CalcRoughcast();

                    DwgElE.PreviewBaseBox();
                    labelBaseDistance.GetProperties().SetString("Label", string.Format(CreateElectrodeBaseRes.Min_dist_from_datum_base_to_part, Data.BaseToPartMinDistance.ToString("n2")));

                    BaseLengthWidthHightValue();
                }
                else if (block == toggleOffsetOfBase)
                {
                    // The toggle is set straight back to Data.IsOffsetOfBase, so a click leaves
                    // Data unchanged and the box shows Data's value again.
                    toggleOffsetOfBase.GetProperties().SetLogical("Value", Data.IsOffsetOfBase);
                }
                else if (block == fMidOX)
                {
                    // The offset goes first into the static LastOffsetX, then into Data, before
                    // UpdateBaseData runs; the Y branch below does the same with LastOffsetY. The
                    // fields are refreshed before the preview is redrawn.
                    LastOffsetX = fMidOX.GetProperties().GetDouble("Value");
                    Data.BaseOffsetX = LastOffsetX;
                    // 刷新基本体的位置
                    Data.UpdateBaseData();
                    BaseLengthWidthHightValue();
                    DwgElE.PreviewBaseBox();
                }
                else if (block == fMidOY)
                {
                    LastOffsetY = fMidOY.GetProperties().GetDouble("Value");
                    Data.BaseOffsetY = LastOffsetY;
                    // 刷新基本体的位置
                    Data.UpdateBaseData();
                    BaseLengthWidthHightValue();
                    DwgElE.PreviewBaseBox();
                }
                else if (block == doubleExtrudHeight)
                {
                    // The Up and Down keys in OnHookCallBackKeyEvent also step this height on
                    // Data.BaseConfig, and both paths recompute, redraw and refresh in the same
                    // order.
                    Data.BaseConfig.DefatltExtrudHeight = doubleExtrudHeight.GetProperties().GetDouble("Value");
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    BaseLengthWidthHightValue();
                }
                else if (block == baL)
                {
                    // A typed base length clears Data.AutoCalcBaseLength before CalcRoughcast
                    // runs. The width branch clears AutoCalcBaseWidth the same way, and the height
                    // branch sets IsManealBaseHeight.
                    Data.BaseLength = baL.GetProperties().GetDouble("Value");
                    Data.AutoCalcBaseLength = false;
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    BaseLengthWidthHightValue();
                }
                else if (block == baW)
                {
                    Data.BaseWidth = baW.GetProperties().GetDouble("Value");
                    Data.AutoCalcBaseWidth = false;
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    BaseLengthWidthHightValue();
                }
                else if (block == baH)
                {
                    Data.BaseHeight = baH.GetProperties().GetDouble("Value");
                    Data.IsManealBaseHeight = true;
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    BaseLengthWidthHightValue();
                }
                else if (block == doubleRoundCorners)
                {
                    Data.BaseConfig.RoundedCorner = doubleRoundCorners.GetProperties().GetDouble("Value");
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    BaseLengthWidthHightValue();
                }
                else if (block == integerBlankHeight)
                {
                    // Blank height values below 1 are raised to 1 before they are stored, so 0 or
                    // -3 become 1. BaseLengthWidthHightValue at the end writes
                    // BaseConfig.BaseClampingHeight back into this field, so the field then shows
                    // the raised value. IsManealClampHeight is set on every edit.
                    int height = integerBlankHeight.GetProperties().GetInteger("Value");
                    if (height < 1)
                    {
                        height = 1;
                    }
                    Data.BaseConfig.BaseClampingHeight = height;
                    Data.IsManealClampHeight = true;
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    BaseLengthWidthHightValue();
                }
                else if (block == toggleLeftTop || block == toggleRightTop || block == toggleLeftBottom || block == toggleRightBottom)
                {
                    // 如果开启了单个倒角的配置就只能选择一个
                    if (Data.BaseConfig.IsUseSingleChamferDirection)
                    {
                        // In single chamfer mode, the clicked toggle's new state is saved, all
                        // four toggles are cleared, and that state is restored, so at most one
                        // corner stays checked. Unchecking the only checked corner leaves none.
                        // Without this mode any combination is kept.
                        bool logical = block.GetProperties().GetLogical("Value");
                        toggleLeftTop.GetProperties().SetLogical("Value", false);
                        toggleRightTop.GetProperties().SetLogical("Value", false);
                        toggleLeftBottom.GetProperties().SetLogical("Value", false);
                        toggleRightBottom.GetProperties().SetLogical("Value", false);
                        block.GetProperties().SetLogical("Value", logical);
                    }

                    // All four corners are read back after the mode handling, so Data matches what
                    // the toggles show before the base box is redrawn.
                    Data.LeftTop = toggleLeftTop.GetProperties().GetLogical("Value");
                    Data.RightTop = toggleRightTop.GetProperties().GetLogical("Value");
                    Data.LeftBot = toggleLeftBottom.GetProperties().GetLogical("Value");
                    Data.RightBot = toggleRightBottom.GetProperties().GetLogical("Value");
                    DwgElE.PreviewBaseBox();
                }
                else if (block == enumGapTemplate)
                {
                    // The template name is stored by its text. Only if Data has no gap template
                    // object yet is one taken from the config's LastElectrodeGapTemplate and
                    // ReadGapTemplate called. Either way, the controls are then refreshed from
                    // Data's stage values.
                    Data.DefaultGapTemplate = enumGapTemplate.GetProperties().GetEnumAsString("Value");
                    if (Data.DefaultElectrodeGapTemplate == null)
                    {
                        Data.DefaultElectrodeGapTemplate = ConfigData.Config.DefaultElectrodeBaseConfig.LastElectrodeGapTemplate;
                        Data.ReadGapTemplate();
                    }

                    //设置默认间隙
                    RefreshMachiningGroupControls();
                }
                else if (block == useRough)
                {
                    Data.UseRough = useRough.GetProperties().GetLogical("Value");
                    RefreshMaterialState();
                }
                else if (block == stringRoughMaterials)
                {
                    //改变材质状态
                    Data.RoughMaterial = stringRoughMaterials.GetProperties().GetString("Value");
                    // A rough material choice is copied into the semi-finish and finish materials,
                    // both in Data and in their fields, before ChangeMaterialState and the
                    // recompute. A later semi-finish or finish choice can still set a different
                    // material.
                    Data.SeimiMaterial = Data.RoughMaterial;
                    Data.FineMaterial = Data.RoughMaterial;
                    stringSemiFinishMaterials.GetProperties().SetString("Value", Data.SeimiMaterial);
                    stringFinishMaterials.GetProperties().SetString("Value", Data.FineMaterial);
                    Data.ChangeMaterialState();

                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    BaseLengthWidthHightValue();

                }
                else if (block == roughCount)
                {
                    // Stage counts and gaps are stored without a recompute or redraw. apply_cb
                    // reads all of them again through ReadMachiningGroupControls.
                    Data.RoughCount = roughCount.GetProperties().GetInteger("Value");
                }
                else if (block == roughGap)
                {
                    Data.RoughGap = roughGap.GetProperties().GetDouble("Value");
                }
                else if (block == useSemiFinish)
                {
                    Data.UseSemiFinish = useSemiFinish.GetProperties().GetLogical("Value");
                    RefreshMaterialState();
                }
                else if (block == stringSemiFinishMaterials)
                {
                    // Semi-finish and finish material edits, and all three use toggles, go through
                    // RefreshMaterialState, which re-reads both material fields and recomputes.
                    Data.SeimiMaterial = stringSemiFinishMaterials.GetProperties().GetString("Value");
                    RefreshMaterialState();
                }
                else if (block == semiFinishCount)
                {
                    Data.SeimiCount = semiFinishCount.GetProperties().GetInteger("Value");
                }
                else if (block == semiFinishGap)
                {
                    Data.SeimiGap = semiFinishGap.GetProperties().GetDouble("Value");
                }
                else if (block == useFine)
                {
                    Data.UseFine = useFine.GetProperties().GetLogical("Value");
                    RefreshMaterialState();
                }
                else if (block == stringFinishMaterials)
                {
                    Data.FineMaterial = stringFinishMaterials.GetProperties().GetString("Value");
                    RefreshMaterialState();
                }
                else if (block == finishCount)
                {
                    Data.FineCount = finishCount.GetProperties().GetInteger("Value");
                }
                else if (block == finishGap)
                {
                    Data.FineGap = finishGap.GetProperties().GetDouble("Value");
                }
                else if (block == toggleWireCut)
                {
                    // Wire cut, side milling and through edits call ChangeBaseHeight before
                    // CalcRoughcast. The other process flags in this chain are only stored.
                    Data.IsWireCut = toggleWireCut.GetProperties().GetLogical("Value");
                    //刷新基本体高度
                    Data.ChangeBaseHeight();
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    BaseLengthWidthHightValue();
                }
                else if (block == toggleNcSide)
                {
                    Data.IsSideMilligng = toggleNcSide.GetProperties().GetLogical("Value");
                    //刷新基本体高度
                    Data.ChangeBaseHeight();
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    BaseLengthWidthHightValue();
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
                }
                else if (block == toggleXT)
                {
                    Data.IsThrough = toggleXT.GetProperties().GetLogical("Value");
                    //刷新基本体高度
                    Data.ChangeBaseHeight();
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    BaseLengthWidthHightValue();
                }
                else if (block == toggleCE)
                {
                    Data.IsLathe = toggleCE.GetProperties().GetLogical("Value");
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
                }
                else if (block == toggleQJ)
                {
                    Data.IsClearCorner = toggleQJ.GetProperties().GetLogical("Value");
                }
                else if (block == buttonSelectNc)
                {
                    // The current text is passed to ElectrodeRemark.GetRemark with the NC type,
                    // and the result goes into Data.NCRemark even when it is empty. The field is
                    // rewritten only for a non-empty result. apply_cb reads the field into
                    // Data.NCRemark again, so the field text is what finally counts. The EDM and
                    // craft buttons below follow the same steps.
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
                    // These four descriptive strings are read from WideValue, while the material
                    // strings use Value.
                    Data.OrbitMode = stringOrbitMode.GetProperties().GetString("WideValue");
                }
                else if (block == stringShapeCategory)
                {
                    Data.ShapeCategory = stringShapeCategory.GetProperties().GetString("WideValue");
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
                }
                else if (block == enumDesignGapType)
                {
                    // The selected index is cast straight to DesignOffsetEnums. This relies on the
                    // same value order InitBlock used when it listed the display names.
                    Data.DesignGapType = (DesignOffsetEnums)enumDesignGapType.GetProperties().GetEnum("Value");
                }
                else if (block == toggleEditDischargeDir)
                {
                    // Turning direction editing on enables the side direction list and, if the
                    // retract preview was off, switches it on and draws it. The vector block's
                    // enable state is updated as well.
                    Data.IsEDMDirection = toggleEditDischargeDir.GetProperties().GetLogical("Value");
                    UpdateSideDirectionEnable();
                    UpdateVectorDirectionEnable();
                }
                else if (block == enumSideDirectionEDM)
                {
                    // After the type changes, the retract distance field is refreshed from Data
                    // and the discharge direction preview is redrawn. The vector block is enabled
                    // only for InvertedHook.
                    Data.SideDirectionType = (EDMSideDirectionEnum)enumSideDirectionEDM.GetProperties().GetEnum("Value");
                    UpdateVectorDirectionEnable();
                    doubleSideDistance.GetProperties().SetDouble("Value", Data.ProcessingRetractDistance);
                    DwgElE.PreviewEDMDirection();
                }
                else if (block == toggleSideDirectionEDM)
                {
                    // The preview toggle, distance and vector branches only store the value and
                    // redraw the discharge direction preview.
                    Data.IsPreviewDischargeRetractDirection = toggleSideDirectionEDM.GetProperties().GetLogical("Value");
                    DwgElE.PreviewEDMDirection();
                }
                else if (block == doubleSideDistance)
                {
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
                    UpdateFixturePointEnable();
                }
                else if (block == pointFixtureCenterPoint)
                {
                    // Only the first selected object is used, and an empty selection changes
                    // nothing. The object is cast to an NXOpen Point; its coordinates become
                    // Data.FixturePoint before the fixture centre is updated and the fixture
                    // preview is redrawn.
                    TaggedObject obj = pointFixtureCenterPoint.GetProperties().GetTaggedObjectVector("SelectedObjects").FirstOrDefault();
                    if (obj != null)
                    {
                        Data.FixturePoint = ((Point)obj).Coordinates;
                        Data.UpdateFixtureCenterPoint();
                        DwgElE.PreviewFixture();
                    }
                }
                else if (block == toggleClampingBlockGen)
                {
                    // The generation flag is only stored. The preview toggle and the clamp size
                    // fields below redraw the fixture preview.
                    Data.FixtureData.IsFixtureGenerate = toggleClampingBlockGen.GetProperties().GetLogical("Value");
                }
                else if (block == toggleClampingBlockShow)
                {
                    Data.FixtureData.IsFixturePreview = toggleClampingBlockShow.GetProperties().GetLogical("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == clampL)
                {
                    Data.FixtureData.Length = clampL.GetProperties().GetDouble("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == clampW)
                {
                    Data.FixtureData.Width = clampW.GetProperties().GetDouble("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == clampH)
                {
                    Data.FixtureData.Height = clampH.GetProperties().GetDouble("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == stringClamping)
                {
                    // Choosing a fixture recomputes the blank, redraws the base box and refreshes
                    // the fields; RefreshFixtureSize then shows Data.FixtureData's sizes in the
                    // clamp fields. Long pole and EDM head choices below only redraw the fixture
                    // preview.
                    Data.FixtureName = stringClamping.GetProperties().GetString("Value");
                    //重算毛坯
                    Data.CalcRoughcast();

                    DwgElE.PreviewBaseBox();
                    BaseLengthWidthHightValue();

                    RefreshFixtureSize();
                }
                else if (block == stringClampLengthen)
                {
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
                }
                else if (block == toggleOnlyDatum)
                {
                    // Base-only mode disables the gap template list, the stage table and the whole
                    // tab control; clearing the toggle enables all three again.
                    Data.IsGenerateELEbaseOnly = toggleOnlyDatum.GetProperties().GetLogical("Value");

                    enumGapTemplate.Enable = !Data.IsGenerateELEbaseOnly;
                    table2.Enable = !Data.IsGenerateELEbaseOnly;
                    tabControl.Enable = !Data.IsGenerateELEbaseOnly;
                }
                else if (block == toggleIsMultiMatrix)
                {
                    Data.IsMultiMatrix = toggleIsMultiMatrix.GetProperties().GetLogical("Value");
                }
                else if (block == toggleManualCheckPoint)
                {
                    Data.Manual_Check_Point = toggleManualCheckPoint.GetProperties().GetLogical("Value");
                }
                else if (block == stringMeasuringNeedleName)
                {
                    Data.Probe_Stylus = stringMeasuringNeedleName.GetProperties().GetString("Value");
                }
                else if (block == enumExtraWideningOnBothSides)
                {
                    // The selected index is cast to
                    // CreateElectrodeBaseDialogData.ExtraWideningOnBothSidesEnum. This branch and
                    // the widening size, auto-increment toggle and increment size branches below
                    // all call UpdateBaseData before redrawing and refreshing.
                    Data.ExtraWideningOnBothSidesType = (CreateElectrodeBaseDialogData.ExtraWideningOnBothSidesEnum)enumExtraWideningOnBothSides.GetProperties().GetEnum("Value");
                    //重新计算基准体位置
                    Data.UpdateBaseData();
                    DwgElE.PreviewBaseBox();
                    BaseLengthWidthHightValue();
                }
                else if (block == integerExtraWideningOnBothSides)
                {
                    Data.BaseConfig.ExtraWideningOnBothSides = integerExtraWideningOnBothSides.GetProperties().GetInteger("Value");
                    //重新计算基准体位置
                    Data.UpdateBaseData();
                    DwgElE.PreviewBaseBox();
                    BaseLengthWidthHightValue();
                }
                else if (block == stringToleranceTypeName)
                {
                    // The tolerance name is read from WideValue, the property InitView writes.
                    Data.ToleranceType = stringToleranceTypeName.GetProperties().GetString("WideValue");
                }
                else if (block == stringElectrodeResid)
                {
                    Data.ElectrodeResid = stringElectrodeResid.GetProperties().GetString("Value");
                }
                else if (block == toggleBlackAutoIncremental)
                {
                    Data.IsBlackAutoIncremental = toggleBlackAutoIncremental.GetProperties().GetLogical("Value");
                    //重新计算基准体位置
                    Data.UpdateBaseData();
                    DwgElE.PreviewBaseBox();
                    BaseLengthWidthHightValue();
                }
                else if (block == integerBlackAutoIncremental)
                {
                    Data.BaseConfig.MaterialSizeIncremental = integerBlackAutoIncremental.GetProperties().GetInteger("Value");
                    //重新计算基准体位置
                    Data.UpdateBaseData();
                    DwgElE.PreviewBaseBox();
                    BaseLengthWidthHightValue();
                }
                else if (block == integerChamfer)
                {
                    // A chamfer size change only redraws the base box; the blank is not
                    // recomputed.
                    Data.BaseConfig.ChamferSize = integerChamfer.GetProperties().GetInteger("Value");
                    DwgElE.PreviewBaseBox();
                }
                else if (block == doubleXCut)
                {
                    // Each cut field stores its face value and sets its own edit flag, then asks
                    // DwgElE to rebuild the cut plane.
                    Data.XCutDatumFace = doubleXCut.GetProperties().GetDouble("Value");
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
                    // Settings page toggles store into Data.BaseConfig, except the base material
                    // check, which goes into Data. Only the blank height increment toggle
                    // recomputes and redraws.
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
                    Data.BaseConfig.IsHeightIncrementOfMaterialSize = toggleHeightIncrementOfBlank.GetProperties().GetLogical("Value");
                    //重新计算基准体位置
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    BaseLengthWidthHightValue();
                }
                else if (block == toggleShapeCheckTheInvertedHook)
                {
                    Data.BaseConfig.IsShapeCheckTheInvertedHook = toggleShapeCheckTheInvertedHook.GetProperties().GetLogical("Value");
                }
                else if (block == toggleCloseTheLayerAfterCreation)
                {
                    Data.BaseConfig.IsCloseTheLayerAfterCreation = toggleCloseTheLayerAfterCreation.GetProperties().GetLogical("Value");
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Returns 0 whether a branch ran, none matched, or an exception was shown.
            return 0;
        }

        //刷新加工组工艺参数控件
        private void RefreshMaterialState()
        {
            // Only the semi-finish and finish materials are re-read from the fields; the rough
            // material is taken as already in Data. ChangeMaterialState runs before CalcRoughcast,
            // and then the preview and fields are refreshed.
            Data.SeimiMaterial = stringSemiFinishMaterials.GetProperties().GetString("Value");
            Data.FineMaterial = stringFinishMaterials.GetProperties().GetString("Value");
            Data.ChangeMaterialState();

            Data.CalcRoughcast();
            DwgElE.PreviewBaseBox();
            BaseLengthWidthHightValue();
        }

        #region 窗体显示相关

        /// <summary>
        /// 电极尺寸相关
        /// </summary>
        private void BaseLengthWidthHightValue()
        {
            //基本信息
            //基准点
            fMidX.GetProperties().SetDouble("Value", Data.XC);
            // Writes Data's centre, shape, base and blank sizes, the distance label, the cut face
            // values and the clamping height into the fields after a recompute. The centre fields
            // are overwritten too, so a recompute that moves the centre shows up in fMidX, fMidY
            // and fMidZ.
            fMidY.GetProperties().SetDouble("Value", Data.YC);
            fMidZ.GetProperties().SetDouble("Value", Data.ZC);

            edL.GetProperties().SetDouble("Value", Data.ELEShapeLength);
            edW.GetProperties().SetDouble("Value", Data.ELEShapeWidth);
            edH.GetProperties().SetDouble("Value", Data.ELEShapeHeight);

            baL.GetProperties().SetDouble("Value", Data.BaseLength);
            baW.GetProperties().SetDouble("Value", Data.BaseWidth);
            //判断是否保留之前的值
            double baseHeightValue = baH.GetProperties().GetDouble("Value");

            // With IsUsePreviousBaseHeight on and a field value of at least 1, the value in baH
            // wins: it is copied into Data, marked manual, and the blank is recomputed and redrawn
            // before the blank fields are filled. Example: a field value of 20 while Data computed
            // 25 keeps 20, whereas 0.5 is below 1, so the field is overwritten with
            // Data.BaseHeight.
            if (Data.BaseConfig.IsUsePreviousBaseHeight && baseHeightValue >= 1)
            {
                Data.BaseHeight = baH.GetProperties().GetDouble("Value");
                Data.IsManealBaseHeight = true;
                Data.CalcRoughcast();
                DwgElE.PreviewBaseBox();
            }
            else
            {
                baH.GetProperties().SetDouble("Value", Data.BaseHeight);
            }

            // The blank fields are filled after the height decision, so they show any recompute
            // done just above.
            bkL.GetProperties().SetDouble("Value", Data.BlankLength);
            bkW.GetProperties().SetDouble("Value", Data.BlankWidth);
            bkH.GetProperties().SetDouble("Value", Data.BlankHeight);
            //基准体到放电面关系
            labelBaseDistance.GetProperties().SetString("Label", string.Format(CreateElectrodeBaseRes.Min_dist_from_datum_base_to_part, Data.BaseToPartMinDistance.ToString("n2")));
            //切削泄放
            doubleXCut.GetProperties().SetDouble("Value", Data.XCutDatumFace);
            // Cut face values are written whatever enable state InitView gave the cut fields. The
            // clamping height written last is the value update_cb may have raised to 1.
            doubleYCut.GetProperties().SetDouble("Value", Data.YCutDatumFace);
            doubleZCut.GetProperties().SetDouble("Value", Data.ZCutDatumFace);

            //夹块高度
            integerBlankHeight.GetProperties().SetInteger("Value", Data.BaseConfig.BaseClampingHeight);
        }

        /// <summary>
        /// 刷新粗中精数据
        /// </summary>
        private void RefreshMachiningGroupControls()
        {
            // Writes every stage value and the four descriptive strings from Data into the
            // controls, replacing what was typed there. It works in the opposite direction to
            // ReadMachiningGroupControls.
            useRough.GetProperties().SetLogical("Value", Data.UseRough);
            useSemiFinish.GetProperties().SetLogical("Value", Data.UseSemiFinish);
            useFine.GetProperties().SetLogical("Value", Data.UseFine);

            stringRoughMaterials.GetProperties().SetString("Value", Data.RoughMaterial);
            stringSemiFinishMaterials.GetProperties().SetString("Value", Data.SeimiMaterial);
            stringFinishMaterials.GetProperties().SetString("Value", Data.FineMaterial);

            roughCount.GetProperties().SetInteger("Value", Data.RoughCount);
            semiFinishCount.GetProperties().SetInteger("Value", Data.SeimiCount);
            finishCount.GetProperties().SetInteger("Value", Data.FineCount);

            roughGap.GetProperties().SetDouble("Value", Data.RoughGap);
            semiFinishGap.GetProperties().SetDouble("Value", Data.SeimiGap);
            finishGap.GetProperties().SetDouble("Value", Data.FineGap);

            // The descriptive strings use WideValue, the property update_cb reads.
            stringRoughness.GetProperties().SetString("WideValue", Data.Roughness);
            stringOrbitMode.GetProperties().SetString("WideValue", Data.OrbitMode);
            stringShapeCategory.GetProperties().SetString("WideValue", Data.ShapeCategory);
            stringProcessingMethod.GetProperties().SetString("WideValue", Data.ProcessingMethod);
        }

        //从控件读取粗中精数据，控件为空时用数据填充控件
        private void ReadMachiningGroupControls()
        {
            //重新赋值粗中精数据
            Data.UseRough = useRough.GetProperties().GetLogical("Value");
            // The use toggles, counts and gaps are always copied from the controls into Data. For
            // each text field the direction depends on its content: an empty field is filled from
            // Data, and a non-empty one overwrites Data. For example, an empty rough material
            // field with Data.RoughMaterial "Cu" is set to Cu, while "Gr" in the field sets
            // Data.RoughMaterial to Gr.
            Data.UseSemiFinish = useSemiFinish.GetProperties().GetLogical("Value");
            Data.UseFine = useFine.GetProperties().GetLogical("Value");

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

            // Counts and gaps have no empty state, so the control value always replaces Data's,
            // zero included.
            Data.RoughCount = roughCount.GetProperties().GetInteger("Value");
            Data.SeimiCount = semiFinishCount.GetProperties().GetInteger("Value");
            Data.FineCount = finishCount.GetProperties().GetInteger("Value");

            Data.RoughGap = roughGap.GetProperties().GetDouble("Value");
            Data.SeimiGap = semiFinishGap.GetProperties().GetDouble("Value");
            Data.FineGap = finishGap.GetProperties().GetDouble("Value");

            if (string.IsNullOrEmpty(stringShapeCategory.GetProperties().GetString("WideValue")))
            {
                stringShapeCategory.GetProperties().SetString("WideValue", Data.ShapeCategory);
            }
            else
            {
                Data.ShapeCategory = stringShapeCategory.GetProperties().GetString("WideValue");
            }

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
        /// 修改装夹方式重新设置尺寸
        /// </summary>
        private void RefreshFixtureSize()
        {
            //装夹方式初始化
            clampL.GetProperties().SetDouble("Value", Data.FixtureData.Length);
            // Shows Data.FixtureData's current sizes. update_cb calls it after a fixture name
            // change, once the blank has been recomputed.
            clampW.GetProperties().SetDouble("Value", Data.FixtureData.Width);
            clampH.GetProperties().SetDouble("Value", Data.FixtureData.Height);
        }

        /// <summary>
        /// The side direction list is enabled only while direction editing is on. Turning editing
        /// on also forces the retract preview on in Data and in its toggle, then draws it. Turning
        /// editing off leaves the preview flag unchanged.
        /// </summary>
        private void UpdateSideDirectionEnable()
        {
            enumSideDirectionEDM.Enable = Data.IsEDMDirection;
            if (Data.IsEDMDirection && !Data.IsPreviewDischargeRetractDirection)
            {
                Data.IsPreviewDischargeRetractDirection = true;
                toggleSideDirectionEDM.GetProperties().SetLogical("Value", true);
                DwgElE.PreviewEDMDirection();
            }
        }
        /// <summary>
        /// Vector input is enabled only when direction editing is on and the side direction is
        /// InvertedHook; if either condition is false, it is disabled.
        /// </summary>
        private void UpdateVectorDirectionEnable()
        {
            vectorDirection.Enable = Data.IsEDMDirection && Data.SideDirectionType == EDMSideDirectionEnum.InvertedHook;
        }


        /// <summary>
        /// Follows the modify flag in Data rather than the toggle, so callers must update Data
        /// first.
        /// </summary>
        private void UpdateFixturePointEnable()
        {
            pointFixtureCenterPoint.Enable = Data.FixtureData.IsModifyFixtureCenterPoint;
        }


        #endregion

        /// <summary>
        /// Runs on Apply. It takes the remarks, remaining height and stage values from the controls
        /// into Data one last time, then returns 0.
        /// </summary>
        public override int apply_cb()
        {
            // IsApplyed is set first and the hook is uninstalled, so from here on the arrow keys
            // no longer step the extrude height.
            DwgElE.IsApplyed = true;
            keyboardHook.Uninstall();

            #region 数据赋值
            //加工指导

            Data.NCRemark = stringNCRemark.GetProperties().GetString("WideValue");
            // The remarks and remaining height are read from the fields again, so the field text
            // replaces whatever a remark button stored in Data. ReadMachiningGroupControls then
            // syncs the stage values, filling any empty text fields from Data.
            Data.EDMReamrk = stringEDMRemark.GetProperties().GetString("WideValue");
            Data.ELEMakeCraft = stringEleMakeCraft.GetProperties().GetString("WideValue");

            Data.EDMRemainingHeight = doubleEDMHeight.GetProperties().GetDouble("Value");

            //粗中精数据
            ReadMachiningGroupControls();

            #endregion

            return 0;
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <returns></returns>
        public override int Cancel_cb()
        {
            // Uninstalls the hook, has DwgElE clear the tags it holds, and sets IsApplyed to false
            // before the base class's cancel runs.
            keyboardHook.Uninstall();

            //清理工作层选择器
            DwgElE.ClearAllTags();

            DwgElE.IsApplyed = false;
            return base.Cancel_cb();
        }

        /// <summary>
        /// 窗体启动或刷新
        /// </summary>
        public override void dialogShown_cb()
        {
            // The hook is installed when the dialog appears, matching the uninstall in apply_cb
            // and Cancel_cb. The base box preview and the first interference check run before
            // InitView, so they use Data as the caller prepared it, not values read from the
            // controls.
            keyboardHook.Install();

            DwgElE.PreviewBaseBox();
            DwgElE.FirstDatumBodyInterferenceCheck();
            InitView();
        }

        /// <summary>
        /// Handles keys reported by the keyboard hook, reading wParam as a Windows Forms key code.
        /// Up raises BaseConfig.DefatltExtrudHeight by 1. Down lowers it by 1 only while it is
        /// above 0, so 3 becomes 2 and 0 stays 0. Any other key does nothing.
        /// </summary>
        private void OnHookCallBackKeyEvent(int wParam)
        {
            Keys keys = (Keys)wParam;
            switch (keys)
            {
                case Keys.Up:
                    Data.BaseConfig.DefatltExtrudHeight += 1;
                    break;
                case Keys.Down:
                    if (Data.BaseConfig.DefatltExtrudHeight > 0)
                    {
                        Data.BaseConfig.DefatltExtrudHeight -= 1;
                    }
                    break;
                default:
                    break;
            }
            // After an Up or Down press, the new height is shown in doubleExtrudHeight, the blank
            // is recomputed and redrawn, and the size fields are refreshed, the same steps as the
            // doubleExtrudHeight branch of update_cb.
            if (keys == Keys.Up || keys == Keys.Down)
            {
                doubleExtrudHeight.GetProperties().SetDouble("Value", Data.BaseConfig.DefatltExtrudHeight);
                Data.CalcRoughcast();
                DwgElE.PreviewBaseBox();
                BaseLengthWidthHightValue();
            }
        }

        #region Fileds
        /// <summary>
        /// Backing field of DwgElE. The caller assigns it through that property; nothing in this
        /// class creates it.
        /// </summary>
        private CreateElectrodeBaseHelper dwgEle;
        /// <summary>
        /// Created and subscribed in initialize_cb, installed in dialogShown_cb, and uninstalled in
        /// apply_cb and Cancel_cb.
        /// </summary>
        private KeyboardHook keyboardHook;
        #endregion

        #endregion
    }
}
