/*
 * Seeds a program model and shows an NX Block Styler dialog for it. Main fills LanrelorProgramData
 * with one ProgramData holding three typed items, attaches it to LanrelorProgramDialog, then shows
 * the dialog. initialize_cb binds the layout blocks to fields, registers the program-tree select
 * handler and fills the scenario enumeration from CamConfigData. dialogShown_cb hides the three
 * detail panels and builds the program tree from the first ProgramData. Selecting a tree node
 * shows the one detail panel that matches the item's ProgramDataType, and the show-more button
 * toggles the right-hand window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ValvaNia.Base;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Utilities;
using GalnoZo;
using GalnoZo.CAM;

namespace ValvaNia.CAM
{
    public class LanrelorProgram
    {
        public static void Main()
        {
            var dialog = new LanrelorProgramDialog();

            // Data must be assigned and seeded before Show, because dialogShown_cb calls InitData,
            // which reads Data.ProgramDatas[0] and fails on a null Data or an empty list.
            dialog.Data = new LanrelorProgramData();
            // Adds the single ProgramData that InitData reads as index 0; a second call would
            // append another entry that the dialog never displays.
            dialog.Data.NewProgramData();

            dialog.Show();
        }
    }

    /// <summary>
    /// Holds the program list the dialog reads; only the entry at index 0 reaches the tree, so any
    /// later entries are kept but not shown.
    /// </summary>
    public class LanrelorProgramData
    {
        public List<ProgramData> ProgramDatas { get; set; }

        public LanrelorProgramData()
        {
            // Starts empty, so an entry must be added, as NewProgramData does, before the dialog
            // is shown.
            ProgramDatas = new List<ProgramData>();
        }
        /// <summary>
        /// Appends one ProgramData with three items in fixed order: Specify_Part, Machine_Tool,
        /// Program_Group. InitData overwrites each Name from the item's ProgramDataType before
        /// building nodes.
        /// </summary>
        public void NewProgramData()
        {
            var programData = new ProgramData();
            ProgramDatas.Add(programData);

            var item = new ProgramDataItem();
            item.Name = "aa";
            // Specify_Part leads OnProgramSelectcallback to show the workpiece/electrode setup
            // panel.
            item.ProgramDataType = ProgramDataTypeEnum.Specify_Part;
            programData.Items.Add(item);


            item = new ProgramDataItem();
            item.Name = "bb";
            // Machine_Tool leads OnProgramSelectcallback to show the post-processing panel.
            item.ProgramDataType = ProgramDataTypeEnum.Machine_Tool;
            programData.Items.Add(item);

            item = new ProgramDataItem();
            item.Name = "cc";
            // Program_Group (the top plane) has no case of its own in OnProgramSelectcallback and falls to the
            // default branch, which shows the manufacturing scheme panel.
            item.ProgramDataType = ProgramDataTypeEnum.Program_Group;
            programData.Items.Add(item);
        }
    }

    /// <summary>
    /// Its layout and labels come from embedded resources. All block fields are bound in
    /// initialize_cb, and tree state lives in treeManagerProgram once InitData has run.
    /// </summary>
    class LanrelorProgramDialog : DialogBase
    {
        /// <summary>
        /// Identifier handed to the TreeManager constructor in InitData together with treeProgram.
        /// </summary>
        private string Key = "d99d7799-9aaf-4511-a990-838a4421be2f";
        /// <summary>
        /// Must be set and hold at least one ProgramData before the dialog is shown; it is read
        /// only in InitData.
        /// </summary>
        public LanrelorProgramData Data { get; set; }
        /// <summary>
        /// Supplies this dialog's embedded layout bytes to DialogBase through the override.
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return PelvaLio.Properties.Resources.LanrelorProgramDialog;
            }
        }
        /// <summary>
        /// Resource manager passed to DialogBase for this dialog's label strings.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource
        {
            get
            {
                return LanrelorProgramRes.ResourceManager;
            }
        }


        public override int apply_cb()
        {
            return 0;
        }

        /// <summary>
        /// Runs after initialize_cb has bound the block fields. The three detail panels are hidden
        /// first so that none is visible until a node selection reaches OnProgramSelectcallback; if
        /// no node gets selected they stay hidden.
        /// </summary>
        public override void dialogShown_cb()
        {
            this.winWorkpieceElectrodeSetup.Show = false;
            this.winManufacturingScheme.Show = false;
            this.winPostProcessing.Show = false;

            InitData();
        }

        /// <summary>
        /// Select handler registered on treeProgram in initialize_cb. It records the selected node
        /// in treeManagerProgram and then reads that node's item through CurrentDataRow, so the
        /// assignment has to come before the switch. Each branch shows exactly one of the three
        /// detail panels and hides the other two.
        /// </summary>
        private void OnProgramSelectcallback(Tree tree, NXOpen.BlockStyler.Node node, int columnID, bool selected)
        {
            if (selected == true)
            {
                treeManagerProgram.CurrentNode = node;
            }
            else
            {
                // On deselection the current node is cleared and the panels keep whatever
                // visibility they already had.
                treeManagerProgram.CurrentNode = null;
                return;
            }
            // With the seeded data, the first node (Specify_Part) shows
            // winWorkpieceElectrodeSetup, the second (Machine_Tool) shows winPostProcessing, and
            // every other type takes the default branch.
            switch (treeManagerProgram.CurrentDataRow.ProgramDataType)
            {
                case ProgramDataTypeEnum.Specify_Part:
                    this.winWorkpieceElectrodeSetup.Show = true;
                    this.winManufacturingScheme.Show = false;
                    this.winPostProcessing.Show = false;
                    break;
                case ProgramDataTypeEnum.Machine_Tool:
                    this.winWorkpieceElectrodeSetup.Show = false;
                    this.winManufacturingScheme.Show = false;
                    this.winPostProcessing.Show = true;
                    break;
                default:
                    this.winWorkpieceElectrodeSetup.Show = false;
                    this.winManufacturingScheme.Show = true;
                    this.winPostProcessing.Show = false;
                    break;
            }
        }

        /// <summary>
        /// Dispatches on the identity of the block that changed, comparing it against the fields
        /// bound in initialize_cb. Any exception is shown in an NX error box, and 0 is still
        /// returned.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == enumScenario)
                {

                }
                else if (block == buttonAuto)
                {

                }
                else if (block == buttonRough)
                {

                }
                else if (block == buttonBasis)
                {

                }
                else if (block == buttonFine)
                {

                }
                else if (block == buttonEngraving)
                {

                }
                else if (block == buttonPrevious)
                {

                }
                else if (block == buttonNext)
                {

                }
                else if (block == buttonApply)
                {

                }
                else if (block == buttonShowMore)
                {
                    // Flips the right-hand window's visibility on each click, so two clicks
                    // restore the starting state.
                    this.winRight.Show = !this.winRight.Show;
                }
                else if (block == label013)
                {

                }
                else if (block == label012)
                {

                }
                else if (block == useRough)
                {

                }
                else if (block == stringRoughMaterials)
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
                else if (block == SemiFinishGap)
                {

                }
                else if (block == useFine)
                {

                }
                else if (block == stringFinishMaterials)
                {

                }
                else if (block == FinishGap)
                {

                }
                else if (block == enumProcessingMethod)
                {

                }
                else if (block == doubleDatum_Plane_Safety_Distance)
                {

                }
                else if (block == doubleTop_Residual_Height)
                {

                }
                else if (block == toggleShopDocumentation)
                {

                }
                else if (block == stringTemplate)
                {

                }
                else if (block == toggleGougeCheck)
                {

                }
                else if (block == toggleToolCollisionCheck)
                {

                }
                else if (block == buttonOpen)
                {

                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Builds the program tree from Data.ProgramDatas[0] only; with an empty ProgramDatas list
        /// that index throws ArgumentOutOfRangeException.
        /// </summary>
        private void InitData()
        {
            // Created here rather than in initialize_cb, so treeManagerProgram stays null until
            // the dialog has been shown.
            treeManagerProgram = new TreeManager<ProgramDataItem>(this.treeProgram, Key);
            treeManagerProgram.DataSource = Data.ProgramDatas[0].Items;
            foreach (ProgramDataItem item in Data.ProgramDatas[0].Items)
            {
                // The bitmap name is "Mt_" plus the enum member's name; for example, Specify_Part
                // gives "Mt_Specify_Part".
                string imagenName = "Mt_" + item.ProgramDataType.ToString();
                Type tpEvent = typeof(ProgramDataTypeEnum);
                // Replaces the seeded Name with the display name PubClass.GetItemDispName derives
                // from the enum field of the same name. This happens before CreateNode, so the
                // node is built with the new Name.
                item.Name = PubClass.GetItemDispName(tpEvent.GetField((item.ProgramDataType).ToString()));
                // Nodes are created in list order, each with null for the first two arguments and
                // column 0.
                treeManagerProgram.CreateNode(null, null, item, imagenName, 0);
            }
            // The null check covers a tree with no nodes, in which case no panel gets shown.
            if (this.treeProgram.RootNode != null)
            {
                // Selecting the root node is what can make the first panel choice through
                // OnProgramSelectcallback, provided the select handler fires for this call.
                this.treeProgram.SelectNode(this.treeProgram.RootNode, true, true);
            }
        }

        /// <summary>
        /// Builds two parallel arrays from the configured manufacturing scenarios, one label and
        /// one bitmap per scenario in the same order, so member i of enumScenario gets bitmap i.
        /// For example, a scenario whose ScenarioType prints as X gets bitmap "Mt_ScenarioX.24".
        /// </summary>
        private void LoadBaseData()
        {
            List<string> iconNames = new List<string>();
            List<string> iconLables = new List<string>();
            foreach (ManufacturingScenario item in CamConfigData.Config.ManufacturingScenarios)
            {
                iconNames.Add("Mt_Scenario" + item.ScenarioType.ToString() + ".24");
                iconLables.Add(item.Name);
            }
            // Both arrays have equal length, because every pass of the loop appends to both lists.
            this.enumScenario.GetProperties().SetEnumMembers("Value", iconLables.ToArray());
            this.enumScenario.GetProperties().SetStrings("Bitmaps", iconNames.ToArray());
        }

        /// <summary>
        /// Binds each field to its layout block by name and casts it to the expected block type. A
        /// cast to the wrong type throws and is reported by the catch, which skips all later
        /// lookups, the handler registration and LoadBaseData.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                this.tabControl = (TabControl)theDialog.TopBlock.FindBlock("tabControl");
                this.tabPage1 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage1");
                this.enumScenario = (Enumeration)theDialog.TopBlock.FindBlock("enumScenario");
                this.buttonAuto = (Button)theDialog.TopBlock.FindBlock("buttonAuto");
                this.buttonRough = (Button)theDialog.TopBlock.FindBlock("buttonRough");
                this.buttonBasis = (Button)theDialog.TopBlock.FindBlock("buttonBasis");
                this.buttonFine = (Button)theDialog.TopBlock.FindBlock("buttonFine");
                this.buttonEngraving = (Button)theDialog.TopBlock.FindBlock("buttonEngraving");
                this.buttonPrevious = (Button)theDialog.TopBlock.FindBlock("buttonPrevious");
                this.buttonNext = (Button)theDialog.TopBlock.FindBlock("buttonNext");
                this.buttonApply = (Button)theDialog.TopBlock.FindBlock("buttonApply");
                this.buttonShowMore = (Button)theDialog.TopBlock.FindBlock("buttonShowMore");
                // Field names differ from the layout names here: winLeft is bound to "WindowLeft"
                // and winRight to "WindowRight".
                this.winLeft = (ScrolledWindow)theDialog.TopBlock.FindBlock("WindowLeft");
                this.treeProgram = (Tree)theDialog.TopBlock.FindBlock("treeProgram");
                this.winRight = (ScrolledWindow)theDialog.TopBlock.FindBlock("WindowRight");
                this.winManufacturingScheme = (ScrolledWindow)theDialog.TopBlock.FindBlock("winManufacturingScheme");
                this.treeManufacturingScheme = (Tree)theDialog.TopBlock.FindBlock("treeManufacturingScheme");
                this.winWorkpieceElectrodeSetup = (ScrolledWindow)theDialog.TopBlock.FindBlock("winWorkpieceElectrodeSetup");
                this.table2 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table2");
                this.label013 = (Label)theDialog.TopBlock.FindBlock("label013");
                this.label012 = (Label)theDialog.TopBlock.FindBlock("label012");
                this.useRough = (Toggle)theDialog.TopBlock.FindBlock("useRough");
                this.stringRoughMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringRoughMaterials");
                this.RoughGap = (DoubleBlock)theDialog.TopBlock.FindBlock("RoughGap");
                this.useSemiFinish = (Toggle)theDialog.TopBlock.FindBlock("useSemiFinish");
                this.stringSemiFinishMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringSemiFinishMaterials");
                this.SemiFinishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("SemiFinishGap");
                this.useFine = (Toggle)theDialog.TopBlock.FindBlock("useFine");
                this.stringFinishMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringFinishMaterials");
                this.FinishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("FinishGap");
                this.enumProcessingMethod = (Enumeration)theDialog.TopBlock.FindBlock("enumProcessingMethod");
                this.doubleDatum_Plane_Safety_Distance = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleDatum_Plane_Safety_Distance");
                this.doubleTop_Residual_Height = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleTop_Residual_Height");
                this.winPostProcessing = (ScrolledWindow)theDialog.TopBlock.FindBlock("winPostProcessing");
                this.toggleShopDocumentation = (Toggle)theDialog.TopBlock.FindBlock("toggleShopDocumentation");
                this.stringTemplate = (StringBlock)theDialog.TopBlock.FindBlock("stringTemplate");
                this.table1 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table1");
                this.toggleGougeCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleGougeCheck");
                this.toggleToolCollisionCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleToolCollisionCheck");
                this.treeMachine = (Tree)theDialog.TopBlock.FindBlock("treeMachine");
                this.tabPage = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage");
                this.buttonOpen = (Button)theDialog.TopBlock.FindBlock("buttonOpen");
                this.treeWorkpiece = (Tree)theDialog.TopBlock.FindBlock("treeWorkpiece");
                // Registered after treeProgram is bound; the handler also uses treeManagerProgram,
                // which InitData only creates later in dialogShown_cb.
                this.treeProgram.SetOnSelectHandler(OnProgramSelectcallback);

                // Needs enumScenario to be bound above, so it must stay after the lookups.
                LoadBaseData();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #region 零件信息
        /// <summary>
        /// Tracks the selected treeProgram node and its ProgramDataItem through CurrentNode and
        /// CurrentDataRow; it is null until InitData runs.
        /// </summary>
        private TreeManager<ProgramDataItem> treeManagerProgram;
        private NXOpen.BlockStyler.TabControl tabControl;
        private NXOpen.BlockStyler.Group tabPage1;
        private NXOpen.BlockStyler.Enumeration enumScenario;
        private NXOpen.BlockStyler.Button buttonAuto;
        private NXOpen.BlockStyler.Button buttonRough;
        private NXOpen.BlockStyler.Button buttonBasis;
        private NXOpen.BlockStyler.Button buttonFine;
        private NXOpen.BlockStyler.Button buttonEngraving;
        private NXOpen.BlockStyler.Button buttonPrevious;
        private NXOpen.BlockStyler.Button buttonNext;
        private NXOpen.BlockStyler.Button buttonApply;
        private NXOpen.BlockStyler.Button buttonShowMore;
        private NXOpen.BlockStyler.ScrolledWindow winLeft;
        /// <summary>
        /// Filled by InitData; its select handler decides which detail panel is visible.
        /// </summary>
        private NXOpen.BlockStyler.Tree treeProgram;
        /// <summary>
        /// Its visibility is toggled by buttonShowMore in update_cb.
        /// </summary>
        private NXOpen.BlockStyler.ScrolledWindow winRight;
        /// <summary>
        /// Only one of winManufacturingScheme, winWorkpieceElectrodeSetup and winPostProcessing is
        /// shown per selection, and all three start hidden in dialogShown_cb.
        /// </summary>
        private NXOpen.BlockStyler.ScrolledWindow winManufacturingScheme;
        private NXOpen.BlockStyler.Tree treeManufacturingScheme;
        private NXOpen.BlockStyler.ScrolledWindow winWorkpieceElectrodeSetup;
        private NXOpen.BlockStyler.Table table2;
        private NXOpen.BlockStyler.Label label013;
        private NXOpen.BlockStyler.Label label012;
        private NXOpen.BlockStyler.Toggle useRough;
        private NXOpen.BlockStyler.StringBlock stringRoughMaterials;
        private NXOpen.BlockStyler.DoubleBlock RoughGap;
        private NXOpen.BlockStyler.Toggle useSemiFinish;
        private NXOpen.BlockStyler.StringBlock stringSemiFinishMaterials;
        private NXOpen.BlockStyler.DoubleBlock SemiFinishGap;
        private NXOpen.BlockStyler.Toggle useFine;
        private NXOpen.BlockStyler.StringBlock stringFinishMaterials;
        private NXOpen.BlockStyler.DoubleBlock FinishGap;
        private NXOpen.BlockStyler.Enumeration enumProcessingMethod;
        private NXOpen.BlockStyler.DoubleBlock doubleDatum_Plane_Safety_Distance;
        private NXOpen.BlockStyler.DoubleBlock doubleTop_Residual_Height;
        private NXOpen.BlockStyler.ScrolledWindow winPostProcessing;
        private NXOpen.BlockStyler.Toggle toggleShopDocumentation;
        private NXOpen.BlockStyler.StringBlock stringTemplate;
        private NXOpen.BlockStyler.Table table1;
        private NXOpen.BlockStyler.Toggle toggleGougeCheck;
        private NXOpen.BlockStyler.Toggle toggleToolCollisionCheck;
        private NXOpen.BlockStyler.Tree treeMachine;
        private NXOpen.BlockStyler.Group tabPage;
        private NXOpen.BlockStyler.Button buttonOpen;
        private NXOpen.BlockStyler.Tree treeWorkpiece;
        #endregion
    }
}
