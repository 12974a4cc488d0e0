/*
 * Runs an NX Block Styler dialog for setting up a non-standard electrode. initialize_cb binds
 * every UI block and fills the list choices from the electrode base configuration; dialogShown_cb
 * draws the base preview and then copies Data and DataNonSTD into the controls. While the dialog
 * is open, update_cb routes each edited block into Data or DataNonSTD. For edits that affect size,
 * it recalculates the roughcast, redraws the preview through DwgElE and refreshes the size fields,
 * in that order. apply_cb gathers the datum faces and text fields before writing attributes, so
 * all three properties must be set before the dialog starts.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.Properties;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeBase
{
/// <summary>
/// Dialog for the non-standard electrode. Its callback overrides are the only entry points. Apart
/// from the block handles, it keeps no state of its own; everything lives in the three public
/// properties.
/// </summary>
public class ElectrodeNonStandardDialog : DialogBase

    {
#region Block Styler 生成的 UI
        /// <summary>
        /// Each handle below is assigned in initialize_cb by looking up the block whose name equals
        /// the field name. All of them stay null until that runs, so no other callback may use them
        /// earlier.
        /// </summary>
        private NXOpen.BlockStyler.StringBlock stringEleID;// Block type: String
        private NXOpen.BlockStyler.IntegerBlock integerLayer;// Block type: Integer
        private NXOpen.BlockStyler.Group groupMiddleType;// Block type: Group
        private NXOpen.BlockStyler.Enumeration enumCentred;// Block type: Enumeration
        private NXOpen.BlockStyler.SpecifyPoint pointElectrodeCenter;// Block type: Specify Point
        private NXOpen.BlockStyler.FaceCollector faceDatumPlane;// Block type: Face Collector
        private NXOpen.BlockStyler.FaceCollector faceDatumFace;// Block type: Face Collector
        private NXOpen.BlockStyler.Button btClearDatum;// Block type: Button
        private NXOpen.BlockStyler.Table table;// Block type: Table
        private NXOpen.BlockStyler.Label labelX;// Block type: Label
        private NXOpen.BlockStyler.Label labelY;// Block type: Label
        private NXOpen.BlockStyler.Label labelZ;// Block type: Label
        private NXOpen.BlockStyler.Toggle toggleCoordinateCenterRounding;// Block type: Toggle
        /// <summary>
        /// fMidX, fMidY and fMidZ only display Data.XC, YC and ZC. UpDateUISize writes them and
        /// update_cb has no branch for them, so typing into them changes nothing in Data.
        /// </summary>
        private NXOpen.BlockStyler.DoubleBlock fMidX;// Block type: Double
        private NXOpen.BlockStyler.DoubleBlock fMidY;// Block type: Double
        private NXOpen.BlockStyler.DoubleBlock fMidZ;// Block type: Double
        /// <summary>
        /// toggleOffsetOfBase is disabled in InitUiData, and its update branch writes the stored
        /// Data.IsOffsetOfBase back into it, so it works as a read-only indicator.
        /// </summary>
        private NXOpen.BlockStyler.Toggle toggleOffsetOfBase;// Block type: Toggle
        private NXOpen.BlockStyler.DoubleBlock fMidOX;// Block type: Double
        private NXOpen.BlockStyler.DoubleBlock fMidOY;// Block type: Double
        private NXOpen.BlockStyler.DoubleBlock doubleExtrudHeight;// Block type: Double
        private NXOpen.BlockStyler.Table table1;// Block type: Table
        private NXOpen.BlockStyler.Label label05;// Block type: Label
        private NXOpen.BlockStyler.Label label06;// Block type: Label
        private NXOpen.BlockStyler.Label label07;// Block type: Label
        private NXOpen.BlockStyler.Label label08;// Block type: Label
        /// <summary>
        /// edL, edW and edH show the electrode shape size from Data and have no update branch. baL,
        /// baW and baH start disabled. bkL, bkW and bkH are enabled only when the base
        /// configuration allows a manual blank size.
        /// </summary>
        private NXOpen.BlockStyler.DoubleBlock edL;// Block type: Double
        private NXOpen.BlockStyler.DoubleBlock edW;// Block type: Double
        private NXOpen.BlockStyler.DoubleBlock edH;// Block type: Double
        private NXOpen.BlockStyler.Label label09;// Block type: Label
        private NXOpen.BlockStyler.DoubleBlock baL;// Block type: Double
        private NXOpen.BlockStyler.DoubleBlock baW;// Block type: Double
        private NXOpen.BlockStyler.DoubleBlock baH;// Block type: Double
        private NXOpen.BlockStyler.Label label010;// Block type: Label
        private NXOpen.BlockStyler.DoubleBlock bkL;// Block type: Double
        private NXOpen.BlockStyler.DoubleBlock bkW;// Block type: Double
        private NXOpen.BlockStyler.DoubleBlock bkH;// Block type: Double
        /// <summary>
        /// tableMinDIst is hidden by InitUiData. labelBaseDistance is blanked by LoadData and again
        /// on every UpDateUISize call.
        /// </summary>
        private NXOpen.BlockStyler.Table tableMinDIst;// Block type: Table
        private NXOpen.BlockStyler.Label labelBaseDistance;// Block type: Label
        /// <summary>
        /// toggleOnlyDatum feeds Data.IsGenerateELEbaseOnly when clicked. LoadData always shows it
        /// switched off.
        /// </summary>
        private NXOpen.BlockStyler.Toggle toggleOnlyDatum;// Block type: Toggle
        private NXOpen.BlockStyler.Table tableChamfer;// Block type: Table
        private NXOpen.BlockStyler.Label label015;// Block type: Label
        private NXOpen.BlockStyler.Label label016;// Block type: Label
        private NXOpen.BlockStyler.Label labelBaseDistance1;// Block type: Label
        private NXOpen.BlockStyler.Label label04;// Block type: Label
        /// <summary>
        /// integerChamfer and doubleRoundCorners start disabled. A chamfer edit still writes
        /// BaseConfig.ChamferSize and redraws the base box, while doubleRoundCorners has no update
        /// branch at all.
        /// </summary>
        private NXOpen.BlockStyler.IntegerBlock integerChamfer;// Block type: Integer
        private NXOpen.BlockStyler.DoubleBlock doubleRoundCorners;// Block type: Double
        private NXOpen.BlockStyler.IntegerBlock integerBlankHeight;// Block type: Integer
        private NXOpen.BlockStyler.Table tableBase;// Block type: Table
        private NXOpen.BlockStyler.Label label023;// Block type: Label
        private NXOpen.BlockStyler.Toggle toggleLeftTop;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleRightTop;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleLeftBottom;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleRightBottom;// Block type: Toggle
        /// <summary>
        /// The first member of enumGapTemplate is always the literal None, which InitUiData adds
        /// before any configured name. LoadData relies on index 0 being that entry.
        /// </summary>
        private NXOpen.BlockStyler.Enumeration enumGapTemplate;// Block type: Enumeration
        private NXOpen.BlockStyler.Table table2;// Block type: Table
        private NXOpen.BlockStyler.Label label013;// Block type: Label
        private NXOpen.BlockStyler.Label label011;// Block type: Label
        private NXOpen.BlockStyler.Label label012;// Block type: Label
        /// <summary>
        /// Each of the three stages (rough, semi-finish, fine) has a use toggle, a material list, a
        /// count and a gap. update_cb copies each of them into the matching Data field as it
        /// changes, and GetUIGapTemplateeData reads them all again on Apply.
        /// </summary>
        private NXOpen.BlockStyler.Toggle useRough;// Block type: Toggle
        private NXOpen.BlockStyler.StringBlock stringRoughMaterials;// Block type: String
        private NXOpen.BlockStyler.IntegerBlock RoughCount;// Block type: Integer
        private NXOpen.BlockStyler.DoubleBlock RoughGap;// Block type: Double
        private NXOpen.BlockStyler.Toggle useSemiFinish;// Block type: Toggle
        private NXOpen.BlockStyler.StringBlock stringSemiFinishMaterials;// Block type: String
        private NXOpen.BlockStyler.IntegerBlock SemiFinishCount;// Block type: Integer
        private NXOpen.BlockStyler.DoubleBlock SemiFinishGap;// Block type: Double
        private NXOpen.BlockStyler.Toggle useFine;// Block type: Toggle
        private NXOpen.BlockStyler.StringBlock stringFinishMaterials;// Block type: String
        private NXOpen.BlockStyler.IntegerBlock FinishCount;// Block type: Integer
        private NXOpen.BlockStyler.DoubleBlock FinishGap;// Block type: Double
        /// <summary>
        /// edge_select0 holds the edges used for the projected discharge area. buttonElectrodeArea
        /// is enabled only while at least one Edge is selected.
        /// </summary>
        private NXOpen.BlockStyler.CurveCollector edge_select0;// Block type: Specify Multiple Geometry
        private NXOpen.BlockStyler.Button buttonElectrodeArea;// Block type: Button
        /// <summary>
        /// Pages of tabControl are selected by index. LoadData picks the configured default page,
        /// and a successful area calculation switches to page 1.
        /// </summary>
        private NXOpen.BlockStyler.TabControl tabControl;// Block type: Tab Control
        private NXOpen.BlockStyler.Group tabPageInfo;// Block type: Group
        private NXOpen.BlockStyler.Table table4;// Block type: Table
        private NXOpen.BlockStyler.Label label01;// Block type: Label
        private NXOpen.BlockStyler.Toggle toggleWireCut;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleNcSide;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleCc;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleFitFace;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleJs;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleBl;// Block type: Toggle
        private NXOpen.BlockStyler.Label label014;// Block type: Label
        private NXOpen.BlockStyler.Toggle toggleXT;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleCE;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleJM;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleWM;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleKZ;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleQJ;// Block type: Toggle
        private NXOpen.BlockStyler.Button buttonSelectNc;// Block type: Button
        private NXOpen.BlockStyler.StringBlock stringNCRemark;// Block type: String
        private NXOpen.BlockStyler.Button buttonSelectEDM;// Block type: Button
        private NXOpen.BlockStyler.StringBlock stringEDMRemark;// Block type: String
        private NXOpen.BlockStyler.Button buttonSelectMakeCraft;// Block type: Button
        private NXOpen.BlockStyler.StringBlock stringEleMakeCraft;// Block type: String
        private NXOpen.BlockStyler.Group tabPage0;// Block type: Group
        private NXOpen.BlockStyler.StringBlock stringRoughness;// Block type: String
        private NXOpen.BlockStyler.StringBlock stringOrbitMode;// Block type: String
        private NXOpen.BlockStyler.StringBlock stringShapeCategory;// Block type: String
        private NXOpen.BlockStyler.StringBlock stringProcessingMethod;// Block type: String
        private NXOpen.BlockStyler.DoubleBlock doubleEDMHeight;// Block type: Double
        private NXOpen.BlockStyler.DoubleBlock doubleDimension;// Block type: Double
        private NXOpen.BlockStyler.Enumeration enumDesignGapType;// Block type: Enumeration
        private NXOpen.BlockStyler.Group tabPage;// Block type: Group
        /// <summary>
        /// pointFixtureCenterPoint is enabled only while toggleModifyNCpoint is on, through
        /// UIChangepointFixtureCenterPointEnable.
        /// </summary>
        private NXOpen.BlockStyler.Toggle toggleModifyNCpoint;// Block type: Toggle
        private NXOpen.BlockStyler.SpecifyPoint pointFixtureCenterPoint;// Block type: Specify Point
        private NXOpen.BlockStyler.Table table3;// Block type: Table
        private NXOpen.BlockStyler.Toggle toggleClampingBlockGen;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleClampingBlockShow;// Block type: Toggle
        private NXOpen.BlockStyler.DoubleBlock ClampL;// Block type: Double
        private NXOpen.BlockStyler.DoubleBlock ClampW;// Block type: Double
        private NXOpen.BlockStyler.DoubleBlock ClampH;// Block type: Double
        private NXOpen.BlockStyler.StringBlock stringClamping;// Block type: String
        private NXOpen.BlockStyler.StringBlock stringClampLengthen;// Block type: String
        private NXOpen.BlockStyler.StringBlock stringEDMHead;// Block type: String
        private NXOpen.BlockStyler.Group tabPage2;// Block type: Group
        private NXOpen.BlockStyler.Table table9;// Block type: Table
        private NXOpen.BlockStyler.Label labelX1;// Block type: Label
        private NXOpen.BlockStyler.Label labelY1;// Block type: Label
        private NXOpen.BlockStyler.Label labelZ1;// Block type: Label
        private NXOpen.BlockStyler.Label labelCut;// Block type: Label
        /// <summary>
        /// doubleXCut, doubleYCut and doubleZCut only display the cut datum faces. LoadData enables
        /// them according to the cut datum types, and update_cb has no branch for them.
        /// </summary>
        private NXOpen.BlockStyler.DoubleBlock doubleXCut;// Block type: Double
        private NXOpen.BlockStyler.DoubleBlock doubleYCut;// Block type: Double
        private NXOpen.BlockStyler.DoubleBlock doubleZCut;// Block type: Double
        private NXOpen.BlockStyler.Toggle toggleEditDischargeDir;// Block type: Toggle
        private NXOpen.BlockStyler.Table tableSideDirection;// Block type: Table
        private NXOpen.BlockStyler.Toggle toggleSideDirectionEDM;// Block type: Toggle
        private NXOpen.BlockStyler.Label label0;// Block type: Label
        private NXOpen.BlockStyler.DoubleBlock doubleSideDistance;// Block type: Double
        private NXOpen.BlockStyler.Enumeration enumSideDirectionEDM;// Block type: Enumeration
        /// <summary>
        /// vectorDirection is enabled only when discharge direction editing is on and the side
        /// direction type is ThreeAxis.
        /// </summary>
        private NXOpen.BlockStyler.SpecifyVector vectorDirection;// Block type: Specify Vector
        private NXOpen.BlockStyler.Group tabPage1;// Block type: Group
        private NXOpen.BlockStyler.Table table5;// Block type: Table
        private NXOpen.BlockStyler.Label label02;// Block type: Label
        private NXOpen.BlockStyler.Toggle toggleIsEleSpecial;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleManualEDM;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleIsGapOffset;// Block type: Toggle
        private NXOpen.BlockStyler.Label label03;// Block type: Label
        private NXOpen.BlockStyler.Toggle toggleIsMultiMatrix;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleManualCheckPoint;// Block type: Toggle
        /// <summary>
        /// stringToleranceTypeName is stored on each edit and read again by ReadData on Apply, so
        /// the text in the field at Apply time wins.
        /// </summary>
        private NXOpen.BlockStyler.StringBlock stringToleranceTypeName;// Block type: String
        private NXOpen.BlockStyler.StringBlock stringElectrodeResid;// Block type: String
        private NXOpen.BlockStyler.StringBlock stringMeasuringNeedleName;// Block type: String
        private NXOpen.BlockStyler.Separator separator0;// Block type: Separator
        private NXOpen.BlockStyler.Table table7;// Block type: Table
        private NXOpen.BlockStyler.Label label017;// Block type: Label
        private NXOpen.BlockStyler.Enumeration enumExtraWideningOnBothSides;// Block type: Enumeration
        private NXOpen.BlockStyler.IntegerBlock integerExtraWideningOnBothSides;// Block type: Integer
        private NXOpen.BlockStyler.Table table8;// Block type: Table
        private NXOpen.BlockStyler.Toggle toggleBlackAutoIncremental;// Block type: Toggle
        private NXOpen.BlockStyler.IntegerBlock integerBlackAutoIncremental;// Block type: Integer
        private NXOpen.BlockStyler.Group tabPage3;// Block type: Group
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindowSetting;// Block type: Scrolled Window
        private NXOpen.BlockStyler.Toggle toggleShapeInterferenceCheck;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleBaseMaterialInterferenceCheck;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleShapeCheckTheInvertedHook;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleGenerateInterferometricBodies;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleCloseTheLayerAfterCreation;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleCloseCurrentLayerAndOpenCreatedLayer;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleHeightIncrementOfBlank;// Block type: Toggle
        #endregion
        /// <summary>
        /// Non-standard electrode state: the chosen centring mode, the selected point, the datum
        /// plane and face tags, and the calculations (roughcast, base centre, fixture centre) that
        /// the dialog triggers.
        /// </summary>
        public ElectrodeNonStandardData DataNonSTD { get; set; }

        /// <summary>
        /// Electrode base data that most controls read from or write to. initialize_cb already
        /// dereferences it, so it must be set before the dialog is launched.
        /// </summary>
        public CreateElectrodeBaseData Data { get; set; }

        /// <summary>
        /// Preview helper used to redraw the base box, the fixture and the discharge direction.
        /// apply_cb sets its IsApplyed flag.
        /// </summary>
        public ElectrodeNonStandardHelper DwgElE { get; set; }

        /// <summary>
        /// Layout bytes for the dialog, taken from the CreateElectrodeBaseDialog resource under
        /// PelvaLio.Properties.
        /// </summary>
        protected override byte[] DlxResource
        {
            get { return PelvaLio.Properties.Resources.CreateElectrodeBaseDialog; }
        }
        /// <summary>
        /// Resource manager for the dialog's label texts, taken from the CreateElectrodeBaseRes
        /// resource set.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource
        {
            get
            {
                return CreateElectrodeBaseRes.ResourceManager;
            }
        }

        // --------------------------------------------------------------
        //  回调方
        // --------------------------------------------------------------
        public override void initialize_cb()
        {
            // Any exception here, such as an InvalidCastException when a block in the layout has
            // another type than its field, is shown in an NX error box. Handles bound before the
            // failure stay bound, and later ones stay null.
            try
            {
                //---------------------Get the properties of the UI Blocks---------------------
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
                // 未设置工艺时使用默认工艺
                if (string.IsNullOrEmpty(Data.ELEMakeCraft))
                {
                    // The default craft is filled in only when Data has no craft yet and the
                    // configuration supplies a non-empty one, so an existing craft is kept. This
                    // runs before LoadData, which may still replace the craft with the last
                    // remembered craft remark for a new electrode.
                    var baseCfg = ConfigData.Config.DefaultElectrodeBaseConfig;
                    if (!string.IsNullOrEmpty(baseCfg.DefaultCraft))
                    {
                        Data.ELEMakeCraft = baseCfg.DefaultCraft;
                    }
                }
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
                toggleCloseTheLayerAfterCreation=(NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleCloseTheLayerAfterCreation");
                toggleCloseCurrentLayerAndOpenCreatedLayer=(NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleCloseCurrentLayerAndOpenCreatedLayer");
                toggleHeightIncrementOfBlank = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleHeightIncrementOfBlank");
                // InitUiData runs only after every handle is bound, because it sets list items on
                // many of them. The values themselves are loaded later, from dialogShown_cb.
                InitUiData();
            }
            catch (Exception ex)
            {
                // The full exception text, stack included, goes into the message box.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Fills list choices and initial enable and show states from DefaultElectrodeBaseConfig.
        /// It copies no values from Data; LoadData does that after the dialog is shown.
        /// </summary>
        private void InitUiData()
        {
            var gCfg = ConfigData.Config.DefaultElectrodeBaseConfig;
            // The base offset toggle is never editable. Its update branch also snaps it back to
            // Data.IsOffsetOfBase.
            toggleOffsetOfBase.Enable = false;

            // Template names are kept in configuration order with blanks and repeats skipped,
            // after a leading None. Because None is already in the list, a configured template
            // literally named None is skipped too.
            List<string> lstTemplateName = new List<string>();
            lstTemplateName.Add("None");
            foreach (var item in  gCfg.ElectrodeGapTemplates)
            { 
                if(string.IsNullOrEmpty(item.Name) || lstTemplateName.Contains(item.Name))
                {
                    continue;
                }
                lstTemplateName.Add(item.Name);
            }
            var wordLimit = 25;
            int nameLengthSum = 0;
            int columnCount = 0;
            // UGII_LANG sets how many characters of names fit on one row: 12 for simplified
            // Chinese or Japanese sessions, and 25 otherwise, including when the variable is
            // unset.
            var lang = System.Environment.GetEnvironmentVariable("UGII_LANG");
            switch ((lang ?? string.Empty).ToLower())
            {
                case "simpl_chinese":
                case "japanese":
                    wordLimit = 12;
                    break;
                default:
                    wordLimit = 25;
                    break;
            }
            // Counts how many names fit before their combined length reaches the limit, and the
            // name that crosses the limit is still counted. With limit 25, None plus ten
            // two-letter names give sums 4, 6, … 24, which never reach 25, so all 11 become
            // columns. With limit 12 and the names None, Copper, Graphite, the sums are 4, 10, 18,
            // so the loop stops at 3.
            foreach (var item in lstTemplateName)
            {
                columnCount++;
                nameLengthSum += item.Length;
                if(nameLengthSum >= wordLimit)
                {
                    break;
                }

            }
            // A count below four is raised to four, so the second example above ends with 4
            // columns. The column count is set before the members are replaced.
            if(columnCount < 4)
            {
                columnCount = 4;
            }
            enumGapTemplate.GetProperties().SetInteger("NumberOfColumns", columnCount);
            enumGapTemplate.GetProperties().SetEnumMembers("Value", lstTemplateName.ToArray()); ;
            lstTemplateName.Clear();
            // Tolerance template names get the same blank and repeat filtering, but no leading
            // None entry.
            foreach (var item in gCfg.ElectrodeToleranceTemplates)
            {
                if (string.IsNullOrEmpty(item.Name) || lstTemplateName.Contains(item.Name))
                {
                    continue;
                }
                lstTemplateName.Add(item.Name);
            }
            stringToleranceTypeName.GetProperties().SetStrings("ListItems", lstTemplateName.ToArray());
            lstTemplateName.Clear();

            // Material names come from one configuration string split on semicolons and commas,
            // with empty pieces dropped; for example "Cu;Gr,Cu" yields Cu and Gr. Pieces are not
            // trimmed, so a space after a separator stays part of the name. The same list feeds
            // all three stage material fields.
            lstTemplateName = gCfg.ElectrodeMaterialsBaseInformation.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            List<string> lst = new List<string>();
            foreach (var str in lstTemplateName)
            {
                if (string.IsNullOrEmpty(str) || lst.Contains(str))
                {
                    continue;
                }
                lst.Add(str);
            }
            lstTemplateName = lst;
            stringRoughMaterials.GetProperties().SetStrings("ListItems", lstTemplateName.ToArray());
            stringSemiFinishMaterials.GetProperties().SetStrings("ListItems", lstTemplateName.ToArray());
            stringFinishMaterials.GetProperties().SetStrings("ListItems", lstTemplateName.ToArray());
            // Each stage gap gets its combo options from ParseGapOptions, with its own configured
            // string and a stage-specific number: -0.15 for rough, -0.1 for semi-finish and -0.07
            // for fine.
            RoughGap.GetProperties().SetDoubleVector("ComboOptions", CreateElectrodeBaseDialog.ParseGapOptions(gCfg.RoughGapBaseInformation, -0.15));
            SemiFinishGap.GetProperties().SetDoubleVector("ComboOptions", CreateElectrodeBaseDialog.ParseGapOptions(gCfg.SemiFinishGapBaseInformation, -0.1));
            FinishGap.GetProperties().SetDoubleVector("ComboOptions", CreateElectrodeBaseDialog.ParseGapOptions(gCfg.FineGapBaseInformation, -0.07));
            lstTemplateName.Clear();
            // The orbit mode, processing method, shape category and roughness lists repeat the
            // split, skip-empty and skip-repeat pattern used for materials, each built from its
            // own configuration string.
            lstTemplateName = gCfg.OrbitModeBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            lst = new List<string>();
            foreach (var str in lstTemplateName)
            {
                if (string.IsNullOrEmpty(str) || lst.Contains(str))
                {
                    continue;
                }
                lst.Add(str);
            }
            lstTemplateName = lst;
            stringOrbitMode.GetProperties().SetStrings("ListItems", lstTemplateName.ToArray());
            lstTemplateName.Clear();
            lstTemplateName = gCfg.ProcessingMethodBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            lst = new List<string>();
            foreach (var str in lstTemplateName)
            {
                if (string.IsNullOrEmpty(str) || lst.Contains(str))
                {
                    continue;
                }
                lst.Add(str);
            }
            lstTemplateName = lst;
            stringProcessingMethod.GetProperties().SetStrings("ListItems", lstTemplateName.ToArray());
            lstTemplateName.Clear();
            lstTemplateName = gCfg.ShapeCategoryBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            lst = new List<string>();
            foreach (var str in lstTemplateName)
            {
                if (string.IsNullOrEmpty(str) || lst.Contains(str))
                {
                    continue;
                }
                lst.Add(str);
            }
            lstTemplateName = lst;
            stringShapeCategory.GetProperties().SetStrings("ListItems", lstTemplateName.ToArray());
            lstTemplateName.Clear();
            lstTemplateName = gCfg.RoughnesBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            lst = new List<string>();
            foreach (var str in lstTemplateName)
            {
                if (string.IsNullOrEmpty(str) || lst.Contains(str))
                {
                    continue;
                }
                lst.Add(str);
            }
            lstTemplateName = lst;
            stringRoughness.GetProperties().SetStrings("ListItems", lstTemplateName.ToArray());
            // The fixture, long pole and EDM head lists are filled only when a default fixture
            // template exists. Each starts with None, and unlike the lists above, their names are
            // not filtered for blanks or repeats. Without a template, these three lists keep what
            // the layout defines.
            if (gCfg.DefaultFixtureTemplate != null)
            {
                lstTemplateName.Clear();
                lstTemplateName.Add("None");
                foreach (ElectrodeFixtureTypeTemplate fixture in gCfg.DefaultFixtureTemplate.ElectrodeFixtures)
                {
                    lstTemplateName.Add(fixture.Name);
                }
                stringClamping.GetProperties().SetStrings("ListItems", lstTemplateName.ToArray());

                lstTemplateName.Clear();
                lstTemplateName.Add("None");
                foreach (LongPoleTypeTemplate longpole in gCfg.DefaultFixtureTemplate.LongPoles)
                {
                    lstTemplateName.Add(longpole.Name);
                }
                stringClampLengthen.GetProperties().SetStrings("ListItems", lstTemplateName.ToArray());

                lstTemplateName.Clear();
                lstTemplateName.Add("None");
                foreach (EDMHeadTypeTemplate edmHead in gCfg.DefaultFixtureTemplate.EDM_Heads)
                {
                    lstTemplateName.Add(edmHead.Name);
                }
                stringEDMHead.GetProperties().SetStrings("ListItems", lstTemplateName.ToArray()); ;
            }
            // The probe stylus list comes from the top-level configuration, split on ';' and ','.
            // It gets an empty first entry, so the stylus can be left unset.
            lstTemplateName = ConfigData.Config.BasicProbeStylus.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            lstTemplateName.Insert(0, "");
            stringMeasuringNeedleName.GetProperties().SetStrings("ListItems", lstTemplateName.ToArray());
            lstTemplateName.Clear();

            // Design gap names are the display names of the DesignOffsetEnums members, in
            // Enum.GetValues order, which is ascending value. LoadData and update_cb treat the
            // list index as the enum value. That holds only while the members are numbered 0, 1, 2
            // … without gaps.
            var DesignGapTypeType = typeof(DesignOffsetEnums);
            foreach (var gapTypeItem in Enum.GetValues(DesignGapTypeType))
            {
                string designGapName = PubClass.GetItemDispName(DesignGapTypeType.GetField(gapTypeItem.ToString()));
                lstTemplateName.Add(designGapName);
            }
            enumDesignGapType.GetProperties().SetEnumMembers("Value", lstTemplateName.ToArray());

            // The centre, base and minimum distance tables are hidden. The base size fields, the
            // widening and increment tables, the chamfer fields and the cut datum table start
            // disabled. No code in this class enables these particular blocks again.
            table.Show = false;
            tableBase.Show = false;
            baL.Enable=false;
            baW.Enable=false;
            baH.Enable=false;
            table7.Enable = false;
            table8.Enable = false;
            tableMinDIst.Show = false;
            integerChamfer.Enable=false;
            doubleRoundCorners.Enable=false;

            table9.Enable = false;
        }

        /// <summary>
        /// 对应的UI块，删除放电面积中的面
        /// </summary>
        /// <param name="list_box"></param>
        /// <returns></returns>
        public int DeleteCallback(NXOpen.BlockStyler.ListBox list_box)
        {
            // Rebuilds Data.Postprocess_Name from the list items left after removing the selected
            // ones, joined by commas. Removal is by text, one first occurrence per selected entry.
            // With items A, B, A and index 2 selected, the first A goes and the result is "B,A".
            // The list box items themselves are not changed, and the method always returns 0.
            List<string> lstButton = new List<string>();
            //选择删除项
            List<int> selectList = list_box.GetProperties().GetIntegerVector("SelectedItems").ToList();
            //所有列表项
            List<string> allItems = list_box.GetProperties().GetStrings("ListItems").ToList();
            //选择的列表项
            foreach (var index in selectList)
            {
                // Selected indices are turned into texts before anything is removed, so removals
                // cannot shift the indices still to be read.
                lstButton.Add(allItems[index]);
            }
            //剩下的列表项
            foreach (var btn in lstButton)
            {
                allItems.Remove(btn);
            }
            //更新后处理线体选择
            Data.Postprocess_Name = string.Join(",", allItems);
            return 0;
        }
        /// <summary>
        /// 当点击“确定”时的回调函数
        /// </summary>
        /// <returns></returns>
        public override int apply_cb()
        {
            // The applied flag is raised first. GetMiddleFaceData and ReadData must both run
            // before SetAttribute, otherwise the attributes would be written from Data that does
            // not yet hold what the collectors and text fields show.
            DwgElE.IsApplyed = true;
            //选择的基准面和基准平面，反馈到数据中
            GetMiddleFaceData();
            //读取界面上所有数据
            ReadData();
            //写入数据
            Data.SetAttribute();
            // Returns 0 whatever happened; exceptions from the calls above are not caught here.
            return (0);
        }
        /// <summary>
        /// 当点击“取消”是的回调函数
        /// </summary>
        /// <returns>在进入apply_cb()角色之前或之间的状态。TRUE 表示返回到对话框。</returns>
        public override int Cancel_cb()
        {
            // Adds nothing to the base cancel behaviour. Data keeps whatever update_cb already
            // wrote into it during the session, because edits go straight into Data.
            return base.Cancel_cb();
        }
        /// <summary>
        /// 当对话框显示时的回调函数
        /// </summary>
        public override void dialogShown_cb()
        {

            // The base box preview is drawn before the controls are loaded, so it reflects Data as
            // it stood when the dialog opened.
            DwgElE.PreviewBaseBox();
            //界面更新操作函数
            LoadData();

        }
        /// <summary>
        /// 显示各项数据
        /// </summary>
        private void LoadData()
        {
            //电极定中方式
            enumCentred.GetProperties().SetEnum("Value", (int)DataNonSTD.EleData.SelectMiddleType);
            //界面定中方式状态变化
            UIChangeMiddleType();
            // The centring mode above is applied first, so the point picker or the two face
            // collectors are already shown and seeded. Electrode id and layer come straight from
            // Data and trigger no recalculation.
            stringEleID.GetProperties().SetString("Value", Data.ElectrodeId);
            integerLayer.GetProperties().SetInteger("Value", Data.EleLayer);
            //坐标取整
            toggleCoordinateCenterRounding.GetProperties().SetLogical("Value", Data.BaseConfig.DefatltCoordinateCenterRounding);
            //基准块
            toggleOffsetOfBase.GetProperties().SetLogical("Value", Data.IsOffsetOfBase);
            // Base offsets are shown, but fMidOX and fMidOY have no update branch, so they only
            // display.
            fMidOX.GetProperties().SetDouble("Value", Data.BaseOffsetX);
            fMidOY.GetProperties().SetDouble("Value", Data.BaseOffsetY);
            // The extrusion height comes from BaseConfig, the same value the doubleExtrudHeight
            // branch writes back before it recalculates.
            doubleExtrudHeight.GetProperties().SetDouble("Value", Data.BaseConfig.DefatltExtrudHeight);
            
            // The size fields are filled from Data as it stands now. Later changes always pass
            // through a recalculation before each refresh.
            UpDateUISize();
            //是否手动指定了有料毛坯尺寸
            var manualBlankSize = Data.BaseConfig.IsManualBlankSize;
            // Manual blank editing follows the configuration flag here. The bk branches in
            // update_cb check the same flag again, so the enable state and the handling agree.
            bkL.Enable = manualBlankSize;
            bkW.Enable = manualBlankSize;
            bkH.Enable = manualBlankSize;

            // The base distance label is blanked here and again in every UpDateUISize call.
            labelBaseDistance.GetProperties().SetString("Label", "");
            //烧火基准角
            toggleLeftTop.GetProperties().SetLogical("Value", Data.LeftTop);
            toggleLeftBottom.GetProperties().SetLogical("Value", Data.LeftBot);
            toggleRightTop.GetProperties().SetLogical("Value", Data.RightTop);
            toggleRightBottom.GetProperties().SetLogical("Value", Data.RightBot);

            //工艺间隙模板

            List<string> lstTemplateName = enumGapTemplate.GetProperties().GetEnumMembers("Value").ToList();
            // There are three cases. A stored None selects entry 0 and pulls the stage fields from
            // the controls into Data, so the controls win. An empty or unknown name also selects
            // entry 0 but pushes Data into the controls, so Data wins. A known name is selected by
            // its text, and Data is pushed into the controls.
            if (Data.DefaultGapTemplate == "None")
            {
                enumGapTemplate.GetProperties().SetEnum("Value", 0);
                GetUIGapTemplateeData();
            }
            else
            {
                if (string.IsNullOrEmpty(Data.DefaultGapTemplate) || !lstTemplateName.Contains(Data.DefaultGapTemplate))
                {
                    enumGapTemplate.GetProperties().SetEnum("Value", 0);
                    UpdateUIGapTemplateData();
                }
                else
                {
                    enumGapTemplate.GetProperties().SetEnumAsString("Value", Data.DefaultGapTemplate);
                    UpdateUIGapTemplateData();
                }
            }
            // Roughness is overwritten only when AutoMatchRoughnessByProjectedArea reports true.
            // Otherwise the value set by the gap template step stays.
            if (Data.AutoMatchRoughnessByProjectedArea())
            {
                stringRoughness.GetProperties().SetString("WideValue", Data.Roughness);
            }

            // The process toggles are loaded without side effects. Only their update branches
            // recalculate the base height or refill the craft.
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
            //备注参考上次设置
            if (!Data.IsEdit && Data.BaseConfig.IsRetainLastRemarks)
            {
                // The last remarks are static on CreateElectrodeBaseDialog, so they outlive a
                // single dialog. They are applied only to new electrodes when the configuration
                // asks for it, and an empty stored remark leaves the current one in place.
                // ReadData stores them on Apply.
                if (!string.IsNullOrEmpty(CreateElectrodeBaseDialog.LastNCRemark))
                {
                    Data.NCRemark = CreateElectrodeBaseDialog.LastNCRemark;
                }
                if (!string.IsNullOrEmpty(CreateElectrodeBaseDialog.LastEDMRemark))
                {
                    Data.EDMReamrk = CreateElectrodeBaseDialog.LastEDMRemark;
                }
                if (!string.IsNullOrEmpty(CreateElectrodeBaseDialog.LastCraftRemark))
                {
                    Data.ELEMakeCraft = CreateElectrodeBaseDialog.LastCraftRemark;
                }
            }
            // Called before the remarks are shown, so the NC field displays whatever this leaves
            // in Data.NCRemark. update_cb calls it again when the spark gap toggle changes, and
            // ReadData calls it after reading the field.
            Data.ApplySparkGapOffsetNCRemark();
            stringNCRemark.GetProperties().SetString("WideValue", Data.NCRemark);
            stringEDMRemark.GetProperties().SetString("WideValue", Data.EDMReamrk);
            stringEleMakeCraft.GetProperties().SetString("WideValue", Data.ELEMakeCraft);
            doubleEDMHeight.GetProperties().SetDouble("Value", Data.EDMRemainingHeight);
            doubleDimension.GetProperties().SetDouble("Value", Data.DischargeArea);
            // With no edges selected, the area button is disabled. A null selection array is
            // treated as empty.
            buttonElectrodeArea.Enable = (edge_select0.GetSelectedObjects() ?? new TaggedObject[0]).OfType<Edge>().Any();
            // Enum values are passed as list indices, relying on the order InitUiData built.
            enumDesignGapType.GetProperties().SetEnum("Value", (int)Data.DesignGapType);
            toggleEditDischargeDir.GetProperties().SetLogical("Value", Data.IsEDMDirection);
            enumSideDirectionEDM.GetProperties().SetEnum("Value", (int)Data.SideDirectionType);
            toggleSideDirectionEDM.GetProperties().SetLogical("Value",Data.IsPreviewDischargeRetractDirection);
            doubleSideDistance.GetProperties().SetDouble("Value", Data.ProcessingRetractDistance);
           
            // The custom direction vector is set even while its picker is disabled;
            // UIChangeVectorDirectionEnable decides the enable state further down.
            vectorDirection.GetProperties().SetVector("Vector", Data.Zvector3d);

            // The fixture toggles are loaded before UpdateUIFixture fills the fixture length,
            // width and height. The three fixture names are set afterwards as plain strings.
            toggleClampingBlockGen.GetProperties().SetLogical("Value", Data.FixtureData.IsFixtureGenerate);
            toggleClampingBlockShow.GetProperties().SetLogical("Value", Data.FixtureData.IsFixturePreview);
            UpdateUIFixture();
            stringClamping.GetProperties().SetString("Value", Data.FixtureName);
            stringClampLengthen.GetProperties().SetString("Value", Data.LongPoleName);
            stringEDMHead.GetProperties().SetString("Value", Data.EDMHeadName);

            toggleManualEDM.GetProperties().SetLogical("Value", Data.IsManualEDM);
            toggleIsEleSpecial.GetProperties().SetLogical("Value", Data.IsSpecialColor);
            toggleIsGapOffset.GetProperties().SetLogical("Value", Data.IsSparkGapOffset);
            toggleOnlyDatum.GetProperties().SetLogical("Value", false);
            toggleIsMultiMatrix.GetProperties().SetLogical("Value", Data.IsMultiMatrix);
            toggleManualCheckPoint.GetProperties().SetLogical("Value", false);

            // The widening type and amount and the blank increment are shown inside the disabled
            // table7 and table8. Only the increment controls have update branches.
            enumExtraWideningOnBothSides.GetProperties().SetEnum("Value", (int)Data.ExtraWideningOnBothSidesType);
            integerExtraWideningOnBothSides.GetProperties().SetInteger("Value", Data.BaseConfig.ExtraWideningOnBothSides);

            stringToleranceTypeName.GetProperties().SetString("WideValue", Data.ToleranceType);
            stringElectrodeResid.GetProperties().SetString("WideValue", Data.ElectrodeResid);

            toggleBlackAutoIncremental.GetProperties().SetLogical("Value", Data.IsBlackAutoIncremental);
            integerBlackAutoIncremental.GetProperties().SetInteger("Value", Data.BaseConfig.MaterialSizeIncremental);

            // The fixture centre starts at the base centre lifted by the clamping height,
            // converted by GetAbsPoint. With BaseXC 10, BaseYC 20, ZC 5 and clamping height 15,
            // the input is (10, 20, 20). A real point is created in the work part to feed the
            // picker, so each load adds one point object.
            var pos = ValvaNia.Utils.CalcTools.GetAbsPoint(new double[] { Data.BaseXC, Data.BaseYC, Data.ZC + Data.BaseConfig.BaseClampingHeight });
            var point = new Point3d(pos[0], pos[1], pos[2]);
            var fixturePoint = Session.GetSession().Parts.Work.Points.CreatePoint(point);

            pointFixtureCenterPoint.SetSelectedObjects(new TaggedObject[] { fixturePoint });


            //坐标剔除同级轴向
            if (Data.CutDatumX != CutDatumType.None || Data.CutDatumY != CutDatumType.None)
            {
                // If an X or Y cut datum is set, direction editing is locked, Z cut is editable,
                // and X and Y each follow their own type: X set and Y None enables X and Z only.
                // If neither is set, all three are off and direction editing is allowed.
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


            // Most of these options come from BaseConfig, so their edits write back to
            // Data.BaseConfig rather than to Data itself. Base material checking is the exception
            // and lives on Data.
            stringMeasuringNeedleName.GetProperties().SetString("Value", Data.Probe_Stylus);
            toggleShapeInterferenceCheck.GetProperties().SetLogical("Value", Data.BaseConfig.IsShapeInterferenceCheck);
            toggleBaseMaterialInterferenceCheck.GetProperties().SetLogical("Value", Data.IsBaseMaterialInterferenceCheck);
            toggleGenerateInterferometricBodies.GetProperties().SetLogical("Value", Data.BaseConfig.IsGenerateInterferometricBodies);
            toggleHeightIncrementOfBlank.GetProperties().SetLogical("Value", Data.BaseConfig.IsHeightIncrementOfMaterialSize);
            toggleShapeCheckTheInvertedHook.GetProperties().SetLogical("Value", Data.BaseConfig.IsShapeCheckTheInvertedHook);

            toggleCloseTheLayerAfterCreation.GetProperties().SetLogical("Value", Data.BaseConfig.IsCloseTheLayerAfterCreation);
            toggleCloseCurrentLayerAndOpenCreatedLayer.GetProperties().SetLogical("Value", Data.BaseConfig.IsCloseCurrentLayerAndOpenCreatedLayer);

            // Enable states are derived last, once the toggles they depend on hold their loaded
            // values. UIChangeenumSideDirectionEDMEnable may also switch the preview toggle on and
            // redraw the direction.
            UIChangepointFixtureCenterPointEnable();
            UIChangeenumSideDirectionEDMEnable();
            UIChangeVectorDirectionEnable();
            // The default page index is mapped from the configured page setting by
            // CreateElectrodeBaseDialog.GetDefaultTabPageIndex.
            tabControl.GetProperties().SetInteger("ActivePage", CreateElectrodeBaseDialog.GetDefaultTabPageIndex(Data.BaseConfig.DefaultTabPage));
            // 材质属性
            Data.STDMaterialSpec.ValidateMaterialSpecs(Data.GetActiveMaterial());
        }
        /// <summary>
        /// 动态设置界面状态。
        /// </summary>
        /// <returns></returns>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {

            // Each change runs exactly one branch of this else-if chain. Size edits follow a fixed
            // order: store into Data, recalculate with CalcRoughcast(true), redraw the preview,
            // then UpDateUISize to show the recalculated values. Any exception is shown in an NX
            // error box.
            try
            {
                if (block == stringEleID)
                {
                    //电极名称
                    Data.ElectrodeId = stringEleID.GetProperties().GetString("Value");
                }
                else if (block == integerLayer)
                {
                    Data.EleLayer = integerLayer.GetProperties().GetInteger("Value");
                }
                #region 定中基准角切换
                else if (block == enumCentred)
                {
                    // The new centring mode is stored before UIChangeMiddleType so the right
                    // pickers show. CalcBaseCenterPoint runs last, after that method has set
                    // DataNonSTD.SelectedPoint.
                    DataNonSTD.EleData.SelectMiddleType = (NonStandardMiddleTypeEnum)enumCentred.GetProperties().GetEnum("Value");

                    UIChangeMiddleType();
                    DataNonSTD.CalcBaseCenterPoint();

                }
                else if (block == pointElectrodeCenter)
                {
                    // Only the first selected object is used. An empty selection throws at the
                    // index and ends in the catch below, which shows the error box.
                    var p = pointElectrodeCenter.GetSelectedObjects()[0] as Point;
                    DataNonSTD.SelectedPoint = p.Coordinates;
                }
                else if (block == btClearDatum)
                {
                    // 清空基选择
                    faceDatumFace.SetSelectedObjects(new Face[] { });
                    // Clears both face collectors in the UI only. DataNonSTD.DatumPlans and
                    // DatumFaces are replaced from the collectors when Apply runs
                    // GetMiddleFaceData.
                    faceDatumPlane.SetSelectedObjects(new Face[] { });
                }
                #endregion
                //---------------------------------------------------------------
                //基准块
                else if (block == toggleOffsetOfBase)
                {
                    // Writes the stored value back, so a click never changes Data and the toggle
                    // keeps showing Data.IsOffsetOfBase.
                    toggleOffsetOfBase.GetProperties().SetLogical("Value", Data.IsOffsetOfBase);
                }
                else if (block == doubleExtrudHeight)
                {
                    // 挤出高度

                    Data.BaseConfig.DefatltExtrudHeight = doubleExtrudHeight.GetProperties().GetDouble("Value");
                    // Each size edit reruns the chain: recalculate the roughcast, redraw the base
                    // box, then copy the recalculated sizes into all size fields, which may
                    // replace the value just typed.
                    DataNonSTD.CalcRoughcast(true);
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();

                }
                else if (block == baL)
                {
                    Data.BaseLength = baL.GetProperties().GetDouble("Value");
                    // The automatic length flag is cleared so Data records that the length was set
                    // by hand. Width clears its own flag below, and height sets
                    // IsManealBaseHeight.
                    Data.AutoCalcBaseLength = false;

                    DataNonSTD.CalcRoughcast(true);
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == baW)
                {
                    Data.BaseWidth = baW.GetProperties().GetDouble("Value");
                    Data.AutoCalcBaseWidth = false;
                    DataNonSTD.CalcRoughcast(true);
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == baH)
                {
                    Data.BaseHeight = baH.GetProperties().GetDouble("Value");
                    Data.IsManealBaseHeight = true;
                    DataNonSTD.CalcRoughcast(true);
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == bkL)
                {
                    // A blank edit counts only when manual blank size is allowed and the value is
                    // positive. A zero or negative entry leaves Data unchanged and nothing is
                    // recalculated, so the field keeps showing the rejected number.
                    if (Data.BaseConfig.IsManualBlankSize)
                    {
                        var val = bkL.GetProperties().GetDouble("Value");
                        if (val > 0d)
                        {
                            Data.BlankLength = val;
                            Data.IsManualBlankLength = true;
                            DataNonSTD.CalcRoughcast(true);
                            DwgElE.PreviewBaseBox();
                            UpDateUISize();
                        }
                    }
                }
                else if (block == bkW)
                {
                    if (Data.BaseConfig.IsManualBlankSize)
                    {
                        var val = bkW.GetProperties().GetDouble("Value");
                        if (val > 0d)
                        {
                            Data.BlankWidth = val;
                            Data.IsManualBlankWidth = true;
                            DataNonSTD.CalcRoughcast(true);
                            DwgElE.PreviewBaseBox();
                            UpDateUISize();
                        }
                    }
                }
                else if (block == bkH)
                {
                    if (Data.BaseConfig.IsManualBlankSize)
                    {
                        var val = bkH.GetProperties().GetDouble("Value");
                        if (val > 0d)
                        {
                            Data.BlankHeight = val;
                            Data.IsManualBlankHeight = true;
                            DataNonSTD.CalcRoughcast(true);
                            DwgElE.PreviewBaseBox();
                            UpDateUISize();
                        }
                    }
                }
                else if (block == integerBlankHeight)
                {
                    // The clamping height is at least 1: an entry of 0 or -3 is stored as 1, and
                    // UpDateUISize then writes 1 back into the field. IsManealClampHeight marks
                    // the value as fixed.
                    var val = integerBlankHeight.GetProperties().GetInteger("Value");
                    if (val < 1)
                    {
                        val = 1;
                    }
                    Data.BaseConfig.BaseClampingHeight = val;
                    //固定值
                    Data.IsManealClampHeight = true;
                    DataNonSTD.CalcRoughcast(true);
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == enumGapTemplate)
                {
                    // 工艺间隙模板
                    Data.DefaultGapTemplate = enumGapTemplate.GetProperties().GetEnumAsString("Value");
                    // A missing gap template object is taken from the last one in the
                    // configuration, and its entries are read; this happens only while none is
                    // set. UpdateUIGapTemplateData then pushes Data into the stage controls.
                    if (Data.DefaultElectrodeGapTemplate == null)
                    {
                        Data.DefaultElectrodeGapTemplate = ConfigData.Config.DefaultElectrodeBaseConfig.LastElectrodeGapTemplate;
                        //读取条目
                        Data.ReadGapTemplate();
                    }

                    UpdateUIGapTemplateData();
                }
                #region 工艺间隙

                //粗
                else if (block == useRough)
                {
                    // Switching a stage on or off goes through ChangeMaterial, which re-reads the
                    // semi-finish and fine materials from the controls and reruns the size chain.
                    Data.UseRough = useRough.GetProperties().GetLogical("Value");
                    ChangeMaterial();

                }
                else if (block == stringRoughMaterials)
                {
                    // A new rough material is copied into the semi-finish and fine materials and
                    // their fields, so picking rough first sets all three. Picking semi-finish or
                    // fine later changes only that stage.
                    Data.RoughMaterial = stringRoughMaterials.GetProperties().GetString("Value");
                    Data.SeimiMaterial = Data.RoughMaterial;
                    Data.FineMaterial = Data.RoughMaterial;
                    stringSemiFinishMaterials.GetProperties().SetString("Value", Data.SeimiMaterial);
                    stringFinishMaterials.GetProperties().SetString("Value", Data.FineMaterial);
                    Data.ChangeMaterialState();
                    DataNonSTD.CalcRoughcast(true);
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == RoughCount)
                {
                    // Counts and gaps are stored without recalculation or preview.
                    Data.RoughCount = RoughCount.GetProperties().GetInteger("Value");
                }
                else if (block == RoughGap)
                {
                    Data.RoughGap = RoughGap.GetProperties().GetDouble("Value");

                }
                //中
                else if (block == useSemiFinish)
                {
                    Data.UseSemiFinish = useSemiFinish.GetProperties().GetLogical("Value");
                    ChangeMaterial();

                }
                else if (block == stringSemiFinishMaterials)
                {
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
                //精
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
                #endregion




                #region 放电面积
                else if (block == edge_select0)
                {
                    // Re-evaluated on every change of the edge selection. A successful area
                    // calculation from the button below switches to page 1; a failed one stays on
                    // the current page.
                    buttonElectrodeArea.Enable = (edge_select0.GetSelectedObjects() ?? new TaggedObject[0]).OfType<Edge>().Any();
                }
                else if (block == buttonElectrodeArea)
                {
                    //界面需要切换到工艺信息
                    if (UpdateProjectedDischargeArea())
                    {
                        //只有在计算成功之后才切换到工艺信息
                        tabControl.GetProperties().SetInteger("ActivePage", 1);
                    }
                }
                else if (block == toggleWireCut)
                {
                    // Wire cut, side milling, avoid and through change the base height first, then
                    // run the size chain, then AutoFillCraft. Lathe and lettering only refill the
                    // craft, and the other process toggles only store their flag.
                    Data.IsWireCut = toggleWireCut.GetProperties().GetLogical("Value");
                    DataNonSTD.ChangeBaseHeight();
                    DataNonSTD.CalcRoughcast(true);
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                    AutoFillCraft();
                }


                else if (block == toggleNcSide)
                {
                    Data.IsSideMilligng = toggleNcSide.GetProperties().GetLogical("Value");
                    DataNonSTD.ChangeBaseHeight();
                    DataNonSTD.CalcRoughcast(true);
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
                    DataNonSTD.ChangeBaseHeight();
                    DataNonSTD.CalcRoughcast(true);
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                    AutoFillCraft();

                }
                else if (block == toggleXT)
                {
                    Data.IsThrough = toggleXT.GetProperties().GetLogical("Value");
                    DataNonSTD.ChangeBaseHeight();
                    DataNonSTD.CalcRoughcast(true);
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                    AutoFillCraft();
                }
                else if (block == toggleCE)
                {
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



                    // The remark picker starts from the text now in the field. Its result is
                    // stored even when empty, but an empty result leaves the field text unchanged,
                    // so the field and Data.NCRemark can differ until Apply reads the field again.
                    string batchName = stringNCRemark.GetProperties().GetString("WideValue");
                    batchName = ValvaNia.ElectrodeBase.ElectrodeRemark.GetRemark(RemarkTypeEnum.NC, batchName);
                    Data.NCRemark = batchName;
                    if (!string.IsNullOrEmpty(batchName))
                    {
                        stringNCRemark.GetProperties().SetString("WideValue", batchName);
                    }
                }
                else if (block == stringNCRemark)
                {
                    Data.NCRemark = stringNCRemark.GetProperties().GetString("WideValue");
                }

                else if (block == buttonSelectEDM)
                {

                    // Same flow as the NC remark, for the EDM remark.
                    string batchName = stringEDMRemark.GetProperties().GetString("WideValue");
                    batchName = ValvaNia.ElectrodeBase.ElectrodeRemark.GetRemark(RemarkTypeEnum.EDM, batchName);
                    Data.EDMReamrk = batchName;
                    if (!string.IsNullOrEmpty(batchName))
                    {
                        stringEDMRemark.GetProperties().SetString("WideValue", batchName);
                    }
                }
                else if (block == stringEDMRemark)
                {
                    Data.EDMReamrk = stringEDMRemark.GetProperties().GetString("WideValue");
                }

                else if (block == buttonSelectMakeCraft)
                {


                    // Same flow for the craft. AutoFillCraft may later replace this field when
                    // process toggles change.
                    string batchName = stringEleMakeCraft.GetProperties().GetString("WideValue");
                    batchName = ValvaNia.ElectrodeBase.ElectrodeRemark.GetRemark(RemarkTypeEnum.Craft, batchName);
                    Data.ELEMakeCraft = batchName;
                    if (!string.IsNullOrEmpty(batchName))
                    {
                        stringEleMakeCraft.GetProperties().SetString("WideValue", batchName);
                    }
                }

                else if (block == stringEleMakeCraft)
                {
                    Data.ELEMakeCraft = stringEleMakeCraft.GetProperties().GetString("WideValue");
                }
                else if (block == stringOrbitMode)
                {
                    // Text edits are stored directly. Roughness may be replaced again by automatic
                    // matching when the discharge area changes.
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
                    // A typed area is stored and may update roughness, the same way the computed
                    // area does.
                    Data.DischargeArea = doubleDimension.GetProperties().GetDouble("Value");

                    if (Data.AutoMatchRoughnessByProjectedArea())
                    {
                        stringRoughness.GetProperties().SetString("WideValue", Data.Roughness);
                    }
                }
                else if (block == enumDesignGapType)
                {
                    Data.DesignGapType = (DesignOffsetEnums)enumDesignGapType.GetProperties().GetEnum("Value");
                }
                // 电极放电方向
                else if (block == toggleEditDischargeDir)
                {
                    //放电方向编辑
                    Data.IsEDMDirection = toggleEditDischargeDir.GetProperties().GetLogical("Value");
                    // The enable states are refreshed after the flag is stored. The side direction
                    // list follows the flag and may force the preview on, and the vector also
                    // needs the ThreeAxis type.
                    UIChangeenumSideDirectionEDMEnable();
                    UIChangeVectorDirectionEnable();
                }
                else if (block == enumSideDirectionEDM)
                {
                    Data.SideDirectionType = (EDMSideDirectionEnum)enumSideDirectionEDM.GetProperties().GetEnum("Value");
                    UIChangeVectorDirectionEnable();

                    // The retract distance field is refreshed from Data before the direction
                    // preview is redrawn.
                    doubleSideDistance.GetProperties().SetDouble("Value", Data.ProcessingRetractDistance);
                    //预览放电抬刀方向
                    DwgElE.PreviewEDMDirection();
                }
                else if (block == toggleSideDirectionEDM)
                {
                    //预览放电方向
                    Data.IsPreviewDischargeRetractDirection = toggleSideDirectionEDM.GetProperties().GetLogical("Value");
                    //预览放电抬刀方向
                    DwgElE.PreviewEDMDirection();
                }
                else if (block == doubleSideDistance)
                {
                    Data.ProcessingRetractDistance = doubleSideDistance.GetProperties().GetDouble("Value");
                    //预览放电抬刀方向
                    DwgElE.PreviewEDMDirection();
                }
                else if (block == vectorDirection)
                {
                    Data.Zvector3d = vectorDirection.GetProperties().GetVector("Vector");
                    // 预览放电抬刀方向
                    DwgElE.PreviewEDMDirection();
                }
                #endregion

                #region 装夹块
                else if (block == toggleModifyNCpoint)
                {
                    Data.FixtureData.IsModifyFixtureCenterPoint = toggleModifyNCpoint.GetProperties().GetLogical("Value");
                    UIChangepointFixtureCenterPointEnable();
                }
                else if (block == pointFixtureCenterPoint)
                {
                    // A cleared picker yields null and is ignored, keeping the previous fixture
                    // point. Otherwise the point moves the fixture centre and the fixture preview
                    // is redrawn.
                    var point = pointFixtureCenterPoint.GetProperties().GetTaggedObjectVector("SelectedObjects").FirstOrDefault();
                    if (point != null)
                    {
                        Data.FixturePoint = (point as Point).Coordinates;
                        DataNonSTD.UpdateFixtureCenterPoint();
                        DwgElE.PreviewFixture();
                    }
                }

                else if (block == toggleClampingBlockGen)
                {
                    // Generating only stores the flag; showing also redraws the fixture preview.
                    Data.FixtureData.IsFixtureGenerate = toggleClampingBlockGen.GetProperties().GetLogical("Value");
                }
                else if (block == toggleClampingBlockShow)
                {
                    Data.FixtureData.IsFixturePreview = toggleClampingBlockShow.GetProperties().GetLogical("Value");
                    DwgElE.PreviewFixture();

                }
                else if (block == ClampL)
                {
                    // Fixture dimensions are stored on Data.FixtureData and redrawn at once,
                    // without recomputing the roughcast.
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
                    // Choosing a fixture does feed the roughcast, so the full size chain runs.
                    // UpdateUIFixture then shows the fixture dimensions now in Data.FixtureData.
                    Data.FixtureName = stringClamping.GetProperties().GetString("Value");

                    DataNonSTD.CalcRoughcast(true);
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                    UpdateUIFixture();
                }
                else if (block == stringClampLengthen)
                {
                    // Long pole and EDM head choices only redraw the fixture preview.
                    Data.LongPoleName = stringClampLengthen.GetProperties().GetString("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == stringEDMHead)
                {
                    Data.EDMHeadName = stringEDMHead.GetProperties().GetString("Value");
                    DwgElE.PreviewFixture();
                }

                #endregion

                #region 其他

                else if (block == toggleManualEDM)
                {
                    Data.IsManualEDM = toggleManualEDM.GetProperties().GetLogical("Value");
                }
                else if (block == toggleIsEleSpecial)
                {
                    Data.IsSpecialColor = toggleIsEleSpecial.GetProperties().GetLogical("Value");
                    // The special colour flag only changes the base box preview.
                    DwgElE.PreviewBaseBox();
                }
                else if (block == toggleIsGapOffset)
                {
                    // The NC field is refreshed only when ApplySparkGapOffsetNCRemark reports
                    // true.
                    Data.IsSparkGapOffset = toggleIsGapOffset.GetProperties().GetLogical("Value");

                    //应用火花间隙的线割备注
                    if (Data.ApplySparkGapOffsetNCRemark())
                    {
                        stringNCRemark.GetProperties().SetString("WideValue", Data.NCRemark);
                    }
                }
                else if (block == toggleOnlyDatum)
                {
                    // Stored only when the toggle is clicked. LoadData shows this toggle and the
                    // manual check point toggle switched off.
                    Data.IsGenerateELEbaseOnly = toggleOnlyDatum.GetProperties().GetLogical("Value");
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

                else if (block == stringToleranceTypeName)
                {
                    Data.ToleranceType = stringToleranceTypeName.GetProperties().GetString("WideValue");
                }
                else if (block == stringElectrodeResid)
                {
                    Data.ElectrodeResid = stringElectrodeResid.GetProperties().GetString("Value");
                }

                else if (block == toggleBlackAutoIncremental)
                {
                    // Blank increment edits go through Data.UpdateBaseData(true) instead of
                    // CalcRoughcast before the preview and size refresh.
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
                    // Chamfer size is stored on BaseConfig, and only the base box preview is
                    // redrawn.
                    Data.BaseConfig.ChamferSize = integerChamfer.GetProperties().GetInteger("Value");
                    DwgElE.PreviewBaseBox();
                }
                else if (block == toggleShapeInterferenceCheck)
                {
                    // These option toggles store into BaseConfig or Data without recalculation. Of
                    // them, only the blank height increment reruns the size chain.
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
                    DataNonSTD.CalcRoughcast(true);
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

                #endregion
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Returns 0 in every case, including after an error.
            return 0;
        }

        /// <summary>
        /// 自动填充工艺
        /// </summary>
        private void AutoFillCraft()
        {
            // Builds the craft from the process toggles as shown in the controls, not from Data.
            // Wire cut plus side milling uses the combined default if one is configured; otherwise
            // each adds its own. Through, avoid and lathe add theirs. Repeats are dropped and the
            // rest joined with commas, so defaults W and L give "W,L". If nothing is added, the
            // current craft stays, so clearing every toggle does not clear it.
            var cfg = ConfigData.Config.DefaultElectrodeBaseConfig;
            var lstButton = new List<string>();
            var isWireCut = toggleWireCut.GetProperties().GetLogical("Value");
            var isSideMilligng = toggleNcSide.GetProperties().GetLogical("Value");
            var isThrough = toggleXT.GetProperties().GetLogical("Value");
            var isLathe = toggleCE.GetProperties().GetLogical("Value");
            var isAvoid = toggleBl.GetProperties().GetLogical("Value");
            if (isWireCut && isSideMilligng && !string.IsNullOrEmpty(cfg.SideMillingAndWireCutDefaultCraft))
            {
                lstButton.Add(cfg.SideMillingAndWireCutDefaultCraft);
            }
            else
            {
                if (isWireCut && !string.IsNullOrEmpty(cfg.WireCutDefaultCraft)) lstButton.Add(cfg.WireCutDefaultCraft);
                if (isSideMilligng && !string.IsNullOrEmpty(cfg.SideMillingDefaultCraft)) lstButton.Add(cfg.SideMillingDefaultCraft);
            }
            if (isThrough && !string.IsNullOrEmpty(cfg.ThroughMillingDefaultCraft)) lstButton.Add(cfg.ThroughMillingDefaultCraft);
            if (isAvoid && !string.IsNullOrEmpty(cfg.AvoidMillingDefaultCraft)) lstButton.Add(cfg.AvoidMillingDefaultCraft);
            if (isLathe && !string.IsNullOrEmpty(cfg.LatheDefaultCraft)) lstButton.Add(cfg.LatheDefaultCraft);
           string defaultCraft =string.Join(",",lstButton.Distinct().ToArray());

           if(!string.IsNullOrEmpty(defaultCraft))
            {
                Data.ELEMakeCraft = defaultCraft;
                stringEleMakeCraft.GetProperties().SetString("WideValue",defaultCraft);
            }   
        }

        /// <summary>
        /// 界面上改变了或变更工艺间隙模板之后，重净数据
        /// </summary>
        private void ChangeMaterial()
        {
            // 中

            Data.SeimiMaterial = stringSemiFinishMaterials.GetProperties().GetString("Value");
            // 精
            Data.FineMaterial = stringFinishMaterials.GetProperties().GetString("Value");
            // Only the semi-finish and fine materials are re-read from the controls; rough is
            // taken from Data as already stored. The material state is updated before
            // CalcRoughcast so the recalculation sees it, then the preview and size fields follow.
            Data.ChangeMaterialState();
            DataNonSTD.CalcRoughcast(true);
            DwgElE.PreviewBaseBox();
            UpDateUISize();
        }
        /// <summary>
        /// 计算放电面积
        /// </summary>
        /// <returns></returns>
        private bool UpdateProjectedDischargeArea()
        {
            // The area comes from the selected edges, the electrode bodies and the WCS Z
            // direction. On failure, the calculator's error text is shown as a warning and nothing
            // in Data changes.
            if (!DischargeAreaCalculator.TryCalculateFromEdges(
                    edge_select0.GetSelectedObjects(),
                    Data.Body_tags,
                    Data.ZvectorWcs,
                    out var dimension,
                    out var error))
            {
                theUI.NXMessageBox.Show("计算放电面积", NXMessageBox.DialogType.Warning, error);
                return false;
            }

            // Rounded to four decimals before storing, so 123.456789 becomes 123.4568. Matching
            // runs on the stored value, and the roughness field is refreshed whether or not it
            // matched.
            dimension = Math.Round(dimension, 4);
            Data.DischargeArea = dimension;
            Data.AutoMatchRoughnessByProjectedArea();

            // The properties object is released by the using block right after the single write.
            using (var dischargeArea = doubleDimension.GetProperties())
            {
                dischargeArea.SetDouble("Value", dimension);
            }

            stringRoughness.GetProperties().SetString("WideValue", Data.Roughness);

            return true;
        }
        /// <summary>
        /// 更新尺寸数据
        /// </summary>
        private void UpDateUISize()
        {

            // Copies the centre, shape, base and blank sizes, the cut datum faces and the clamping
            // height from Data into the controls. It computes nothing, so callers run
            // CalcRoughcast or UpdateBaseData first.
            fMidX.GetProperties().SetDouble("Value", Data.XC);
            fMidY.GetProperties().SetDouble("Value", Data.YC);
            fMidZ.GetProperties().SetDouble("Value", Data.ZC);

            edL.GetProperties().SetDouble("Value", Data.ELEShapeLength);
            edW.GetProperties().SetDouble("Value", Data.ELEShapeWidth);
            edH.GetProperties().SetDouble("Value", Data.ELEShapeHeight);

            baL.GetProperties().SetDouble("Value", Data.BaseLength);
            baW.GetProperties().SetDouble("Value", Data.BaseWidth);
            baH.GetProperties().SetDouble("Value", Data.BaseHeight);

            bkL.GetProperties().SetDouble("Value", Data.BlankLength);
            bkW.GetProperties().SetDouble("Value", Data.BlankWidth);
            bkH.GetProperties().SetDouble("Value", Data.BlankHeight);


            labelBaseDistance.GetProperties().SetString("Label", "");

            doubleXCut.GetProperties().SetDouble("Value", Data.XCutDatumFace);
            doubleYCut.GetProperties().SetDouble("Value", Data.YCutDatumFace);
            doubleZCut.GetProperties().SetDouble("Value", Data.ZCutDatumFace);

            // The clamping height is written back as well, so a value raised to 1 by the
            // integerBlankHeight branch shows up in the field.
            integerBlankHeight.GetProperties().SetInteger("Value", Data.BaseConfig.BaseClampingHeight);



        }
        /// <summary>
        /// 工艺间隙模板改变后，更新界面
        /// </summary>
        private void UpdateUIGapTemplateData()
        {
            // 模板更新UI
            useRough.GetProperties().SetLogical("Value", Data.UseRough);
            // Pushes the stage settings from Data into the controls, the opposite direction to
            // GetUIGapTemplateeData.
            useSemiFinish.GetProperties().SetLogical("Value", Data.UseSemiFinish);
            useFine.GetProperties().SetLogical("Value", Data.UseFine);
            stringRoughMaterials.GetProperties().SetString("Value", Data.RoughMaterial);
            stringSemiFinishMaterials.GetProperties().SetString("Value", Data.SeimiMaterial);
            stringFinishMaterials.GetProperties().SetString("Value", Data.FineMaterial);
            RoughCount.GetProperties().SetInteger("Value", Data.RoughCount);
            SemiFinishCount.GetProperties().SetInteger("Value", Data.SeimiCount);
            FinishCount.GetProperties().SetInteger("Value", Data.FineCount);
            RoughGap.GetProperties().SetDouble("Value", Data.RoughGap);
            SemiFinishGap.GetProperties().SetDouble("Value", Data.SeimiGap);
            FinishGap.GetProperties().SetDouble("Value", Data.FineGap);

            // Roughness is auto-matched before the text fields are shown, and it is displayed
            // whatever the match result.
            Data.AutoMatchRoughnessByProjectedArea();

            stringRoughness.GetProperties().SetString("WideValue", Data.Roughness);
            stringOrbitMode.GetProperties().SetString("WideValue", Data.OrbitMode);
            stringShapeCategory.GetProperties().SetString("WideValue", Data.ShapeCategory);
            stringProcessingMethod.GetProperties().SetString("WideValue", Data.ProcessingMethod);

            //工艺间隙碳块模板
            Data.BaseConfig.DefaultElectrodeGapTemplateName = Data.DefaultGapTemplate;
            // The chosen template name has just been copied into BaseConfig. A null tolerance type
            // is shown as an empty string.
            stringToleranceTypeName.GetProperties().SetString("WideValue", Data.ToleranceType ?? string.Empty);
            
        }
        /// <summary>
        /// 界面数据更新到数据块
        /// </summary>
        private void GetUIGapTemplateeData()
        {
            // 界面更新数据
            Data.UseRough = useRough.GetProperties().GetLogical("Value");
            // Use flags, counts and gaps always go from the controls into Data. For each text
            // field, an empty control is filled from Data, and a non-empty one overwrites Data.
            // With an empty rough material field and Data.RoughMaterial Cu, the field becomes Cu
            // and Data keeps Cu.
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
        /// 装夹块数据显示
        /// </summary>
        private void UpdateUIFixture()
        {
            // Shows only the fixture length, width and height; the fixture names are set
            // separately in LoadData.
            ClampL.GetProperties().SetDouble("Value", Data.FixtureData.Length);
            ClampW.GetProperties().SetDouble("Value", Data.FixtureData.Width);
            ClampH.GetProperties().SetDouble("Value", Data.FixtureData.Height);



        }

        /// <summary>
        /// 侧方放电方向
        /// </summary>
        private void UIChangeenumSideDirectionEDMEnable()
        {
            // The side direction list follows the direction edit flag. Switching editing on also
            // forces the preview flag and toggle on and redraws, while switching it off leaves the
            // preview as it was.
            enumSideDirectionEDM.Enable = Data.IsEDMDirection;

            if (Data.IsEDMDirection && !Data.IsPreviewDischargeRetractDirection)
            {
                //为打勾需要勾上
                Data.IsPreviewDischargeRetractDirection = true;
                toggleSideDirectionEDM.GetProperties().SetLogical("Value", true);

                DwgElE.PreviewEDMDirection();


            }
        }
        /// <summary>
        /// Vector picking is possible only when direction editing is on and the side direction type
        /// is ThreeAxis.
        /// </summary>
        private void UIChangeVectorDirectionEnable()
        {
            //自定义放电方向切换
            vectorDirection.Enable = Data.IsEDMDirection && Data.SideDirectionType == EDMSideDirectionEnum.ThreeAxis;
        }

        /// <summary>
        /// The fixture centre picker is enabled only while the modify-fixture-centre flag is set.
        /// </summary>
        private void UIChangepointFixtureCenterPointEnable()
        {
            pointFixtureCenterPoint.Enable = Data.FixtureData.IsModifyFixtureCenterPoint;
        }
        /// <summary>
        /// 改变定中方式
        /// </summary>
        private void UIChangeMiddleType()
        {

            // In face mode, the point picker is hidden and cleared, and the face collectors are
            // shown and refilled from the stored datum tags, so returning to face mode restores
            // the earlier faces. Otherwise the collectors are cleared and hidden, and a new point
            // at the electrode's base absolute point is created and selected. Each switch into
            // point mode adds such a point to the work part.
            if (DataNonSTD.EleData.SelectMiddleType == NonStandardMiddleTypeEnum.Face)
            {
                // SelectedPoint gets the fixed coordinate (999, 999, 999) whenever face mode is
                // entered.
                DataNonSTD.SelectedPoint = new Point3d(999, 999, 999);
                pointElectrodeCenter.Show = false;
                pointElectrodeCenter.SetSelectedObjects(new TaggedObject[0]);

                faceDatumFace.Show = true;
                faceDatumPlane.Show = true;
                btClearDatum.Show = true;
                // Focus goes to the datum plane collector, so the next pick lands there.
                faceDatumPlane.Focus();
                List<TaggedObject> faces = new List<TaggedObject>();
                foreach (NXOpen.Tag tag in DataNonSTD.DatumPlans)
                {
                    faces.Add(NXOpen.Utilities.NXObjectManager.Get(tag));
                }
                faceDatumPlane.SetSelectedObjects(faces.ToArray());
                faces.Clear();
                foreach (NXOpen.Tag tag in DataNonSTD.DatumFaces)
                {
                    faces.Add(NXOpen.Utilities.NXObjectManager.Get(tag));
                }
                faceDatumFace.SetSelectedObjects(faces.ToArray());
            }
            else
            {
                pointElectrodeCenter.Show = true;
                faceDatumPlane.SetSelectedObjects(new TaggedObject[0]);
                faceDatumFace.SetSelectedObjects(new TaggedObject[0]);
                faceDatumPlane.Show = false;
                faceDatumFace.Show = false;
                btClearDatum.Show = false;
                Point p = Session.GetSession().Parts.Work.Points.CreatePoint(DataNonSTD.EleData.ElectrodeData.GraphicData.BaseAbsPoint);
                pointElectrodeCenter.SetSelectedObjects(new TaggedObject[] { p });
                // SelectedPoint is read from the created point, so it matches the picker until
                // another point is chosen.
                DataNonSTD.SelectedPoint = p.Coordinates;
                pointElectrodeCenter.Focus();
            }
        }
        /// <summary>
        /// 获取基准平面
        /// </summary>
        private void GetMiddleFaceData()
        {
            // Replaces both tag lists with the current collector selections. The clear before each
            // refill keeps the lists from growing across repeated applies. In point mode both
            // collectors are empty, so both lists end up empty.
            List<TaggedObject> selectedFaces = faceDatumPlane.GetSelectedObjects().ToList();
            DataNonSTD.DatumPlans.Clear();
            foreach (TaggedObject t in selectedFaces)
            {
                DataNonSTD.DatumPlans.Add(t.Tag);
            }
            selectedFaces = faceDatumFace.GetSelectedObjects().ToList();
            DataNonSTD.DatumFaces.Clear();
            foreach (TaggedObject t in selectedFaces)
            {
                DataNonSTD.DatumFaces.Add(t.Tag);
            }
        }

        /// <summary>
        /// 读取数据。
        /// </summary>
        private void ReadData()
        {

            // Reads the remark, craft, height and tolerance fields into Data, then the stage
            // settings through GetUIGapTemplateeData. The spark gap step runs right after the NC
            // remark is read, so it works on the final text.
            Data.NCRemark = stringNCRemark.GetProperties().GetString("WideValue");
            //存储火花间隙的线割备注
            Data.ApplySparkGapOffsetNCRemark();
            Data.EDMReamrk = stringEDMRemark.GetProperties().GetString("WideValue");
            Data.ELEMakeCraft = stringEleMakeCraft.GetProperties().GetString("WideValue");

            Data.EDMRemainingHeight = doubleEDMHeight.GetProperties().GetDouble("Value");



            Data.ToleranceType = stringToleranceTypeName.GetProperties().GetString("WideValue");


            GetUIGapTemplateeData();

            // Remarks are remembered in the static fields only when the configuration asks for it.
            // LoadData reads them back for the next new electrode.
            if (Data.BaseConfig.IsRetainLastRemarks)
            {
                CreateElectrodeBaseDialog.LastNCRemark = Data.NCRemark;
                CreateElectrodeBaseDialog.LastEDMRemark = Data.EDMReamrk;
                CreateElectrodeBaseDialog.LastCraftRemark = Data.ELEMakeCraft;
            }
        }



        public override int filter_cb(NXOpen.BlockStyler.UIBlock block, TaggedObject selectedObject)
        {
            // For the two datum collectors, a face is accepted (1) only when it is a bounded plane
            // on the box body of one of the electrode's shapes. Anything else returns 0 and cannot
            // be picked. Other blocks fall back to the base filter.
            if (block == faceDatumPlane || block == faceDatumFace)
            {
                FaceData df=new FaceData(selectedObject.Tag);
                if (df.FaceType != FaceTypeEnum.BoundedPlane)
                {
                    return 0;
                }
                else
                {
                    Tag objBody;
                    UFSession theUfSession = UFSession.GetUFSession();
                    // AskFaceBody gives the owning body, which is compared by tag against each
                    // shape's box. With no shapes, every face is rejected.
                    theUfSession.Modl.AskFaceBody(selectedObject.Tag, out objBody);
                    foreach (var ele in DataNonSTD.EleData.Shapes)
                    {
                        if (objBody == ele.ShapeBox.Tag)
                        {
                            return 1;
                        }
                    }
                    return 0;
                }
            }
            return base.filter_cb(block, selectedObject);
        }
    }
}
