/*
 * Runs an NX Block Styler dialog for editing a library of tool holders, each with an ordered list
 * of steps (sections). initialize_cb binds the blocks and the two tree select handlers, then
 * dialogShown_cb creates the preview and fills the holder tree from Data.Holders. Choosing a
 * holder makes its HolderSections list the data source of the step tree, and choosing a step
 * copies its values into the double fields. update_cb applies edits to Data.CurrentHolder and
 * Data.CurrentSection and then refreshes the preview. Data is written out only in apply_cb; cancel
 * saves just the column layouts.
 */
using GalnoZo.CAM;
using GalnoZo.Utils;
using ValvaNia.Base;
using ValvaNia.PublicDialog;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Holder library dialog.
    /// Shows the list of tool holders on the left, the properties of the
    /// selected holder and its steps (sections) on the right.
    /// </summary>
    public class HolderLibraryDialog : DialogBase
    {
        #region data
        /// <summary>
        /// One TreeManager per tree maps nodes to holders or sections; the holder manager is built
        /// in InitDialog, and the step manager's DataSource is swapped whenever a different holder
        /// is selected.
        /// </summary>
        private TreeManager<Holder> TreeManagerHolders;
        private TreeManager<HolderSection> TreeManagerSteps;
        /// <summary>
        /// All blocks below stay null until initialize_cb looks them up by name in the dialog
        /// layout.
        /// </summary>
        private ScrolledWindow scrolledWindowLeft;
        private Tree tree_controlHolders;
        private Toggle togglePreview;
        private Button buttonNew;
        private Button buttonCopy;
        private Button buttonRename;
        private Button buttonDelete;
        private Button buttonExport;
        private Button buttonImport;
        private ScrolledWindow scrolledWindowRight;
        private StringBlock stringHolderName;
        private Label label0;
        private DoubleBlock doubleLowerDiameter;
        private DoubleBlock doubleLength;
        private DoubleBlock doubleUpperDiameter;
        private DoubleBlock doubleTaperAngle;
        private DoubleBlock doubleCornerRadius;
        private Tree tree_controlSteps;
        private Button buttonNewSet;
        private Button buttonDeleteSet;
        private Button buttonUp;
        private Button buttonDown;
        #endregion

        #region get or set data
        /// <summary>
        /// Preview object of the selected holder
        /// </summary>
        public ToolHolderPreview toolHolderPreview { get; set; }

        public Dictionary<Node, Holder> HolderLibraryDataDict { get; set; }

        public Dictionary<Node, HolderSection> StepDataDict { get; set; }

        /// <summary>
        /// Holder library data source
        /// </summary>
        public HolderLibraryData Data { get; set; } = new HolderLibraryData();
        #endregion

        #region private data
        /// <summary>
        /// Passed as the second constructor argument of the holder and step tree managers in
        /// InitDialog, one key per tree.
        /// </summary>
        private string keyGuiHolders = "50b136db-c9ca-4870-995c-b5f6ca9f1e67";
        private string keyGuiSteps = "73bff196-934d-4d6f-8726-073f0ac8ff18";

        /// <summary>
        /// Allows the preview of the selected holder
        /// </summary>
        private bool _IsPreview = false;

        /// <summary>
        /// Copy of the holder that is currently previewed
        /// </summary>
        private Holder _currentPreviewHolder = null;
        #endregion

        /// <summary>
        /// Creates both node dictionaries so they are never null; the UI blocks are bound later in
        /// initialize_cb.
        /// </summary>
        public HolderLibraryDialog()
        {
            HolderLibraryDataDict = new Dictionary<Node, Holder>();
            StepDataDict = new Dictionary<Node, HolderSection>();
        }

        /// <summary>
        /// Saves both column layouts, then calls Data.SaveData, then clears the preview, and
        /// returns 0.
        /// </summary>
        public override int apply_cb()
        {
            TreeManagerHolders.SaveColumnLayout(true);
            TreeManagerSteps.SaveColumnLayout(true);
            Data.SaveData();
            toolHolderPreview.ClearPreview();
            return 0;
        }

        /// <summary>
        /// Saves the column layouts like apply_cb but does not call Data.SaveData, so edits made in
        /// the dialog are not saved by this path.
        /// </summary>
        public override int Cancel_cb()
        {
            TreeManagerHolders.SaveColumnLayout(true);
            TreeManagerSteps.SaveColumnLayout(true);
            return base.Cancel_cb();
        }

        /// <summary>
        /// The preview object is created here, after initialize_cb has bound togglePreview, and
        /// before InitDialog so that later select handlers and update_cb have a preview to use.
        /// </summary>
        public override void dialogShown_cb()
        {
            toolHolderPreview = new ToolHolderPreview();
            togglePreview.Value = _IsPreview;
            InitDialog();
        }

        /// <summary>
        /// Sets up both trees and selects the first holder; any exception is reported in a message
        /// box instead of propagating.
        /// </summary>
        private void InitDialog()
        {
            try
            {
                // Root nodes keep list order, so tree order matches Data.Holders order, which
                // InsertHolderAfterCurrent relies on when it inserts both into the list and after
                // a tree node.
                tree_controlHolders.SortRootNodes = false;
                TreeManagerHolders = new TreeManager<Holder>(tree_controlHolders, keyGuiHolders);
                TreeManagerHolders.DisplayIcon = "Mt_Holder_Library";
                TreeManagerHolders.DataSource = Data.Holders;
                TreeManagerHolders.RefreshNode(true, 0);
                tree_controlHolders.SetColumnWidth(0, 280);

                // The step tree first shows the sections of holder 0, or has no data source if the
                // library is empty.
                TreeManagerSteps = new TreeManager<HolderSection>(tree_controlSteps, keyGuiSteps);
                if (Data.Holders != null && Data.Holders.Count > 0)
                {
                    TreeManagerSteps.DataSource = Data.Holders[0].HolderSections;
                }

                // RootNode is null for an empty library, in which case nothing is selected.
                if (tree_controlHolders.RootNode != null)
                {
                    tree_controlHolders.SelectNode(tree_controlHolders.RootNode, true, true);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Init_Dialog, NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Dispatches on the block that changed; every branch that does not return early falls
        /// through to UpdataPreview, and any exception is shown as an error message while 0 is
        /// still returned.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == togglePreview)
                {
                    _IsPreview = togglePreview.Value;
                    UpdataPreview();
                }
                else if (block == buttonNew)
                {
                    // GetHolderName is called with an empty string to get the suggested default
                    // name.
                    string name = Data.GetHolderName(string.Empty);
                    name = InputStringDialog.GetString(HolderLibraryRes.Input_Holder_Name, name);
                    // The entered name is trimmed, so an input of only spaces becomes empty and is
                    // rejected below.
                    name = name.Trim();
                    if (string.IsNullOrEmpty(name))
                    {
                        theUI.NXMessageBox.Show(HolderLibraryRes.Input_Holder_Name, NXOpen.NXMessageBox.DialogType.Warning, HolderLibraryRes.Holder_Name_Cannot_Be_Empty);
                        return 0;
                    }

                    // The duplicate check ignores case, so with a holder named "H1" an entry of
                    // "h1" is refused.
                    bool exists = Data.Holders.Any(d => d.HolderName.Equals(name, StringComparison.OrdinalIgnoreCase));
                    if (exists)
                    {
                        theUI.NXMessageBox.Show(HolderLibraryRes.Input_Holder_Name, NXOpen.NXMessageBox.DialogType.Warning, string.Format(HolderLibraryRes.Holder_Name_Already_Exists, name));
                        return 0;
                    }

                    // The new holder is inserted after the current one and selected.
                    Holder holder = new Holder() { HolderName = name };
                    Node node = InsertHolderAfterCurrent(holder);
                    tree_controlHolders.SelectNode(node, true, true);
                }
                else if (block == buttonCopy)
                {
                    // Copy does nothing when no holder is current; the clone gets a name from
                    // GetHolderName based on the source name.
                    if (Data.CurrentHolder != null)
                    {
                        string copyName = Data.CurrentHolder.HolderName;
                        copyName = Data.GetHolderName(copyName);
                        Holder copy = CloneTool.ToClone<Holder>(Data.CurrentHolder);
                        copy.HolderName = copyName;
                        Node node = InsertHolderAfterCurrent(copy);
                        tree_controlHolders.SelectNode(node, true, true);
                    }
                }
                else if (block == buttonRename)
                {
                    if (Data.CurrentHolder != null)
                    {
                        string oldName = Data.CurrentHolder.HolderName;
                        string newName = InputStringDialog.GetString(HolderLibraryRes.Input_Holder_Name, oldName);
                        // An empty result returns at once without a message, while a result of
                        // only spaces warns; the name is not trimmed here, unlike the New branch.
                        if (string.IsNullOrEmpty(newName))
                        {
                            return 0;
                        }
                        if (string.IsNullOrWhiteSpace(newName))
                        {
                            theUI.NXMessageBox.Show(HolderLibraryRes.Input_Holder_Name, NXOpen.NXMessageBox.DialogType.Warning, HolderLibraryRes.Holder_Name_Cannot_Be_Empty);
                            return 0;
                        }
                        // The change test is ordinal but the duplicate test ignores case, so
                        // renaming "h1" to "H1" matches the holder itself and shows the
                        // already-exists warning.
                        if (oldName != newName)
                        {
                            bool exists = Data.Holders.Any(d => d.HolderName.Equals(newName, StringComparison.OrdinalIgnoreCase));
                            if (!exists)
                            {
                                Data.CurrentHolder.HolderName = newName;
                                // Only the node text is updated here, not the whole tree.
                                Node node = TreeManagerHolders.GetNode(Data.CurrentHolder);
                                node.DisplayText = newName;
                            }
                            else
                            {
                                theUI.NXMessageBox.Show(HolderLibraryRes.Input_Holder_Name, NXOpen.NXMessageBox.DialogType.Warning, string.Format(HolderLibraryRes.Holder_Name_Already_Exists, newName));
                            }
                        }
                    }
                }
                else if (block == buttonDelete)
                {
                    if (Data.CurrentHolder != null)
                    {
                        // The following node is captured before deletion, because the current node
                        // is gone afterwards; deleting the last holder therefore leaves nothing
                        // selected.
                        Node nextNode = null;
                        Node currentNode = TreeManagerHolders.GetNode(Data.CurrentHolder);
                        if (currentNode.NextNode != null)
                        {
                            nextNode = currentNode.NextNode;
                        }
                        Holder holderToDelete = Data.CurrentHolder;
                        // The node is removed from the tree and the holder from Data.Holders, and
                        // CurrentHolder is cleared so no later step refers to the deleted holder.
                        TreeManagerHolders.DeleteNodeByData(holderToDelete);
                        Data.Holders.Remove(holderToDelete);
                        Data.CurrentHolder = null;
                        if (nextNode != null)
                        {
                            tree_controlHolders.SelectNode(nextNode, true, true);
                        }
                    }
                }
                else if (block == buttonExport)
                {
                    HolderLibraryImportExport importExport = new HolderLibraryImportExport(Data);
                    List<Holder> exportHolders = new List<Holder>();
                    // With no selected holders an empty list is passed to ExportExcel; otherwise
                    // each selected node's holder is collected in selection order.
                    if (tree_controlHolders.GetSelectedNodes() == null || tree_controlHolders.GetSelectedNodes().Length < 1)
                    {
                        importExport.ExportExcel(exportHolders);
                    }
                    else
                    {
                        foreach (Node node in tree_controlHolders.GetSelectedNodes())
                        {
                            exportHolders.Add(TreeManagerHolders.GetValue(node));
                        }
                        importExport.ExportExcel(exportHolders);
                    }
                }
                else if (block == buttonImport)
                {
                    HolderLibraryImportExport importExport = new HolderLibraryImportExport(Data);
                    List<Holder> importedHolders = importExport.InputExcel();
                    // Imported holders are appended to the end of the library and the whole holder
                    // tree is rebuilt.
                    Data.Holders.AddRange(importedHolders);
                    TreeManagerHolders.RefreshNode(true, 0);
                }
                else if (block == doubleLowerDiameter)
                {
                    // Each of the five value fields follows the same pattern: ensure a current
                    // section exists, push the new value through Data, refresh the step tree
                    // without a full rebuild, reselect the section, then read dependent values
                    // back into the other fields.
                    NewHolderSection();
                    Data.UpdateLowerDiameter(doubleLowerDiameter.Value);
                    TreeManagerSteps.RefreshNode(false, 0);
                    Node node = TreeManagerSteps.GetNode(Data.CurrentSection);
                    tree_controlSteps.SelectNode(node, true, false);
                    // After a lower diameter change only the taper angle field is read back from
                    // the section.
                    doubleTaperAngle.Value = Data.CurrentSection.TaperAngle;
                }
                else if (block == doubleLength)
                {
                    NewHolderSection();
                    Data.UpdateLength(doubleLength.Value);
                    TreeManagerSteps.RefreshNode(false, 0);
                    Node node = TreeManagerSteps.GetNode(Data.CurrentSection);
                    tree_controlSteps.SelectNode(node, true, false);
                    // A length change reads back both taper angle and upper diameter.
                    doubleTaperAngle.Value = Data.CurrentSection.TaperAngle;
                    doubleUpperDiameter.Value = Data.CurrentSection.UpperDiameter;
                }
                else if (block == doubleUpperDiameter)
                {
                    NewHolderSection();
                    Data.UpdateUpperDiameter(doubleUpperDiameter.Value);
                    TreeManagerSteps.RefreshNode(false, 0);
                    Node node = TreeManagerSteps.GetNode(Data.CurrentSection);
                    tree_controlSteps.SelectNode(node, true, false);
                    // An upper diameter change reads back only the taper angle.
                    doubleTaperAngle.Value = Data.CurrentSection.TaperAngle;
                }
                else if (block == doubleTaperAngle)
                {
                    NewHolderSection();
                    Data.UpdateTaperAngle(doubleTaperAngle.Value);
                    TreeManagerSteps.RefreshNode(false, 0);
                    Node node = TreeManagerSteps.GetNode(Data.CurrentSection);
                    tree_controlSteps.SelectNode(node, true, false);
                    // A taper angle change reads back only the upper diameter, the inverse of the
                    // branch above.
                    doubleUpperDiameter.Value = Data.CurrentSection.UpperDiameter;
                }
                else if (block == doubleCornerRadius)
                {
                    NewHolderSection();
                    // The corner radius affects no other field, so nothing is read back.
                    Data.UpdateCornerRadius(doubleCornerRadius.Value);
                    TreeManagerSteps.RefreshNode(false, 0);
                    Node node = TreeManagerSteps.GetNode(Data.CurrentSection);
                    tree_controlSteps.SelectNode(node, true, false);
                }
                else if (block == buttonNewSet)
                {
                    // The new step is a clone of the current one placed on top of it: its lower
                    // and upper diameters both take the current upper diameter, e.g. a step 20 to
                    // 30 yields a new step 30 to 30, while length, taper angle and corner radius
                    // come from the clone.
                    if (Data.CurrentSection != null)
                    {
                        HolderSection section = CloneTool.ToClone<HolderSection>(Data.CurrentSection);
                        section.LowerDiameter = Data.CurrentSection.UpperDiameter;
                        section.UpperDiameter = section.LowerDiameter;
                        // The new StepID is one above the highest existing one, and the step is
                        // appended to the end of the list, not after the current step.
                        section.StepID = getStepId() + 1;
                        Data.CurrentHolder.HolderSections.Add(section);
                        TreeManagerSteps.RefreshNode(true, 0);
                        Node node = TreeManagerSteps.GetNode(section);
                        tree_controlSteps.SelectNode(node, true, false);
                    }
                }
                else if (block == buttonDeleteSet)
                {
                    if (Data.CurrentSection != null && Data.CurrentHolder != null)
                    {
                        // The step to select next is found before removal: the following sibling
                        // if there is one, else the preceding one.
                        Node sectionNode = TreeManagerSteps.GetNode(Data.CurrentSection);
                        HolderSection nextSection = null;
                        if (sectionNode != null)
                        {
                            if (sectionNode.NextNode != null)
                                nextSection = TreeManagerSteps.GetValue(sectionNode.NextNode);
                            else if (sectionNode.PreviousNode != null)
                                nextSection = TreeManagerSteps.GetValue(sectionNode.PreviousNode);
                        }
                        Data.CurrentHolder.HolderSections.Remove(Data.CurrentSection);
                        // Remaining steps are renumbered 1..n before the tree is rebuilt, so
                        // StepID again matches list position.
                        UpdateStepId();
                        TreeManagerSteps.RefreshNode(true, 0);
                        if (nextSection != null)
                        {
                            Node nextNode = TreeManagerSteps.GetNode(nextSection);
                            if (nextNode != null)
                            {
                                tree_controlSteps.SelectNode(nextNode, true, false);
                            }
                            else
                            {
                                // When nothing is left to select, the current section and the
                                // value fields are cleared and the step buttons disabled.
                                Data.CurrentSection = null;
                                StepSetNull(true);
                            }
                        }
                        else
                        {
                            Data.CurrentSection = null;
                            StepSetNull(true);
                        }
                    }
                }
                else if (block == buttonUp)
                {
                    if (Data.CurrentSection != null)
                    {
                        // Moving relies on StepID equalling list position plus one, as
                        // UpdateStepId keeps it; e.g. StepID 3 is removed and reinserted at index
                        // 1, becoming step 2 after renumbering.
                        Data.CurrentHolder.HolderSections.Remove(Data.CurrentSection);
                        Data.CurrentHolder.HolderSections.Insert(Data.CurrentSection.StepID - 2, Data.CurrentSection);
                        UpdateStepId();
                        TreeManagerSteps.RefreshNode(true, 0);
                        Node node = TreeManagerSteps.GetNode(Data.CurrentSection);
                        tree_controlSteps.SelectNode(node, true, false);
                    }
                }
                else if (block == buttonDown)
                {
                    if (Data.CurrentSection != null)
                    {
                        Data.CurrentHolder.HolderSections.Remove(Data.CurrentSection);
                        // Moving down: StepID 2 is removed and reinserted at index 2, so it ends
                        // third; buttonDown is disabled for the last node by OnStepSelectCallback.
                        Data.CurrentHolder.HolderSections.Insert(Data.CurrentSection.StepID, Data.CurrentSection);
                        UpdateStepId();
                        TreeManagerSteps.RefreshNode(true, 0);
                        Node node = TreeManagerSteps.GetNode(Data.CurrentSection);
                        tree_controlSteps.SelectNode(node, true, false);
                    }
                }
                // Runs after every handled block, so the preview follows any change to the current
                // holder.
                UpdataPreview();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Block_Styler, NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Renumbers the steps of the current holder in list order
        /// </summary>
        private void UpdateStepId()
        {
            // Numbering starts at 1 in list order, e.g. sections A, B, C get 1, 2, 3, whatever IDs
            // they had before.
            if (Data.CurrentHolder != null)
            {
                int stepId = 1;
                foreach (HolderSection section in Data.CurrentHolder.HolderSections)
                {
                    section.StepID = stepId;
                    stepId++;
                }
            }
        }

        /// <summary>
        /// Puts the holder right after the current one in both Data.Holders and the tree, or at the
        /// end when there is no current holder; e.g. current at index 2 means insertion at index 3.
        /// </summary>
        private Node InsertHolderAfterCurrent(Holder holder)
        {
            Holder current = Data.CurrentHolder;
            int currentIndex = current == null ? -1 : Data.Holders.IndexOf(current);
            int insertIndex = currentIndex >= 0 ? currentIndex + 1 : Data.Holders.Count;
            Node afterNode = current == null ? null : TreeManagerHolders.GetNode(current);
            Data.Holders.Insert(insertIndex, holder);
            // A null afterNode is passed when there is no current holder.
            return TreeManagerHolders.CreateNode(null, afterNode, holder, 0, true);
        }

        /// <summary>
        /// When no step is selected, editing any value field first creates an empty section,
        /// appends it with the next StepID and rebuilds the step tree, so the edit has a target; a
        /// current holder is required here.
        /// </summary>
        private void NewHolderSection()
        {
            if (Data.CurrentSection == null)
            {
                Data.CurrentSection = new HolderSection();
                Data.CurrentSection.StepID = getStepId() + 1;
                Data.CurrentHolder.HolderSections.Add(Data.CurrentSection);
                TreeManagerSteps.RefreshNode(true, 0);
            }
        }

        /// <summary>
        /// Returns the highest StepID of the current holder, or 0 with no holder or no steps; e.g.
        /// IDs 1, 2, 5 give 5, so the next new step gets 6.
        /// </summary>
        public int getStepId()
        {
            if (Data.CurrentHolder == null || Data.CurrentHolder.HolderSections.Count < 1)
            {
                return 0;
            }
            return Data.CurrentHolder.HolderSections.Max(x => x.StepID);
        }

        /// <summary>
        /// With true it clears the name and value fields; in both cases it sets the holder buttons
        /// and the right window to the opposite of the flag, so false only enables them without
        /// touching the values.
        /// </summary>
        private void HolderSetNull(bool isNull)
        {
            if (isNull)
            {
                stringHolderName.Value = "";
                doubleLowerDiameter.Value = 0d;
                doubleLength.Value = 0d;
                doubleUpperDiameter.Value = 0d;
                doubleTaperAngle.Value = 0d;
                doubleCornerRadius.Value = 0d;
            }
            buttonCopy.Enable = !isNull;
            buttonRename.Enable = !isNull;
            buttonDelete.Enable = !isNull;
            scrolledWindowRight.Enable = !isNull;
        }

        /// <summary>
        /// Four outcomes: toggle off hides the preview; a holder that fails CanPreviewHolder also
        /// hides it; a holder that differs from the stored clone, or no clone yet, is redrawn and
        /// cloned again; otherwise the existing preview is just shown.
        /// </summary>
        private void UpdataPreview()
        {
            if (!togglePreview.Value)
            {
                toolHolderPreview.HidePreview();
                _currentPreviewHolder = null;
            }
            else if (!CanPreviewHolder(Data.CurrentHolder))
            {
                toolHolderPreview.HidePreview();
                _currentPreviewHolder = null;
            }
            else if (!IsHolderEqual(Data.CurrentHolder, _currentPreviewHolder) || _currentPreviewHolder == null)
            {
                toolHolderPreview.Preview(Data.CurrentHolder, null);
                _currentPreviewHolder = CloneTool.ToClone<Holder>(Data.CurrentHolder);
            }
            else
            {
                toolHolderPreview.ShowPreview();
            }
        }

        /// <summary>
        /// A holder can be previewed only if it has at least one section and every section has a
        /// lower diameter and a length above zero.
        /// </summary>
        private bool CanPreviewHolder(Holder holder)
        {
            if (holder == null)
                return false;
            if (holder.HolderSections == null || holder.HolderSections.Count == 0)
                return false;
            foreach (HolderSection section in holder.HolderSections)
            {
                if (section.LowerDiameter <= 0d || section.Length <= 0d)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Compares the name, the section count and each section's six values in order with exact
        /// double equality; two nulls count as equal.
        /// </summary>
        private bool IsHolderEqual(Holder holder1, Holder holder2)
        {
            if (holder1 == null && holder2 == null)
                return true;
            if (holder1 == null || holder2 == null)
                return false;
            if (holder1.HolderName != holder2.HolderName)
                return false;
            // Both holders are non-null here, but their HolderSections lists are read without a
            // null check.
            if (holder1.HolderSections.Count != holder2.HolderSections.Count)
                return false;
            for (int i = 0; i < holder1.HolderSections.Count; i++)
            {
                HolderSection section1 = holder1.HolderSections[i];
                HolderSection section2 = holder2.HolderSections[i];
                if (section1.StepID != section2.StepID
                    || section1.LowerDiameter != section2.LowerDiameter
                    || section1.Length != section2.Length
                    || section1.UpperDiameter != section2.UpperDiameter
                    || section1.TaperAngle != section2.TaperAngle
                    || section1.CornerRadius != section2.CornerRadius)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Deselection clears the holder fields, the current holder, the step tree and the current
        /// section, then updates the preview.
        /// </summary>
        private void OnHolderSelectCallback(Tree tree, Node node, int columnID, bool selected)
        {
            try
            {
                if (!selected)
                {
                    HolderSetNull(true);
                    Data.CurrentHolder = null;
                    // An empty list is assigned rather than null, so the step manager is left with
                    // a data source to refresh.
                    TreeManagerSteps.DataSource = new List<HolderSection>();
                    TreeManagerSteps.RefreshNode(true, 0);
                    Data.CurrentSection = null;
                    StepSetNull(true);
                    UpdataPreview();
                    return;
                }
                HolderSetNull(false);
                Holder holder = TreeManagerHolders.GetValue(node);
                if (holder != null)
                {
                    // The step tree gets the holder's own HolderSections list, so step edits
                    // change the holder directly.
                    TreeManagerSteps.DataSource = holder.HolderSections;
                    TreeManagerSteps.RefreshNode(true, 0);
                    stringHolderName.Value = holder.HolderName;
                    scrolledWindowRight.Enable = true;
                    Data.CurrentHolder = holder;
                    // The preview is drawn directly here without updating _currentPreviewHolder,
                    // so the next UpdataPreview call still compares against the earlier clone.
                    if (togglePreview != null && togglePreview.Value && CanPreviewHolder(Data.CurrentHolder))
                    {
                        toolHolderPreview.Preview(Data.CurrentHolder, null);
                    }
                    // The first step is selected if the holder has any; otherwise the step fields
                    // and current section are cleared.
                    if (tree_controlSteps.RootNode != null)
                    {
                        tree_controlSteps.SelectNode(tree_controlSteps.RootNode, true, true);
                    }
                    else
                    {
                        StepSetNull(true);
                        Data.CurrentSection = null;
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Library_Select, NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Like HolderSetNull, true clears the five value fields and false only enables the step
        /// buttons; buttonUp and buttonDown are refined later in OnStepSelectCallback.
        /// </summary>
        private void StepSetNull(bool isNull)
        {
            if (isNull)
            {
                doubleLowerDiameter.Value = 0d;
                doubleLength.Value = 0d;
                doubleUpperDiameter.Value = 0d;
                doubleTaperAngle.Value = 0d;
                doubleCornerRadius.Value = 0d;
            }
            buttonDeleteSet.Enable = !isNull;
            buttonUp.Enable = !isNull;
            buttonDown.Enable = !isNull;
            buttonNewSet.Enable = !isNull;
        }

        private void OnStepSelectCallback(Tree tree, Node node, int columnID, bool selected)
        {
            try
            {
                // Deselecting a step clears the fields and CurrentSection, so a later value edit
                // goes through NewHolderSection and creates a new step.
                if (!selected)
                {
                    StepSetNull(true);
                    Data.CurrentSection = null;
                    return;
                }
                StepSetNull(false);
                HolderSection section = TreeManagerSteps.GetValue(node);
                if (section != null)
                {
                    Data.CurrentSection = section;
                    doubleLowerDiameter.Value = Data.CurrentSection.LowerDiameter;
                    doubleLength.Value = Data.CurrentSection.Length;
                    doubleUpperDiameter.Value = Data.CurrentSection.UpperDiameter;
                    doubleTaperAngle.Value = Data.CurrentSection.TaperAngle;
                    doubleCornerRadius.Value = Data.CurrentSection.CornerRadius;
                    // After StepSetNull(false) enables all step buttons, Up and Down are narrowed
                    // by siblings: the first step cannot move up and the last cannot move down.
                    buttonDown.Enable = node.NextNode != null;
                    buttonUp.Enable = node.PreviousNode != null;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Step_Select, NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Looks up each block by its name in the dialog layout and registers the select handlers
        /// for both trees; this runs before dialogShown_cb, which depends on these fields.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                scrolledWindowLeft = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindowLeft");
                tree_controlHolders = (Tree)theDialog.TopBlock.FindBlock("tree_controlHolders");
                togglePreview = (Toggle)theDialog.TopBlock.FindBlock("togglePreview");
                buttonNew = (Button)theDialog.TopBlock.FindBlock("buttonNew");
                buttonCopy = (Button)theDialog.TopBlock.FindBlock("buttonCopy");
                buttonRename = (Button)theDialog.TopBlock.FindBlock("buttonRename");
                buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
                buttonExport = (Button)theDialog.TopBlock.FindBlock("buttonExport");
                buttonImport = (Button)theDialog.TopBlock.FindBlock("buttonImport");
                scrolledWindowRight = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindowRight");
                stringHolderName = (StringBlock)theDialog.TopBlock.FindBlock("stringHolderName");
                label0 = (Label)theDialog.TopBlock.FindBlock("label0");
                doubleLowerDiameter = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleLowerDiameter");
                doubleLength = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleLength");
                doubleUpperDiameter = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleUpperDiameter");
                doubleTaperAngle = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleTaperAngle");
                doubleCornerRadius = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleCornerRadius");
                tree_controlSteps = (Tree)theDialog.TopBlock.FindBlock("tree_controlSteps");
                buttonNewSet = (Button)theDialog.TopBlock.FindBlock("buttonNewSet");
                buttonDeleteSet = (Button)theDialog.TopBlock.FindBlock("buttonDeleteSet");
                buttonUp = (Button)theDialog.TopBlock.FindBlock("buttonUp");
                buttonDown = (Button)theDialog.TopBlock.FindBlock("buttonDown");

                // From here on, holder and step selection changes go through
                // OnHolderSelectCallback and OnStepSelectCallback.
                tree_controlHolders.SetOnSelectHandler(new Tree.OnSelectCallback(OnHolderSelectCallback));
                tree_controlSteps.SetOnSelectHandler(new Tree.OnSelectCallback(OnStepSelectCallback));
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Block_Styler, NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Supplies DialogBase with the dialog layout bytes for this dialog.
        /// </summary>
        protected override byte[] DlxResource
        {
            get { return PelvaLio.Properties.Resources.HolderLibraryDialog; }
        }

        /// <summary>
        /// Supplies DialogBase with the resource manager used for the dialog's label texts.
        /// </summary>
        protected override ResourceManager DlxLableResource
        {
            get { return HolderLibraryRes.ResourceManager; }
        }
    }
}
