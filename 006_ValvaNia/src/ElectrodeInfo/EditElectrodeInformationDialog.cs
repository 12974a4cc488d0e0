/*
 * Shows a Block Styler dialog for reviewing and editing the stored attributes of the electrodes in
 * the current NX part, with one tree node per electrode. When the dialog appears, each entry of
 * Data.Electrodes becomes a node, and the keyValues dictionary links every node back to its
 * ElectrodeInfoData. Selecting nodes loads the first selected electrode into the controls and
 * highlights the selected geometry; in separate display mode it also blanks every other electrode.
 * The apply button inside the dialog body copies control values back into the attributes, writes
 * them onto the bodies or components, and can upload a material bill grouped by mould ID. A delete
 * button removes server and local data linked to the selected electrodes after a confirmation
 * prompt, and a config setting read once decides whether bodies or assembly components count as
 * electrode geometry.
 */
using PelvaLio.Properties;
using GalnoZo;
using GalnoZo.Config;
using GalnoZo.Server;
using DormeTia;
using DormeTia.Server;
using ValvaNia.Base;
using ValvaNia.ElectrodeBase;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.BlockStyler;
using NXOpen.Utilities;
using NXOpen.UF;
using NXOpenUI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml.Serialization;
using static GalnoZo.Server.Server;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// UI类
    /// </summary>
    public class EditElectrodeInformationDialog : DialogBase
    {
        /// <summary>
        /// 树控件列布局的保存键。
        /// </summary>
        public const string customizeKey = "EditElectrodeInformationDialog-TreeControl";

        /// <summary>
        /// Read once, when the dialog object is created, from the global configuration. In assemble
        /// mode the electrode geometry is always the component list and the electrode ID stays
        /// locked. Otherwise bodies are used whenever the electrode has any.
        /// </summary>
        bool isAssembleMode = ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Assemble;

        #region 界面控件
        /// <summary>
        /// These block fields stay null until initialize_cb binds each one by its block ID from the
        /// dialog layout, so any handler running before that would dereference null.
        /// </summary>
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow;
        private NXOpen.BlockStyler.Tree tree_control0;
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow1;
        private NXOpen.BlockStyler.StringBlock stringEleID;
        private NXOpen.BlockStyler.IntegerBlock integerLayer;
        private NXOpen.BlockStyler.Table table;
        private NXOpen.BlockStyler.Toggle toggleOnlyMouldID;
        private NXOpen.BlockStyler.StringBlock stringMouldID;
        private NXOpen.BlockStyler.Table table1;
        private NXOpen.BlockStyler.Label label05;
        private NXOpen.BlockStyler.Label label06;
        private NXOpen.BlockStyler.Label label07;
        private NXOpen.BlockStyler.Label label09;
        private NXOpen.BlockStyler.DoubleBlock doubleBaseLength;
        private NXOpen.BlockStyler.DoubleBlock doubleBaseWidth;
        private NXOpen.BlockStyler.DoubleBlock doubleBaseHeight;
        private NXOpen.BlockStyler.Label label010;
        private NXOpen.BlockStyler.DoubleBlock doubleMatrialLength;
        private NXOpen.BlockStyler.DoubleBlock doubleMatrialWidth;
        private NXOpen.BlockStyler.DoubleBlock doubleMatrialHeight;
        private NXOpen.BlockStyler.Table table6;
        private NXOpen.BlockStyler.Label labelBaseDistance;
        private NXOpen.BlockStyler.Label labelBaseDistance1;
        private NXOpen.BlockStyler.IntegerBlock integerBlankHeight;
        private NXOpen.BlockStyler.Table table2;
        private NXOpen.BlockStyler.Label label013;
        private NXOpen.BlockStyler.Label label011;
        private NXOpen.BlockStyler.Label label012;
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
        private NXOpen.BlockStyler.TabControl tabControl;
        private NXOpen.BlockStyler.Group tabPageInfo;
        private NXOpen.BlockStyler.Table table4;
        private NXOpen.BlockStyler.Label label01;
        private NXOpen.BlockStyler.Toggle toggleWireCut;
        private NXOpen.BlockStyler.Toggle toggleNcSide;
        private NXOpen.BlockStyler.Toggle toggleCc;
        private NXOpen.BlockStyler.Toggle toggleFitFace;
        private NXOpen.BlockStyler.Label label014;
        private NXOpen.BlockStyler.Toggle toggleJs;
        private NXOpen.BlockStyler.Toggle toggleBl;
        private NXOpen.BlockStyler.Toggle toggleXT;
        private NXOpen.BlockStyler.Toggle toggleCE;
        private NXOpen.BlockStyler.Label label0;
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
        private NXOpen.BlockStyler.Group tabPage1;
        private NXOpen.BlockStyler.Table table5;
        private NXOpen.BlockStyler.Label label02;
        private NXOpen.BlockStyler.Toggle toggleManualEDM;
        private NXOpen.BlockStyler.Toggle toggleIsGapOffset;
        private NXOpen.BlockStyler.Toggle toggleManualCheckPoint;
        private NXOpen.BlockStyler.StringBlock stringToleranceTypeName;
        private NXOpen.BlockStyler.StringBlock stringMeasuringNeedleName;
        private NXOpen.BlockStyler.Group tabPage;
        private NXOpen.BlockStyler.Separator separator01;
        private NXOpen.BlockStyler.Toggle toggleDisplaySeparately;
        private NXOpen.BlockStyler.Button buttonMtApply;
        private NXOpen.BlockStyler.Button buttonUp;
        private NXOpen.BlockStyler.Button buttonDown;
        private NXOpen.BlockStyler.Button buttonDelete;
        #endregion

        #region 变量及属性
        /// <summary>
        /// Key：电极的Node；Value：电极属性对象。
        /// </summary>
        Dictionary<Node, ElectrodeInfoData> keyValues = new Dictionary<Node, ElectrodeInfoData>();
        /// <summary>
        /// 以树的形式管理电极。
        /// </summary>
        public TreeManager<object> treeManager;
        /// <summary>
        /// UFSession.
        /// </summary>
        UFSession ufs = UFSession.GetUFSession();

        /// <summary>
        /// 电极数据
        /// </summary>
        public EditElectrodeInformationData Data { get; set; }
        /// <summary>
        /// 上一次高亮显示的模型实体。
        /// </summary>
        List<Tag> lastTags = new List<Tag>();
        /// <summary>
        /// 被选中的电极信息的Tree。
        /// </summary>
        List<Node> SelectNodes = new List<Node>();

        /// <summary>
        /// 当前选中的电极数据.
        /// </summary>
        ElectrodeInfoData curInfoData;
        /// <summary>
        /// 当前选中的Tree.
        /// </summary>
        Node curNode;
        /// <summary>
        /// 电极加工参数管理配置。
        /// </summary>
        ElectrodeBaseConfig config = ConfigData.Config.DefaultElectrodeBaseConfig;
        #endregion

        /// <summary>
        /// Returns the serialized dialog layout kept in the project resources. DialogBase builds
        /// the blocks from these bytes, so every block ID looked up in initialize_cb must exist in
        /// this resource with the expected block type.
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return PelvaLio.Properties.Resources.EditElectrodeInformationDialog;
            }
        }

        /// <summary>
        /// Supplies the resource manager that the base dialog uses for its label texts.
        /// </summary>
        protected override ResourceManager DlxLableResource
        {
            get
            {
                return EditElectrodeInformationRes.ResourceManager;
            }
        }

        /// <summary>
        /// Binds every block field, wires the tree selection handler and sets the initial enable
        /// states before the dialog is shown. An exception here, such as an invalid cast when a
        /// block ID is absent or has another type, is caught and reported in a message box rather
        /// than propagating into NX.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                scrolledWindow = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                tree_control0 = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control0");
                buttonUp = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonUp");
                buttonDown = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDown");
                buttonDelete = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDelete");
                scrolledWindow1 = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
                stringEleID = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringEleID");
                integerLayer = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerLayer");
                table = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table");
                toggleOnlyMouldID = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleOnlyMouldID");
                stringMouldID = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringMouldID");
                table1 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table1");
                label05 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label05");
                label06 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label06");
                label07 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label07");
                label09 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label09");
                doubleBaseLength = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleBaseLength");
                doubleBaseWidth = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleBaseWidth");
                doubleBaseHeight = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleBaseHeight");
                label010 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label010");
                doubleMatrialLength = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleMatrialLength");
                doubleMatrialWidth = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleMatrialWidth");
                doubleMatrialHeight = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleMatrialHeight");
                table6 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table6");
                labelBaseDistance = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelBaseDistance");
                labelBaseDistance1 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelBaseDistance1");
                integerBlankHeight = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerBlankHeight");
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
                tabControl = (NXOpen.BlockStyler.TabControl)theDialog.TopBlock.FindBlock("tabControl");
                tabPageInfo = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPageInfo");
                table4 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table4");
                label01 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label01");
                toggleWireCut = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleWireCut");
                toggleNcSide = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleNcSide");
                toggleCc = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleCc");
                toggleFitFace = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleFitFace");
                label014 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label014");
                toggleJs = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleJs");
                toggleBl = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleBl");
                toggleXT = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleXT");
                toggleCE = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleCE");
                label0 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label0");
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
                tabPage1 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage1");
                table5 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table5");
                label02 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label02");
                toggleManualEDM = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleManualEDM");
                toggleIsGapOffset = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleIsGapOffset");
                toggleManualCheckPoint = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleManualCheckPoint");
                stringToleranceTypeName = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringToleranceTypeName");
                stringMeasuringNeedleName = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringMeasuringNeedleName");
                separator01 = (NXOpen.BlockStyler.Separator)theDialog.TopBlock.FindBlock("separator01");
                toggleDisplaySeparately = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleDisplaySeparately");
                buttonMtApply = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonMtApply");

                // Tree selection changes are the only path that loads an electrode into the edit
                // controls and sets curNode, curInfoData and SelectNodes.
                tree_control0.SetOnSelectHandler(new NXOpen.BlockStyler.Tree.OnSelectCallback(OnSelectCallback));
                // Delete stays disabled until OnSelectCallback sees a selected node, because
                // deletion acts on SelectNodes.
                buttonDelete.GetProperties().SetLogical("Enable", false);
                // In assemble mode the electrode ID and the only-mould-ID switch cannot be edited.
                // LockSelectMultiple keeps the ID field locked in that mode on every later
                // selection.
                toggleOnlyMouldID.Enable = !isAssembleMode;
                stringEleID.Enable = !isAssembleMode;
                integerLayer.Enable = true;
                useRough.Enable = true;
                useSemiFinish.Enable = true;
                useFine.Enable = true;
                // Base dimensions and material height are display-only. Base sizes come from the
                // stored Specs string, and material height is recomputed from the blank height in
                // update_cb.
                doubleMatrialHeight.Enable = false;
                doubleBaseLength.Enable = false;
                doubleBaseWidth.Enable = false;
                doubleBaseHeight.Enable = false;
                // The drop-down lists are filled here, before dialogShown_cb loads any electrode,
                // so LoadElectrodeInfo assigns values to lists that already hold their items.
                InitUiData();
            }
            catch (Exception ex)
            {
                // ex.ToString() includes the exception type and stack trace, so a failed block
                // lookup shows where it happened.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 初始化界面下拉列表数据。
        /// </summary>
        private void InitUiData()
        {
            // Every text list below is built the same way: the config string is split on
            // semicolons and commas, empty entries are dropped and a repeated entry keeps only its
            // first position. For example, "Cu;GR,Cu" yields the items Cu and GR in that order.
            var baseConfig = ConfigData.Config.DefaultElectrodeBaseConfig;
            List<string> items = new List<string>();
            items.Clear();

            #region 公差类型
            // Tolerance templates are deduplicated by Name, so two templates sharing a name appear
            // once and a template without a name is not offered.
            foreach (var template in baseConfig.ElectrodeToleranceTemplates)
            {
                if (string.IsNullOrEmpty(template.Name) || items.Contains(template.Name))
                { continue; }
                items.Add(template.Name);
            }
            stringToleranceTypeName.GetProperties().SetStrings("ListItems", items.ToArray());
            #endregion

            #region 材料
            items.Clear();
            foreach (string item in baseConfig.ElectrodeMaterialsBaseInformation.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || items.Contains(item))
                { continue; }
                items.Add(item);
            }
            // The same material list backs the rough, semi-finish and finish selectors, so any
            // configured material can be chosen for each stage.
            stringRoughMaterials.GetProperties().SetStrings("ListItems", items.ToArray());
            stringSemiFinishMaterials.GetProperties().SetStrings("ListItems", items.ToArray());
            stringFinishMaterials.GetProperties().SetStrings("ListItems", items.ToArray());
            #endregion

            #region 间隙选项
            // CreateElectrodeBaseDialog.ParseGapOptions parses each stage's gap options from its
            // own config text, with a different numeric second argument per stage. -0.15 is also
            // the rough gap that update_cb fills in when the rough stage is switched on with no
            // count and no gap.
            RoughGap.GetProperties().SetDoubleVector("ComboOptions", CreateElectrodeBaseDialog.ParseGapOptions(baseConfig.RoughGapBaseInformation, -0.15));
            SemiFinishGap.GetProperties().SetDoubleVector("ComboOptions", CreateElectrodeBaseDialog.ParseGapOptions(baseConfig.SemiFinishGapBaseInformation, -0.1));
            FinishGap.GetProperties().SetDoubleVector("ComboOptions", CreateElectrodeBaseDialog.ParseGapOptions(baseConfig.FineGapBaseInformation, -0.07));
            #endregion

            #region 摇动方式
            items.Clear();
            foreach (string item in baseConfig.OrbitModeBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || items.Contains(item))
                { continue; }
                items.Add(item);
            }
            stringOrbitMode.GetProperties().SetStrings("ListItems", items.ToArray());
            #endregion

            #region 加工方法
            items.Clear();
            foreach (string item in baseConfig.ProcessingMethodBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || items.Contains(item))
                { continue; }
                items.Add(item);
            }
            stringProcessingMethod.GetProperties().SetStrings("ListItems", items.ToArray());
            #endregion

            #region 形状类别
            items.Clear();
            foreach (string item in baseConfig.ShapeCategoryBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || items.Contains(item))
                { continue; }
                items.Add(item);
            }
            stringShapeCategory.GetProperties().SetStrings("ListItems", items.ToArray());
            #endregion

            #region 表面粗糙度
            items.Clear();
            foreach (string item in baseConfig.RoughnesBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || items.Contains(item))
                { continue; }
                items.Add(item);
            }
            stringRoughness.GetProperties().SetStrings("ListItems", items.ToArray());
            #endregion

            #region 测量针
            // Unlike the other lists, the stylus list is not deduplicated and starts with an empty
            // item, so an electrode can show no stylus. items is reassigned to a new list here, so
            // the list object used above is not touched again.
            items = ConfigData.Config.BasicProbeStylus.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            items.Insert(0, "");
            stringMeasuringNeedleName.GetProperties().SetStrings("ListItems", items.ToArray());
            #endregion

            #region 设计单面间隙方式
            // Members are listed in the order Enum.GetValues returns them. LoadElectrodeInfo
            // selects a member by casting Design_Gap_Type to int, and
            // SetMultipleElectrodeInfoValue casts the selected index straight back. Both depend on
            // the enum values running 0, 1, 2 and so on in this list order.
            items.Clear();
            var designGapType = typeof(DesignOffsetEnums);
            foreach (var value in Enum.GetValues(designGapType))
            {
                // Each display name is looked up by PubClass.GetItemDispName on the enum field
                // whose name matches the value.
                string displayName = PubClass.GetItemDispName(designGapType.GetField(value.ToString()));
                items.Add(displayName);
            }
            enumDesignGapType.GetProperties().SetEnumMembers("Value", items.ToArray());
            #endregion
        }

        /// <summary>
        /// Apply only removes the highlight from the selected electrodes and saves the tree column
        /// layout. Attribute changes are written by the apply button inside the dialog body, which
        /// update_cb handles.
        /// </summary>
        public override int apply_cb()
        {
            Highlight(false);
            treeManager?.SaveColumnLayout(true);
            return 0;
        }

        /// <summary>
        /// Cancel also saves the column layout under customizeKey before the base class closes the
        /// dialog. The null check covers a cancel that happens before dialogShown_cb has created
        /// the tree manager.
        /// </summary>
        public override int Cancel_cb()
        {
            treeManager?.SaveColumnLayout(true);
            return base.Cancel_cb();
        }

        /// <summary>
        /// 对话框显示后事件，所有数据的初始化。
        /// </summary>
        public override void dialogShown_cb()
        {
            try
            {
                // LoadData must run before ChangeDisplay, because it sets Data.DisplaySeparately,
                // which ChangeDisplay reads.
                LoadData();

                ChangeDisplay();
            }
            catch (Exception es)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error,
               es.ToString());
            }
        }

        #region DialogShow相关方法
        /// <summary>
        /// 加载数据。
        /// </summary>
        private void LoadData()
        {

            #region 初始化ListView列信息
            // Only one column is created, named Electrode, with width 250. TreeManager receives
            // customizeKey so a saved column layout can be restored here and saved again by
            // apply_cb and Cancel_cb.
            List<ColumnInfo> columnList = new List<ColumnInfo>();
            columnList.Add(new ColumnInfo("Electrode", "Electrode", 250, 0));
            treeManager = new TreeManager<object>(tree_control0, customizeKey, columnList.ToArray());
            #endregion
            // The dialog always opens on the first tab page, whatever page was active when it was
            // last closed.
            tabControl.GetProperties().SetInteger("ActivePage", 0);
            // 是否独立显示
            Data.DisplaySeparately = toggleDisplaySeparately.GetProperties().GetLogical("Value");
            // Nodes are added in the order of Data.Electrodes, which is also the order that
            // buttonUp and buttonDown step through.
            foreach (var item in Data.Electrodes)
            {
                LoadDataToListView(item);
            }

            // Selecting the root node picks the first electrode at start, so its attributes fill
            // the controls without a click.
            if (tree_control0.RootNode != null)
            {
                tree_control0.SelectNode(tree_control0.RootNode, true, false);
            }


            #region 只填模仁码UI逻辑
            // The only-mould-ID mode always starts switched off with its text field disabled, so
            // each showing of the dialog begins with full editing.
            toggleOnlyMouldID.GetProperties().SetLogical("Value", false);
            stringMouldID.Enable = false;
            #endregion
        }

        /// <summary>
        /// 把电极数据添加到树。
        /// </summary>
        private void LoadDataToListView(ElectrodeInfoData item)
        {
            #region 添加Tree
            // The node payload is an object built at runtime whose Electrode property matches the
            // Electrode column created in LoadData. The tree therefore shows the electrode ID in
            // that column.
            object nodeData = ReflectionTool.GetDynamic("ElectrodeNodeData", new List<string>() { "Electrode" });
            ReflectionTool.SetDynamicProperty(nodeData, "Electrode", item.Attribute.Electorde_ID);

            // Nodes are created at top level with no parent. If treeManager is null or no node is
            // returned, the electrode is not registered in keyValues and can never be selected or
            // edited.
            Node node = treeManager?.CreateNode(null, null, nodeData, "Mt_Electrode_Create", 0, true);
            #endregion
            if (node != null)
            {
                // Each node is newly created, so the key is unique. Every later lookup of a
                // selected node in keyValues depends on this entry.
                keyValues.Add(node, item);
            }
        }

        /// <summary>
        /// 当tree被点击时发生的方法。
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <param name="selected"></param>
        public void OnSelectCallback(Tree tree, Node node, int columnID, bool selected)
        {
            // The tree calls this on each selection change. selected is true when a node has just
            // been selected and false when a selection was removed.
            if (selected)
            {
                // The list is rebuilt from the tree's full selection every time, so under
                // multi-select it holds every selected node, not only the one clicked.
                SelectNodes.Clear();
                scrolledWindow1.GetProperties().SetLogical("Enable", true);
                buttonUp.GetProperties().SetLogical("Enable", true);
                buttonDown.GetProperties().SetLogical("Enable", true);
                buttonDelete.GetProperties().SetLogical("Enable", true);
                var nodes = tree.GetSelectedNodes();
                if (nodes != null && nodes.Length > 0)
                {
                    SelectNodes.AddRange(nodes);

                    // The first selected node supplies the values shown in the controls. With
                    // several nodes selected, the apply button copies those shared values to all
                    // of them.
                    curNode = SelectNodes[0];
                    curInfoData = keyValues[curNode];
                    LoadElectrodeInfo(curInfoData);
                    // When more than one node is selected, the fields that must differ per
                    // electrode are locked.
                    LockSelectMultiple(nodes.Length > 1);
                }
                // Highlight walks SelectNodes, so it must run after the list has been refilled.
                Highlight(selected);
            }
            else
            {
                // On deselection the edit panel and the move and delete buttons are disabled, and
                // the current electrode is cleared so ChangeDisplay restores the part.
                scrolledWindow1.GetProperties().SetLogical("Enable", false);
                buttonUp.GetProperties().SetLogical("Enable", false);
                buttonDown.GetProperties().SetLogical("Enable", false);
                buttonDelete.GetProperties().SetLogical("Enable", false);
                curInfoData = null;
                curNode = null;
                LockSelectMultiple(true);
                // Highlight(false) must run before SelectNodes is cleared, since it walks that
                // list to find the geometry to unhighlight.
                Highlight(selected);
                SelectNodes.Clear();
            }
            // The display is refreshed after every selection change, so separate display follows
            // the new current electrode or restores the part when none is current.
            ChangeDisplay();
        }

        /// <summary>
        /// 高亮显示电极。
        /// </summary>
        /// <param name="setHightlight">是否高亮。</param>
        private void Highlight(bool setHightlight)
        {
            // ufs.Disp.SetHighlight takes an integer flag: 1 highlights and 0 removes the
            // highlight.
            int hightlight = setHightlight ? 1 : 0;
            foreach (var node in SelectNodes)
            {
                var data = keyValues[node];
                // Components are used in assemble mode or when the electrode has no bodies, and a
                // null body list counts as none. Otherwise the electrode's bodies are used, the
                // same choice LoadElectrodeInfo makes for the layer.
                var nxObjs = (isAssembleMode || !(data.Graphic.Bodys?.Count > 0)) ?
                     data.Graphic.Components.Cast<NXObject>() :
                     data.Graphic.Bodys.Cast<NXObject>();

                foreach (var s in nxObjs)
                {
                    ufs.Disp.SetHighlight(s.Tag, hightlight);
                }
            }
        }

        /// <summary>
        /// 多个选择时部分编辑锁定。
        /// </summary>
        /// <param name="multiple">是否多选择。</param>
        private void LockSelectMultiple(bool multiple)
        {
            // The electrode ID is editable only for a single selection outside assemble mode. The
            // layer and tables table1 and table6 are editable only for a single selection.
            stringEleID.GetProperties().SetLogical("Enable", !multiple && !isAssembleMode);
            integerLayer.GetProperties().SetLogical("Enable", !multiple);
            table1.GetProperties().SetLogical("Enable", !multiple);
            table6.GetProperties().SetLogical("Enable", !multiple);
        }

        /// <summary>
        /// 加载模型属性信息到UI。
        /// </summary>
        /// <param name="infoData"></param>
        private void LoadElectrodeInfo(ElectrodeInfoData infoData)
        {
            #region 通用配置
            // Fills every control from infoData.Attribute. Nothing is written back until the apply
            // button in the dialog body is pressed.
            stringEleID.GetProperties().SetString("Value", infoData.Attribute.Electorde_ID);
            stringMouldID.GetProperties().SetString("Value", infoData.Attribute.Mould_ID);

            // The layer shown comes from the first component or first body, chosen as Highlight
            // chooses. It is cached on Graphic.ElectrodeLayer so BodySetAttribute can move the
            // geometry onto it.
            int layer = isAssembleMode || !(infoData.Graphic.Bodys?.Count > 0) ? infoData.Graphic.Components[0].Layer : infoData.Graphic.Bodys[0].Layer;
            infoData.Graphic.ElectrodeLayer = layer;
            integerLayer.GetProperties().SetInteger("Value", layer);

            #region 材料规格
            double matrialLength = 0;
            double matrialWidth = 0;
            double matrialHeight = 0;
            // Material_Spec is expected as length*width*height; for example, "60*40*31" gives 60,
            // 40 and 31. With any other number of parts, the three controls keep their previous
            // values and the locals stay 0 for the blank height below.
            string[] mate = infoData.Attribute.Material_Spec.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
            if (mate.Length == 3)
            {
                double.TryParse(mate[0], out matrialLength);
                double.TryParse(mate[1], out matrialWidth);
                double.TryParse(mate[2], out matrialHeight);
                doubleMatrialLength.GetProperties().SetDouble("Value", matrialLength);
                doubleMatrialWidth.GetProperties().SetDouble("Value", matrialWidth);
                doubleMatrialHeight.GetProperties().SetDouble("Value", matrialHeight);
            }
            #endregion

            #region 基本体尺寸
            double baseLength = 0;
            double baseWidth = 0;
            double baseHeight = 0;
            // Specs holds the base body size in the same length*width*height form, and the same
            // three-part rule applies.
            string[] base3 = infoData.Attribute.Specs.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
            if (base3.Length == 3)
            {
                double.TryParse(base3[0], out baseLength);
                double.TryParse(base3[1], out baseWidth);
                double.TryParse(base3[2], out baseHeight);
                doubleBaseLength.GetProperties().SetDouble("Value", baseLength);
                doubleBaseWidth.GetProperties().SetDouble("Value", baseWidth);
                doubleBaseHeight.GetProperties().SetDouble("Value", baseHeight);
            }
            #endregion

            #region 材料
            // This rebuilds the same deduplicated material list as InitUiData, used only to take
            // its first entry as a default.
            List<string> materials = new List<string>();
            var baseConfig = ConfigData.Config.DefaultElectrodeBaseConfig;
            materials.Clear();
            foreach (string item in baseConfig.ElectrodeMaterialsBaseInformation.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || materials.Contains(item))
                { continue; }
                materials.Add(item);
            }


            // An empty stored material falls back to the first configured material for that stage.
            // When no materials are configured, FirstOrDefault yields null.
            if (!string.IsNullOrEmpty(infoData.Attribute.Rough_Materials))
            {
                stringRoughMaterials.GetProperties().SetString("Value", infoData.Attribute.Rough_Materials);
            }
            else
            {
                stringRoughMaterials.GetProperties().SetString("Value", materials.FirstOrDefault());
            }

            if (!string.IsNullOrEmpty(infoData.Attribute.Semi_Finish_Materials))
            {
                stringSemiFinishMaterials.GetProperties().SetString("Value", infoData.Attribute.Semi_Finish_Materials);
            }
            else
            {
                stringSemiFinishMaterials.GetProperties().SetString("Value", materials.FirstOrDefault());
            }
            if (!string.IsNullOrEmpty(infoData.Attribute.Fine_Materials))
            {
                stringFinishMaterials.GetProperties().SetString("Value", infoData.Attribute.Fine_Materials);
            }
            else
            {
                stringFinishMaterials.GetProperties().SetString("Value", materials.FirstOrDefault());
            }
            #endregion

            #region 数量间隙
            // Cone electrodes never show the rough stage as used. For CompoundCone the rough count
            // shown comes from the gap: a gap of 0 shows count 0 and any other gap shows 1,
            // whatever Rough_Count holds.
            bool isCone = infoData.Attribute.Object_Type == ObjectTypeEnum.Cone;
            int RoughCount1 = infoData.Attribute.Object_Type == ObjectTypeEnum.CompoundCone ? (infoData.Attribute.Rough_Gap == 0 ? 0 : 1) : infoData.Attribute.Rough_Count;
            int SemiFinishCount1 = infoData.Attribute.Semi_Finish_Count;
            int FinishCount1 = infoData.Attribute.Fine_Count;
            RoughCount.GetProperties().SetInteger("Value", RoughCount1);
            SemiFinishCount.GetProperties().SetInteger("Value", SemiFinishCount1);
            FinishCount.GetProperties().SetInteger("Value", FinishCount1);

            double RoughGap1 = infoData.Attribute.Rough_Gap;
            RoughGap.GetProperties().SetDouble("Value", RoughGap1);
            double SemiFinishGap1 = infoData.Attribute.Semi_Finish_Gap;
            SemiFinishGap.GetProperties().SetDouble("Value", SemiFinishGap1);
            double FinishGap1 = infoData.Attribute.Fine_Gap;
            FinishGap.GetProperties().SetDouble("Value", FinishGap1);
            #endregion

            #region 余块高度
            // The difference is truncated toward zero, so material height 31 with base height 20.4
            // gives 10.6, shown as 10. If either spec string lacked three parts, that side counts
            // as 0.
            int blankHeight = (int)(matrialHeight - baseHeight);
            integerBlankHeight.GetProperties().SetInteger("Value", blankHeight);
            #endregion

            #region 备注
            // These text fields are set and read through WideValue, and apply reads them back with
            // the same property name.
            stringNCRemark.GetProperties().SetString("WideValue", infoData.Attribute.Processing_Remarks);
            stringEDMRemark.GetProperties().SetString("WideValue", infoData.Attribute.EDM_Remarks);
            #endregion

            #region 工艺描述
            stringEleMakeCraft.GetProperties().SetString("WideValue", infoData.Attribute.Process_Description);
            #endregion

            #region 自动填充工艺描述
            // An electrode with no stored process description gets one generated by AutoFillCraft
            // from the current craft toggle states. When the generated text is empty, the field
            // stays empty.
            if (string.IsNullOrEmpty(infoData.Attribute.Process_Description))
            {
                AutoFillCraft();
            }
            #endregion

            #region 数量间隙界面控制
            // A stage counts as used when its stored count is above 0, except for cones, where
            // rough is always off.
            if (isCone)
            {
                Data.UseRough = false;
                Data.UseSemiFinish = infoData.Attribute.Semi_Finish_Count > 0;
                Data.UseFine = infoData.Attribute.Fine_Count > 0;
            }
            else
            {
                Data.UseRough = infoData.Attribute.Rough_Count > 0;
                Data.UseSemiFinish = infoData.Attribute.Semi_Finish_Count > 0;
                Data.UseFine = infoData.Attribute.Fine_Count > 0;
            }



            useRough.GetProperties().SetLogical("Value", Data.UseRough);
            useSemiFinish.GetProperties().SetLogical("Value", Data.UseSemiFinish);
            useFine.GetProperties().SetLogical("Value", Data.UseFine);
            #endregion

            #region 使用工艺
            // Every process toggle is cleared first so toggles from the previously shown electrode
            // do not carry over; only names found in Remarks switch them back on.
            toggleWireCut.GetProperties().SetLogical("Value", false);
            toggleNcSide.GetProperties().SetLogical("Value", false);
            toggleCc.GetProperties().SetLogical("Value", false);
            toggleFitFace.GetProperties().SetLogical("Value", false);
            toggleJs.GetProperties().SetLogical("Value", false);
            toggleXT.GetProperties().SetLogical("Value", false);
            toggleBl.GetProperties().SetLogical("Value", false);
            toggleCE.GetProperties().SetLogical("Value", false);
            toggleJM.GetProperties().SetLogical("Value", false);
            toggleWM.GetProperties().SetLogical("Value", false);
            toggleKZ.GetProperties().SetLogical("Value", false);
            toggleQJ.GetProperties().SetLogical("Value", false);

            // Remarks holds the enabled process names joined by commas, the format ElectrodeUse
            // writes. Each part is compared exactly with the CreateElectrodeBaseRes texts, so a
            // name with surrounding spaces or in another resource language switches nothing on.
            List<string> enabledProcesses = infoData.Attribute.Remarks.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (var item in enabledProcesses)
            {
                if (item == CreateElectrodeBaseRes.Wire_Cut)
                {
                    Data.IsWireCut = true;
                    toggleWireCut.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Side_Milling)
                {
                    Data.IsSideMilligng = true;
                    toggleNcSide.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Smooth)
                {
                    Data.IsSmooth = true;
                    toggleJs.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Lathe)
                {
                    Data.IsLathe = true;
                    toggleCE.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Lettering)
                {
                    Data.IsLettering = true;
                    toggleKZ.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Insert_It)
                {
                    Data.IsInsertIt = true;
                    toggleCc.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Fit_Face)
                {
                    Data.IsFitFace = true;
                    toggleFitFace.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Texture)
                {
                    Data.IsTexture = true;
                    toggleWM.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Mill_Through)
                {
                    Data.IsThrough = true;
                    toggleXT.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Clear_Corner)
                {
                    Data.IsClearCorner = true;
                    toggleQJ.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Avoid)
                {
                    Data.IsAvoid = true;
                    toggleBl.GetProperties().SetLogical("Value", true);
                }
                if (item == CreateElectrodeBaseRes.Mirror_Face)
                {
                    Data.IsMirrorFace = true;
                    toggleJM.GetProperties().SetLogical("Value", true);
                }
            }
            #endregion

            #region 使用电极配置中的默认值
            // Defaults come from a clone of the gap template whose name equals
            // DefaultElectrodeGapTemplateName. When no template has that name, the first template
            // is used directly without cloning.
            var roughness = baseConfig.ElectrodeGapTemplates.Where(g => g.Name == baseConfig.DefaultElectrodeGapTemplateName).FirstOrDefault();
            ElectrodeGapTemplate electrode = null;
            if (roughness != null)
            {
                electrode = roughness.Clone() as ElectrodeGapTemplate;
            }
            else
            {
                electrode = baseConfig.ElectrodeGapTemplates.FirstOrDefault();
            }
            #endregion

            #region 表面粗糙度
            // Each of the four process parameters below shows the stored value, or the template's
            // default when the stored value is null or empty.
            if (!string.IsNullOrEmpty(infoData.Attribute.Surface_Roughness))
            {
                stringRoughness.GetProperties().SetString("WideValue", infoData.Attribute.Surface_Roughness);
            }
            else
            {
                stringRoughness.GetProperties().SetString("WideValue", electrode.DefaultRoughnes);
            }
            #endregion

            #region 摇动方式
            if (!string.IsNullOrEmpty(infoData.Attribute.Shake_Method))
            {
                stringOrbitMode.GetProperties().SetString("WideValue", infoData.Attribute.Shake_Method);
            }
            else
            {
                stringOrbitMode.GetProperties().SetString("WideValue", electrode.DefaultOrbitMode);
            }
            #endregion
            #region 电极形状
            if (!string.IsNullOrEmpty(infoData.Attribute.Electrode_Shape))
            {
                stringShapeCategory.GetProperties().SetString("WideValue", infoData.Attribute.Electrode_Shape);
            }
            else
            {
                stringShapeCategory.GetProperties().SetString("WideValue", electrode.DefaultShapeCategory);
            }
            #endregion
            #region 加工方法
            if (!string.IsNullOrEmpty(infoData.Attribute.Processing_Method))
            {
                stringProcessingMethod.GetProperties().SetString("WideValue", infoData.Attribute.Processing_Method);
            }
            else
            {
                stringProcessingMethod.GetProperties().SetString("WideValue", electrode.DefaultProcessingMethod);
            }
            #endregion
            #region EDM余留高度
            doubleEDMHeight.GetProperties().SetDouble("Value", infoData.Attribute.EDM_Remaining_Height);
            #endregion
            #region 加工面积
            doubleDimension.GetProperties().SetDouble("Value", infoData.Attribute.Processing_Area);
            #endregion

            #region 设计单面间隙方式
            // The stored enum is cast to int and used as the selected member index, which relies
            // on the list order built in InitUiData.
            enumDesignGapType.GetProperties().SetEnum("Value", (int)infoData.Attribute.Design_Gap_Type);

            #endregion
            #region 公差类型名称
            stringToleranceTypeName.GetProperties().SetString("WideValue", infoData.Attribute.Tolerance_Type);

            #endregion

            #region 测量针名称
            stringMeasuringNeedleName.GetProperties().SetString("WideValue", infoData.Attribute.Probe_Stylus);
            #endregion
            #region 手动EDM
            toggleManualEDM.GetProperties().SetLogical("Value", infoData.Attribute.Manual_Processing);
            #endregion
            #region EDM 放电体偏
            toggleIsGapOffset.GetProperties().SetLogical("Value", infoData.Attribute.Gap_Offset_Body);
            #endregion
            #region 手动检测点
            toggleManualCheckPoint.GetProperties().SetLogical("Value", infoData.Attribute.Manual_Check_Point);
            #endregion
            #region 应用放电偏置备注
            // Right after loading, the NC remark is passed through AppendSparkGapOffsetNCRemark
            // with the electrode's Gap_Offset_Body flag, so the shown remark already reflects that
            // flag. The same helper runs when the toggle changes and again on apply.
            var ncRemark = CreateElectrodeBaseData.AppendSparkGapOffsetNCRemark(stringNCRemark.GetProperties().GetString("WideValue"), config, infoData.Attribute.Gap_Offset_Body);
            stringNCRemark.GetProperties().SetString("WideValue", ncRemark);
            #endregion
            #endregion

            // The labelBaseDistance text is cleared on every load.
            labelBaseDistance.GetProperties().SetString("Label", string.Empty);
        }

        /// <summary>
        /// 修改显示效果。
        /// </summary>
        private void ChangeDisplay()
        {
            // Separate display applies only when a current electrode exists. Every other electrode
            // is then hidden: outside assemble mode its bodies are blanked, and in assemble mode
            // its components get blank status. With separate display off or no current electrode,
            // OriginalPartState restores the part.
            if (Data.DisplaySeparately && curInfoData != null)
            {
                // 如果是单个显示，先遍历全部电极。
                foreach (var item in Data.Electrodes)
                {
                    // 循环的电极不是当前选中的电极时需要更换显示效果。
                    if (item == curInfoData)
                    { continue; }

                    // Outside assemble mode an electrode with no bodies is left as it is. In
                    // assemble mode the same holds for an empty or null component list.
                    if (!isAssembleMode && item.Graphic.Bodys?.Count > 0)
                    {
                        foreach (var body in item.Graphic.Bodys)
                        {
                            body.Blank();
                        }
                    }
                    else if (isAssembleMode && item.Graphic.Components?.Count > 0)
                    {
                        foreach (var component in item.Graphic.Components)
                        {
                            // In assemble mode, hiding sets blank status 1 on each component tag
                            // through UFSession instead of calling Blank.
                            ufs.Obj.SetBlankStatus(component.Tag, 1);
                        }

                    }

                }
            }
            else
            {
                // 恢复到原始状态。
                Data.OriginalPartState.ToOrigianlState();
            }
        }

        /// <summary>
        /// 把修改过后的属性赋值过来。
        /// </summary>
        /// <param name="infoData"></param>
        private void SetMultipleElectrodeInfoValue(ElectrodeInfoData infoData)
        {
            #region 只修改模仁码
            // Only-mould-ID mode writes just Mould_ID and returns, so every other attribute,
            // including Remarks, stays as stored.
            Data.OnlyMouldID = toggleOnlyMouldID.GetProperties().GetLogical("Value");
            if (Data.OnlyMouldID)
            {
                infoData.Attribute.Mould_ID = stringMouldID.GetProperties().GetString("Value");
                return;
            }
            #endregion
            #region 加工工艺开关
            // The stage switches and process toggles go into the shared Data object first, because
            // ElectrodeUse builds Remarks from Data at the end of this method.
            Data.UseRough = useRough.GetProperties().GetLogical("Value");
            Data.UseSemiFinish = useSemiFinish.GetProperties().GetLogical("Value");
            Data.UseFine = useFine.GetProperties().GetLogical("Value");
            #endregion
            #region 使用工艺开关
            Data.IsWireCut = toggleWireCut.GetProperties().GetLogical("Value");
            Data.IsSideMilligng = toggleNcSide.GetProperties().GetLogical("Value");
            Data.IsSmooth = toggleJs.GetProperties().GetLogical("Value");
            Data.IsLathe = toggleCE.GetProperties().GetLogical("Value");
            Data.IsLettering = toggleKZ.GetProperties().GetLogical("Value");

            Data.IsInsertIt = toggleCc.GetProperties().GetLogical("Value");
            Data.IsFitFace = toggleFitFace.GetProperties().GetLogical("Value");
            Data.IsTexture = toggleWM.GetProperties().GetLogical("Value");
            Data.IsThrough = toggleXT.GetProperties().GetLogical("Value");
            Data.IsClearCorner = toggleQJ.GetProperties().GetLogical("Value");
            Data.IsAvoid = toggleBl.GetProperties().GetLogical("Value");
            Data.IsMirrorFace = toggleJM.GetProperties().GetLogical("Value");
            #endregion
            #region 加工材料/加工数量/加工间隙
            infoData.Attribute.Rough_Materials = stringRoughMaterials.GetProperties().GetString("Value");
            infoData.Attribute.Semi_Finish_Materials = stringSemiFinishMaterials.GetProperties().GetString("Value");
            infoData.Attribute.Fine_Materials = stringFinishMaterials.GetProperties().GetString("Value");
            infoData.Attribute.Rough_Count = RoughCount.GetProperties().GetInteger("Value");
            infoData.Attribute.Semi_Finish_Count = SemiFinishCount.GetProperties().GetInteger("Value");
            infoData.Attribute.Fine_Count = FinishCount.GetProperties().GetInteger("Value");
            // Cone and CompoundCone electrodes keep their stored gaps. Other types take the gap
            // fields, and a stage that is switched off then gets gap 0.
            if (infoData.Attribute.Object_Type != ObjectTypeEnum.Cone && infoData.Attribute.Object_Type != ObjectTypeEnum.CompoundCone)
            {
                infoData.Attribute.Rough_Gap = RoughGap.GetProperties().GetDouble("Value");
                infoData.Attribute.Semi_Finish_Gap = SemiFinishGap.GetProperties().GetDouble("Value");
                infoData.Attribute.Fine_Gap = FinishGap.GetProperties().GetDouble("Value");
                infoData.Attribute.Rough_Gap = Data.UseRough ? infoData.Attribute.Rough_Gap : 0;
                infoData.Attribute.Semi_Finish_Gap = Data.UseSemiFinish ? infoData.Attribute.Semi_Finish_Gap : 0;
                infoData.Attribute.Fine_Gap = Data.UseFine ? infoData.Attribute.Fine_Gap : 0;
            }
            // A switched-off stage is stored with count 0 and an empty material for every object
            // type; for example, rough off with count 2 stores 0 and "". This matches
            // LoadElectrodeInfo, which treats count 0 as an unused stage.
            infoData.Attribute.Fine_Count = Data.UseFine ? infoData.Attribute.Fine_Count : 0;
            infoData.Attribute.Fine_Materials = Data.UseFine ? infoData.Attribute.Fine_Materials : string.Empty;

            infoData.Attribute.Rough_Count = Data.UseRough ? infoData.Attribute.Rough_Count : 0;
            infoData.Attribute.Rough_Materials = Data.UseRough ? infoData.Attribute.Rough_Materials : string.Empty;

            infoData.Attribute.Semi_Finish_Count = Data.UseSemiFinish ? infoData.Attribute.Semi_Finish_Count : 0;
            infoData.Attribute.Semi_Finish_Materials = Data.UseSemiFinish ? infoData.Attribute.Semi_Finish_Materials : string.Empty;
            #endregion
            #region EDM 放电偏置
            // The remark text is passed through the gap-offset helper before it is saved, and the
            // control is updated so the dialog shows exactly what is stored.
            var isGapOffset = toggleIsGapOffset.GetProperties().GetLogical("Value");
            var ncRemark = CreateElectrodeBaseData.AppendSparkGapOffsetNCRemark(stringNCRemark.GetProperties().GetString("WideValue"), config, isGapOffset);
            stringNCRemark.GetProperties().SetString("WideValue", ncRemark);
            #endregion
            #region 备注
            // Processing_Remarks receives the processed NC remark, not the raw text typed in the
            // control.
            infoData.Attribute.Processing_Remarks = ncRemark;
            infoData.Attribute.EDM_Remarks = stringEDMRemark.GetProperties().GetString("WideValue");
            #endregion
            #region 工艺描述
            infoData.Attribute.Process_Description = stringEleMakeCraft.GetProperties().GetString("WideValue");
            #endregion

            #region 加工参数
            infoData.Attribute.Surface_Roughness = stringRoughness.GetProperties().GetString("WideValue");
            infoData.Attribute.Shake_Method = stringOrbitMode.GetProperties().GetString("WideValue");
            infoData.Attribute.Electrode_Shape = stringShapeCategory.GetProperties().GetString("WideValue");
            infoData.Attribute.Processing_Method = stringProcessingMethod.GetProperties().GetString("WideValue");
            infoData.Attribute.EDM_Remaining_Height = doubleEDMHeight.GetProperties().GetDouble("Value");
            infoData.Attribute.Processing_Area = doubleDimension.GetProperties().GetDouble("Value");
            #endregion

            #region 加工方式
            infoData.Attribute.Design_Gap_Type = (DesignOffsetEnums)enumDesignGapType.GetProperties().GetEnum("Value");
            #endregion
            #region 公差类型名称
            infoData.Attribute.Tolerance_Type = stringToleranceTypeName.GetProperties().GetString("WideValue");
            #endregion
            #region 测量针名称
            infoData.Attribute.Probe_Stylus = stringMeasuringNeedleName.GetProperties().GetString("WideValue");
            #endregion
            #region 手动EDM
            infoData.Attribute.Manual_Processing = toggleManualEDM.GetProperties().GetLogical("Value");
            #endregion
            #region EDM 放电体偏
            infoData.Attribute.Gap_Offset_Body = isGapOffset;
            #endregion
            #region 手动检测点
            infoData.Attribute.Manual_Check_Point = toggleManualCheckPoint.GetProperties().GetLogical("Value");
            #endregion

            // Built from the Data flags set above. With no process selected, Remarks becomes an
            // empty string.
            infoData.Attribute.Remarks = ElectrodeUse();
        }

        /// <summary>
        /// Writes curInfoData's attributes onto its geometry. Outside assemble mode each body gets
        /// them; in assemble mode each component does. Each item also receives the electrode ID as
        /// its object name and the cached layer. The method reads the curInfoData field, not a
        /// parameter, so callers must point curInfoData at the electrode being written first.
        /// </summary>
        private void BodySetAttribute()
        {
            // UploadDate is stamped with local time on every call, even when no geometry list
            // matches and nothing is written to the part.
            curInfoData.UploadDate = DateTime.Now;
            if (!isAssembleMode && curInfoData.Graphic.Bodys?.Count > 0)
            {
                foreach (var item in curInfoData.Graphic.Bodys)
                {
                    PropertyTool.SetProperty(curInfoData.Attribute, item);
                    // The object name is the current Electorde_ID, so renaming an electrode in the
                    // dialog also renames each of its bodies or components.
                    UFSession.GetUFSession().Obj.SetName(item.Tag, curInfoData.Attribute.Electorde_ID);
                    UFSession.GetUFSession().Obj.SetLayer(item.Tag, curInfoData.Graphic.ElectrodeLayer);
                }
            }
            else if (isAssembleMode && curInfoData.Graphic.Components?.Count > 0)
            {
                foreach (var item in curInfoData.Graphic.Components)
                {
                    PropertyTool.SetProperty(curInfoData.Attribute, item);
                    UFSession.GetUFSession().Obj.SetName(item.Tag, curInfoData.Attribute.Electorde_ID);
                    UFSession.GetUFSession().Obj.SetLayer(item.Tag, curInfoData.Graphic.ElectrodeLayer);
                }

            }
        }
        /// <summary>
        /// 把修改过后的属性赋值过来。
        /// </summary>
        /// <param name="infoData"></param>
        private void SetElectrodeInfoValue(ElectrodeInfoData infoData)
        {
            #region 材料规格
            // Material size is written back as length*width*height with default number formatting,
            // the form LoadElectrodeInfo splits on asterisks.
            var length = doubleMatrialLength.GetProperties().GetDouble("Value");
            var width = doubleMatrialWidth.GetProperties().GetDouble("Value");
            var height = doubleMatrialHeight.GetProperties().GetDouble("Value");
            infoData.Attribute.Material_Spec = $"{length}*{width}*{height}";
            #endregion
            #region 电极编号
            // The ID and layer belong to one electrode only, so this single-selection path writes
            // them and the multi-select path does not.
            infoData.Attribute.Electorde_ID = stringEleID.GetProperties().GetString("Value");
            #endregion
            #region 图层
            var layer = integerLayer.GetProperties().GetInteger("Value");
            #region 创建图层分类

            // Three categories are built for the layer: one named by infoData.ElectrodeId, one
            // chosen by object type (LayerCategoriesType.电极通用 for StandardPartOne, QT otherwise),
            // and LayerCategoriesType.引用集.
            List<string> layerCategoriesTypes = new List<string> { infoData.ElectrodeId };
            if (infoData.Attribute.Object_Type == ObjectTypeEnum.StandardPartOne)
            {
                layerCategoriesTypes.Add(LayerCategoriesType.电极通用.ToString());
            }
            else
            {
                layerCategoriesTypes.Add(LayerCategoriesType.QT.ToString());
            }

            layerCategoriesTypes.Add(LayerCategoriesType.引用集.ToString());
            // Existing categories on the chosen layer are deleted before the three are created, so
            // repeated applies do not pile up categories on that layer.
            CreateElectrodeBase.DeletelayerCategories(layer);
            foreach (var type in layerCategoriesTypes)
            {
                CreateElectrodeBase.CreateLayerCategories(layer, type);
            }

            #endregion
            // The layer is cached here, and BodySetAttribute then moves each body or component
            // onto it.
            infoData.Graphic.ElectrodeLayer = layer;
            #endregion
            #region ListItem名称
            // curNode must be the node of infoData, and the apply handler sets both before
            // calling. This refresh makes the tree text show an edited electrode ID.
            curNode.SetColumnDisplayText(0, infoData.Attribute.Electorde_ID);
            #endregion
            #region 多个电极公共属性
            // Shared fields are applied after the single-only fields, and the geometry is updated
            // last so it receives every change.
            SetMultipleElectrodeInfoValue(infoData);
            #endregion
            #region 修改属性到实体
            BodySetAttribute();
            #endregion
        }

        /// <summary>
        /// Builds the Remarks text from the Data flags in a fixed order, joined by commas; for
        /// example, wire cut and lathe give their two resource texts separated by one comma.
        /// LoadElectrodeInfo splits this text on commas to restore the toggles.
        /// </summary>
        private string ElectrodeUse()
        {
            List<string> use = new List<string>();
            if (Data.IsWireCut)
            {
                use.Add(CreateElectrodeBaseRes.Wire_Cut);
            }
            if (Data.IsSideMilligng)
            {
                use.Add(CreateElectrodeBaseRes.Side_Milling);
            }
            if (Data.IsSmooth)
            {
                use.Add(CreateElectrodeBaseRes.Smooth);
            }
            if (Data.IsLathe)
            {
                use.Add(CreateElectrodeBaseRes.Lathe);
            }
            if (Data.IsLettering)
            {
                use.Add(CreateElectrodeBaseRes.Lettering);
            }

            if (Data.IsInsertIt)
            {
                use.Add(CreateElectrodeBaseRes.Insert_It);
            }
            if (Data.IsFitFace)
            {
                use.Add(CreateElectrodeBaseRes.Fit_Face);
            }
            if (Data.IsTexture)
            {
                use.Add(CreateElectrodeBaseRes.Texture);
            }
            if (Data.IsThrough)
            {
                use.Add(CreateElectrodeBaseRes.Mill_Through);
            }
            if (Data.IsClearCorner)
            {
                use.Add(CreateElectrodeBaseRes.Clear_Corner);
            }
            if (Data.IsAvoid)
            {
                use.Add(CreateElectrodeBaseRes.Avoid);
            }
            if (Data.IsMirrorFace)
            {
                use.Add(CreateElectrodeBaseRes.Mirror_Face);
            }

            if (use.Count > 0)
            {
                return string.Join(",", use.ToArray());
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion

        #region BlockStyler相关方法
        /// <summary>
        /// Block Styler calls this for each changed block, and each branch reacts to one control.
        /// It returns -1 after a warning when a material length or width is smaller than the base
        /// size. Every other path returns 0, including one where an exception is caught and shown.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                #region 通用配置
                // Many branches are empty because those controls are only read when apply runs.
                if (block == stringEleID)
                {
                }

                else if (block == integerLayer)
                {
                }
                #region 只修改模仁码开关
                else if (block == toggleOnlyMouldID)
                {
                    // Only-mould-ID mode disables table2 and the whole tab control and enables the
                    // mould ID text, matching the early return in SetMultipleElectrodeInfoValue.
                    Data.OnlyMouldID = toggleOnlyMouldID.GetProperties().GetLogical("Value");
                    if (Data.OnlyMouldID)
                    {
                        table2.Enable = false;
                        tabControl.Enable = false;
                        stringMouldID.Enable = true;
                    }
                    else
                    {
                        table2.Enable = true;
                        tabControl.Enable = true;
                        stringMouldID.Enable = false;
                    }
                }
                else if (block == stringMouldID)
                {
                }
                #endregion
                #region 材料规格
                else if (block == doubleBaseLength)
                {
                }
                else if (block == doubleBaseWidth)
                {
                }
                else if (block == doubleBaseHeight)
                {
                }
                else if (block == label010)
                {
                }
                else if (block == doubleMatrialLength)
                {
                    // Material length must be at least the base length: base 50 with material 48
                    // shows a warning and returns -1. Only the edited dimension is checked, and
                    // height has no such branch because it is derived.
                    double bldl = doubleBaseLength.GetProperties().GetDouble("Value");
                    double cl = doubleMatrialLength.GetProperties().GetDouble("Value");
                    if (cl < bldl)
                    {
                        // 材料尺寸(L)不能小于基准体尺寸
                        theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.The_material_size_L_shall_not_be_less_than_the_datum_base_size);
                        return -1;
                    }
                }
                else if (block == doubleMatrialWidth)
                {
                    double bldw = doubleBaseWidth.GetProperties().GetDouble("Value");
                    double cw = doubleMatrialWidth.GetProperties().GetDouble("Value");
                    if (cw < bldw)
                    {
                        theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.The_material_size_W_shall_not_be_less_than_the_datum_base_size);
                        return -1;
                    }
                }
                else if (block == doubleMatrialHeight)
                {
                }
                #endregion
                #region 余块高度
                else if (block == labelBaseDistance)
                {
                }
                else if (block == labelBaseDistance1)
                {
                }
                else if (block == integerBlankHeight)
                {
                    int blankingHeight = integerBlankHeight.GetProperties().GetInteger("Value");
                    double baseHeight = doubleBaseHeight.GetProperties().GetDouble("Value");
                    // Material height comes from the blank height, because the height field is
                    // read-only. The sum is rounded up to a whole number. For example, blank 10
                    // with base 20.4 gives 30.4, stored as 31. Loading that electrode again shows
                    // a blank height of (int)(31 - 20.4) = 10.
                    int baseH = (int)Math.Ceiling(blankingHeight + baseHeight);
                    doubleMatrialHeight.GetProperties().SetDouble("Value", baseH);
                }
                #endregion
                #region 加工工艺/加工材料/加工数量/加工间隙
                else if (block == useRough)
                {
                    #region 开关逻辑
                    // Switching rough on while both its count and gap are 0 fills in count 1 and
                    // gap -0.15. Switching it off, or on when either value is set, changes nothing
                    // here.
                    if (
                        useRough.GetProperties().GetLogical("Value") &&
                        RoughCount.GetProperties().GetInteger("Value") == 0 &&
                        RoughGap.GetProperties().GetDouble("Value") == 0)
                    {
                        RoughCount.GetProperties().SetInteger("Value", 1);
                        RoughGap.GetProperties().SetDouble("Value", -0.15);
                    }
                    #endregion
                }
                else if (block == stringRoughMaterials)
                {
                    // Picking a rough material copies it to the semi-finish and finish selectors.
                    // The material length and width are recomputed only while the rough stage is
                    // on.
                    string ma = stringRoughMaterials.GetProperties().GetString("Value");
                    stringSemiFinishMaterials.GetProperties().SetString("Value", ma);
                    stringFinishMaterials.GetProperties().SetString("Value", ma);
                    if (useRough.GetProperties().GetLogical("Value"))
                    {
                        #region 如果是石墨根据石墨电极配置修改材料规格长宽高
                        RecalculateMaterialSize(ma);
                        #endregion
                    }
                }
                else if (block == RoughCount)
                {
                }
                else if (block == RoughGap)
                {
                }
                else if (block == useSemiFinish)
                {
                }
                else if (block == stringSemiFinishMaterials)
                {
                    // Semi-finish and finish material changes recompute the size only when their
                    // own stage is on, and they are not copied to the other stages.
                    string ma = stringSemiFinishMaterials.GetProperties().GetString("Value");
                    if (useSemiFinish.GetProperties().GetLogical("Value"))
                    {
                        #region 如果是石墨根据石墨电极配置修改材料规格长宽高
                        RecalculateMaterialSize(ma);
                        #endregion

                    }
                }
                else if (block == SemiFinishCount)
                {
                }
                else if (block == SemiFinishGap)
                {
                }
                else if (block == useFine)
                {
                }
                else if (block == stringFinishMaterials)
                {
                    string ma = stringFinishMaterials.GetProperties().GetString("Value");
                    if (useFine.GetProperties().GetLogical("Value"))
                    {
                        #region 如果是石墨根据石墨电极配置修改材料规格长宽高
                        RecalculateMaterialSize(ma);
                        #endregion
                    }
                }
                else if (block == FinishCount)
                {
                }
                else if (block == FinishGap)
                {
                }
                #endregion
                #region 工艺
                else if (block == toggleWireCut)
                {
                    // Each process toggle mirrors its value into Data. Wire cut, side milling,
                    // avoid, through, lathe and lettering also regenerate the process description,
                    // and AutoFillCraft reads the first five of these from the controls.
                    Data.IsWireCut = toggleWireCut.GetProperties().GetLogical("Value");
                    AutoFillCraft();
                }
                else if (block == toggleNcSide)
                {
                    Data.IsSideMilligng = toggleNcSide.GetProperties().GetLogical("Value");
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
                    AutoFillCraft();
                }
                else if (block == toggleXT)
                {
                    Data.IsThrough = toggleXT.GetProperties().GetLogical("Value");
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
                #endregion
                #region 工艺备注
                else if (block == buttonSelectNc)
                {
                    // The remark picker receives the current text. A null or empty result leaves
                    // the field unchanged, so the old remark stays.
                    string nc = stringNCRemark.GetProperties().GetString("WideValue");
                    nc = ElectrodeRemark.GetRemark(RemarkTypeEnum.NC, nc);
                    if (!string.IsNullOrEmpty(nc))
                    {
                        stringNCRemark.GetProperties().SetString("WideValue", nc);
                    }
                }
                else if (block == stringNCRemark)
                {
                }
                else if (block == buttonSelectEDM)
                {
                    string use = stringEDMRemark.GetProperties().GetString("WideValue");
                    use = ElectrodeRemark.GetRemark(RemarkTypeEnum.EDM, use);
                    if (!string.IsNullOrEmpty(use))
                    {
                        stringEDMRemark.GetProperties().SetString("WideValue", use);
                    }
                }
                else if (block == stringEDMRemark)
                {
                }
                else if (block == buttonSelectMakeCraft)
                {
                    string use = stringEleMakeCraft.GetProperties().GetString("WideValue");
                    use = ElectrodeRemark.GetRemark(RemarkTypeEnum.Craft, use);
                    if (!string.IsNullOrEmpty(use))
                    {
                        stringEleMakeCraft.GetProperties().SetString("WideValue", use);
                    }
                }
                else if (block == stringEleMakeCraft)
                {
                }
                #endregion
                #region 加工参数
                else if (block == stringRoughness)
                {
                    //电极粗糙度
                }
                else if (block == stringOrbitMode)
                {
                    //轨迹摇动方式
                }
                else if (block == stringShapeCategory)
                {
                    //形状类别
                }
                else if (block == stringProcessingMethod)
                {
                    //加工方法
                }
                else if (block == doubleEDMHeight)
                {
                    //EDM余量高度
                }
                else if (block == doubleDimension)
                {
                    //加工尺寸（面积）
                }
                else if (block == toggleManualEDM)
                {
                    //手动EDM
                }
                else if (block == toggleIsGapOffset)
                {
                    //EDM 放电体偏
                    var isGapOffset = toggleIsGapOffset.GetProperties().GetLogical("Value");
                    // Changing the gap-offset toggle processes the NC remark for the new flag at
                    // once. Gap_Offset_Body itself changes only on apply.
                    var ncRemark = CreateElectrodeBaseData.AppendSparkGapOffsetNCRemark(stringNCRemark.GetProperties().GetString("WideValue"), config, isGapOffset);
                    stringNCRemark.GetProperties().SetString("WideValue", ncRemark);
                }
                else if (block == toggleManualCheckPoint)
                {
                    //手动检测点
                }
                else if (block == stringToleranceTypeName)
                {
                    //公差类型名称
                }
                else if (block == stringMeasuringNeedleName)
                {
                    //测量针名称
                }
                #endregion
                #region 移动和删除按钮
                else if (block == buttonDown)
                {
                    buttonDownClick();
                }
                else if (block == buttonUp)
                {
                    buttonUpClick();
                }
                else if (block == buttonDelete)
                {
                    DeleteSelectedElectrodeData();
                }
                #endregion
                #region 公共和独立平行菜单
                else if (block == separator01)
                {

                }
                else if (block == toggleDisplaySeparately)
                {
                    // 切换是否独立显示
                    Data.DisplaySeparately = toggleDisplaySeparately.GetProperties().GetLogical("Value");
                    // Changing the display mode takes effect immediately, without waiting for
                    // apply.
                    ChangeDisplay();
                }

                else if (block == buttonMtApply)
                {
                    #region 执行设置
                    // Both paths collect the electrodes they change, so one bill upload covers
                    // them all.
                    List<ElectrodeInfoData> modifiedElectrodes = new List<ElectrodeInfoData>();
                    // Multi-select writes only the shared fields to each selected electrode.
                    // curInfoData is switched to each item because BodySetAttribute reads that
                    // field, then restored so it matches the electrode shown, and the root node is
                    // deselected.
                    if (SelectNodes.Count > 1)
                    {
                        // 在 SelectNodes列表中循环（多个被选择时）。
                        var previousInfoData = curInfoData;
                        foreach (var nodeItem in SelectNodes)
                        {
                            // 每此循环修改一个实体。
                            var item = keyValues[nodeItem];
                            SetMultipleElectrodeInfoValue(item);
                            curInfoData = item;
                            BodySetAttribute();
                            modifiedElectrodes.Add(item);
                        }
                        curInfoData = previousInfoData;
                        //取消选中
                        tree_control0.SelectNode(tree_control0.RootNode, false, false);
                    }
                    else if (SelectNodes.Count == 1)
                    {
                        // 只选择一个。
                        curNode = SelectNodes[0];
                        // A single selection writes every field, including ID, layer and material
                        // size, through SetElectrodeInfoValue.
                        curInfoData = keyValues[curNode];
                        SetElectrodeInfoValue(curInfoData);
                        modifiedElectrodes.Add(curInfoData);
                        // Selection moves to the next node so the following electrode loads for
                        // editing. On the last node the current node is deselected instead.
                        if (curNode != null && curNode.NextNode != null)
                        {
                            tree_control0.SelectNode(curNode.NextNode, true, true);
                        }
                        else
                        {
                            tree_control0.SelectNode(curNode, false, false);
                        }
                    }
                    #endregion

                    // Bills are uploaded only when both the base config's UpdateBoom and the
                    // global UploadElectrodeData flags are set and at least one electrode changed.
                    if (config.UpdateBoom && ConfigData.Config.UploadElectrodeData && modifiedElectrodes.Count > 0)
                    {
                        UploadElectrodeMaterialBill(modifiedElectrodes);
                    }
                }
                #endregion
                #endregion
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }



        /// <summary>
        /// 当顺序减选项被点击时。
        /// </summary>
        private void buttonDownClick()
        {
            // Deselecting the current node and selecting its neighbour moves the selection one
            // node down. Only the selection changes, not the order of electrodes, and the last
            // node does nothing.
            if (curNode != null && curNode.NextNode != null)
            {
                var nextNode = curNode.NextNode;
                tree_control0.SelectNode(curNode, false, false);
                tree_control0.SelectNode(nextNode, true, false);
            }
        }

        /// <summary>
        /// 当顺序加选项被点击时。
        /// </summary>
        private void buttonUpClick()
        {
            // Works like buttonDownClick but toward the previous node. On the first node nothing
            // happens.
            if (curNode != null && curNode.PreviousNode != null)
            {
                var previousNode = curNode.PreviousNode;
                tree_control0.SelectNode(curNode, false, false);
                tree_control0.SelectNode(previousNode, true, false);
            }
        }

        /// <summary>
        /// Deletes server data, local data or both for the selected electrodes, and never the NX
        /// geometry. Every check and the local preparation run before the confirmation prompt, so
        /// any failure up to that point leaves all data untouched.
        /// </summary>
        private void DeleteSelectedElectrodeData()
        {
            // Nodes without a keyValues entry and null data are skipped, so only registered
            // electrodes are considered.
            List<ElectrodeInfoData> selectedItems = SelectNodes
                .Where(node => node != null && keyValues.ContainsKey(node))
                .Select(node => keyValues[node])
                .Where(item => item != null)
                .ToList();

            if (selectedItems.Count == 0)
            {
                theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning,
                    "请先选择需要删除数据的电极。");
                return;
            }

            FileDataDialog deleteOptionsDialog = null;
            bool deleteServerData;
            bool deleteLocalData;
            try
            {
                // The options dialog is disposed in finally whether it returns Ok, is cancelled or
                // throws.
                deleteOptionsDialog = new FileDataDialog();
                if (deleteOptionsDialog.Show() != Selection.Response.Ok)
                {
                    return;
                }

                deleteServerData = deleteOptionsDialog.DeleteServerData;
                deleteLocalData = deleteOptionsDialog.DeleteLocalData;
            }
            finally
            {
                if (deleteOptionsDialog != null)
                {
                    deleteOptionsDialog.Dispose();
                }
            }

            // Every selected electrode needs an Electorde_ID; a single one missing aborts the
            // whole deletion.
            if (selectedItems.Any(item => item.Attribute == null || string.IsNullOrWhiteSpace(item.Attribute.Electorde_ID)))
            {
                theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error,
                    "所选电极缺少电极编号，无法删除关联数据。");
                return;
            }

            // A Mould_ID is also required, but only when server data is to be deleted.
            if (deleteServerData && selectedItems.Any(item =>
                string.IsNullOrWhiteSpace(item.Attribute.Mould_ID)))
            {
                theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error,
                    "所选电极缺少电极编号或模具编号，无法删除服务端数据。");
                return;
            }

            ElectrodeLocalDataDeletion localDeletion = null;
            if (deleteLocalData)
            {
                try
                {
                    // Prepare is called before confirmation so the prompt can show the file,
                    // directory and sheet counts. localDeletion stays null when local deletion is
                    // off, and the prompt reads its counts only when it is on.
                    localDeletion = ElectrodeLocalDataDeletion.Prepare(selectedItems);
                }
                catch (Exception ex)
                {
                    theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error,
                        "本地删除前检查失败，尚未删除任何数据：" + ex.Message);
                    return;
                }
            }

            // Duplicates are removed per mould and electrode pair, ignoring case. The null
            // character separates the two parts so that mould "AB" with electrode "C" and mould
            // "A" with electrode "BC" stay distinct, while "M1"/"E1" and "m1"/"e1" collapse into
            // the first one.
            var targets = selectedItems
                .Select(item => new ElectrodeDeleteTarget
                {
                    PoleId = item.Attribute.Electorde_ID,
                    MouldId = item.Attribute.Mould_ID
                })
                .GroupBy(item => item.MouldId + "\0" + item.PoleId, StringComparer.OrdinalIgnoreCase)
                .Select(group => group.First())
                .ToList();
            // The prompt lists distinct electrode IDs only, so one ID used under two moulds
            // appears once.
            var electrodeIds = targets.Select(item => item.PoleId).Distinct(StringComparer.OrdinalIgnoreCase).ToList();

            var deletionContents =
                "确定删除以下电极的关联数据吗？" + Environment.NewLine +
                Environment.NewLine +
                string.Join(Environment.NewLine, electrodeIds.ToArray()) + Environment.NewLine +
                Environment.NewLine +
                (deleteServerData ? "服务端：检测点、放电坐标、图纸和导出文件。" + Environment.NewLine : string.Empty) +
                (deleteLocalData ? string.Format(
                    "本地：匹配文件 {0} 个，电极 NC 目录 {1} 个，当前 PRT 图纸 {2} 张。" + Environment.NewLine,
                    localDeletion.FileCount,
                    localDeletion.DirectoryCount,
                    localDeletion.SheetCount) : string.Empty) +
                "此操作不会删除当前 NX 电极；删除的数据和文件无法恢复。";
            // Deletion continues only when the message box returns 1; any other response returns
            // without deleting anything.
            if (theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Question, deletionContents) != 1)
            {
                return;
            }

            try
            {
                // The button is disabled while deleting so a second run cannot start. The finally
                // block re-enables it when any node is still selected, including after the early
                // return for a missing server entrance.
                buttonDelete.GetProperties().SetLogical("Enable", false);
                if (deleteServerData && Server.ServerEntrance == null)
                {
                    theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error,
                        "服务接口尚未初始化。");
                    return;
                }

                var messages = new List<string>();
                bool failure = false;
                if (deleteServerData)
                {
                    // The deduplicated targets go to the server with the default automation server
                    // config. A null result counts as failure; otherwise a negative Result marks
                    // failure, and ResultInfo is reported either way.
                    var serverResult = Server.ServerEntrance.DeleteElectrodeServerData(
                        targets, ConfigData.Config.DefaultAutomationServerConfig);
                    if (serverResult == null)
                    {
                        failure = true;
                        messages.Add("服务端删除失败：服务接口未返回结果。");
                    }
                    else
                    {
                        failure |= serverResult.Result < 0;
                        messages.Add(serverResult.ResultInfo);
                    }
                }

                if (deleteLocalData)
                {
                    // Local deletion runs even when the server step failed. Its message is added,
                    // and its own success flag is merged into the failure state.
                    messages.Add(localDeletion.Execute());
                    failure |= !localDeletion.LastExecutionSucceeded;
                }

                // All messages are shown together, as an error when any step failed and as
                // information otherwise.
                theUI.NXMessageBox.Show(ToolsRes.Prompt,
                    failure ? NXMessageBox.DialogType.Error : NXMessageBox.DialogType.Information,
                    string.Join(Environment.NewLine, messages.ToArray()));
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Error,
                    "删除电极关联数据异常：" + ex.Message);
            }
            finally
            {
                buttonDelete.GetProperties().SetLogical("Enable", SelectNodes.Count > 0);
            }
        }

        /// <summary>
        /// Builds the process description from five toggles read directly from the controls. When
        /// wire cut and side milling are both on and a combined text is configured, that text
        /// replaces the two separate ones. Through, avoid and lathe texts are then appended,
        /// repeats dropped and the parts joined by commas; wire cut plus lathe gives their two
        /// configured texts with one comma. An empty result leaves the existing description
        /// unchanged.
        /// </summary>
        private void AutoFillCraft()
        {
            var baseConfig = ConfigData.Config.DefaultElectrodeBaseConfig;
            var parts = new List<string>();

            bool wc = toggleWireCut.GetProperties().GetLogical("Value");
            bool nc = toggleNcSide.GetProperties().GetLogical("Value");
            bool xt = toggleXT.GetProperties().GetLogical("Value");
            bool ce = toggleCE.GetProperties().GetLogical("Value");
            bool bl = toggleBl.GetProperties().GetLogical("Value");

            // Without a configured combined text, the else branch adds each separate text that is
            // configured, so both can appear.
            if (wc && nc && !string.IsNullOrEmpty(baseConfig.SideMillingAndWireCutDefaultCraft))
            {
                parts.Add(baseConfig.SideMillingAndWireCutDefaultCraft);
            }
            else
            {
                if (wc && !string.IsNullOrEmpty(baseConfig.WireCutDefaultCraft)) parts.Add(baseConfig.WireCutDefaultCraft);
                if (nc && !string.IsNullOrEmpty(baseConfig.SideMillingDefaultCraft)) parts.Add(baseConfig.SideMillingDefaultCraft);
            }
            if (xt && !string.IsNullOrEmpty(baseConfig.ThroughMillingDefaultCraft)) parts.Add(baseConfig.ThroughMillingDefaultCraft);
            if (bl && !string.IsNullOrEmpty(baseConfig.AvoidMillingDefaultCraft)) parts.Add(baseConfig.AvoidMillingDefaultCraft);
            if (ce && !string.IsNullOrEmpty(baseConfig.LatheDefaultCraft)) parts.Add(baseConfig.LatheDefaultCraft);

            var result = string.Join(",", parts.Distinct().ToArray());
            if (!string.IsNullOrEmpty(result))
            {
                stringEleMakeCraft.GetProperties().SetString("WideValue", result);
            }
        }

        /// <summary>
        /// 根据材料重新计算材料规格的长和宽。
        /// </summary>
        /// <param name="material">材料名称</param>
        private void RecalculateMaterialSize(string material)
        {
            // Materials for which CreateElectrodeBase.CheckElectrodeGR returns true use the GR
            // offset, and others use the general offset. The offset is added on both sides, so
            // base length 50 with offset 5 gives material length 60; height is left to the
            // blank-height field.
            var baseConfig = ConfigData.Config.DefaultElectrodeBaseConfig;
            double offset = CreateElectrodeBase.CheckElectrodeGR(material) ? baseConfig.MaterialSizeUnilateralOffsetDistanceGR : baseConfig.MaterialSizeUnilateralOffsetDistance;
            double baseLength = doubleBaseLength.GetProperties().GetDouble("Value");
            double baseWidth = doubleBaseWidth.GetProperties().GetDouble("Value");
            double materialLength = baseLength + offset * 2;
            double materialWidth = baseWidth + offset * 2;
            doubleMatrialLength.GetProperties().SetDouble("Value", materialLength);
            doubleMatrialWidth.GetProperties().SetDouble("Value", materialWidth);
        }

        /// <summary>
        /// 上传电极材料清单
        /// </summary>
        /// <param name="modifiedElectrodes">本次被修改的电极信息集合</param>
        private void UploadElectrodeMaterialBill(List<ElectrodeInfoData> modifiedElectrodes)
        {
            // Uploads each mould's changed attributes, then merges them into the newest matching
            // local bill file. Electrodes whose Mould_ID is null or empty are skipped entirely.
            try
            {
                if (modifiedElectrodes == null || modifiedElectrodes.Count == 0)
                    return;

                AutomationServerConfig automationServerConfig = ConfigData.Config.DefaultAutomationServerConfig;

                Upload.UploadManager upload = new Upload.UploadManager();

                // Grouping by Mould_ID here is case-sensitive, unlike the delete targets.
                var groups = modifiedElectrodes
                    .Where(e => !string.IsNullOrEmpty(e.Attribute?.Mould_ID))
                    .GroupBy(e => e.Attribute.Mould_ID);

                foreach (var group in groups)
                {
                    string mouldId = group.Key;

                    var attributes = group
                        .Select(e => e.Attribute)
                        .ToList();

                    if (attributes.Count > 0)
                    {
                        // Each mould gets one UploadData holding that mould's attributes, and
                        // UploadBills runs once per group.
                        Upload.UploadData uploadData = new Upload.UploadData();
                        uploadData.ElectrodePropertys = attributes;
                        upload.UploadBills(uploadData);
                    }

                    // The local merge is separate from the upload, and any error in it is
                    // swallowed so the remaining moulds are still processed.
                    try
                    {
                        // The existing bill is looked up after the upload, by this group's mould
                        // ID.
                        var existingBill = TryLoadExistingBill(mouldId);
                        if (existingBill != null)
                        {
                            if (existingBill.ElectrodePropertys == null)
                                existingBill.ElectrodePropertys = new List<ElectrodeAttribute>();

                            foreach (var item in group)
                            {
                                // Entries match on Electorde_ID: a match is replaced in place,
                                // keeping its position, and a new ID is appended. The whole bill
                                // is then saved.
                                var existing = existingBill.ElectrodePropertys
                                    .FirstOrDefault(p => p.Electorde_ID == item.Attribute.Electorde_ID);
                                if (existing != null)
                                    existingBill.ElectrodePropertys[existingBill.ElectrodePropertys.IndexOf(existing)] = item.Attribute;
                                else
                                    existingBill.ElectrodePropertys.Add(item.Attribute);
                            }

                            LocalFileManager.SaveElectrodeMaterialBill(existingBill);
                        }
                    }
                    catch (Exception)
                    { }
                }
            }
            catch (Exception ex)
            {
                // An error outside the per-mould merge stops the remaining groups. It is shown
                // with the exception message and stack trace.
                theUI.NXMessageBox.Show("Upload", NXMessageBox.DialogType.Error,
                    EditElectrodeInformationRes.SyncElectrodeAttributeFailed + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the newest *.mat bill whose Mould_ID matches, from the directory that
        /// LocalFileManager derives from the displayed part. It returns null when there is no
        /// displayed part, no such directory, no matching bill or any error.
        /// </summary>
        private DormeTia.Server.ElectrodeMaterialBill TryLoadExistingBill(string mouldId)
        {
            try
            {
                Part part = NXOpen.Session.GetSession().Parts.Display;
                if (part == null)
                    return null;

                string stpPath = LocalFileManager.GetElectrodeOtherFilePath(
                    part.FullPath, part.JournalIdentifier, "");
                if (!Directory.Exists(stpPath))
                    return null;

                var files = Directory.GetFiles(stpPath, "*.mat");
                // Files are tried from most recently written to oldest, so the newest matching
                // bill wins.
                foreach (var matFile in files.OrderByDescending(f => File.GetLastWriteTime(f)))
                {
                    var bill = LocalFileManager.GetElectrodeMaterialBill(matFile);
                    if (bill != null && bill.Mould_ID == mouldId)
                        return bill;
                }
            }
            catch (Exception)
            { }

            return null;
        }
        #endregion


    }
}
