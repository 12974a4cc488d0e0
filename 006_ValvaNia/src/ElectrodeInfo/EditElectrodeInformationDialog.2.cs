/*
 * Runs an NX Block Styler dialog that lists the electrodes in Data.Electrodes in a one-column
 * tree, loads the attributes of the selected electrode into the form, and writes edited values
 * back onto that electrode's bodies. initialize_cb binds every block by its ID and fills the pick
 * lists from the electrode base configuration. dialogShown_cb builds the tree and records each
 * node's ElectrodeInfoData in eleMap. OnSelectCallback copies the first selected node's data into
 * the controls and highlights the selected bodies. buttonMtApply either writes the shared form
 * fields to every selected electrode, or fully saves a single one and moves on to the next node;
 * the shared Data object carries the toggle flags between these steps.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.ElectrodeBase;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static NXOpen.UF.UFObj;
using Group = NXOpen.BlockStyler.Group;
using Label = NXOpen.BlockStyler.Label;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// Uses theDialog and theUI from DialogBase and overrides its resource properties plus the
    /// initialize, update, apply, cancel and dialog-shown callbacks.
    /// </summary>
    public class EditElectrodeInformationDialog : DialogBase
    {
        /// <summary>
        /// Passed to TreeManager together with the tree, under the column definitions built in
        /// initTree; the column layout is saved through the manager on apply and on cancel.
        /// </summary>
        public const string customizeKey = "EditElectrodeInformationDialog-TreeControl";

        private EditElectrodeInformationData self;
        public EditElectrodeInformationData Data { get { return self; } set { self = value; } }
        /// <summary>
        /// Stays null until initTree runs in dialogShown_cb, which is why apply_cb, Cancel_cb and
        /// addElectrode reach it with the null-conditional operator.
        /// </summary>
        public TreeManager<Object> treeManager;
        /// <summary>
        /// Filled only in addElectrode, one entry per tree node the manager actually created; every
        /// selected node is later resolved to its electrode through the indexer.
        /// </summary>
        private Dictionary<Node, ElectrodeInfoData> eleMap;

        /// <summary>
        /// Fetched once in the constructor and used for body highlighting.
        /// </summary>
        private UFSession ufs;

        /// <summary>
        /// The electrode whose values are in the form: the data of the first selected node, or null
        /// when a node is deselected; showOnlyCurrent keeps this one visible and blanks the rest.
        /// </summary>
        private ElectrodeInfoData current;
        /// <summary>
        /// First node of the current selection; the Up/Down buttons step from it, and
        /// saveWindowData2Obj rewrites its tree text after a save.
        /// </summary>
        private Node lastSelectedNode;

        private List<Tag> hilightedBodys;

        /// <summary>
        /// Snapshot of all nodes selected at the last select event, rebuilt on each selection and
        /// cleared on deselection; highlighting and buttonMtApply both iterate it.
        /// </summary>
        private List<Node> multEditNodes;

        #region 控件声明

        /// <summary>
        /// Block fields are bound by ID in initialize_cb, and update_cb compares the changed block
        /// against them by reference to decide what to do.
        /// </summary>
        private ScrolledWindow scrolledWindow;
        private Tree tree_control0;
        private ScrolledWindow scrolledWindow1;
        private StringBlock stringEleID;
        private IntegerBlock integerLayer;
        private Table table;
        private Toggle toggleOnlyMouldID;
        private StringBlock stringMouldID;
        private Table table1;
        private Label label05;
        private Label label06;
        private Label label07;
        private Label label09;
        private DoubleBlock doubleBaseLength;
        private DoubleBlock doubleBaseWidth;
        private DoubleBlock doubleBaseHeight;
        private Label label010;
        private DoubleBlock doubleMatrialLength;
        private DoubleBlock doubleMatrialWidth;
        private DoubleBlock doubleMatrialHeight;
        private Table table6;
        private Label labelBaseDistance;
        private Label labelBaseDistance1;
        private IntegerBlock integerBlankHeight;
        private Table table2;
        private Label label013;
        private Label label011;
        private Label label012;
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
        private Label label014;
        private Toggle toggleJs;
        private Toggle toggleBl;
        private Toggle toggleXT;
        private Toggle toggleCE;
        private Label label0;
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
        private Group tabPage1;
        private Table table5;
        private Label label02;
        private Toggle toggleManualEDM;
        private Toggle toggleIsGapOffset;
        private Toggle toggleManualCheckPoint;
        private StringBlock stringToleranceTypeName;
        private StringBlock stringMeasuringNeedleName;
        private Group group;
        private Separator separator01;
        private Toggle toggleDisplaySeparately;
        private Button buttonMtApply;
        private Button buttonDown;
        private Button buttonUp;

        #endregion

        /// <summary>
        /// Only creates the collections and fetches the UF session; the blocks and the tree are
        /// populated later, in initialize_cb and dialogShown_cb.
        /// </summary>
        public EditElectrodeInformationDialog() : base()
        {
            eleMap = new Dictionary<Node, ElectrodeInfoData>();

            ufs = UFSession.GetUFSession();

            hilightedBodys = new List<Tag>();

            multEditNodes = new List<Node>();
        }


        #region IDialogHost 接口实现

        /// <summary>
        /// Supplies the embedded dialog layout bytes; the next property supplies the resource
        /// manager for the labels.
        /// </summary>
        protected override byte[] DlxResource { get { return PelvaLio.Properties.Resources.EditElectrodeInformationDialog; } }
        protected override System.Resources.ResourceManager DlxLableResource { get { return EditElectrodeInformationRes.ResourceManager; } }

        /// <summary>
        /// Every cast below throws if a block of that ID has a different type. The catch then shows
        /// the exception text, and the fields after the failing line stay unbound.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                buttonUp = (Button)theDialog.TopBlock.FindBlock("buttonUp");
                buttonDown = (Button)theDialog.TopBlock.FindBlock("buttonDown");
                scrolledWindow1 = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
                stringEleID = (StringBlock)theDialog.TopBlock.FindBlock("stringEleID");
                integerLayer = (IntegerBlock)theDialog.TopBlock.FindBlock("integerLayer");
                table = (Table)theDialog.TopBlock.FindBlock("table");
                toggleOnlyMouldID = (Toggle)theDialog.TopBlock.FindBlock("toggleOnlyMouldID");
                stringMouldID = (StringBlock)theDialog.TopBlock.FindBlock("stringMouldID");
                table1 = (Table)theDialog.TopBlock.FindBlock("table1");
                label05 = (Label)theDialog.TopBlock.FindBlock("label05");
                label06 = (Label)theDialog.TopBlock.FindBlock("label06");
                label07 = (Label)theDialog.TopBlock.FindBlock("label07");
                label09 = (Label)theDialog.TopBlock.FindBlock("label09");
                doubleBaseLength = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleBaseLength");
                doubleBaseWidth = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleBaseWidth");
                doubleBaseHeight = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleBaseHeight");
                label010 = (Label)theDialog.TopBlock.FindBlock("label010");
                doubleMatrialLength = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleMatrialLength");
                doubleMatrialWidth = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleMatrialWidth");
                doubleMatrialHeight = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleMatrialHeight");
                table6 = (Table)theDialog.TopBlock.FindBlock("table6");
                labelBaseDistance = (Label)theDialog.TopBlock.FindBlock("labelBaseDistance");
                labelBaseDistance1 = (Label)theDialog.TopBlock.FindBlock("labelBaseDistance1");
                integerBlankHeight = (IntegerBlock)theDialog.TopBlock.FindBlock("integerBlankHeight");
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
                label014 = (Label)theDialog.TopBlock.FindBlock("label014");
                toggleJs = (Toggle)theDialog.TopBlock.FindBlock("toggleJs");
                toggleBl = (Toggle)theDialog.TopBlock.FindBlock("toggleBl");
                toggleXT = (Toggle)theDialog.TopBlock.FindBlock("toggleXT");
                toggleCE = (Toggle)theDialog.TopBlock.FindBlock("toggleCE");
                label0 = (Label)theDialog.TopBlock.FindBlock("label0");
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
                tabPage1 = (Group)theDialog.TopBlock.FindBlock("tabPage1");
                table5 = (Table)theDialog.TopBlock.FindBlock("table5");
                label02 = (Label)theDialog.TopBlock.FindBlock("label02");
                toggleManualEDM = (Toggle)theDialog.TopBlock.FindBlock("toggleManualEDM");
                toggleIsGapOffset = (Toggle)theDialog.TopBlock.FindBlock("toggleIsGapOffset");
                toggleManualCheckPoint = (Toggle)theDialog.TopBlock.FindBlock("toggleManualCheckPoint");
                stringToleranceTypeName = (StringBlock)theDialog.TopBlock.FindBlock("stringToleranceTypeName");
                stringMeasuringNeedleName = (StringBlock)theDialog.TopBlock.FindBlock("stringMeasuringNeedleName");
                separator01 = (Separator)theDialog.TopBlock.FindBlock("separator01");
                toggleDisplaySeparately = (Toggle)theDialog.TopBlock.FindBlock("toggleDisplaySeparately");
                buttonMtApply = (Button)theDialog.TopBlock.FindBlock("buttonMtApply");

                // Registered here before the tree has any nodes; the nodes are only added in
                // initTree, after the dialog is shown.
                tree_control0.SetOnSelectHandler(OnSelectCallback);

                //默认都可编辑
                stringEleID.Enable = true;
                integerLayer.Enable = true;
                //X,Y,Z向尺寸都不可编辑
                useRough.Enable = true;
                useSemiFinish.Enable = true;
                useFine.Enable = true;
                // Material height is not typed directly: update_cb recomputes it from
                // integerBlankHeight plus the base height. The base sizes are only displayed from
                // the Specs attribute.
                doubleMatrialHeight.Enable = false;
                doubleBaseLength.Enable = false;
                doubleBaseWidth.Enable = false;
                doubleBaseHeight.Enable = false;

                // Runs only after all blocks are bound, because it writes the ListItems of several
                // of them.
                initPropertys();
            }
            catch (Exception ex)
            {
                // Any failure during binding is reported in an error box rather than propagated
                // out of the callback.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

        }

        /// <summary>
        /// 设置一些控件的选项值
        /// </summary>
        private void initPropertys()
        {
            // Each pick list is built the same way: the configured text is split on ';' or ','
            // with empty pieces dropped, duplicates are skipped in first-seen order, and the
            // result becomes the block's ListItems. For example "Cu;Gr,Cu" yields Cu, Gr.
            var configData = ConfigData.Config.DefaultElectrodeBaseConfig;
            var list = new List<string>();

            list.Clear();
            //电极公差
            foreach (var item in configData.ElectrodeToleranceTemplates)
            {
                // Tolerance template names that are empty or repeated are skipped, so each name is
                // offered once.
                if (string.IsNullOrEmpty(item.Name) || list.Contains(item.Name))
                    continue;
                list.Add(item.Name);
            }
            stringToleranceTypeName.GetProperties().SetStrings("ListItems", list.ToArray());



            //材料
            list.Clear();
            // One material list is built here and offered to all three machining stages.
            foreach (var item in ConfigData.Config.DefaultElectrodeBaseConfig.ElectrodeMaterialsBaseInformation.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || list.Contains(item))
                    continue;
                list.Add(item);
            }

            // Three separate ToArray copies are passed, so the later Clear of list does not affect
            // the items already handed to the blocks.
            stringRoughMaterials.GetProperties().SetStrings("ListItems", list.ToArray());
            stringSemiFinishMaterials.GetProperties().SetStrings("ListItems", list.ToArray());
            stringFinishMaterials.GetProperties().SetStrings("ListItems", list.ToArray());

            //方向模式
            list.Clear();
            foreach (var item in configData.OrbitModeBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || list.Contains(item))
                    continue;
                list.Add(item);
            }
            stringOrbitMode.GetProperties().SetStrings("ListItems", list.ToArray());


            //加工方法
            list.Clear();
            foreach (var item in configData.ProcessingMethodBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || list.Contains(item))
                    continue;
                list.Add(item);
            }
            stringProcessingMethod.GetProperties().SetStrings("ListItems", list.ToArray());

            //电极形状分类
            list.Clear();
            foreach (var item in configData.ShapeCategoryBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || list.Contains(item))
                    continue;
                list.Add(item);
            }
            stringShapeCategory.GetProperties().SetStrings("ListItems", list.ToArray());


            //表面粗糙度
            list.Clear();
            foreach (var item in configData.RoughnesBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || list.Contains(item))
                    continue;
                list.Add(item);
            }
            stringRoughness.GetProperties().SetStrings("ListItems", list.ToArray());


            //测针
            list = ConfigData.Config.BasicProbeStylus.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // Unlike the other lists, this one is not deduplicated. The blank entry at index 0
            // lets the stylus be left unset.
            list.Insert(0, "");
            stringMeasuringNeedleName.GetProperties().SetStrings("ListItems", list.ToArray());

            //铜公尺寸
            list.Clear();
            // The enum block is later set and read by index, cast directly to and from
            // DesignOffsetEnums (see updateCurrentState and setFormcurrentProperty). So the
            // labels, listed here in Enum.GetValues order, line up with the members only when they
            // are numbered 0, 1, 2… in that order.
            var all = typeof(DesignOffsetEnums);
            foreach (var item in Enum.GetValues(all))
            {
                // The label for each member comes from PubClass.GetItemDispName applied to the
                // member's field, looked up by the member's name.
                var name = PubClass.GetItemDispName(all.GetField(item.ToString()));
                list.Add(name);
            }
            enumDesignGapType.GetProperties().SetEnumMembers("Value", list.ToArray());
        }

        /// <summary>
        /// Selection handler for the tree. On select, it rebuilds multEditNodes from all selected
        /// nodes, loads the first node's electrode into the form, locks the per-electrode fields
        /// when more than one node is selected, and highlights every selected electrode. On
        /// deselect, it unhighlights, clears the form context and locks those fields. Both paths
        /// end by reapplying the separate-display blanking.
        /// </summary>
        public void OnSelectCallback(Tree tree, Node node, int columnID, bool selected)
        {
            if (selected)
            {
                multEditNodes.Clear();

                // The edit panel and the Up/Down arrows are usable only while a node is selected;
                // the deselect branch turns them off again.
                scrolledWindow1.GetProperties().SetLogical("Enable", true);
                buttonUp.GetProperties().SetLogical("Enable", true);
                buttonDown.GetProperties().SetLogical("Enable", true);

                var ns = tree.GetSelectedNodes();
                if (ns != null && ns.Length > 0)
                {
                    multEditNodes.AddRange(ns);
                    // Only the first node returned by GetSelectedNodes feeds the form. With
                    // several nodes selected, the form shows that electrode's values, and a
                    // multi-apply copies them to the others.
                    lastSelectedNode = multEditNodes[0];
                    current = eleMap[lastSelectedNode];
                    updateCurrentState(current);
                    // Passing true locks the electrode ID, layer and the two size tables. For
                    // example, with two nodes selected, ns.Length > 1 is true, so those fields are
                    // disabled; with one node they stay editable.
                    initInfo0(ns.Length>1);
                }

                hilightBody(selected);
            }
            else
            {

                scrolledWindow1.GetProperties().SetLogical("Enable", false);
                buttonUp.GetProperties().SetLogical("Enable", false);
                buttonDown.GetProperties().SetLogical("Enable", false);

                current = null;
                lastSelectedNode = null;

                // With nothing selected, the per-electrode fields are locked just as for a
                // multi-selection.
                initInfo0(true);

                // Highlight removal must run before multEditNodes is cleared on the next line;
                // otherwise there would be no nodes left to unhighlight.
                hilightBody(selected);
                multEditNodes.Clear();
            }
            showOnlyCurrent();
            
        }

        /// <summary>
        /// Turns the NX highlight on (1) or off (0) for every body of every electrode in
        /// multEditNodes, so it only affects the nodes recorded at the last selection.
        /// </summary>
        private void hilightBody(bool selected)
        {
            int state = 0;
            if(selected)
            {
                state = 1;
            }
            else
            {
                state = 0;
            }
            foreach (var node in multEditNodes)
            {
                var data = eleMap[node];
                foreach (var body in data.Graphic.Bodys)
                {
                    // Highlight is set per body tag through the UF display API; an electrode with
                    // several bodies is highlighted body by body.
                    ufs.Disp.SetHighlight(body.Tag, state);
                }
            }
        }

        /// <summary>
        /// 设置一些编辑情况
        /// </summary>
        private void initInfo0(bool selected)
        {
            //电极编号相关的都不可编辑
            stringEleID.GetProperties().SetLogical("Enable", !selected);
            // The flag is true for a multi-selection or for no selection. In those cases the
            // electrode ID, layer, table1 and table6 become read-only, and they are editable only
            // when exactly one node is selected.
            integerLayer.GetProperties().SetLogical("Enable", !selected);

            table1.GetProperties().SetLogical("Enable", !selected);

            table6.GetProperties().SetLogical("Enable", !selected);
        }

        /// <summary>
        /// Copies one electrode into every form field. It also writes back into
        /// obj.Graphic.ElectrodeLayer and into the Data flags, so calling it is not read-only.
        /// </summary>
        private void updateCurrentState(ElectrodeInfoData obj)
        {
            var configData = ConfigData.Config.DefaultElectrodeBaseConfig;

            //自动命名识别码（标签）
            stringEleID.GetProperties().SetString("Value", obj.Attribute.Electorde_ID);
            stringMouldID.GetProperties().SetString("Value", obj.Attribute.Mould_ID);

            // Reads the layer from the first body, so the electrode needs at least one body. That
            // layer becomes the electrode's recorded layer and the value shown in the layer field.
            var layer = obj.Graphic.Bodys[0].Layer;
            obj.Graphic.ElectrodeLayer = layer;
            integerLayer.GetProperties().SetInteger("Value", layer);

            var length = 0.0;
            var width = 0.0;
            var height = 0.0;
            // Material_Spec is expected as "L*W*H", the same format saveWindowData2Obj writes. For
            // example, "60*40*50" shows 60, 40 and 50. A part that fails to parse shows 0. With
            // any count other than three parts, the blocks keep their previous values and height
            // stays 0.
            var materialSpec = obj.Attribute.Material_Spec.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
            if (materialSpec.Length == 3)
            {
                double.TryParse(materialSpec[0], out length);
                double.TryParse(materialSpec[1], out width);
                double.TryParse(materialSpec[2], out height);
                doubleMatrialLength.GetProperties().SetDouble("Value", length);
                doubleMatrialWidth.GetProperties().SetDouble("Value", width);
                doubleMatrialHeight.GetProperties().SetDouble("Value", height);
            }

            var baseX = 0.0;
            var baseY = 0.0;
            var baseZ = 0.0;
            // Specs holds the base size in the same "X*Y*Z" format, and it fills the read-only
            // base fields under the same three-part rule.
            var specs = obj.Attribute.Specs.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries);

            if (specs.Length == 3)
            {
                double.TryParse(specs[0], out baseX);
                double.TryParse(specs[1], out baseY);
                double.TryParse(specs[2], out baseZ);
                doubleBaseLength.GetProperties().SetDouble("Value", baseX);
                doubleBaseWidth.GetProperties().SetDouble("Value", baseY);
                doubleBaseHeight.GetProperties().SetDouble("Value", baseZ);
            }

            // The material list is rebuilt exactly as in initPropertys. Its first entry is the
            // default for any stage whose stored material is empty; with an empty list, that
            // default is null.
            var names = new List<string>();
            //电极材料
            names.Clear();
            foreach (var item in configData.ElectrodeMaterialsBaseInformation.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || names.Contains(item))
                    continue;
                names.Add(item);
            }
            if (!string.IsNullOrEmpty(obj.Attribute.Rough_Materials))
            {
                stringRoughMaterials.GetProperties().SetString("Value", obj.Attribute.Rough_Materials);
            }
            else
            {
                stringRoughMaterials.GetProperties().SetString("Value", names.FirstOrDefault());
            }
            if (!string.IsNullOrEmpty(obj.Attribute.Semi_Finish_Materials))
            {
                stringSemiFinishMaterials.GetProperties().SetString("Value", obj.Attribute.Semi_Finish_Materials);
            }
            else
            {
                stringSemiFinishMaterials.GetProperties().SetString("Value", names.FirstOrDefault());
            }
            if (!string.IsNullOrEmpty(obj.Attribute.Fine_Materials))
            {
                stringFinishMaterials.GetProperties().SetString("Value", obj.Attribute.Fine_Materials);
            }
            else
            {
                stringFinishMaterials.GetProperties().SetString("Value", names.FirstOrDefault());
            }

            //粗加
            var rCount = obj.Attribute.Rough_Count;
            RoughCount.GetProperties().SetInteger("Value", rCount);
            var fCount = obj.Attribute.Semi_Finish_Count;
            SemiFinishCount.GetProperties().SetInteger("Value", fCount);
            var iCount = obj.Attribute.Fine_Count;
            FinishCount.GetProperties().SetInteger("Value", iCount);

            var r = obj.Attribute.Rough_Gap;
            RoughGap.GetProperties().SetDouble("Value", r);
            var f = obj.Attribute.Semi_Finish_Gap;
            SemiFinishGap.GetProperties().SetDouble("Value", f);
            var fi = obj.Attribute.Fine_Gap;
            FinishGap.GetProperties().SetDouble("Value", fi);

            // The blank height prompt is material height minus base height, truncated toward zero.
            // For example, 50 − 32.6 = 17.4 shows as 17. If Material_Spec did not split into three
            // parts, height is 0, and a base of 32.6 gives (int)(−32.6) = −32.
            var baseZPrompt = (int)(height - baseZ);
            integerBlankHeight.GetProperties().SetInteger("Value", baseZPrompt);

            // The three remark texts go through WideValue, and setFormcurrentProperty reads them
            // back the same way.
            stringNCRemark.GetProperties().SetString("WideValue", obj.Attribute.Processing_Remarks);
            stringEDMRemark.GetProperties().SetString("WideValue", obj.Attribute.EDM_Remarks);
            stringEleMakeCraft.GetProperties().SetString("WideValue", obj.Attribute.Process_Description);


            // A stage counts as used when its stored count is above zero, so a count of 0 loads
            // with that stage's toggle off.
            Data.UseRough = obj.Attribute.Rough_Count > 0;
            Data.UseSemiFinish = obj.Attribute.Semi_Finish_Count > 0;
            Data.UseFine = obj.Attribute.Fine_Count > 0;

            useRough.GetProperties().SetLogical("Value", Data.UseRough);
            useSemiFinish.GetProperties().SetLogical("Value", Data.UseSemiFinish);
            useFine.GetProperties().SetLogical("Value", Data.UseFine);

            // All twelve process toggles are cleared first, so ticks from the electrode shown
            // before do not carry over; only the remark tokens below switch them back on.
            toggleWireCut.GetProperties().SetLogical("Value", false);
            toggleNcSide.GetProperties().SetLogical("Value", false);
            toggleCc.GetProperties().SetLogical("Value", false);
            toggleFitFace.GetProperties().SetLogical("Value", false);
            toggleJs.GetProperties().SetLogical("Value", false);
            toggleBl.GetProperties().SetLogical("Value", false);
            toggleXT.GetProperties().SetLogical("Value", false);
            toggleCE.GetProperties().SetLogical("Value", false);
            toggleJM.GetProperties().SetLogical("Value", false);
            toggleWM.GetProperties().SetLogical("Value", false);
            toggleKZ.GetProperties().SetLogical("Value", false);
            toggleQJ.GetProperties().SetLogical("Value", false);


            // Remarks is a comma-separated list of the CreateElectrodeBaseRes strings, the inverse
            // of setSettingData2Remark. Each matching token sets both the Data flag and its
            // toggle, and tokens matching none of the twelve are ignored.
            var Remarks = obj.Attribute.Remarks.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (var item in Remarks)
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


            // The gap template named DefaultElectrodeGapTemplateName is cloned if it exists;
            // otherwise the first configured template is used. Its defaults fill roughness, orbit
            // mode, shape category and processing method when the electrode's own value is empty.
            var g = configData.ElectrodeGapTemplates.Where(g1 =>
            g1.Name == configData.DefaultElectrodeGapTemplateName).FirstOrDefault();

            ElectrodeGapTemplate gapTemplate = null;

            if (g != null)
            {
                gapTemplate = g.Clone() as ElectrodeGapTemplate;
            }
            else
            {
                gapTemplate = configData.ElectrodeGapTemplates.FirstOrDefault();
            }

            //表面粗糙度
            if (!string.IsNullOrEmpty(obj.Attribute.Surface_Roughness))
            {
                stringRoughness.GetProperties().SetString("WideValue", obj.Attribute.Surface_Roughness);
            }
            else
            {
                stringRoughness.GetProperties().SetString("WideValue", gapTemplate.DefaultRoughnes);
            }

            //方向模式
            if (!string.IsNullOrEmpty(obj.Attribute.Shake_Method))
            {
                stringOrbitMode.GetProperties().SetString("WideValue", obj.Attribute.Shake_Method);
            }
            else
            {
                stringOrbitMode.GetProperties().SetString("WideValue", gapTemplate.DefaultOrbitMode);
            }

            //电极分类
            if (!string.IsNullOrEmpty(obj.Attribute.Electrode_Shape))
            {
                stringShapeCategory.GetProperties().SetString("WideValue", obj.Attribute.Electrode_Shape);
            }
            else
            {
                stringShapeCategory.GetProperties().SetString("WideValue", gapTemplate.DefaultShapeCategory);
            }

            //加工方法
            if (!string.IsNullOrEmpty(obj.Attribute.Processing_Method))
            {
                stringProcessingMethod.GetProperties().SetString("WideValue", obj.Attribute.Processing_Method);
            }
            else
            {
                stringProcessingMethod.GetProperties().SetString("WideValue", gapTemplate.DefaultProcessingMethod);
            }

            // EDM height, processing area and design gap type are shown as stored, without any
            // fallback to defaults.
            doubleEDMHeight.GetProperties().SetDouble("Value", obj.Attribute.EDM_Remaining_Height);
            doubleDimension.GetProperties().SetDouble("Value", obj.Attribute.Processing_Area);
            // The enum is shown by index, which is the integer value of the stored
            // DesignOffsetEnums.
            enumDesignGapType.GetProperties().SetEnum("Value", (int)obj.Attribute.Design_Gap_Type);


            stringToleranceTypeName.GetProperties().SetString("WideValue", obj.Attribute.Tolerance_Type);

            stringMeasuringNeedleName.GetProperties().SetString("WideValue", obj.Attribute.Probe_Stylus);

            toggleManualEDM.GetProperties().SetLogical("Value", obj.Attribute.Manual_Processing);

            toggleIsGapOffset.GetProperties().SetLogical("Value", obj.Attribute.Gap_Offset_Body);

            toggleManualCheckPoint.GetProperties().SetLogical("Value", obj.Attribute.Manual_Check_Point);

            // Any text left in the base distance label from an earlier electrode is cleared.
            labelBaseDistance.GetProperties().SetString("Label", string.Empty);
        }

        /// <summary>
        /// Reads the form back into obj.Attribute and the Data flags. It never writes the electrode
        /// ID, Material_Spec or layer, so a multi-apply leaves each electrode's identity and size
        /// alone. In mould-ID-only mode it writes just Mould_ID and returns, leaving every other
        /// attribute as it was.
        /// </summary>
        private void setFormcurrentProperty(ElectrodeInfoData obj)
        {
            Data.OnlyMouldID = toggleOnlyMouldID.GetProperties().GetLogical("Value");
            if (Data.OnlyMouldID)
            {
                obj.Attribute.Mould_ID = stringMouldID.GetProperties().GetString("Value");
                return;
            }

            Data.UseRough = useRough.GetProperties().GetLogical("Value");
            Data.UseSemiFinish = useSemiFinish.GetProperties().GetLogical("Value");
            Data.UseFine = useFine.GetProperties().GetLogical("Value");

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

            obj.Attribute.Rough_Materials = stringRoughMaterials.GetProperties().GetString("Value");
            obj.Attribute.Semi_Finish_Materials = stringSemiFinishMaterials.GetProperties().GetString("Value");
            obj.Attribute.Fine_Materials = stringFinishMaterials.GetProperties().GetString("Value");

            obj.Attribute.Rough_Count = RoughCount.GetProperties().GetInteger("Value");
            obj.Attribute.Semi_Finish_Count = SemiFinishCount.GetProperties().GetInteger("Value");
            obj.Attribute.Fine_Count = FinishCount.GetProperties().GetInteger("Value");
            // Gaps are taken from the form only for object types other than 精光铜 and 非加工单元. For
            // those two types, the stored gap attributes keep their values.
            if (obj.Attribute.Object_Type != ObjectTypeEnum.精光铜 && obj.Attribute.Object_Type != ObjectTypeEnum.非加工单元)
            {
                obj.Attribute.Rough_Gap = RoughGap.GetProperties().GetDouble("Value");
                obj.Attribute.Semi_Finish_Gap = SemiFinishGap.GetProperties().GetDouble("Value");
                obj.Attribute.Fine_Gap = FinishGap.GetProperties().GetDouble("Value");

                // A stage whose toggle is off has its gap forced to 0, even if the gap field still
                // holds a number.
                obj.Attribute.Rough_Gap = Data.UseRough ? obj.Attribute.Rough_Gap : 0;
                obj.Attribute.Semi_Finish_Gap = Data.UseSemiFinish ? obj.Attribute.Semi_Finish_Gap : 0;
                obj.Attribute.Fine_Gap = Data.UseFine ? obj.Attribute.Fine_Gap : 0;
            }


            // Disabled stages also get count 0 and an empty material. For example, with useFine
            // off and FinishCount at 2, Fine_Count is saved as 0. This is the inverse of the count
            // > 0 rule that updateCurrentState uses to set the toggles.
            obj.Attribute.Fine_Count = Data.UseFine ? obj.Attribute.Fine_Count : 0;
            obj.Attribute.Fine_Materials = Data.UseFine ? obj.Attribute.Fine_Materials : String.Empty;
            obj.Attribute.Rough_Count = Data.UseRough ? obj.Attribute.Rough_Count : 0;
            obj.Attribute.Rough_Materials = Data.UseRough ? obj.Attribute.Rough_Materials : String.Empty;
            obj.Attribute.Semi_Finish_Count = Data.UseSemiFinish ? obj.Attribute.Semi_Finish_Count : 0;
            obj.Attribute.Semi_Finish_Materials = Data.UseSemiFinish ? obj.Attribute.Semi_Finish_Materials : String.Empty;

            obj.Attribute.Processing_Remarks = stringNCRemark.GetProperties().GetString("WideValue");
            obj.Attribute.EDM_Remarks = stringEDMRemark.GetProperties().GetString("WideValue");
            obj.Attribute.Process_Description = stringEleMakeCraft.GetProperties().GetString("WideValue");


            // These four values are saved exactly as typed or picked; the template defaults only
            // apply when the form is loaded.
            obj.Attribute.Surface_Roughness = stringRoughness.GetProperties().GetString("WideValue");
            obj.Attribute.Shake_Method = stringOrbitMode.GetProperties().GetString("WideValue");
            obj.Attribute.Electrode_Shape = stringShapeCategory.GetProperties().GetString("WideValue");
            obj.Attribute.Processing_Method = stringProcessingMethod.GetProperties().GetString("WideValue");


            obj.Attribute.EDM_Remaining_Height = doubleEDMHeight.GetProperties().GetDouble("Value");
            obj.Attribute.Processing_Area = doubleDimension.GetProperties().GetDouble("Value");
            // The enum index is cast straight back to DesignOffsetEnums, which matches the
            // index-based SetEnum used when loading.
            obj.Attribute.Design_Gap_Type = (DesignOffsetEnums)enumDesignGapType.GetProperties().GetEnum("Value");


            obj.Attribute.Tolerance_Type = stringToleranceTypeName.GetProperties().GetString("WideValue");
            obj.Attribute.Probe_Stylus = stringMeasuringNeedleName.GetProperties().GetString("WideValue");
            obj.Attribute.Manual_Processing = toggleManualEDM.GetProperties().GetLogical("Value");
            obj.Attribute.Gap_Offset_Body = toggleIsGapOffset.GetProperties().GetLogical("Value");
            obj.Attribute.Manual_Check_Point = toggleManualCheckPoint.GetProperties().GetLogical("Value");

            // Must come after the flags are read from the toggles above, because the remark string
            // is rebuilt entirely from those Data flags.
            obj.Attribute.Remarks = setSettingData2Remark();
        }

        /// <summary>
        /// Commits an electrode to the part. It stamps UploadDate with the current time, then for
        /// each body writes the attributes, renames the body to Electorde_ID and moves it to
        /// Graphic.ElectrodeLayer. Both apply paths end here, so these three values must already be
        /// final.
        /// </summary>
        private void changeAttribute(ElectrodeInfoData obj)
        {

            //绑定UploadDate
            obj.UploadDate = DateTime.Now;

            //将redate写入参数
            foreach (var body in obj.Graphic.Bodys)
            {
                //写入电极属性
                PropertyTool.SetProperty(obj.Attribute, body);
                //更名
                UFSession.GetUFSession().Obj.SetName(body.Tag, obj.Attribute.Electorde_ID);
                //将模坯层写入参数
                UFSession.GetUFSession().Obj.SetLayer(body.Tag, obj.Graphic.ElectrodeLayer);
            }

        }

        /// <summary>
        /// Full save for a single electrode. It writes the material size, electrode ID and layer
        /// categories first, then the shared fields, then commits to the bodies. The order matters:
        /// ID and ElectrodeLayer are set before changeAttribute renames the bodies and moves them.
        /// Mould-ID-only mode still saves these three values, because the early return is in
        /// setFormcurrentProperty.
        /// </summary>
        private void saveWindowData2Obj(ElectrodeInfoData obj)
        {
            var baseX = doubleMatrialLength.GetProperties().GetDouble("Value");
            var baseY = doubleMatrialWidth.GetProperties().GetDouble("Value");
            var baseZ = doubleMatrialHeight.GetProperties().GetDouble("Value");
            // Written in the "L*W*H" form that updateCurrentState parses. For example, 60, 40 and
            // 50 are saved as "60*40*50".
            obj.Attribute.Material_Spec = string.Format("{0}*{1}*{2}", baseX, baseY, baseZ);
            obj.Attribute.Electorde_ID = stringEleID.GetProperties().GetString("Value");
            var layer = integerLayer.GetProperties().GetInteger("Value");
            // The layer's categories are rebuilt as: the electrode's ElectrodeId, then
            // ElectrodeBase for 铜公 or MouldBlank for any other type, then DefaultFiguration.
            var layerList = new List<string>() {
                obj.ElectrodeId
            };

            if (obj.Attribute.Object_Type == ObjectTypeEnum.铜公)
            {
                layerList.Add(LayerCategoriesType.ElectrodeBase.ToString());
            }
            else
            {
                layerList.Add(LayerCategoriesType.MouldBlank.ToString());
            }

            layerList.Add(LayerCategoriesType.DefaultFiguration.ToString());

            // The existing categories of the layer are removed first, then one category is created
            // per name in the list above.
            CreateElectrodeBase.DeletelayerCategories(layer);
            foreach (var str in layerList)
            {
                CreateElectrodeBase.CreateLayerCategories(layer, str);
            }

            //重设电极层
            obj.Graphic.ElectrodeLayer = layer;
            // Column 0 shows the electrode ID, so the node text is refreshed to the value just
            // saved.
            lastSelectedNode.SetColumnDisplayText(0, obj.Attribute.Electorde_ID);

            //写参数
            setFormcurrentProperty(obj);
            this.changeAttribute(obj);
        }

        /// <summary>
        /// 将界面状态转换成设置字符串
        /// </summary>
        /// <returns></returns>
        private string setSettingData2Remark()
        {
            var list = new List<string>();

            if (Data.IsWireCut)
            {
                list.Add(CreateElectrodeBaseRes.Wire_Cut);
            }
            if (Data.IsSideMilligng)
            {
                list.Add(CreateElectrodeBaseRes.Side_Milling);
            }
            if (Data.IsSmooth)
            {
                list.Add(CreateElectrodeBaseRes.Smooth);
            }
            if (Data.IsLathe)
            {
                list.Add(CreateElectrodeBaseRes.Lathe);
            }
            if (Data.IsLettering)
            {
                list.Add(CreateElectrodeBaseRes.Lettering);
            }
            if (Data.IsInsertIt)
            {
                list.Add(CreateElectrodeBaseRes.Insert_It);
            }
            if (Data.IsFitFace)
            {
                list.Add(CreateElectrodeBaseRes.Fit_Face);
            }
            if (Data.IsTexture)
            {
                list.Add(CreateElectrodeBaseRes.Texture);
            }
            if (Data.IsThrough)
            {
                list.Add(CreateElectrodeBaseRes.Mill_Through);
            }
            if (Data.IsClearCorner)
            {
                list.Add(CreateElectrodeBaseRes.Clear_Corner);
            }
            if (Data.IsAvoid)
            {
                list.Add(CreateElectrodeBaseRes.Avoid);
            }
            if (Data.IsMirrorFace)
            {
                list.Add(CreateElectrodeBaseRes.Mirror_Face);
            }

            if (list.Count > 0)
            {
                return string.Join(",", list.ToArray());
            }

            return String.Empty;
        }




        /// <summary>
        /// Routes each block change by reference comparison, and most blocks need no action. Only
        /// the mould-ID toggle, the two material size checks, blank height, rough material, the
        /// remark pickers, the arrows, the display toggle and the apply button do anything.
        /// Exceptions are shown in an error box, and the callback then returns 0.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == stringEleID)
                {
                }
                else if (block == integerLayer)
                {
                }
                else if (block == toggleOnlyMouldID)
                {
                    // In mould-ID-only mode the stage table and the tab pages are disabled and
                    // only the mould ID is editable. setFormcurrentProperty then saves nothing but
                    // Mould_ID.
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
                    // Material length may not be smaller than the base length. For example, base
                    // 40 and material 38 give the warning and a return of −1 instead of 0.
                    var oldLength = doubleBaseLength.GetProperties().GetDouble("Value");
                    var length = doubleMatrialLength.GetProperties().GetDouble("Value");
                    if (length < oldLength)
                    {
                        theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.The_material_size_L_shall_not_be_less_than_the_datum_base_size);
                        return -1;
                    }
                }
                else if (block == doubleMatrialWidth)
                {
                    // Same rule for width: material width must be at least the base width.
                    var oldWidth = doubleBaseWidth.GetProperties().GetDouble("Value");
                    var width = doubleMatrialWidth.GetProperties().GetDouble("Value");
                    if (width < oldWidth)
                    {
                        theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.The_material_size_W_shall_not_be_less_than_the_datum_base_size);
                        return -1;
                    }
                }
                else if (block == doubleMatrialHeight)
                {
                }
                else if (block == labelBaseDistance)
                {
                }
                else if (block == labelBaseDistance1)
                {
                }
                else if (block == integerBlankHeight)
                {
                    var blankZ = integerBlankHeight.GetProperties().GetInteger("Value");
                    var baseZ = doubleBaseHeight.GetProperties().GetDouble("Value");
                    // Inverse of the prompt shown on selection: material height = blank height +
                    // base height, rounded up to an integer; e.g. blank 17 and base 32.6 give
                    // 49.6, stored as 50. Rounding up makes a round trip with the truncated prompt
                    // land at the original blank height for fractional bases.
                    var z = (int)Math.Ceiling(blankZ + baseZ);
                    // Writes into the disabled material height block; saveWindowData2Obj later
                    // reads that block into Material_Spec.
                    doubleMatrialHeight.GetProperties().SetDouble("Value", z);
                }
                else if (block == useRough)
                {

                }
                else if (block == stringRoughMaterials)
                {
                    // Picking a rough material copies it into semi-finish and finish. Those two
                    // blocks have no handler of their own, so they can still be changed separately
                    // afterwards.
                    var rmaterials = stringRoughMaterials.GetProperties().GetString("Value");
                    stringSemiFinishMaterials.GetProperties().SetString("Value", rmaterials);
                    stringFinishMaterials.GetProperties().SetString("Value", rmaterials);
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
                }
                else if (block == FinishCount)
                {
                }
                else if (block == FinishGap)
                {
                }
                else if (block == toggleWireCut)
                {
                }
                else if (block == toggleNcSide)
                {
                }
                else if (block == toggleCc)
                {
                }
                else if (block == toggleFitFace)
                {
                }
                else if (block == toggleJs)
                {
                }
                else if (block == toggleBl)
                {
                }
                else if (block == toggleXT)
                {
                }
                else if (block == toggleCE)
                {
                }
                else if (block == toggleJM)
                {
                }
                else if (block == toggleWM)
                {
                }
                else if (block == toggleKZ)
                {
                }
                else if (block == toggleQJ)
                {
                }
                else if (block == buttonSelectNc)
                {
                    // The current text is passed to the remark picker. The result replaces it only
                    // when non-empty, so an empty return keeps the existing remark.
                    var old = stringNCRemark.GetProperties().GetString("WideValue");
                    var ret = ElectrodeRemark.GetRemark(RemarkTypeEnum.NC, old);
                    if (!string.IsNullOrEmpty(ret))
                    {
                        stringNCRemark.GetProperties().SetString("WideValue", ret);
                    }
                }
                else if (block == stringNCRemark)
                {

                }
                else if (block == buttonSelectEDM)
                {
                    var old = stringEDMRemark.GetProperties().GetString("WideValue");
                    var ret = ElectrodeRemark.GetRemark(RemarkTypeEnum.EDM, old);
                    if (!string.IsNullOrEmpty(ret))
                    {
                        stringEDMRemark.GetProperties().SetString("WideValue", ret);
                    }
                }
                else if (block == stringEDMRemark)
                {

                }
                else if (block == buttonSelectMakeCraft)
                {
                    var old = stringEleMakeCraft.GetProperties().GetString("WideValue");
                    var ret = ElectrodeRemark.GetRemark(RemarkTypeEnum.Craft, old);
                    if (!string.IsNullOrEmpty(ret))
                    {
                        stringEleMakeCraft.GetProperties().SetString("WideValue", ret);
                    }
                }
                else if (block == stringEleMakeCraft)
                {

                }
                else if (block == stringRoughness)
                {
                }
                else if (block == stringOrbitMode)
                {

                }
                else if (block == stringShapeCategory)
                {

                }
                else if (block == stringProcessingMethod)
                {

                }
                else if (block == doubleEDMHeight)
                {
                }
                else if (block == doubleDimension)
                {

                }
                else if (block == enumDesignGapType)
                {

                }
                else if (block == toggleManualEDM)
                {

                }
                else if (block == toggleIsGapOffset)
                {

                }
                else if (block == toggleManualCheckPoint)
                {

                }
                else if (block == stringToleranceTypeName)
                {

                }
                else if (block == stringMeasuringNeedleName)
                {

                }
                else if (block == buttonUp)
                {
                    // The arrows change the selection to a neighbouring node; they do not reorder
                    // the tree.
                    Btn_Up();
                }
                else if (block == buttonDown)
                {
                    Btn_Down();
                }
                else if (block == separator01)
                {
                }
                else if (block == toggleDisplaySeparately)
                {
                    // The flag is stored on Data, and the blanking is reapplied at once for the
                    // electrode currently in the form.
                    Data.DisplaySeparately = toggleDisplaySeparately.GetProperties().GetLogical("Value");
                    //设置独立显示
                    showOnlyCurrent();
                }
                else if (block == buttonMtApply)
                {
                    // With several nodes selected, every field shown in the form except ID,
                    // material size and layer is written to each of them. That includes fields
                    // left as loaded from the first electrode. Afterwards the root node is
                    // deselected.
                    if (multEditNodes.Count > 1)
                    {
                        foreach (var node in multEditNodes)
                        {
                            var data = eleMap[node];
                            setFormcurrentProperty(data);
                            this.changeAttribute(data);
                        }
                        tree_control0.SelectNode(tree_control0.RootNode, false, false);
                    }
                    else if (multEditNodes.Count == 1)
                    {
                        // With one node selected, the electrode is fully saved and the selection
                        // then advances to the next sibling, so the user can step through the
                        // list. On the last node, that node is deselected instead. With no
                        // selection, nothing is written.
                        lastSelectedNode = multEditNodes[0];
                        current = eleMap[lastSelectedNode];
                        saveWindowData2Obj(current);
                        if (lastSelectedNode != null && lastSelectedNode.NextNode != null)
                        {
                            tree_control0.SelectNode(lastSelectedNode.NextNode, true, true); ;
                        }
                        else
                        {
                            tree_control0.SelectNode(lastSelectedNode, false, false); ;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Only the two material size checks return something other than 0.
            return 0;
        }


        /// <summary>
        /// Writes no form values; edits are saved only through buttonMtApply. It only removes the
        /// highlight from the last recorded selection and saves the tree's column layout.
        /// </summary>
        public override int apply_cb()
        {
            this.hilightBody(false);

            treeManager?.SaveColumnLayout(true);
            return 0;
        }

        /// <summary>
        /// Saves the column layout like apply_cb, then leaves the rest of cancelling to the base
        /// class.
        /// </summary>
        public override int Cancel_cb()
        {
            treeManager?.SaveColumnLayout(true);

            return base.Cancel_cb();
        }

        /// <summary>
        /// The tree is filled here rather than in initialize_cb, then the separate-display state is
        /// applied to match the toggle.
        /// </summary>
        public override void dialogShown_cb()
        {
            try
            {
                initTree();
                showOnlyCurrent();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #endregion

        #region 列表头操作

        /// <summary>
        /// 初始化列表头
        /// </summary>
        private void initTree()
        {
            // Builds a single sortable string column keyed "Electrode", 250 wide. The dynamic node
            // data created in addElectrode carries a property of the same name.
            var cols = new List<ColumnInfo>();
            cols.Add(new ColumnInfo("Electrode", "Electrode", 250, NodeSortData.NodeSortDataTypes.kNodeSortDataString));

            treeManager = new TreeManager<object>(tree_control0, customizeKey, cols.ToArray());

            // Each opening starts on the first tab page.
            tabControl.GetProperties().SetInteger("ActivePage", 0);

            // Read before any electrode is selected, so the first showOnlyCurrent call already
            // follows the toggle's current value.
            Data.DisplaySeparately = toggleDisplaySeparately.GetProperties().GetLogical("Value");

            // Nodes are appended in the order of Data.Electrodes, and that order is what the
            // Up/Down buttons and the advance-after-apply step follow.
            foreach (var obj in Data.Electrodes)
            {
                this.addElectrode(obj);
            }

            // Selects the root node, when there is one, so the dialog opens with an electrode
            // ready to edit.
            if (tree_control0.RootNode != null)
                tree_control0.SelectNode(tree_control0.RootNode, true, false);

            // Each opening starts in full-edit mode with the mould ID field locked.
            toggleOnlyMouldID.GetProperties().SetLogical("Value", false);
            stringMouldID.Enable = false;
        }

        private void addElectrode(ElectrodeInfoData obj)
        {
            // The node's row data is a dynamic object with a single Electrode property holding the
            // electrode ID, which is the text shown in the column.
            var data = ReflectionTool.GetDynamic("ElectrodeNodeData", new List<string>() { "Electrode" });
            ReflectionTool.SetDynamicProperty(data, "Electrode", obj.Attribute.Electorde_ID);

            // Only a node actually returned by the manager is mapped to its electrode, so eleMap
            // never holds a null key.
            var n = treeManager?.CreateNode(null, null, data, "Mt_Electrode_Create", Node.AddPosition.kNodeAppend, true);
            if (n != null)
            {
                eleMap.Add(n, obj);
            }
        }

        #endregion

        #region 树状图操作

        #region 上下箭头的按钮

        /// <summary>
        /// 上箭头按钮功能实现
        /// </summary>
        private void Btn_Up()
        {
            // Moves a single selection one node up: the current node is deselected first, so only
            // the neighbour stays selected. Nothing happens on the first node or when nothing is
            // selected.
            if (lastSelectedNode != null && lastSelectedNode.PreviousNode != null)
            {
                var up = lastSelectedNode.PreviousNode;
                tree_control0.SelectNode(lastSelectedNode, false, false);
                tree_control0.SelectNode(up, true, false);
            }
        }

        /// <summary>
        /// 下箭头按钮功能实现
        /// </summary>
        private void Btn_Down()
        {
            // Same as Btn_Up but towards the next sibling; nothing happens on the last node.
            if (lastSelectedNode != null && lastSelectedNode.NextNode != null)
            {
                var nextNode = lastSelectedNode.NextNode;
                tree_control0.SelectNode(lastSelectedNode, false, false);
                tree_control0.SelectNode(nextNode, true, false);
            }
        }

        #endregion

        #endregion

        #region 初始化设置数据

        /// <summary>
        /// In separate-display mode with an electrode in the form, blanks the bodies of every other
        /// electrode. In all other cases it restores the part to the state saved in
        /// Data.OriginalPartState. Nothing here unblanks the current electrode, so bodies only come
        /// back through that restore, which also runs whenever nothing is selected.
        /// </summary>
        private void showOnlyCurrent()
        {
            if (Data.DisplaySeparately && current != null)
            {
                foreach (var item in Data.Electrodes)
                {
                    // The electrode shown in the form is skipped, so its bodies are not blanked.
                    if (item == current)
                        continue;
                    foreach (var body in item.Graphic.Bodys)
                    {
                        body.Blank();
                    }
                }
            }
            else
            {
                Data.OriginalPartState.ToOrigianlState();
            }
        }

        #endregion
    }
}
