/*
 * Drives an NX Block Styler dialog for a non-standard electrode base. initialize_cb binds every
 * block by id and fills the drop-down lists from the default electrode base configuration.
 * dialogShown_cb draws a base preview and copies CreateElectrodeBaseData and
 * ElectrodeNonStandardData into the controls. update_cb writes each edited control back into those
 * objects, and edits that change geometry rerun the roughcast calculation, redraw previews through
 * the helper and refresh the dimension table from Data. Data is therefore the shared state between
 * the UI, the calculation and the previews. apply_cb marks the helper as applied and re-reads
 * datum faces, remarks and stage settings, while filter_cb limits face picks to planar faces of
 * the electrode's shape bodies.
 */
using System;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Utilities;
using NXOpen.UF;
using System.Reflection;
using GalnoZo;
using System.Collections.Generic;
using System.Linq;
using NXOpen.Preferences;
using DormeTia;
using GalnoZo.Config;
using PelvaLio.Electrode;
using ValvaNia.Utils.Data;
using ValvaNia.Utils;
 

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// Every field below is bound in initialize_cb by looking up a block id, so each field name
    /// must match an id in the embedded layout. All later callbacks read these fields only after
    /// that binding has run.
    /// </summary>
    public class  ElectrodeNonStandardDialog : Base.DialogBase
    {
		private StringBlock stringEleID;
 

		private IntegerBlock integerLayer;
 

		private Group groupMiddleType;
 

		private Enumeration enumCentred;
 

		/// <summary>
		/// Point picker used only when the centre type is not Free. GetNonStandardMiddleType shows
		/// it, preselects a new point at the base absolute point and copies that point's
		/// coordinates into DataNonSTD.SelectedPoint.
		/// </summary>
		private SpecifyPoint pointElectrodeCenter;
 
		/// <summary>
		/// Datum plane and datum face collectors, shown only in Free centre mode. filter_cb limits
		/// both to bounded planar faces on a shape body, and apply_cb copies their selections into
		/// DataNonSTD.DatumPlans and DatumFaces.
		/// </summary>
		private FaceCollector faceDatumPlane;
		private FaceCollector faceDatumFace;
		/// <summary>
		/// Clears both datum collectors. The data lists are rebuilt from the collectors on apply,
		/// so pressing this empties them at that point.
		/// </summary>
		private Button btClearDatum;



		private Table table;




 

		private Label labelX;
 

		private Label labelY;
 

		private Label labelZ;
 

		private Toggle toggleCoordinateCenterRounding;
 

		/// <summary>
		/// Show Data.XC, YC and ZC. UpdateTableUIData writes them, and no update_cb branch reads
		/// them back.
		/// </summary>
		private DoubleBlock fMidX;
 

		private DoubleBlock fMidY;
 

		private DoubleBlock fMidZ;
 

		private Toggle toggleOffsetOfBase;
 

		/// <summary>
		/// Show Data.BaseOffsetX and BaseOffsetY once, when the dialog is shown. No update_cb
		/// branch handles these two boxes.
		/// </summary>
		private DoubleBlock fMidOX;
 

		private DoubleBlock fMidOY;
 

		private DoubleBlock doubleExtrudHeight;
 

		private Table table1;
 

		private Label label05;
 

		private Label label06;
 

		private Label label07;
 

		private Label label08;
 

		/// <summary>
		/// edL to edH show the electrode shape size, baL to baH the base size, and bkL to bkH the
		/// blank size. UpdateTableUIData refreshes all nine from Data after each recalculation.
		/// Only the base trio has branches in update_cb that write back to Data.
		/// </summary>
		private DoubleBlock edL;
 

		private DoubleBlock edW;
 

		private DoubleBlock edH;
 

		private Label label09;
 

		private DoubleBlock baL;
 

		private DoubleBlock baW;
 

		private DoubleBlock baH;
 

		private Label label010;
 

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
 

		/// <summary>
		/// Edits BaseConfig.BaseClampingHeight. update_cb raises values below 1 to 1, and the
		/// following table refresh shows the clamped value.
		/// </summary>
		private IntegerBlock integerBlankHeight;

		private Table tableBase;



		private Label label023;

		/// <summary>
		/// Corner toggles loaded from Data.LeftTop, RightTop, LeftBot and RightBot when the dialog
		/// is shown. update_cb has no branch for them, so changes are not written back in this
		/// class.
		/// </summary>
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
		/// Each stage (rough, semi-finish, finish) has an enable toggle, a material list, a count
		/// and a gap. ReadGraphTemplateType and GapTemplateTypeDefaultChange move all twelve values
		/// between the UI and Data, in opposite directions.
		/// </summary>
		private Toggle useRough;
 

		private StringBlock stringRoughMaterials;
 

		private IntegerBlock RoughCount;
 

		private DoubleBlock RoughGap;
 

		private Toggle useSemiFinish;
 

		private StringBlock stringSemiFinishMaterials;
 

		private IntegerBlock SemiFinishCount;
 

		private DoubleBlock SemiFinishGap;
 

		private Toggle useFine;
 

		private StringBlock stringFinishMaterials;
 

		private IntegerBlock FinishCount;
 

		private DoubleBlock FinishGap;
 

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
 

		/// <summary>
		/// Each Select button sends its text box's current text through ElectrodeRemark.GetRemark
		/// and stores the result. The paired string block can also be typed into directly.
		/// </summary>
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
 

		private Toggle toggleModifyNCpoint;
 

		/// <summary>
		/// Editable only while toggleModifyNCpoint is on (see PointFixtureComboxChange). A new pick
		/// sets Data.FixturePoint, updates DataNonSTD and redraws the fixture preview.
		/// </summary>
		private SpecifyPoint pointFixtureCenterPoint;
 

		private Table table3;
 

		private Toggle toggleClampingBlockGen;
 

		private Toggle toggleClampingBlockShow;
 

		private DoubleBlock ClampL;
 

		private DoubleBlock ClampW;
 

		private DoubleBlock ClampH;
 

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
		/// Cut datum face values taken from Data.XCutDatumFace, YCutDatumFace and ZCutDatumFace.
		/// Which boxes are enabled depends on CutDatumX and CutDatumY when the dialog is shown, and
		/// update_cb does not read these boxes back.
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
		/// Custom discharge direction. It is enabled only when the EDM direction toggle is on and
		/// the side direction type is Customize.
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

		/// <summary>
		/// Check-tab toggles. Most write into Data.BaseConfig, but the base material check writes
		/// into Data itself.
		/// </summary>
		private ScrolledWindow scrolledWindowSetting;
		private Toggle toggleShapeInterferenceCheck;
		private Toggle toggleBaseMaterialInterferenceCheck;
		private Toggle toggleShapeCheckTheInvertedHook;
		private Toggle toggleGenerateInterferometricBodies;
		private Toggle toggleCloseTheLayerAfterCreation;
		private Toggle toggleHeightIncrementOfBlank;

		#region override
		/// <summary>
		/// The layout comes from the embedded CreateElectrodeBaseDialog resource, and the label
		/// texts come from the CreateElectrodeBaseRes resource manager. The block ids used in
		/// initialize_cb must exist in that layout.
		/// </summary>
		protected override byte[] DlxResource => PelvaLio.Properties.Resources.CreateElectrodeBaseDialog;
		protected override System.Resources.ResourceManager DlxLableResource => CreateElectrodeBaseRes.ResourceManager;
		/// <summary>
		/// Binds every field and then fills the lists. Data, DataNonSTD and DwgElE are not used
		/// here, but they are needed from dialogShown_cb onward.
		/// </summary>
		public override void initialize_cb()    
        {            
            try
            {
				// All lookups must finish before InitializeDialog runs, because that method sets
				// properties on these fields.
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
				RoughCount = (IntegerBlock)theDialog.TopBlock.FindBlock("RoughCount");
				RoughGap = (DoubleBlock)theDialog.TopBlock.FindBlock("RoughGap");
				useSemiFinish = (Toggle)theDialog.TopBlock.FindBlock("useSemiFinish");
				stringSemiFinishMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringSemiFinishMaterials");
				SemiFinishCount = (IntegerBlock)theDialog.TopBlock.FindBlock("SemiFinishCount");
				SemiFinishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("SemiFinishGap");
				useFine = (Toggle)theDialog.TopBlock.FindBlock("useFine");
				stringFinishMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringFinishMaterials");
				FinishCount = (IntegerBlock)theDialog.TopBlock.FindBlock("FinishCount");
				FinishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("FinishGap");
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
				ClampL = (DoubleBlock)theDialog.TopBlock.FindBlock("ClampL");
				ClampW = (DoubleBlock)theDialog.TopBlock.FindBlock("ClampW");
				ClampH = (DoubleBlock)theDialog.TopBlock.FindBlock("ClampH");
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
				InitializeDialog();
			}
            catch (Exception ex)
            {
                // Any exception raised during binding or list setup, including inside
                // InitializeDialog, is shown in an NX error box instead of propagating.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

		/// <summary>
		/// 动态赋值控件
		/// </summary>
		private void InitializeDialog()
		{
			// Every drop-down list comes from ConfigData.Config.DefaultElectrodeBaseConfig rather
			// than from Data. The values selected in those lists are set later, in
			// ElectrodeNonStandardDataUIAssignment.
			ElectrodeBaseConfig BaseConfig = ConfigData.Config.DefaultElectrodeBaseConfig;

			///设置控件默认值
			//获取电极偏置方案类型名
			this.toggleOffsetOfBase.Enable = false;

			// Template is a scratch list reused for each drop-down and cleared between uses. The
			// gap template list always starts with None, so index 0 selects None.
			List<string> Template = new List<string>();
			Template.Add("None");

			///日语与简体数值12，其他数值25
			int Limited = 25;

			///已统计的个数
			int sum = 0;

			///已输入字符的个数
			int ches = 0;

			///获取当前NX软件语言环境
			string theCurrentLang = Environment.GetEnvironmentVariable("UGII_LANG");
			// UGII_LANG may be unset; the null coalesce turns that into an empty string, which
			// falls to the default limit of 25. The value is compared in lower case, so
			// SIMPL_CHINESE and Japanese in any case also match.
			switch ((theCurrentLang ?? string.Empty).ToLower())
			{
				case "simpl_chinese":
				case "japanese":
					Limited = 12;
					break;
				default:
					Limited = 25;
					break;
			}

			// Skips templates without a name and keeps only the first template of each name. This
			// gives the enum unique items in configuration order, after None.
			foreach (ElectrodeGapTemplate data in BaseConfig.ElectrodeGapTemplates)
			{
				if (string.IsNullOrEmpty(data.Name)) continue;
				if (Template.Contains(data.Name)) continue;
				Template.Add(data.Name);
			}
			// Counts how many leading items fit before the running character total reaches
			// Limited; the item that reaches the limit is still counted. Example with Limited 12
			// and items None, Copper, Graphite: the totals are 4, 10, 18, so ches ends at 3 and
			// the loop stops on Graphite.
			foreach (string str in Template)
			{
				ches = ches + 1;
				sum = sum + str.Length;
				if (sum >= Limited) break;
			}
			// Four columns is the minimum, so the example's 3 becomes 4. With Limited 25 and seven
			// three-letter names after None, the totals run 4, 7, 10, up to 25, and ches reaches
			// 8.
			if (ches < 4) ches = 4;
			this.enumGapTemplate.GetProperties().SetInteger("NumberOfColumns", ches);
			this.enumGapTemplate.GetProperties().SetEnumMembers("Value", Template.ToArray());

			Template.Clear();
			// Uses the same skip and dedup rules as the gap templates but adds no None entry, so
			// the tolerance list holds only configured names.
			foreach (ElectrodeToleranceTemplate data in BaseConfig.ElectrodeToleranceTemplates)
			{
				if (string.IsNullOrEmpty(data.Name)) continue;
				if (Template.Contains(data.Name)) continue;
				Template.Add(data.Name);
			}
			this.stringToleranceTypeName.GetProperties().SetStrings("ListItems", Template.ToArray());

			Template.Clear();
			// Splits on both semicolon and comma. RemoveEmptyEntries drops empty pieces but keeps
			// whitespace-only ones, and the loop removes repeats. Example: "Cu;Gr,,Cu" yields Cu
			// and Gr.
			List<string> PropertyOfElectrodeMaterialTemplate = BaseConfig.ElectrodeMaterialsBaseInformation.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
			foreach (string data in PropertyOfElectrodeMaterialTemplate)
			{
				if (string.IsNullOrEmpty(data)) continue;
				if (Template.Contains(data)) continue;
				Template.Add(data);
			}
			// A single material list feeds all three stage drop-downs, so every stage chooses from
			// the same set. ToArray runs per call, so each block gets its own array.
			this.stringRoughMaterials.GetProperties().SetStrings("ListItems", Template.ToArray());
			this.stringSemiFinishMaterials.GetProperties().SetStrings("ListItems", Template.ToArray());
			this.stringFinishMaterials.GetProperties().SetStrings("ListItems", Template.ToArray());

			//获取回转方式模板
			Template.Clear();
			// Orbit mode, processing method, shape category and roughness lists below all use the
			// same split-and-dedup steps as the material list.
			List<string> OrbitMode = BaseConfig.OrbitModeBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
			foreach (string data in OrbitMode)
			{
				if (string.IsNullOrEmpty(data)) continue;
				if (Template.Contains(data)) continue;
				Template.Add(data);
			}
			this.stringOrbitMode.GetProperties().SetStrings("ListItems", Template.ToArray());

			//获取加工方法
			Template.Clear();
			List<string> PropertyOfProcessingMethodTemplate = BaseConfig.ProcessingMethodBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
			foreach (string data in PropertyOfProcessingMethodTemplate)
			{
				if (string.IsNullOrEmpty(data)) continue;
				if (Template.Contains(data)) continue;
				Template.Add(data);
			}
			this.stringProcessingMethod.GetProperties().SetStrings("ListItems", Template.ToArray());

			//获取形状分类
			Template.Clear();
			List<string> PropertyOfShapeCategoryTemplate = BaseConfig.ShapeCategoryBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
			foreach (string data in PropertyOfShapeCategoryTemplate)
			{
				if (string.IsNullOrEmpty(data)) continue;
				if (Template.Contains(data)) continue;
				Template.Add(data);
			}
			this.stringShapeCategory.GetProperties().SetStrings("ListItems", Template.ToArray());

			Template.Clear();
			List<string> PropertyOfRoughnessTemplate = BaseConfig.RoughnesBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
			foreach (string data in PropertyOfRoughnessTemplate)
			{
				if (string.IsNullOrEmpty(data)) continue;
				if (Template.Contains(data)) continue;
				Template.Add(data);
			}
			this.stringRoughness.GetProperties().SetStrings("ListItems", Template.ToArray());

			// Fixture, long pole and EDM head lists are filled only when a default fixture
			// template exists. Otherwise those blocks keep whatever items the layout defines.
			ElectrodeFixtureCategoryTemplate CategoryTemplate = BaseConfig.DefaultFixtureTemplate;
			if (CategoryTemplate != null)
			{
				Template.Clear();
				Template.Add("None");
				// Unlike the lists above, fixture names are neither deduplicated nor checked for
				// empty values, and None is always item 0. The long pole and EDM head lists below
				// follow the same pattern.
				foreach (ElectrodeFixtureTypeTemplate data in CategoryTemplate.ElectrodeFixtures)
				{
					Template.Add(data.Name);
				}
                this.stringClamping.GetProperties().SetStrings("ListItems", Template.ToArray());

				Template.Clear();
				Template.Add("None");
				foreach (LongPoleTypeTemplate data in CategoryTemplate.LongPoles)
				{
					Template.Add(data.Name);
				}
				this.stringClampLengthen.GetProperties().SetStrings("ListItems", Template.ToArray());

				Template.Clear();
				Template.Add("None");
				foreach (EDMHeadTypeTemplate data in CategoryTemplate.EDM_Heads)
				{
					Template.Add(data.Name);
				}
				this.stringEDMHead.GetProperties().SetStrings("ListItems", Template.ToArray());
			}

			// Template is replaced by a new list here rather than cleared. The empty first item
			// allows the stylus field to be left blank.
			Template = ConfigData.Config.BasicProbeStylus.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
			Template.Insert(0, "");
			this.stringMeasuringNeedleName.GetProperties().SetStrings("ListItems", Template.ToArray());

			Template.Clear();
			// Enum.GetValues returns the members sorted by value, and each member's display name
			// is added in that order. The later cast of Data.DesignGapType to int selects the
			// matching item only when the values run consecutively from zero.
			Type enumClass = typeof(DesignOffsetEnums);
			foreach (object enumType in Enum.GetValues(enumClass))
			{
				string name = PubClass.GetItemDispName(enumClass.GetField(enumType.ToString()));
				Template.Add(name);
			}
			this.enumDesignGapType.GetProperties().SetEnumMembers("Value", Template.ToArray());

			// Initial state: the centre table and base table are hidden, the base size boxes and
			// tables 7 and 8 are locked, the chamfer and round-corner boxes are locked, and the
			// cut table is disabled.
			this.table.Show = false;
			this.tableBase.Show = false;
			this.baL.Enable = false;
			this.baW.Enable = false;
			this.baH.Enable = false;
			this.table7.Enable = false;
			this.table8.Enable = false;
			this.tableMinDIst.Show = false;
			this.integerChamfer.Enable = false;
			this.doubleRoundCorners.Enable = false;
			this.table9.Enable = false;
		}

		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="list_box"></param>
		/// <returns></returns>
		public int DeleteCallback(ListBox list_box)
		{

			// Collects the texts at the selected indices first and removes them afterwards,
			// because removing while indexing would shift the later indices.
			List<string> m_RemovePostprocessorNames = new List<string>();
			List<int> m_SelectedIdx = list_box.GetProperties().GetIntegerVector("SelectedItems").ToList();
			List<string> Postprocess_Value = list_box.GetProperties().GetStrings("ListItems").ToList();
			foreach (int selectIndex in m_SelectedIdx)
			{
				m_RemovePostprocessorNames.Add(Postprocess_Value[selectIndex]);
			}

			// List.Remove drops only the first equal text. With items A, B, A and index 2
			// selected, the name A is removed at index 0, and the result is B, A.
			foreach (string postprocessorName in m_RemovePostprocessorNames)
			{
				Postprocess_Value.Remove(postprocessorName);
			}

			// Only Data.Postprocess_Name changes, as a comma-joined string; the list box items are
			// not rewritten here. The method always returns 0.
			this.Data.Postprocess_Name = string.Join(",", Postprocess_Value);


			return 0;
		}

		/// <summary>
		/// 非标电极数据
		/// </summary>
		public ElectrodeNonStandardData DataNonSTD { get; set; }
        
        /// <summary>
        /// 电极底座数据
        /// </summary>
        public CreateElectrodeBaseData Data { get; set; }
        /// <summary>
        /// 非标电极助手
        /// </summary>
        public ElectrodeNonStandardHelper DwgElE { get; set; }
		/// <summary>
		/// 点击确定事件
		/// </summary>
		/// <returns></returns>
		public override int apply_cb()
        {
            // The flag is raised first. apply_cb has no try block, so if a read below throws, the
            // flag stays set.
            this.DwgElE.IsApplyed = true;

			// GetTableUIData copies the datum face selections into DataNonSTD. GetTableUIData01
			// re-reads the remarks, the remaining height and the stage settings into Data.
			GetTableUIData();
			GetTableUIData01();

            return 0;
        }

		

		/// <summary>
		/// 点击取消事件
		/// </summary>
		/// <returns></returns>
		public override int Cancel_cb()
        {
            return base.Cancel_cb();
        }
		/// <summary>
		/// 窗口显示事件
		/// </summary>
		public override void dialogShown_cb()
		{
			//加载电极底座的基本信息
			this.DwgElE.PreviewBaseBox();

			//读取默认配置
			ElectrodeNonStandardDataUIAssignment();
		}
		/// <summary>
		/// 非标电极数据传输到UI界面的赋值
		/// </summary>
		private void ElectrodeNonStandardDataUIAssignment()
		{
			///设置窗体界面显示的数值

			///电极ID
			this.stringEleID.GetProperties().SetString("Value", this.Data.ElectrodeId);
			///电极层
			this.integerLayer.GetProperties().SetInteger("Value", this.Data.EleLayer);
			///电极中心类型
			this.enumCentred.GetProperties().SetEnum("Value", (int)this.DataNonSTD.EleData.SelectMiddleType);
			// Runs right after the enum is set, so the centre picker or the datum collectors match
			// the stored centre type. In non-Free mode this also creates a point in the work part.
			GetNonStandardMiddleType();

			//预选项卡
			this.tabControl.GetProperties().SetInteger("ActivePage", 0);


			//****基本信息 - 坐标值中心原点四舍五入
			this.toggleCoordinateCenterRounding.GetProperties().SetLogical("Value", this.Data.BaseConfig.DefatltCoordinateCenterRounding);
			//****基本信息 - 获取偏置方案类型名
			this.toggleOffsetOfBase.GetProperties().SetLogical("Value", this.Data.IsOffsetOfBase);
            //****基本信息 - 加工偏置方案_底座X
            this.fMidOX.GetProperties().SetDouble("Value", this.Data.BaseOffsetX);
			//****基本信息 - 加工偏置方案_底座Y
			this.fMidOY.GetProperties().SetDouble("Value", this.Data.BaseOffsetY);
			//****基本信息 - 加工偏置方案_电极单边避空高度
			this.doubleExtrudHeight.GetProperties().SetDouble("Value", this.Data.BaseConfig.DefatltExtrudHeight);


            //*尺寸设定
            this.UpdateTableUIData();

            // The distance label is blanked, not filled. UpdateTableUIData, called just above,
            // blanks it as well.
            this.labelBaseDistance.GetProperties().SetString("Label", "");


			//****避空 - 左上避空
			this.toggleLeftTop.GetProperties().SetLogical("Value", this.Data.LeftTop);
			//****避空 - 左下避空
			this.toggleLeftBottom.GetProperties().SetLogical("Value", this.Data.LeftBot);
			//****避空 - 右上避空
			this.toggleRightTop.GetProperties().SetLogical("Value", this.Data.RightTop);
			//****避空 - 右下避空
			this.toggleRightBottom.GetProperties().SetLogical("Value", this.Data.RightBot);
		

			// Three cases follow: an explicit None, a missing or unknown name, or a name found in
			// the list. Templates holds the enum items built in InitializeDialog.
			List<string> Templates = this.enumGapTemplate.GetProperties().GetEnumMembers("Value").ToList();
			if (this.Data.DefaultGapTemplate == "None")
			{
				this.enumGapTemplate.GetProperties().SetEnum("Value", 0);
				// With None, the UI values take priority. ReadGraphTemplateType copies UI values
				// into Data and fills only the empty text boxes from Data.
				ReadGraphTemplateType();
            }
			else if (string.IsNullOrEmpty(this.Data.DefaultGapTemplate) || !Templates.Contains(this.Data.DefaultGapTemplate))
            {
				// An empty or unknown template name selects item 0 (None) without changing
				// Data.DefaultGapTemplate, then pushes Data's stage settings into the UI.
				this.enumGapTemplate.GetProperties().SetEnum("Value", 0);
				GapTemplateTypeDefaultChange();
			}
			else
			{
				// A known name is selected by its text, and the stage controls are then filled
				// from Data.
				this.enumGapTemplate.GetProperties().SetEnumAsString("Value", this.Data.DefaultGapTemplate);
				GapTemplateTypeDefaultChange();
			}

			//表格
			this.toggleWireCut.GetProperties().SetLogical("Value", this.Data.IsWireCut);
			this.toggleNcSide.GetProperties().SetLogical("Value", this.Data.IsSideMilligng);
			//设置优化掏穿
			this.toggleCc.GetProperties().SetLogical("Value", this.Data.IsInsertIt);

			//生成平底
			this.toggleFitFace.GetProperties().SetLogical("Value", this.Data.IsFitFace);
			//设置降光
			this.toggleJs.GetProperties().SetLogical("Value", this.Data.IsSmooth);
			//避空
			this.toggleBl.GetProperties().SetLogical("Value",this.Data.IsAvoid);
			//通孔
			this.toggleXT.GetProperties().SetLogical("Value", this.Data.IsThrough);
			//车削
			this.toggleCE.GetProperties().SetLogical("Value", this.Data.IsLathe);
			//镜面
			this.toggleJM.GetProperties().SetLogical("Value", this.Data.IsMirrorFace);
			//纹理
			this.toggleWM.GetProperties().SetLogical("Value", this.Data.IsTexture);
			//文字
			this.toggleKZ.GetProperties().SetLogical("Value", this.Data.IsLettering);
			//电极底部倒尖角
			this.toggleQJ.GetProperties().SetLogical("Value", this.Data.IsClearCorner);



			//NC备注信息
			this.stringNCRemark.GetProperties().SetString("WideValue", this.Data.NCRemark);

			//EDM备注信息
			this.stringEDMRemark.GetProperties().SetString("WideValue", this.Data.EDMReamrk);

			//电极制作工艺备注信息
			this.stringEleMakeCraft.GetProperties().SetString("WideValue", this.Data.ELEMakeCraft);

			//剩余高度
			this.doubleEDMHeight.GetProperties().SetDouble("Value", this.Data.EDMRemainingHeight);

			//放电面积
			this.doubleDimension.GetProperties().SetDouble("Value", this.Data.DischargeArea);

			// The int cast relies on DesignOffsetEnums values matching the list positions built in
			// InitializeDialog.
			this.enumDesignGapType.GetProperties().SetEnum("Value", (int)this.Data.DesignGapType);



			//****优化选项卡 - 开启电极掏穿方向设置
			this.toggleEditDischargeDir.GetProperties().SetLogical("Value", this.Data.IsEDMDirection);
			//****优化选项卡 - 侧定位方向选择
			this.enumSideDirectionEDM.GetProperties().SetEnum("Value", (int)this.Data.SideDirectionType);
			//****优化选项卡 - 预览放电退距方向
			this.toggleSideDirectionEDM.GetProperties().SetLogical("Value", this.Data.IsPreviewDischargeRetractDirection);
			//****优化选项卡 - 加工退距
			this.doubleSideDistance.GetProperties().SetDouble("Value", this.Data.ProcessingRetractDistance);
			//****优化选项卡 - 自定义放电方向
			this.vectorDirection.GetProperties().SetVector("Vector", this.Data.Zvector3d);




			///****非标选项卡 - 开启手动修改夹持辅助块
			this.toggleClampingBlockGen.GetProperties().SetLogical("Value", this.Data.FixtureData.IsFixtureGenerate);
			//****非标选项卡 - 预览夹持辅助块
			this.toggleClampingBlockShow.GetProperties().SetLogical("Value", this.Data.FixtureData.IsFixturePreview);
			//****非标选项卡 - 夹持辅助块尺寸
			this.SetFixtureData();
			//****优化选项卡 - 夹持件类型底座
			this.stringClamping.GetProperties().SetString("Value", this.Data.FixtureName);
			//****优化选项卡 - 接杆类型底座
			this.stringClampLengthen.GetProperties().SetString("Value", this.Data.LongPoleName);
			//****优化选项卡 - 电火花头类型底座
			this.stringEDMHead.GetProperties().SetString("Value", this.Data.EDMHeadName);
			//****优化选项卡 - 放电单独示色
			this.toggleManualEDM.GetProperties().SetLogical("Value", this.Data.IsManualEDM);



			//****优化选项卡 - 电极示色
			this.toggleIsEleSpecial.GetProperties().SetLogical("Value", this.Data.IsSpecialColor);
			//****优化选项卡 - 单火花间隔补偿
			this.toggleIsGapOffset.GetProperties().SetLogical("Value", this.Data.IsSparkGapOffset);
			// toggleOnlyDatum, and toggleManualCheckPoint two lines below, always start off
			// regardless of Data. Data changes only when the user flips them.
			this.toggleOnlyDatum.GetProperties().SetLogical("Value", false);
			//****优化选项卡 - 自动加间隙矩阵
			this.toggleIsMultiMatrix.GetProperties().SetLogical("Value", this.Data.IsMultiMatrix);
			//****优化选项卡 - 手动设置电极点
			this.toggleManualCheckPoint.GetProperties().SetLogical("Value", false);
			//****优化选项卡 - 两侧额外加宽
			this.enumExtraWideningOnBothSides.GetProperties().SetEnum("Value", (int)this.Data.ExtraWideningOnBothSidesType);
			// The widening amount and the blank increment amount show BaseConfig values, while
			// their mode selector and toggle come from Data.
			this.integerExtraWideningOnBothSides.GetProperties().SetInteger("Value", this.Data.BaseConfig.ExtraWideningOnBothSides);
			this.stringToleranceTypeName.GetProperties().SetString("WideValue", this.Data.ToleranceType);
			//****优化选项卡 - 电极梗序
			this.stringElectrodeResid.GetProperties().SetString("WideValue", this.Data.ElectrodeResid);


			//****优化选项卡 - 底座自动加胚料
			this.toggleBlackAutoIncremental.GetProperties().SetLogical("Value", this.Data.IsBlackAutoIncremental);
			// Changing this box later writes BaseConfig.MaterialSizeIncremental directly, then
			// reruns UpdateBaseData.
			this.integerBlackAutoIncremental.GetProperties().SetInteger("Value", this.Data.BaseConfig.MaterialSizeIncremental);

			//****优化选项卡 - 夹持件中心点
			double[] pointArray = Utils.CalcTools.GetAbsPoint(new double[] { this.Data.BaseXC, this.Data.BaseYC, this.Data.ZC + this.Data.BaseConfig.BaseClampingHeight });
			// GetAbsPoint converts the base centre, with Z raised by the clamping height, into
			// absolute coordinates. Example: BaseXC 10, BaseYC 20, ZC 5 and a clamping height of
			// 30 pass (10, 20, 35) in.
			Point3d posion = new Point3d(pointArray[0], pointArray[1], pointArray[2]);
			// A new point object is created in the work part each time the dialog is shown, so the
			// picker has a TaggedObject to preselect.
			Point point = Session.GetSession().Parts.Work.Points.CreatePoint(posion);
			this.pointFixtureCenterPoint.SetSelectedObjects(new TaggedObject[] { point });



			//如果切割基准面X或Y坐标不为0 则关闭掏穿方向，只开启非零的坐标与Z坐标
			if ((int)this.Data.CutDatumX != 0 || (int)this.Data.CutDatumY != 0)
			{
				// A nonzero X or Y cut datum locks the discharge-direction toggle and enables only
				// the nonzero axis boxes plus Z. The int casts truncate, so 0.6 counts as zero and
				// -1.2 counts as nonzero.
				this.toggleEditDischargeDir.Enable = false;
				this.doubleXCut.Enable = false;
				this.doubleYCut.Enable = false;
				if ((int)this.Data.CutDatumX != 0) this.doubleXCut.Enable = true;
				if ((int)this.Data.CutDatumY != 0) this.doubleYCut.Enable = true;

				this.doubleZCut.Enable = true;
            }
			else
			{
				// When both truncated values are zero, all cut boxes are locked and the direction
				// toggle stays usable.
				this.doubleXCut.Enable = false;
				this.doubleYCut.Enable = false;
				this.doubleZCut.Enable = false;
				this.toggleEditDischargeDir.Enable = true;
			}

			//****优化选项卡 - 测针
			this.stringMeasuringNeedleName.GetProperties().SetString("Value", this.Data.Probe_Stylus);


			//****检查选项卡 - 形状干涉检查
			this.toggleShapeInterferenceCheck.GetProperties().SetLogical("Value", this.Data.BaseConfig.IsShapeInterferenceCheck);
			//****检查选项卡 - 底座材料干涉检查
			this.toggleBaseMaterialInterferenceCheck.GetProperties().SetLogical("Value", this.Data.IsBaseMaterialInterferenceCheck);
			//****检查选项卡 - 生成干涉实体
			this.toggleGenerateInterferometricBodies.GetProperties().SetLogical("Value", this.Data.BaseConfig.IsGenerateInterferometricBodies);
			//****检查选项卡 - 对胚料高度增量
			this.toggleHeightIncrementOfBlank.GetProperties().SetLogical("Value", this.Data.BaseConfig.IsHeightIncrementOfMaterialSize);
			//****检查选项卡 - 形状检查倒钩
			this.toggleShapeCheckTheInvertedHook.GetProperties().SetLogical("Value", this.Data.BaseConfig.IsShapeCheckTheInvertedHook);
			//****检查选项卡 - 创建完成后关闭层
			this.toggleCloseTheLayerAfterCreation.GetProperties().SetLogical("Value", this.Data.BaseConfig.IsCloseTheLayerAfterCreation);

			// These run last so they see the values set above. They sync the fixture point picker,
			// the side direction list (possibly forcing the retract preview on) and the custom
			// vector picker.
			PointFixtureComboxChange();
			ProcessingControlUIChange();
			SideDirectionType();
		}


		/// <summary>
		/// 从界面读取粗中精设置，界面为空时用数据回填
		/// </summary>
		private void ReadGraphTemplateType()
		{
			// Toggles, counts and gaps are always taken from the UI. Only the text fields use the
			// empty-means-fill-from-Data rule below.
			this.Data.UseRough = this.useRough.GetProperties().GetLogical("Value");
			this.Data.UseSemiFinish = this.useSemiFinish.GetProperties().GetLogical("Value");
			this.Data.UseFine = this.useFine.GetProperties().GetLogical("Value");

			// Example: an empty rough material box receives Data.RoughMaterial, while a box
			// holding text overwrites Data.RoughMaterial with that text. Semi-finish and finish
			// follow the same rule.
			if (string.IsNullOrEmpty(this.stringRoughMaterials.GetProperties().GetString("Value")))
				this.stringRoughMaterials.GetProperties().SetString("Value", this.Data.RoughMaterial);
			else
				this.Data.RoughMaterial = this.stringRoughMaterials.GetProperties().GetString("Value");
			if (string.IsNullOrEmpty(this.stringSemiFinishMaterials.GetProperties().GetString("Value")))
				this.stringSemiFinishMaterials.GetProperties().SetString("Value", this.Data.SeimiMaterial);
			else
				this.Data.SeimiMaterial = this.stringSemiFinishMaterials.GetProperties().GetString("Value");
			if (string.IsNullOrEmpty(this.stringFinishMaterials.GetProperties().GetString("Value")))
				this.stringFinishMaterials.GetProperties().SetString("Value", this.Data.FineMaterial);
			else
				this.Data.FineMaterial = this.stringFinishMaterials.GetProperties().GetString("Value");

			// Counts and gaps overwrite Data on every call, including the call made from
			// GetTableUIData01 on apply.
			this.Data.RoughCount = this.RoughCount.GetProperties().GetInteger("Value");
			this.Data.SeimiCount = this.SemiFinishCount.GetProperties().GetInteger("Value");
			this.Data.FineCount = this.FinishCount.GetProperties().GetInteger("Value");

			this.Data.RoughGap = this.RoughGap.GetProperties().GetDouble("Value");
			this.Data.SeimiGap = this.SemiFinishGap.GetProperties().GetDouble("Value");
			this.Data.FineGap = this.FinishGap.GetProperties().GetDouble("Value");


			// The four process descriptors read and write WideValue, while the material boxes use
			// Value.
			if (string.IsNullOrEmpty(this.stringRoughness.GetProperties().GetString("WideValue")))
				this.stringRoughness.GetProperties().SetString("WideValue", this.Data.Roughness);
			else
				this.Data.Roughness = this.stringRoughness.GetProperties().GetString("WideValue");
			if (string.IsNullOrEmpty(this.stringOrbitMode.GetProperties().GetString("WideValue")))
				this.stringOrbitMode.GetProperties().SetString("WideValue", this.Data.OrbitMode);
			else
				this.Data.OrbitMode = this.stringOrbitMode.GetProperties().GetString("WideValue");
			if (string.IsNullOrEmpty(this.stringShapeCategory.GetProperties().GetString("WideValue")))
				this.stringShapeCategory.GetProperties().SetString("WideValue", this.Data.ShapeCategory);
			else
				this.Data.ShapeCategory = this.stringShapeCategory.GetProperties().GetString("WideValue");
			if (string.IsNullOrEmpty(this.stringProcessingMethod.GetProperties().GetString("WideValue")))
				this.stringProcessingMethod.GetProperties().SetString("WideValue", this.Data.ProcessingMethod);
			else
				this.Data.ProcessingMethod = this.stringProcessingMethod.GetProperties().GetString("WideValue");
		}







		/// <summary>
		/// 范畴响应函数，可以控制窗口中的UI随用户操作状态的变化
		/// </summary>
		/// <param name="block"></param>
		/// <returns></returns>
		public override int update_cb(UIBlock block)
		{
			// Each edit updates Data first and then, where geometry depends on it, recalculates
			// and redraws. Any exception is reported in a message box, and 0 is still returned.
			try
			{
				// This check stands apart from the else-if chain below. No block can match both,
				// so at most one branch runs per call.
				if (block == this.stringEleID)
				{
					this.Data.ElectrodeId = this.stringEleID.GetProperties().GetString("Value");
				}

				//所有块
				if (block == this.integerLayer)
				{
					this.Data.EleLayer = this.integerLayer.GetProperties().GetInteger("Value");
				}
				else if (block == this.enumCentred)
				{
					// The enum index is cast straight to NonStandardMiddleTypeEnum, so the item
					// order in the layout must follow that enum.
					this.DataNonSTD.EleData.SelectMiddleType = (NonStandardMiddleTypeEnum)this.enumCentred.GetProperties().GetEnum("Value");

					// The UI switch comes before CalcBaseCenterPoint, so the calculation sees the
					// SelectedPoint just set by GetNonStandardMiddleType.
					GetNonStandardMiddleType();

					this.DataNonSTD.CalcBaseCenterPoint();
				}
				else if (block == this.pointElectrodeCenter)
				{
					// Takes the first selected object as a Point. An empty selection throws here,
					// and the catch below reports it.
					Point MidPoint = ((Point)pointElectrodeCenter.GetSelectedObjects()[0]);
					this.DataNonSTD.SelectedPoint = MidPoint.Coordinates;
				}
				else if (block == this.btClearDatum)
				{
					// Only the collectors are cleared. DataNonSTD's datum lists change on apply,
					// when the now-empty selections are copied.
					this.faceDatumFace.SetSelectedObjects(new TaggedObject[] { });
					this.faceDatumPlane.SetSelectedObjects(new TaggedObject[] { });
				}
				else if (block == this.toggleOffsetOfBase)
				{
					// Writes the stored flag back, so this dialog cannot move the toggle away from
					// Data.IsOffsetOfBase.
					this.toggleOffsetOfBase.GetProperties().SetLogical("Value", this.Data.IsOffsetOfBase);
				}
				else if (block == this.doubleExtrudHeight)
				{
					// Changing the clearance height reruns the roughcast calculation, redraws the
					// base box and refreshes the table, in that order, so the table shows the
					// recalculated sizes.
					this.Data.BaseConfig.DefatltExtrudHeight = this.doubleExtrudHeight.GetProperties().GetDouble("Value");
					//重新计算放电面积并预览
					this.DataNonSTD.CalcRoughcast();

					this.DwgElE.PreviewBaseBox();
					//尺寸设定
					UpdateTableUIData();
				}
				else if (block == this.baL)
				{
					// A typed length replaces the base length and turns off automatic length
					// calculation. The width branch below does the same with AutoCalcBaseWidth.
					this.Data.BaseLength = this.baL.GetProperties().GetDouble("Value");
					this.Data.AutoCalcBaseLength = false;
					//重新计算放电面积并预览
					this.DataNonSTD.CalcRoughcast();

					this.DwgElE.PreviewBaseBox();
					//尺寸设定
					UpdateTableUIData();
				}
				else if (block == this.baW)
				{
					this.Data.BaseWidth = this.baW.GetProperties().GetDouble("Value");

					this.Data.AutoCalcBaseWidth = false;
					//重新计算放电面积并预览
					this.DataNonSTD.CalcRoughcast();

					this.DwgElE.PreviewBaseBox();
					//尺寸设定
					UpdateTableUIData();
				}
				else if (block == this.baH)
				{
					this.Data.BaseHeight = this.baH.GetProperties().GetDouble("Value");
					// A typed height is marked as manual through IsManealBaseHeight rather than
					// through an auto-calc flag.
					this.Data.IsManealBaseHeight = true;
					//重新计算放电面积并预览
					this.DataNonSTD.CalcRoughcast();

					this.DwgElE.PreviewBaseBox();
					//尺寸设定
					UpdateTableUIData();
				}
				else if (block == this.integerBlankHeight)
				{
					// Heights below 1 are raised to 1; for example, 0 or -5 become 1. The table
					// refresh at the end of this branch writes that value back into this box.
					int height = this.integerBlankHeight.GetProperties().GetInteger("Value");
					if (height < 1)
					{
						height = 1;
					}
					this.Data.BaseConfig.BaseClampingHeight = height;
					// IsManealClampHeight records that the clamping height was set by hand.
					this.Data.IsManealClampHeight = true;
					//重新计算放电面积并预览
					this.DataNonSTD.CalcRoughcast();

					this.DwgElE.PreviewBaseBox();
					//尺寸设定
					UpdateTableUIData();
				}
				else if (block == this.enumGapTemplate)
				{
					// Stores the chosen template name and pushes Data's stage settings into the
					// controls. Data itself is not reloaded from the template here.
					this.Data.DefaultGapTemplate = this.enumGapTemplate.GetProperties().GetEnumAsString("Value");
					GapTemplateTypeDefaultChange();
				}
				else if (block == this.useRough)
				{
					// Stage toggles go through UseToggleChangeData, which re-reads the semi and
					// fine materials and recalculates.
					this.Data.UseRough = this.useRough.GetProperties().GetLogical("Value");
					UseToggleChangeData();
				}
				else if (block == this.stringRoughMaterials)
				{
					//设置默认材料为同步
					this.Data.RoughMaterial = this.stringRoughMaterials.GetProperties().GetString("Value");
					// Picking a rough material copies it to semi-finish and finish in both Data
					// and the UI. A later semi-finish or finish pick can override that copy.
					this.Data.SeimiMaterial = this.Data.RoughMaterial;
					this.Data.FineMaterial = this.Data.RoughMaterial;
					this.stringSemiFinishMaterials.GetProperties().SetString("Value", this.Data.SeimiMaterial);
					this.stringFinishMaterials.GetProperties().SetString("Value", this.Data.FineMaterial);

					//通知材料类型改变
					this.Data.ChangeMaterialState();

                    //重新计算放电面积并预览
                    this.DataNonSTD.CalcRoughcast();

					this.DwgElE.PreviewBaseBox();
					//尺寸设定
					UpdateTableUIData();
				}
				else if (block == this.RoughCount)
				{
					// Counts and gaps for all three stages only update Data; they trigger no
					// recalculation or preview.
					this.Data.RoughCount = this.RoughCount.GetProperties().GetInteger("Value");
				}
				else if (block == this.RoughGap)
				{
					this.Data.RoughGap = this.RoughGap.GetProperties().GetDouble("Value");
				}
				else if (block == this.useSemiFinish)
				{
					this.Data.UseSemiFinish = this.useSemiFinish.GetProperties().GetLogical("Value");
					UseToggleChangeData();
				}
				else if (block == this.stringSemiFinishMaterials)
				{
					this.Data.SeimiMaterial = this.stringSemiFinishMaterials.GetProperties().GetString("Value");
					UseToggleChangeData();
				}
				else if (block == this.SemiFinishCount)
				{
					this.Data.SeimiCount = this.SemiFinishCount.GetProperties().GetInteger("Value");
				}
				else if (block == this.SemiFinishGap)
				{
					this.Data.SeimiGap = this.SemiFinishGap.GetProperties().GetDouble("Value");
				}
				else if (block == this.useFine)
				{
					this.Data.UseFine = this.useFine.GetProperties().GetLogical("Value");
					UseToggleChangeData();
				}
				else if (block == this.stringFinishMaterials)
				{
					this.Data.FineMaterial = this.stringFinishMaterials.GetProperties().GetString("Value");
					UseToggleChangeData();
				}
				else if (block == this.FinishCount)
				{
					this.Data.FineCount = this.FinishCount.GetProperties().GetInteger("Value");
				}
				else if (block == this.FinishGap)
				{
					this.Data.FineGap = this.FinishGap.GetProperties().GetDouble("Value");
				}
				else if (block == this.toggleWireCut)
				{
					this.Data.IsWireCut = this.toggleWireCut.GetProperties().GetLogical("Value");

					//重新计算电极底座的余量并预览
					this.DataNonSTD.ChangeBaseHeight();
					// For wire cut, side milling and through-hole, ChangeBaseHeight runs before
					// CalcRoughcast, so the recalculation uses the adjusted base height.
					this.DataNonSTD.CalcRoughcast();
					this.DwgElE.PreviewBaseBox();
					//尺寸设定
					UpdateTableUIData();
				}
				else if (block == this.toggleNcSide)
				{
					this.Data.IsSideMilligng = this.toggleNcSide.GetProperties().GetLogical("Value");
					//重新计算电极底座的余量并预览
					this.DataNonSTD.ChangeBaseHeight();
					this.DataNonSTD.CalcRoughcast();
					this.DwgElE.PreviewBaseBox();
					//尺寸设定
					UpdateTableUIData();
				}
				else if (block == this.toggleCc)
				{
					// The flags from here down to toggleQJ, except toggleXT, only set Data and
					// cause no redraw.
					this.Data.IsInsertIt = this.toggleCc.GetProperties().GetLogical("Value");
				}
				else if (block == this.toggleFitFace)
				{
					this.Data.IsFitFace = this.toggleFitFace.GetProperties().GetLogical("Value");
				}
				else if (block == this.toggleJs)
				{
					this.Data.IsSmooth = this.toggleJs.GetProperties().GetLogical("Value");
				}
				else if (block == this.toggleBl)
				{
					this.Data.IsAvoid = this.toggleBl.GetProperties().GetLogical("Value");
				}
				else if (block == this.toggleXT)
				{
					this.Data.IsThrough = this.toggleXT.GetProperties().GetLogical("Value");
					//重新计算电极底座的余量并预览
					this.DataNonSTD.ChangeBaseHeight();
					this.DataNonSTD.CalcRoughcast();
					this.DwgElE.PreviewBaseBox();
					//尺寸设定
					UpdateTableUIData();
				}
				else if (block == this.toggleCE)
				{
					this.Data.IsLathe = this.toggleCE.GetProperties().GetLogical("Value");
				}
				else if (block == this.toggleJM)
				{
					this.Data.IsMirrorFace = this.toggleJM.GetProperties().GetLogical("Value");
				}
				else if (block == this.toggleWM)
				{
					this.Data.IsTexture = this.toggleWM.GetProperties().GetLogical("Value");
				}
				else if (block == this.toggleKZ)
				{
					this.Data.IsLettering = this.toggleKZ.GetProperties().GetLogical("Value");
				}
				else if (block == this.toggleQJ)
				{
					this.Data.IsClearCorner = this.toggleQJ.GetProperties().GetLogical("Value");
				}



				else if (block == this.buttonSelectNc)
				{
					string RemarkStr = this.stringNCRemark.GetProperties().GetString("WideValue");
					// GetRemark receives the current box text and returns the remark to keep. The
					// EDM and craft buttons below follow the same pattern.
					RemarkStr = ElectrodeRemark.GetRemark(RemarkTypeEnum.NC, RemarkStr);
					Data.NCRemark = RemarkStr;
					
					// Data always takes the returned text, even when it is empty, but the box is
					// overwritten only when the text is not empty. apply_cb reads the box back
					// later, so an empty return leaves the old remark in effect.
					if(!string.IsNullOrEmpty(RemarkStr))
					{ 
						this.stringNCRemark.GetProperties().SetString("WideValue", RemarkStr);
					}
				}
				else if (block == this.stringNCRemark)
				{
					// Direct edits of the remark box go straight into Data.
					this.Data.NCRemark = this.stringNCRemark.GetProperties().GetString("WideValue");
				}
				//**********
				else if (block == this.buttonSelectEDM)
				{
					string RemarkStr = this.stringEDMRemark.GetProperties().GetString("WideValue");
					RemarkStr = ElectrodeRemark.GetRemark(RemarkTypeEnum.EDM, RemarkStr);
					Data.EDMReamrk = RemarkStr;
					
					if(!string.IsNullOrEmpty(RemarkStr))
					{ 
						this.stringEDMRemark.GetProperties().SetString("WideValue", RemarkStr);
					}
				}
				else if (block == this.stringEDMRemark)
				{
					this.Data.EDMReamrk = this.stringEDMRemark.GetProperties().GetString("WideValue");
				}
				//***********
				else if (block == this.buttonSelectMakeCraft)
				{
					string RemarkStr = this.stringEleMakeCraft.GetProperties().GetString("WideValue");
					RemarkStr = ElectrodeRemark.GetRemark(RemarkTypeEnum.Craft, RemarkStr);
					Data.ELEMakeCraft = RemarkStr;

					if(!string.IsNullOrEmpty(RemarkStr))
					{
						this.stringEleMakeCraft.GetProperties().SetString("WideValue", RemarkStr);
					}
				}
				else if (block == this.stringEleMakeCraft)
				{
					this.Data.ELEMakeCraft = this.stringEleMakeCraft.GetProperties().GetString("WideValue");
				}
				else if (block == this.stringOrbitMode)
				{
					// The four descriptor boxes store their WideValue text directly, with no
					// recalculation.
					Data.OrbitMode = this.stringOrbitMode.GetProperties().GetString("WideValue");
				}
				else if (block == this.stringShapeCategory)
				{
					Data.ShapeCategory = this.stringShapeCategory.GetProperties().GetString("WideValue");
				}
				else if (block == this.stringRoughness)
				{
					Data.Roughness = this.stringRoughness.GetProperties().GetString("WideValue");
				}
				else if (block == this.stringProcessingMethod)
				{
					Data.ProcessingMethod = this.stringProcessingMethod.GetProperties().GetString("WideValue");
				}



				else if (block == this.doubleEDMHeight)
				{
					// Remaining height and discharge area are plain values with no recalculation.
					// apply_cb re-reads the height but not the area.
					this.Data.EDMRemainingHeight = this.doubleEDMHeight.GetProperties().GetDouble("Value");
				}


				else if (block == this.doubleDimension)
				{
					this.Data.DischargeArea = this.doubleDimension.GetProperties().GetDouble("Value");
				}


				else if (block == this.enumDesignGapType)
				{
					// Uses the same value-equals-position rule as the list built in
					// InitializeDialog.
					this.Data.DesignGapType = (DesignOffsetEnums)this.enumDesignGapType.GetProperties().GetEnum("Value");
				}


				else if (block == this.toggleEditDischargeDir)
				{
					// Turning the direction option on enables the side direction list and forces
					// the retract preview on. SideDirectionType then decides whether the vector
					// picker is usable.
					this.Data.IsEDMDirection = this.toggleEditDischargeDir.GetProperties().GetLogical("Value");
					//处理掏穿的UI显示
					ProcessingControlUIChange();
					SideDirectionType();
				}
				else if (block == this.enumSideDirectionEDM)
				{
					// After the type changes, the retract distance box is refreshed from Data
					// before the direction preview redraws.
					Data.SideDirectionType = (EDMSideDirectionEnum)this.enumSideDirectionEDM.GetProperties().GetEnum("Value");
					SideDirectionType();
					//重新预览加工回退距离
					this.doubleSideDistance.GetProperties().SetDouble("Value", this.Data.ProcessingRetractDistance);
					this.DwgElE.PreviewEDMDirection();
				}
				else if (block == this.toggleSideDirectionEDM)
				{
					Data.IsPreviewDischargeRetractDirection = this.toggleSideDirectionEDM.GetProperties().GetLogical("Value");
					this.DwgElE.PreviewEDMDirection();
				}
				else if (block == this.doubleSideDistance)
				{
					Data.ProcessingRetractDistance = this.doubleSideDistance.GetProperties().GetDouble("Value");

					this.DwgElE.PreviewEDMDirection();
				}
				else if (block == this.vectorDirection)
				{
					// The vector is stored as picked. Each change redraws only the EDM direction
					// preview.
					Data.Zvector3d = this.vectorDirection.GetProperties().GetVector("Vector");
					
					this.DwgElE.PreviewEDMDirection();
				}


				else if (block == this.toggleModifyNCpoint)
				{
					// Enables or disables the fixture centre picker to match the new flag.
					this.Data.FixtureData.IsModifyFixtureCenterPoint = this.toggleModifyNCpoint.GetProperties().GetLogical("Value");
					//用于动态设置点方向的UI
					PointFixtureComboxChange();
				}
				else if (block == this.pointFixtureCenterPoint)
				{
					//添加选择点验证
					TaggedObject taggedObject = this.pointFixtureCenterPoint.GetProperties().GetTaggedObjectVector("SelectedObjects").FirstOrDefault();
					// FirstOrDefault returns null for an empty selection. That case is ignored, so
					// Data.FixturePoint keeps its last value.
					if (taggedObject != null)
					{
						// The picked object is cast to Point. DataNonSTD is updated before the
						// fixture preview is redrawn.
						this.Data.FixturePoint = ((Point)taggedObject).Coordinates;
						//update当添加新点位后通知
						this.DataNonSTD.UpdateFixtureCenterPoint();
						this.DwgElE.PreviewFixture();
					}
				}
				else if (block == this.toggleClampingBlockGen)
				{
					this.Data.FixtureData.IsFixtureGenerate = this.toggleClampingBlockGen.GetProperties().GetLogical("Value");
				}
				else if (block == this.toggleClampingBlockShow)
				{
					this.Data.FixtureData.IsFixturePreview = this.toggleClampingBlockShow.GetProperties().GetLogical("Value");
					this.DwgElE.PreviewFixture();
				}
				else if (block == this.ClampL)
				{
					// Fixture dimensions only update FixtureData and redraw the fixture preview;
					// the base table is not refreshed.
					this.Data.FixtureData.Length = this.ClampL.GetProperties().GetDouble("Value");
					this.DwgElE.PreviewFixture();
				}
				else if (block == this.ClampW)
				{
					this.Data.FixtureData.Width = this.ClampW.GetProperties().GetDouble("Value");
					this.DwgElE.PreviewFixture();
				}
				else if (block == this.ClampH)
				{
					this.Data.FixtureData.Height = this.ClampH.GetProperties().GetDouble("Value");
					this.DwgElE.PreviewFixture();
				}
				else if (block == this.stringClamping)
				{
					// Changing the fixture type reruns the roughcast calculation and the base
					// preview, then refreshes the table. The fixture size boxes are reloaded from
					// Data.FixtureData last, so they show whatever the recalculation left there.
					this.Data.FixtureName = this.stringClamping.GetProperties().GetString("Value");
					//获取选择的夹持块
					this.DataNonSTD.CalcRoughcast();

					this.DwgElE.PreviewBaseBox();
					//尺寸设定
					UpdateTableUIData();

					SetFixtureData();
				}
				else if (block == this.stringClampLengthen)
				{
					// Long pole and EDM head names change only the fixture preview.
					this.Data.LongPoleName = this.stringClampLengthen.GetProperties().GetString("Value");
					this.DwgElE.PreviewFixture();
				}
				else if (block == this.stringEDMHead)
				{
					this.Data.EDMHeadName = this.stringEDMHead.GetProperties().GetString("Value");
					this.DwgElE.PreviewFixture();
				}
				else if (block == this.toggleManualEDM)//单独放电示色
				{
					this.Data.IsManualEDM = this.toggleManualEDM.GetProperties().GetLogical("Value");
				}



				else if (block == this.toggleIsEleSpecial)
				{
					// Special colour affects the base box preview, so the preview is redrawn. The
					// option toggles that follow only set Data.
					this.Data.IsSpecialColor = this.toggleIsEleSpecial.GetProperties().GetLogical("Value");

                    //预览电极底座
                    this.DwgElE.PreviewBaseBox();
				}
				else if (block == this.toggleIsGapOffset)
				{
					this.Data.IsSparkGapOffset = this.toggleIsGapOffset.GetProperties().GetLogical("Value");
				}
				else if (block == this.toggleOnlyDatum)
				{
					this.Data.IsGenerateELEbaseOnly = this.toggleOnlyDatum.GetProperties().GetLogical("Value");
				}
				else if (block == this.toggleIsMultiMatrix)
				{
					this.Data.IsMultiMatrix = this.toggleIsMultiMatrix.GetProperties().GetLogical("Value");
				}
				else if (block == this.toggleManualCheckPoint)
				{
					this.Data.Manual_Check_Point = this.toggleManualCheckPoint.GetProperties().GetLogical("Value");
				}
				else if (block == this.stringMeasuringNeedleName)
				{
					this.Data.Probe_Stylus = this.stringMeasuringNeedleName.GetProperties().GetString("Value");
				}
				else if (block == this.stringToleranceTypeName)
				{
					this.Data.ToleranceType = this.stringToleranceTypeName.GetProperties().GetString("WideValue");
				}
				else if (block == this.stringElectrodeResid)
				{
					this.Data.ElectrodeResid = this.stringElectrodeResid.GetProperties().GetString("Value");
				}
				else if (block == this.toggleBlackAutoIncremental)
				{
					// Blank auto-increment uses Data.UpdateBaseData instead of the roughcast
					// recalculation, then redraws and refreshes the table. The increment amount
					// below does the same.
					this.Data.IsBlackAutoIncremental = this.toggleBlackAutoIncremental.GetProperties().GetLogical("Value");
					this.Data.UpdateBaseData();
					this.DwgElE.PreviewBaseBox();
					//尺寸设定
					UpdateTableUIData();
				}
				else if (block == this.integerBlackAutoIncremental)
				{
					this.Data.BaseConfig.MaterialSizeIncremental = this.integerBlackAutoIncremental.GetProperties().GetInteger("Value");
					this.Data.UpdateBaseData();
					this.DwgElE.PreviewBaseBox();
					//尺寸设定
					UpdateTableUIData();
				}
				else if (block == this.integerChamfer)
				{
					// Chamfer size redraws the base box but does not refresh the table.
					this.Data.BaseConfig.ChamferSize = this.integerChamfer.GetProperties().GetInteger("Value");
					this.DwgElE.PreviewBaseBox();
				}
				else if (block == this.toggleShapeInterferenceCheck)
				{
					this.Data.BaseConfig.IsShapeInterferenceCheck = this.toggleShapeInterferenceCheck.GetProperties().GetLogical("Value");
				}
				else if (block == this.toggleBaseMaterialInterferenceCheck)
				{
					this.Data.IsBaseMaterialInterferenceCheck = this.toggleBaseMaterialInterferenceCheck.GetProperties().GetLogical("Value");
				}
				else if (block == this.toggleGenerateInterferometricBodies)
				{
					this.Data.BaseConfig.IsGenerateInterferometricBodies = this.toggleGenerateInterferometricBodies.GetProperties().GetLogical("Value");
				}
				else if (block == this.toggleHeightIncrementOfBlank)
				{
					// Of the check toggles, only the blank height increment changes geometry, so
					// only it recalculates and redraws.
					this.Data.BaseConfig.IsHeightIncrementOfMaterialSize = this.toggleHeightIncrementOfBlank.GetProperties().GetLogical("Value");
					//重新计算放电面积并预览
					this.DataNonSTD.CalcRoughcast();

					this.DwgElE.PreviewBaseBox();
					//尺寸设定
					UpdateTableUIData();
				}
				else if (block == this.toggleShapeCheckTheInvertedHook)
				{
					this.Data.BaseConfig.IsShapeCheckTheInvertedHook = this.toggleShapeCheckTheInvertedHook.GetProperties().GetLogical("Value");
				}
				else if (block == this.toggleCloseTheLayerAfterCreation)
				{
					this.Data.BaseConfig.IsCloseTheLayerAfterCreation = this.toggleCloseTheLayerAfterCreation.GetProperties().GetLogical("Value");
				}
			}
			catch (Exception ex)
			{
				theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
			}
			// Returns 0 in every case, including after a reported exception.
			return 0;
		}


		/// <summary>
		/// 一下菜单单独修改粗中精
		/// </summary>
		private void UseToggleChangeData()
		{
			// Rough material is not re-read here, because the rough material branch already syncs
			// Data. Semi-finish and finish are taken from the UI, so a stage toggle also captures
			// their current text.
			this.Data.SeimiMaterial = this.stringSemiFinishMaterials.GetProperties().GetString("Value");
			this.Data.FineMaterial = this.stringFinishMaterials.GetProperties().GetString("Value");



			//通知材料类型改变
			this.Data.ChangeMaterialState();

			//重新计算放电面积并预览
			this.DataNonSTD.CalcRoughcast();

			// Same recalculate, preview and table-refresh sequence as the geometry branches of
			// update_cb.
			this.DwgElE.PreviewBaseBox();
			//尺寸设定
			UpdateTableUIData();
		}

		/// <summary>
		/// 更新表格数据
		/// </summary>
		private void UpdateTableUIData()
		{
			///基准零件
			this.fMidX.GetProperties().SetDouble("Value", this.Data.XC);
			// Copies Data into the table blocks without writing Data back, so it can follow any
			// recalculation.
			this.fMidY.GetProperties().SetDouble("Value", this.Data.YC);
			this.fMidZ.GetProperties().SetDouble("Value", this.Data.ZC);
            //获取标准零件
            this.edL.GetProperties().SetDouble("Value", this.Data.ELEShapeLength);
			this.edW.GetProperties().SetDouble("Value", this.Data.ELEShapeWidth);
			this.edH.GetProperties().SetDouble("Value", this.Data.ELEShapeHeight);
			//获取基座零件
			this.baL.GetProperties().SetDouble("Value", this.Data.BaseLength);
			this.baW.GetProperties().SetDouble("Value", this.Data.BaseWidth);
			this.baH.GetProperties().SetDouble("Value", this.Data.BaseHeight);
			//获取胚料零件
			this.bkL.GetProperties().SetDouble("Value", this.Data.BlankLength);
			this.bkW.GetProperties().SetDouble("Value", this.Data.BlankWidth);
			this.bkH.GetProperties().SetDouble("Value", this.Data.BlankHeight);

			// The distance label is blanked on every refresh.
			this.labelBaseDistance.GetProperties().SetString("Label", "");
			this.doubleXCut.GetProperties().SetDouble("Value", this.Data.XCutDatumFace);
			this.doubleYCut.GetProperties().SetDouble("Value", this.Data.YCutDatumFace);
			this.doubleZCut.GetProperties().SetDouble("Value", this.Data.ZCutDatumFace);
			// The clamping height box is refreshed here as well, which is how a clamped value of 1
			// reappears in the UI.
			this.integerBlankHeight.GetProperties().SetInteger("Value", this.Data.BaseConfig.BaseClampingHeight);
		}


		/// <summary>
		/// 电极空切默认值改变触发
		/// </summary>
		private void GapTemplateTypeDefaultChange()
		{
			// Reverse of ReadGraphTemplateType: every stage control is overwritten from Data,
			// including with empty strings.
			this.useRough.GetProperties().SetLogical("Value", this.Data.UseRough);
			this.useSemiFinish.GetProperties().SetLogical("Value", this.Data.UseSemiFinish);
			this.useFine.GetProperties().SetLogical("Value", this.Data.UseFine);

      

			this.stringRoughMaterials.GetProperties().SetString("Value", this.Data.RoughMaterial);
			this.stringSemiFinishMaterials.GetProperties().SetString("Value", this.Data.SeimiMaterial);
			this.stringFinishMaterials.GetProperties().SetString("Value", this.Data.FineMaterial);

			this.RoughCount.GetProperties().SetInteger("Value", this.Data.RoughCount);
			this.SemiFinishCount.GetProperties().SetInteger("Value", this.Data.SeimiCount);
			this.FinishCount.GetProperties().SetInteger("Value", this.Data.FineCount);

			this.RoughGap.GetProperties().SetDouble("Value", this.Data.RoughGap);
			this.SemiFinishGap.GetProperties().SetDouble("Value", this.Data.SeimiGap);
			this.FinishGap.GetProperties().SetDouble("Value", this.Data.FineGap);


			this.stringRoughness.GetProperties().SetString("WideValue", this.Data.Roughness);
			this.stringOrbitMode.GetProperties().SetString("WideValue", this.Data.OrbitMode);
			this.stringShapeCategory.GetProperties().SetString("WideValue", this.Data.ShapeCategory);
			this.stringProcessingMethod.GetProperties().SetString("WideValue", this.Data.ProcessingMethod);
		}
		/// <summary>
		/// 加载夹持夹具数据
		/// </summary>
		private void SetFixtureData()
		{
			// Overwrites the three fixture size boxes from Data.FixtureData. It runs when the
			// dialog is shown and after a fixture type change.
			this.ClampL.GetProperties().SetDouble("Value", Data.FixtureData.Length);
			this.ClampW.GetProperties().SetDouble("Value", Data.FixtureData.Width);
			this.ClampH.GetProperties().SetDouble("Value", Data.FixtureData.Height);
		}
		/// <summary>
		/// 处理掏穿开关的时候UI控制
		/// </summary>
		private void ProcessingControlUIChange()
		{
			// The list's enabled state follows the flag both ways, but the retract preview is only
			// switched on here, never off.
			this.enumSideDirectionEDM.Enable = this.Data.IsEDMDirection;
			if (this.Data.IsEDMDirection == true && this.Data.IsPreviewDischargeRetractDirection == false)
			{
				this.Data.IsPreviewDischargeRetractDirection = true;
				this.toggleSideDirectionEDM.GetProperties().SetLogical("Value", true);
				this.DwgElE.PreviewEDMDirection();
			}
		}

		/// <summary>
		///加工侧面矢量方向的UI
		/// </summary>
		private void SideDirectionType()
		{
			// The vector picker is usable only when both conditions hold. Turning the direction
			// option off, or choosing any non-custom type, locks it.
			if (this.Data.IsEDMDirection && this.Data.SideDirectionType == EDMSideDirectionEnum.Customize)
			{
				this.vectorDirection.Enable = true;

			}
			else
			{
				this.vectorDirection.Enable = false;
			}
		}

		/// <summary>
		/// 用于动态设置点方向的UI
		/// </summary>
		private void PointFixtureComboxChange()
		{
			// The picker's enabled state simply mirrors the stored flag.
			this.pointFixtureCenterPoint.Enable = this.Data.FixtureData.IsModifyFixtureCenterPoint;
		}
		/// <summary>
		/// 非标电极中心选择切换方式
		/// </summary>
		void GetNonStandardMiddleType()
		{
			// Free mode uses the datum collectors instead of the centre point picker.
			if (this.DataNonSTD.EleData.SelectMiddleType == NonStandardMiddleTypeEnum.Free)
			{
				// Free mode sets SelectedPoint to (999, 999, 999) instead of a picked point.
				this.DataNonSTD.SelectedPoint = new Point3d(999.0, 999.0, 999.0);

				this.pointElectrodeCenter.Show = false;

				// The hidden picker is emptied, so no stale point stays selected.
				this.pointElectrodeCenter.SetSelectedObjects(new TaggedObject[0]);

				this.faceDatumFace.Show = true;
				this.faceDatumPlane.Show = true;
				this.btClearDatum.Show = true;

				// Focus moves to the datum plane collector, so selection starts there.
				this.faceDatumPlane.Focus();

				List<TaggedObject> Tags = new List<TaggedObject>();
				// The collectors are refilled from the tags stored in DataNonSTD, so switching to
				// Free restores the last applied datum selection. NXObjectManager.Get resolves
				// each tag to its object.
				foreach (Tag tag in this.DataNonSTD.DatumPlans)
				{
					Tags.Add(NXObjectManager.Get(tag));
				}
				this.faceDatumPlane.SetSelectedObjects(Tags.ToArray());

				Tags.Clear();
				foreach (Tag tag in this.DataNonSTD.DatumFaces)
				{
					Tags.Add(NXObjectManager.Get(tag));
				}

				this.faceDatumFace.SetSelectedObjects(Tags.ToArray());
			}
			else
			{
				this.pointElectrodeCenter.Show = true;

				// Non-Free mode clears both collectors, so a later apply stores empty datum lists.
				this.faceDatumPlane.SetSelectedObjects(new TaggedObject[0]);
				this.faceDatumFace.SetSelectedObjects(new TaggedObject[0]);

				this.faceDatumFace.Show = false;
				this.faceDatumPlane.Show = false;
				this.btClearDatum.Show = false;

				// A new point object is created at the base absolute point each time this branch
				// runs, and its coordinates become SelectedPoint.
				Point point = Session.GetSession().Parts.Work.Points.CreatePoint(this.DataNonSTD.EleData.ElectrodeData.GraphicData.BaseAbsPoint);

				this.pointElectrodeCenter.SetSelectedObjects(new TaggedObject[] { point });
				this.DataNonSTD.SelectedPoint = point.Coordinates;

				this.pointElectrodeCenter.Focus();
			}
		}


		/// <summary>
		/// 点击确定获取表格的UI信息
		/// </summary>
		private void GetTableUIData()
		{
			// The lists are cleared and then refilled, so after apply they hold exactly the
			// collector selections in order, or nothing when the collectors were cleared.
			List<TaggedObject> result = this.faceDatumPlane.GetSelectedObjects().ToList();
			this.DataNonSTD.DatumPlans.Clear();
			foreach (TaggedObject taggedObjec in result)
			{
				this.DataNonSTD.DatumPlans.Add(taggedObjec.Tag);
			}

			result = this.faceDatumFace.GetSelectedObjects().ToList();
			this.DataNonSTD.DatumFaces.Clear();
			foreach (TaggedObject taggedObjec in result)
			{
				this.DataNonSTD.DatumFaces.Add(taggedObjec.Tag);   
			}

		}
		/// <summary>
		/// 在点击确定的时候重读UI信息
		/// </summary>
		void GetTableUIData01()
		{
			//****文本选项卡
			this.Data.NCRemark = this.stringNCRemark.GetProperties().GetString("WideValue");

			this.Data.EDMReamrk = this.stringEDMRemark.GetProperties().GetString("WideValue");

			this.Data.ELEMakeCraft = this.stringEleMakeCraft.GetProperties().GetString("WideValue");


			// Remaining height is re-read, but discharge area is not. ReadGraphTemplateType then
			// reconciles the stage settings as described there.
			this.Data.EDMRemainingHeight = this.doubleEDMHeight.GetProperties().GetDouble("Value");

			//重新读取粗中精
			ReadGraphTemplateType();
		}


        #endregion
    
		#region 筛选回调函数

		public override int filter_cb(UIBlock block, TaggedObject selectedObject)
		{
			// Only the two datum collectors are filtered here; all other blocks go to the base
			// class.
			if (block == this.faceDatumPlane || block == faceDatumFace)
			{
				FaceData faceData = new FaceData(selectedObject.Tag);
				// Faces other than bounded planes are rejected before the body lookup.
				if (faceData.FaceType != FaceTypeEnum.BoundedPlane) return UFConstants.UF_UI_SEL_REJECT;


				Tag bodyTag;
				UFSession uFSession = UFSession.GetUFSession();
				// AskFaceBody returns the owning body. The face is accepted only if that body is
				// the ShapeBox of one of the electrode's shapes, so with no shapes every face is
				// rejected.
				uFSession.Modl.AskFaceBody(selectedObject.Tag, out bodyTag);

				foreach (ElectrodeShape shape in DataNonSTD.EleData.Shapes)
				{
					if (bodyTag == shape.ShapeBox.Tag) return UFConstants.UF_UI_SEL_ACCEPT;
				}
				return UFConstants.UF_UI_SEL_REJECT;
			}

			// Non-datum blocks keep the base class's filtering.
			return base.filter_cb(block, selectedObject);
		}

		#endregion
	}
}
