/*
 * Drives a block-styler dialog for editing a library of tool holders, each made of an ordered list
 * of sections. The left tree lists the holders in Data.Holders, and the right tree lists the
 * sections of whichever holder is selected. Both trees are wrapped by TreeManager objects. Tree
 * selection callbacks set Data.CurrentHolder and Data.CurrentSection, and update_cb edits those
 * two objects and then refreshes the trees and the preview. Callbacks depend on order:
 * initialize_cb must find the blocks before dialogShown_cb builds the tree managers and selects
 * the first holder. Apply persists the library through Data.SaveData, while cancel only saves the
 * tree column layouts.
 */
namespace ValvaNia.CAM {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NXOpen;
    using NXOpen.BlockStyler;
    using NXOpen.UF;
    using GalnoZo.CAM;
    using GalnoZo.Utils;
    using ValvaNia.Base;
    using ValvaNia.PublicDialog;
    /// <summary>
    /// Represents a dialog for holder library.
    /// </summary>
    public class HolderLibraryDialog : DialogBase {
        #region Field { Member Variables }

        /// <summary>
        /// Identifier passed with the holder tree to its TreeManager; it is set once in the
        /// constructor.
        /// </summary>
        private String libarayTreeGUID;
        /// <summary>
        /// Identifier passed with the step tree to its TreeManager; it is set once in the
        /// constructor.
        /// </summary>
        private String stepGUID;
        /// <summary>
        /// Binds Data.Holders to the holder tree, so nodes and Holder objects can be mapped both
        /// ways with GetNode and GetValue.
        /// </summary>
        private TreeManager<Holder> libraryTreeManger;
        /// <summary>
        /// Binds the selected holder's HolderSections list to the step tree; its DataSource is
        /// swapped on every holder selection.
        /// </summary>
        private TreeManager<HolderSection> stepTreeManager;

        /// <summary>
        /// Block fields below stay null until initialize_cb finds them by name in the dialog
        /// layout.
        /// </summary>
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindowLeft;
        private NXOpen.BlockStyler.Tree controlHolders;
        private NXOpen.BlockStyler.Toggle togglePreview;
        private NXOpen.BlockStyler.Button buttonNew;
        private NXOpen.BlockStyler.Button buttonCopy;
        private NXOpen.BlockStyler.Button buttonRename;
        private NXOpen.BlockStyler.Button buttonDelete;
        private NXOpen.BlockStyler.Button buttonExport;
        private NXOpen.BlockStyler.Button buttonImport;
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindowRight;
        private NXOpen.BlockStyler.StringBlock StringHolderName;
        private NXOpen.BlockStyler.Label label0;
        private NXOpen.BlockStyler.DoubleBlock doubleLowerDiameter;
        private NXOpen.BlockStyler.DoubleBlock doubleLength;
        private NXOpen.BlockStyler.DoubleBlock doubleUpperDiameter;
        private NXOpen.BlockStyler.DoubleBlock doubleTaperAngle;
        private NXOpen.BlockStyler.DoubleBlock doubleCornerRadius;
        private NXOpen.BlockStyler.Tree controlSteps;
        private NXOpen.BlockStyler.Button buttonNewSet;
        private NXOpen.BlockStyler.Button buttonDeleteSet;
        private NXOpen.BlockStyler.Button buttonUp;
        private NXOpen.BlockStyler.Button buttonDown;

        /// <summary>
        /// Mirrors the preview toggle. It is written to the toggle when the dialog is shown and
        /// read back on each toggle change.
        /// </summary>
        private bool previewChecked;
        /// <summary>
        /// Clone of the holder last drawn in the preview, or null when nothing is shown;
        /// RefreshPreview compares it with the current holder to decide whether to redraw.
        /// </summary>
        private Holder holder;

        #endregion

        #region property
        /// <summary>
        /// Gets or sets the tool holder preview.
        /// </summary>
        /// <value>The tool holder preview.</value>
        public ToolHolderPreview toolHolderPreview { get; set; }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        public HolderLibraryData Data { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        public Dictionary<Node, Holder> HolderLibraryDataDict { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        public Dictionary<Node, HolderSection> StepDataDict { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="HolderLibraryDialog"/> class.
        /// </summary>
        public HolderLibraryDialog()
        {
            // Both identifiers are fixed literals, so each tree is handed the same identifier
            // every time the dialog opens.
            this.libarayTreeGUID = "50b136db-c9ca-4870-995c-b5f6ca9f1e67";
            this.stepGUID = "73bff196-934d-4d6f-8726-073f0ac8ff18";

            //Variable Initialize
            this.Data = new HolderLibraryData();
            // The preview starts unchecked; dialogShown_cb pushes this value into the toggle.
            this.previewChecked = false;
            this.holder = null;

            //Dictionary Variable
            this.HolderLibraryDataDict = new Dictionary<Node, Holder>();
            // The two node dictionaries start empty and are not filled anywhere in this class.
            this.StepDataDict = new Dictionary<Node, HolderSection>();
        }

        /// <summary>
        /// This callback is executed after the dialog has been opened.
        /// </summary>
        public override void dialogShown_cb()
        {
            // Created here rather than in the constructor, so update_cb and the select handlers
            // must not run before the dialog is shown.
            toolHolderPreview = new ToolHolderPreview();

            // Set before the trees are built, so the first holder selection already knows whether
            // to draw the preview.
            this.togglePreview.Value = previewChecked;

            //Dialog Init Function
            this.controlHoldersManeger();
        }

        #region UI Event
        /// <summary>
        /// Saves the column layout of both trees, writes the whole library through Data.SaveData,
        /// and removes the preview geometry; returning 0 reports success to the dialog.
        /// </summary>
        public override int apply_cb()
        {
            libraryTreeManger.SaveColumnLayout(true);
            stepTreeManager.SaveColumnLayout(true);
            this.Data.SaveData();
            toolHolderPreview.ClearPreview();
            return 0;
        }

        /// <summary>
        /// Only the tree column layouts are saved on cancel, so edits made to Data in this session
        /// are not written by SaveData here.
        /// </summary>
        public override int Cancel_cb()
        {
            libraryTreeManger.SaveColumnLayout(true);
            stepTreeManager.SaveColumnLayout(true);
            return base.Cancel_cb();
        }

        /// <summary>
        /// Builds both tree managers and selects the first holder. The step tree is first bound to
        /// the first holder's sections so it has data before any selection handler runs. Any
        /// exception is shown in an error box instead of being rethrown.
        /// </summary>
        private void controlHoldersManeger()
        {
            try
            {
                //Set Default Holder Control
                libraryTreeManger = new TreeManager<Holder>(controlHolders, libarayTreeGUID);
                // Icon name used for every holder node.
                libraryTreeManger.DisplayIcon = "Mt_Holder_Library";

                libraryTreeManger.DataSource = Data.Holders;
                // Rebuilds the holder nodes from the data source; it must follow the DataSource
                // assignment.
                libraryTreeManger.RefreshNode(true);

                //Step Manager
                stepTreeManager = new TreeManager<HolderSection>(controlSteps, stepGUID);
                // With an empty or null holder list, the step tree keeps no data source until a
                // holder is selected.
                if (Data.Holders != null && Data.Holders.Count > 0)
                {
                    stepTreeManager.DataSource = Data.Holders[0].HolderSections;
                }

                if (controlHolders.RootNode != null)
                {
                    // Selecting the root node goes through controlHolders_OnSelect, which sets
                    // Data.CurrentHolder and loads its steps.
                    controlHolders.SelectNode(controlHolders.RootNode, true, true);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Init_Dialog, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// This callback is called when a widget in this dialog is activated
        /// </summary>
        /// <param name="block">The block that is activated</param>
        /// <returns>Returns 0 on ok. Returning non-zero will reject a fromDoubleClick</returns>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            // Every branch below handles one widget. Branches that return 0 early skip the final
            // RefreshPreview, and any exception ends in an error box while still returning 0.
            try
            {
                if (block == togglePreview)
                {
                    previewChecked = togglePreview.Value;
                    RefreshPreview();
                }
                else if (block == buttonNew)
                {
                    // Asks Data for a suggested name, lets the user edit it, and trims it before
                    // validating.
                    var holderName = Data.GetHolderName("");
                    holderName = InputStringDialog.GetString(HolderLibraryRes.Input_Holder_Name, holderName);
                    holderName = holderName.Trim();
                    if (string.IsNullOrEmpty(holderName))
                    {
                        theUI.NXMessageBox.Show(HolderLibraryRes.Input_Holder_Name, NXMessageBox.DialogType.Warning, HolderLibraryRes.Holder_Name_Cannot_Be_Empty);
                        return 0;
                    }
                    // Duplicate names are detected case-insensitively, so a name that differs from
                    // an existing one only in letter case is refused.
                    var nameRep = Data.Holders.Any(d => d.HolderName.Equals(holderName, StringComparison.OrdinalIgnoreCase));
                    if (nameRep)
                    {
                        theUI.NXMessageBox.Show(HolderLibraryRes.Input_Holder_Name, NXMessageBox.DialogType.Warning, string.Format(HolderLibraryRes.Holder_Name_Already_Exists, holderName));
                        return 0;
                    }
                    //Create New
                    var holder = new Holder()
                    {
                        HolderName = holderName
                    };
                    // The holder is added to the data list first, then the tree is rebuilt so that
                    // GetNode can find the new node and select it.
                    this.Data.Holders.Add(holder);
                    libraryTreeManger.RefreshNode(true);
                    //Select To First
                    var node = libraryTreeManger.GetNode(holder);
                    controlHolders.SelectNode(node, true, true);

                }
                else if (block == buttonCopy)  // Copy Holder Button
                {
                    // Copy does nothing when no holder is selected.
                    if (Data.CurrentHolder != null)
                    {
                        var holderName = Data.CurrentHolder.HolderName;
                        // The copy takes a name derived by Data from the source holder's name, and
                        // ToClone gives it its own section list to edit.
                        holderName = Data.GetHolderName(holderName);
                        var newHolder = Data.CurrentHolder.ToClone();
                        newHolder.HolderName = holderName;
                        Data.Holders.Add(newHolder);
                        libraryTreeManger.RefreshNode(true);
                        //Select To First
                        var node = libraryTreeManger.GetNode(newHolder);
                        controlHolders.SelectNode(node, true, true);
                    }
                }
                else if (block == buttonRename)  // Rename Holder Button
                {
                    if (Data.CurrentHolder != null)
                    {
                        var currentHolderName = Data.CurrentHolder.HolderName;
                        // An empty result returns silently without a warning, while a result made
                        // only of whitespace shows the empty-name warning.
                        var newHolderName = InputStringDialog.GetString(HolderLibraryRes.Input_Holder_Name, currentHolderName);
                        if (string.IsNullOrEmpty(newHolderName))
                        {
                            return 0;
                        }
                        if (string.IsNullOrWhiteSpace(newHolderName))
                        {
                            theUI.NXMessageBox.Show(HolderLibraryRes.Input_Holder_Name, NXMessageBox.DialogType.Warning, HolderLibraryRes.Holder_Name_Cannot_Be_Empty);
                            return 0;
                        }
                        // An unchanged name does nothing. A changed one is checked against every
                        // holder with a case-insensitive comparison before it is applied.
                        if (currentHolderName != newHolderName)
                        {
                            var nameRep = Data.Holders.Any(d => d.HolderName.Equals(newHolderName, StringComparison.OrdinalIgnoreCase));
                            if (!nameRep)
                            {
                                Data.CurrentHolder.HolderName = newHolderName;
                                var node = libraryTreeManger.GetNode(Data.CurrentHolder);
                                // Only the node text is changed, so the tree is not rebuilt and
                                // the selection stays on the renamed holder.
                                node.DisplayText = newHolderName;
                            }
                            else
                            {
                                theUI.NXMessageBox.Show(HolderLibraryRes.Input_Holder_Name, NXMessageBox.DialogType.Warning, string.Format(HolderLibraryRes.Holder_Name_Already_Exists, newHolderName));
                            }
                        }
                    }
                }
                else if (block == buttonDelete)  // Delete Holder Button
                {
                    if (Data.CurrentHolder != null)
                    {
                        // The following node is taken before deletion, because the node is removed
                        // from the tree below. When the last holder is deleted, nextNode stays
                        // null and nothing is selected afterwards.
                        Node nextNode = null;
                        var node = libraryTreeManger.GetNode(Data.CurrentHolder);
                        if (node.NextNode != null)
                        {
                            nextNode = node.NextNode;
                        }
                        Holder holderToDelete = Data.CurrentHolder;
                        // The node is deleted first, then the data is removed from the list, and
                        // CurrentHolder is cleared so later branches see no selection.
                        libraryTreeManger.DeleteNodeByData(holderToDelete);
                        Data.Holders.Remove(holderToDelete);
                        Data.CurrentHolder = null;
                        if (nextNode != null)
                        {
                            controlHolders.SelectNode(nextNode, true, true);
                        }
                    }
                }
                else if (block == buttonExport)  // Export Holder Button
                {
                    // With no nodes selected, an empty list is passed to ExportExcel; otherwise
                    // each selected node is mapped back to its Holder.
                    var exportLibraryDialog = new HolderLibraryImportExport(this.Data);
                    List<Holder> holders = new List<Holder>();
                    if (controlHolders.GetSelectedNodes() == null || controlHolders.GetSelectedNodes().Length < 1)
                    {
                        exportLibraryDialog.ExportExcel(holders);
                    }
                    else  // from nodes to get tools
                    {
                        foreach (var node in controlHolders.GetSelectedNodes())
                        {
                            holders.Add(libraryTreeManger.GetValue(node) as Holder);
                        }
                        exportLibraryDialog.ExportExcel(holders);
                    }
                }
                else if (block == buttonImport)  // Importholder Button
                {
                    var exportLibraryDialog = new HolderLibraryImportExport(this.Data);

                    // Imported holders are appended to the library and the holder tree is rebuilt,
                    // without changing the current selection.
                    var holders = exportLibraryDialog.InputExcel();
                    this.Data.Holders.AddRange(holders);
                    libraryTreeManger.RefreshNode(true);
                }

                else if (block == doubleLowerDiameter)  // LowerDiameter Step Value
                {
                    // Editing any step value with no step selected first creates and appends an
                    // empty section through AddStepSection, so the value always has a section to
                    // go into.
                    AddStepSection();
                    // Data updates the section, and RefreshNode(false) then redraws the step rows
                    // before the edited section is selected again.
                    this.Data.UpdateLowerDiameter(doubleLowerDiameter.Value);
                    stepTreeManager.RefreshNode(false);
                    var node = stepTreeManager.GetNode(this.Data.CurrentSection);
                    controlSteps.SelectNode(node, true, false);
                    // A lower diameter change can alter the taper angle held by the section, so
                    // the taper field is read back from the data.
                    doubleTaperAngle.Value = this.Data.CurrentSection.TaperAngle;
                }
                else if (block == doubleLength)  // Length Step Value
                {
                    AddStepSection();
                    this.Data.UpdateLength(doubleLength.Value);
                    stepTreeManager.RefreshNode(false);
                    var node = stepTreeManager.GetNode(this.Data.CurrentSection);
                    controlSteps.SelectNode(node, true, false);
                    // After a length change both the taper angle and the upper diameter are read
                    // back, since Data may have recalculated either.
                    doubleTaperAngle.Value = this.Data.CurrentSection.TaperAngle;
                    doubleUpperDiameter.Value = this.Data.CurrentSection.UpperDiameter;

                }
                else if (block == doubleUpperDiameter)  // UpperDiameter Step Value
                {
                    // Upper diameter edits read back only the taper angle.
                    AddStepSection();
                    this.Data.UpdateUpperDiameter(doubleUpperDiameter.Value);
                    stepTreeManager.RefreshNode(false);
                    var node = stepTreeManager.GetNode(this.Data.CurrentSection);
                    controlSteps.SelectNode(node, true, false);
                    doubleTaperAngle.Value = this.Data.CurrentSection.TaperAngle;
                }
                else if (block == doubleTaperAngle)  // TaperAngle Step Value
                {
                    // A taper angle edit reads back the upper diameter, the value Data may have
                    // derived from it.
                    AddStepSection();
                    this.Data.UpdateTaperAngle(doubleTaperAngle.Value);
                    stepTreeManager.RefreshNode(false);
                    var node = stepTreeManager.GetNode(this.Data.CurrentSection);
                    controlSteps.SelectNode(node, true, false);
                    doubleUpperDiameter.Value = this.Data.CurrentSection.UpperDiameter;
                }
                else if (block == doubleCornerRadius)  // CornerRadius Step Value
                {
                    // Corner radius has no read-back, so no other field changes.
                    AddStepSection();
                    this.Data.UpdateCornerRadius(doubleCornerRadius.Value);
                    stepTreeManager.RefreshNode(false);
                    var node = stepTreeManager.GetNode(this.Data.CurrentSection);
                    controlSteps.SelectNode(node, true, false);
                }
                else if (block == buttonNewSet)  // Add Step Button
                {
                    // New Set is enabled only when a step is selected. The first step of an empty
                    // holder comes from AddStepSection instead.
                    if (Data.CurrentSection != null)
                    {
                        var newSection = Data.CurrentSection.ToClone();
                        // The new section starts where the selected one ends. For example, a
                        // selected step with upper diameter 20 produces a new step whose lower and
                        // upper diameters are both 20; length, taper and radius are copied by
                        // ToClone.
                        newSection.LowerDiameter = Data.CurrentSection.UpperDiameter;
                        newSection.UpperDiameter = newSection.LowerDiameter;
                        // The new ID is one past the largest existing StepID. It is appended at
                        // the end of the list, so its position matches its ID when IDs are
                        // contiguous.
                        newSection.StepID = getStepId() + 1;
                        this.Data.CurrentHolder.HolderSections.Add(newSection);
                        stepTreeManager.RefreshNode(true);
                        //Select To First
                        var node = stepTreeManager.GetNode(newSection);
                        controlSteps.SelectNode(node, true, false);
                    }
                }
                else if (block == buttonDeleteSet)  // Delete Step Button
                {
                    if (Data.CurrentSection != null)
                    {
                        // The next node is taken before removal so that the following step can be
                        // selected. After the removal, the remaining steps are renumbered 1..n.
                        var node = stepTreeManager.GetNode(this.Data.CurrentSection);
                        Node nextNode = null;
                        if (node != null && node.NextNode != null)
                        {
                            nextNode = node.NextNode;
                        }
                        // The section is removed from the holder's list first, and then its node
                        // is removed from the step tree.
                        this.Data.CurrentHolder.HolderSections.Remove(this.Data.CurrentSection);
                        stepTreeManager.DeleteNode(this.Data.CurrentSection);
                        if (node != null)
                        {
                            stepTreeManager.DeleteNode(this.Data.CurrentSection);
                        }
                        if (nextNode != null)
                        {
                            // When the deleted step was the last one, nothing is selected and
                            // CurrentSection keeps pointing at the removed section.
                            controlSteps.SelectNode(nextNode, true, false);
                        }
                        //Fill Step ID
                        fillStepId();
                        // Pushes the renumbered StepIDs into the existing nodes without rebuilding
                        // them.
                        stepTreeManager.UpdateNode();
                    }
                }
                else if (block == buttonUp)  // Step Up Button
                {
                    // Moves the step up by removing it and reinserting it at StepID-2. For
                    // example, step 3 at index 2 is reinserted at index 1. This relies on StepIDs
                    // being 1..n in list order, and controlSteps_OnSelect disables the button on
                    // the first step.
                    if (Data.CurrentSection != null)
                    {
                        this.Data.CurrentHolder.HolderSections.Remove(this.Data.CurrentSection);
                        this.Data.CurrentHolder.HolderSections.Insert(Data.CurrentSection.StepID - 2, Data.CurrentSection);
                        fillStepId();
                        this.stepTreeManager.RefreshNode(true);
                        var node = this.stepTreeManager.GetNode(this.Data.CurrentSection);
                        this.controlSteps.SelectNode(node, true, false);
                    }
                }
                else if (block == buttonDown)  // Step Down Button
                {
                    // Moves the step down by reinserting it at index StepID once it is removed.
                    // For example, step 2 at index 1 ends up at index 2, after the step that
                    // followed it. The button is disabled on the last step.
                    if (Data.CurrentSection != null)
                    {
                        this.Data.CurrentHolder.HolderSections.Remove(this.Data.CurrentSection);
                        this.Data.CurrentHolder.HolderSections.Insert(Data.CurrentSection.StepID, Data.CurrentSection);
                        fillStepId();
                        this.stepTreeManager.RefreshNode(true);
                        var node = this.stepTreeManager.GetNode(this.Data.CurrentSection);
                        this.controlSteps.SelectNode(node, true, false);
                    }
                }
                // Runs after every branch that did not return early, so the preview follows any
                // holder or section change.
                RefreshPreview();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Renumbers the current holder's sections 1, 2, 3… in list order. Up, Down and Delete
        /// depend on this to keep StepID equal to the position plus 1.
        /// </summary>
        private void fillStepId()
        {
            if (Data.CurrentHolder != null)
            {
                var stepId = 1;
                foreach (var item in Data.CurrentHolder.HolderSections)
                {
                    item.StepID = stepId;
                    stepId++;
                }
            }
        }

        /// <summary>
        /// Makes sure a section exists before a value edit. If none is selected, an empty section
        /// is appended with the next StepID, the step tree is rebuilt, and the new section becomes
        /// current.
        /// </summary>
        private void AddStepSection()
        {
            if (Data.CurrentSection == null)
            {
                Data.CurrentSection = new HolderSection();
                Data.CurrentSection.StepID = getStepId() + 1;
                this.Data.CurrentHolder.HolderSections.Add(Data.CurrentSection);
                stepTreeManager.RefreshNode(true);
            }
        }

        /// <summary>
        /// 獲取柄的最大階數
        /// </summary>
        /// <returns></returns>
        public int getStepId()
        {
            // Returns the largest StepID of the current holder, or 0 when there is no holder or no
            // section. For example, IDs 1, 2 and 3 give 3.
            if (Data.CurrentHolder == null || Data.CurrentHolder.HolderSections.Count < 1)
            {
                return 0;
            }
            return Data.CurrentHolder.HolderSections.Max(x => x.StepID);
        }

        /// <summary>
        /// When true, clears the holder name and all step values. In both cases it toggles the
        /// holder-level buttons and the right-hand panel; New, Import, Export and the preview
        /// toggle are not affected.
        /// </summary>
        private void StepsRegionSetToNullable(bool isNull)
        {
            if (isNull)
            {
                StringHolderName.Value = "";
                doubleLowerDiameter.Value = 0;
                doubleLength.Value = 0;
                doubleUpperDiameter.Value = 0;
                doubleTaperAngle.Value = 0;
                doubleCornerRadius.Value = 0;
            }
            buttonCopy.Enable = !isNull;
            buttonRename.Enable = !isNull;
            buttonDelete.Enable = !isNull;
            scrolledWindowRight.Enable = !isNull;

        }

        /// <summary>
        /// Shows, redraws or hides the preview from the toggle and the current holder. The full
        /// preview is rebuilt only when the holder differs from the stored clone, and otherwise the
        /// existing preview is just shown again.
        /// </summary>
        private void RefreshPreview()
        {
            // Computed before any branch so the comparison uses the clone from the previous call.
            bool holderChanged = !CheckEq(this.Data.CurrentHolder, holder);
            if (togglePreview.Value)
            {
                // With the toggle on but no holder selected, the preview is hidden and the
                // snapshot is cleared.
                if (this.Data.CurrentHolder == null)
                {
                    toolHolderPreview.HidePreview();
                    holder = null;
                }
                else if (holderChanged || holder == null)
                {
                    toolHolderPreview.Preview(this.Data.CurrentHolder,null);
                    // A clone is stored, so later edits to the live holder show up as a difference
                    // on the next call.
                    holder = this.Data.CurrentHolder.ToClone();
                }
                else
                {
                    toolHolderPreview.ShowPreview();
                }
            }
            else
            {
                // Turning the toggle off clears the snapshot, so turning it on again always
                // redraws.
                toolHolderPreview.HidePreview();
                holder = null;
            }
        }
        /// <summary>
        /// Structural equality used by RefreshPreview. Two nulls are equal and one null is not,
        /// then name, section count and each pair of sections are compared by index.
        /// </summary>
        private bool CheckEq(Holder a,Holder b)
        {
            if (a == null && b == null)
            {
                return true;
            }
            if (a == null || b == null)
            {
                return false;
            }
            if (a.HolderName != b.HolderName)
            {
                return false;
            }
            if (a.HolderSections.Count!=b.HolderSections.Count)
            {
                return false;
            }
            for (int i=0;i< a.HolderSections.Count;i++)
            {
                var ah = a.HolderSections[i];
                var bh = b.HolderSections[i];
                // Every numeric section field must match exactly with ==, so any edited value,
                // even a tiny one, counts as a change.
                if (!(ah.StepID == bh.StepID && ah.LowerDiameter == bh.LowerDiameter &&
                    ah.Length == bh.Length && ah.UpperDiameter == bh.UpperDiameter &&
                    ah.TaperAngle == bh.TaperAngle) || !(ah.CornerRadius == bh.CornerRadius))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Holder tree selection handler. When a node is deselected, it clears the holder, the step
        /// tree and the step fields. Otherwise it binds the chosen holder's sections and selects
        /// the first one.
        /// </summary>
        private void controlHolders_OnSelect(Tree t, Node n, int reasonInt, bool pathSelected)
        {
            try
            {
                // The deselect path clears the UI and data state and refreshes the preview, which
                // hides it.
                if (!pathSelected)
                {
                    StepsRegionSetToNullable(true);
                    this.Data.CurrentHolder = null;
                    stepTreeManager.DataSource = new List<HolderSection>();
                    stepTreeManager.RefreshNode(true);
                    this.Data.CurrentSection = null;
                    SetButtonNullable(true);

                    RefreshPreview();
                    return;
                }
                StepsRegionSetToNullable(false);
                // The node is mapped back to its Holder; a node with no value leaves the state as
                // it was.
                var nodeValue = libraryTreeManger.GetValue(n);
                if (nodeValue != null)
                {
                    var currentHolder = nodeValue as Holder;
                    // The step tree is rebound to the live section list, so later Add, Remove and
                    // Insert calls on HolderSections change this holder directly.
                    stepTreeManager.DataSource = currentHolder.HolderSections;
                    stepTreeManager.RefreshNode(true);
                    StringHolderName.Value = currentHolder.HolderName;
                    scrolledWindowRight.Enable = true;
                    this.Data.CurrentHolder = currentHolder;

                    // With preview on, the holder is drawn at once, without going through
                    // RefreshPreview or updating the stored clone.
                    if (togglePreview != null)
                    {
                        if (togglePreview.Value)
                        {
                            toolHolderPreview.Preview(this.Data.CurrentHolder,null);
                        }
                    }

                    // A holder with sections has its first step selected. A holder with none has
                    // the step buttons disabled and CurrentSection cleared, so that a value edit
                    // creates the first section.
                    if (controlSteps.RootNode != null)
                    {
                        controlSteps.SelectNode(controlSteps.RootNode, true, true);
                    }
                    else
                    {
                        SetButtonNullable(true);
                        this.Data.CurrentSection = null;
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Library_Select, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Step tree selection handler. It sets CurrentSection, copies the section's values into
        /// the five number fields, and enables Up and Down only when a neighbour exists in that
        /// direction.
        /// </summary>
        private void controlSteps_OnSelect(Tree t, Node n, int reasonInt, bool pathSelected)
        {
            try
            {
                // On deselect, the step fields are cleared and the step buttons disabled.
                if (!pathSelected)
                {
                    SetButtonNullable(true);
                    this.Data.CurrentSection = null;
                    return;
                }
                SetButtonNullable(false);
                var nodeValue = stepTreeManager.GetValue(n);
                if (nodeValue != null)
                {
                    // The fields are filled from the section. Value edits made afterwards go to
                    // this same object through the Data.Update methods.
                    var step = nodeValue as HolderSection;
                    this.Data.CurrentSection = step;
                    doubleLowerDiameter.Value = this.Data.CurrentSection.LowerDiameter;
                    doubleLength.Value = this.Data.CurrentSection.Length;
                    doubleUpperDiameter.Value = this.Data.CurrentSection.UpperDiameter;
                    doubleTaperAngle.Value = this.Data.CurrentSection.TaperAngle;
                    doubleCornerRadius.Value = this.Data.CurrentSection.CornerRadius;
                    //Set Up Step Button and Down Step Button Disable
                    if (n.NextNode == null)
                    {
                        // The last step cannot move down, and the first step cannot move up.
                        buttonDown.Enable = false;
                    }
                    else
                    {
                        buttonDown.Enable = true;
                    }
                    if (n.PreviousNode == null)
                    {
                        buttonUp.Enable = false;
                    }
                    else
                    {
                        buttonUp.Enable = true;
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Step_Select, NXMessageBox.DialogType.Error, ex.ToString());
            }

        }

        /// <summary>
        /// When true, zeroes the five step value fields. In both cases it sets the enabled state of
        /// the four step buttons; the value fields themselves stay editable.
        /// </summary>
        private void SetButtonNullable(bool isNull)
        {
            if (isNull)
            {
                doubleLowerDiameter.Value = 0;
                doubleLength.Value = 0;
                doubleUpperDiameter.Value = 0;
                doubleTaperAngle.Value = 0;
                doubleCornerRadius.Value = 0;
            }
            // New Set is disabled together with Delete, Up and Down whenever no step is selected.
            buttonDeleteSet.Enable = !isNull;
            buttonUp.Enable = !isNull;
            buttonDown.Enable = !isNull;
            buttonNewSet.Enable = !isNull;
        }


        #endregion

        #region 發布設計器功能

        /// <summary>
        /// Called when the block styler is docked.
        /// </summary>
        public override void initialize_cb()
        {
            // Looks up every block by its name in the dialog layout and then registers the two
            // tree select handlers. If any lookup fails, the error is shown in a message box.
            try
            {
                scrolledWindowLeft = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindowLeft");

                controlHolders = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_controlHolders");

                togglePreview = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("togglePreview");

                buttonNew = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonNew");

                buttonCopy = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonCopy");

                buttonRename = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonRename");

                buttonDelete = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDelete");

                buttonExport = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonExport");

                buttonImport = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonImport");

                scrolledWindowRight = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindowRight");

                StringHolderName = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringHolderName");

                label0 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label0");

                doubleLowerDiameter = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleLowerDiameter");

                doubleLength = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleLength");

                doubleUpperDiameter = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleUpperDiameter");

                doubleTaperAngle = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleTaperAngle");

                doubleCornerRadius = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleCornerRadius");

                controlSteps = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_controlSteps");

                buttonNewSet = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonNewSet");

                buttonDeleteSet = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDeleteSet");

                buttonUp = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonUp");

                buttonDown = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDown");
                // The handlers are registered only after both trees are found, so a failed lookup
                // above leaves selection without handlers.
                controlHolders.SetOnSelectHandler(new Tree.OnSelectCallback(this.controlHolders_OnSelect));
                controlSteps.SetOnSelectHandler(new Tree.OnSelectCallback(this.controlSteps_OnSelect));
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        #endregion
        /// <summary>
        /// Supplies the bytes of the dialog layout from which the blocks above are found by name.
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return PelvaLio.Properties.Resources.HolderLibraryDialog;
            }
        }
        /// <summary>
        /// Supplies the resource manager used for the dialog's label text.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource
        {
            get
            {
                return HolderLibraryRes.ResourceManager;
            }
        }
    }
}
