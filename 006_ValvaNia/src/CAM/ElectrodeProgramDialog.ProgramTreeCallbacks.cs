/*
 * Handles events from two BlockStyler trees in the electrode programming dialog. The first is the
 * scheme library, read through treeManager and treeManufacturingScheme. The second is the program
 * tree, read through treeProgram and treeProgramManager. Double-clicking a library row does one of
 * two things: it loads a whole scheme into _workingScheme and builds preview operations, or it
 * clones one scheme item or operation application into the working scheme and creates the matching
 * NX operation. Selecting in the program tree sets button states and
 * treeProgramManager.CurrentNode, which later decides the parent group of new operations and the
 * default item for OpenProgramOrderViewEdit. Cell edits pass through begin, ask-control and
 * option-selected callbacks that update OperationItemData and write the values into the NX
 * operation.
 */
using GalnoZo.CAM;
using GalnoZo.Utils;
using ValvaNia.Base;
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;
using System.Windows.Documents;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramDialog : DialogBase
    {
        #region
        /// <summary>
        /// Selection handler for the program tree. SetButton(true) first enables everything, then
        /// each later check only disables buttons. Because of this order, the last matching rule
        /// wins: a multi-selection turns the arrows off even after the sibling checks turned them
        /// on.
        /// </summary>
        private void OnSelectProgramCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID,
        bool selected)
        {
            try
            {
                // On deselection CurrentNode is cleared. The double-click handler then falls back
                // to "PROGRAM" as the parent name for new operations.
                if (!selected)
                {
                    treeProgramManager.CurrentNode = null;
                    SetButton(false);
                    return;
                }

                SetButton(true);
                // Move-down is possible only when a next sibling exists, and move-up only when a
                // previous sibling exists. So the first row of a level can't go up and the last
                // row can't go down.
                if (node.NextSiblingNode == null)
                {
                    buttonDownProgram.Enable = false;
                }
                else
                {
                    buttonDownProgram.Enable = true;
                }

                if (node.PreviousSiblingNode == null)
                {
                    buttonUpProgram.Enable = false;
                }
                else
                {
                    buttonUpProgram.Enable = true;
                }

                // A row counts as a group only when it has a child node. An empty group is treated
                // like an operation here and keeps its per-operation buttons. For a real group the
                // move arrows keep the state set above.
                bool isGroup = node.FirstChildNode != null;
                if (isGroup)
                {
                    buttonMore.Enable = false;
                    buttonSurfaceOffset.Enable = false;
                    buttonSetArea.Enable = false;
                    buttonSetCutLevel.Enable = false;
                    buttonSetCutDirection.Enable = false;
                    buttonEngagePoint.Enable = false;
                    buttonCheckBody.Enable = false;
                    buttonTrimBoundary.Enable = false;
                }

                Node[] selectedNodes = treeProgram.GetSelectedNodes();
                // This check runs after the group check and also turns off the arrows. When two or
                // more rows are selected, nothing can be moved or edited one by one.
                if (selectedNodes == null || selectedNodes.Length > 1)
                {
                    buttonSurfaceOffset.Enable = false;
                    buttonSetArea.Enable = false;
                    buttonSetCutLevel.Enable = false;
                    buttonSetCutDirection.Enable = false;
                    buttonEngagePoint.Enable = false;
                    buttonCheckBody.Enable = false;
                    buttonTrimBoundary.Enable = false;
                    buttonUpProgram.Enable = false;
                    buttonDownProgram.Enable = false;
                    buttonMore.Enable = false;
                }

                // CurrentNode is updated only when the manager has a data row for the node.
                // Otherwise it keeps its earlier value.
                var dataRow = treeProgramManager.GetValue(node);
                if (dataRow != null)
                {
                    treeProgramManager.CurrentNode = node;
                }
            }
            catch (Exception ex)
            {
                // Any exception is only shown in a message box and not rethrown, so the selection
                // event itself completes.
                theUI.NXMessageBox.Show("Scheme Select", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Selection handler for the scheme library tree. It decides whether the image panel or the
        /// info panel is shown, either directly or through RefreshCurrentDetailView.
        /// </summary>
        private void OnSelectcallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID,
            bool selected)
        {
            if (selected && node != null)
            {
                var dataRow = treeManager.GetValue(node);
                // Returns before any panel change when the node equals _currentSelectedNode. This
                // method doesn't assign that field.
                if (_currentSelectedNode == node) return;
                if (dataRow is GalnoZo.CAM.ManufacturingScheme scheme)
                {
                    // A scheme whose Guid equals the literal "123456789" hides both panels here,
                    // without calling RefreshCurrentDetailView.
                    if (scheme.Guid == "123456789")
                    {
                        swImage.Show = false;
                        swSchemeInfo.Show = false;
                    }
                    else
                    {
                        RefreshCurrentDetailView();
                    }
                }
                else if (dataRow is ManufacturingSchemeItem || dataRow is OperationApplication)
                {
                    RefreshCurrentDetailView();
                }
            }
            else
            {
                // On deselection or a null node, the refresh reads the tree's own selection. With
                // nothing selected, that hides both panels.
                RefreshCurrentDetailView();
            }
        }

        /// <summary>
        /// Double-click on a library row, split by the row's type. A ManufacturingScheme replaces
        /// the working scheme and rebuilds the previews. A ManufacturingSchemeItem or
        /// OperationApplication is cloned into the working scheme, and one NX operation is added
        /// under a resolved parent.
        /// </summary>
        private void OnDefaultActionCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node,
            int columnID)
        {
            if (node != null)
            {
                var dataRow = treeManager.GetValue(node);
                if (dataRow is GalnoZo.CAM.ManufacturingScheme op)
                {
                    // The row with the literal Guid "123456789" is ignored on double-click.
                    if (op.Guid == "123456789")
                    {
                    }
                    else
                    {
                        //if true, delete preview operation
                        if (_electrodeProgram.electrodeState.IsPreviewCreated.GetValueOrDefault(_electrodeProgram
                                .electrodeState.CurrentIndex, false))
                        {
                            // Queues the whole CAMOperationCollection of the work part's CAM setup
                            // for deletion through the update manager. If the dictionary has no
                            // entry for CurrentIndex, the flag reads as false and nothing is
                            // queued.
                            Session.GetSession().UpdateManager
                                .AddObjectsToDeleteList(Session.GetSession().Parts.Work.CAMSetup
                                    .CAMOperationCollection.ToArray());
                        }

                        // The tool library is taken from the enum's current text and stored on
                        // both the program and the working scheme. InitWorkingScheme gets
                        // op.ToClone(), not the library row itself, together with that library
                        // name.
                        _electrodeProgram.ToolLibraryName = enumToolLibrary.ValueAsString;
                        _workingScheme.ToolLibrary = enumToolLibrary.ValueAsString;
                        _workingScheme.InitWorkingScheme(op.ToClone(), _workingScheme.ToolLibrary);
                        // Without a program tree manager the scheme is still initialised, but no
                        // preview is built and Apply and AddGroup keep their state. Otherwise the
                        // tree is redrawn first, the preview operations are created from the new
                        // scheme, and then the scanning height is synced.
                        if (treeProgramManager != null)
                        {
                            RefreshNodeShow();
                            _electrodeProgram.CreatePreviewOperation(_workingScheme);
                            SyncScanningHeightFromTopRough();
                            buttonApply.Enable = true;
                            buttonAddGroup.Enable = true;
                        }
                    }
                }

                else if (dataRow is ManufacturingSchemeItem schemeItem)
                {
                    // With no scheme loaded there is nowhere to put the clone, so the double-click
                    // does nothing.
                    if (_workingScheme.CurrentScheme.Count == 0)
                    {
                        return;
                    }


                    // Uses only the first selected program-tree node. When TryGetItem gives null
                    // for it, the clone goes to a step group instead of next to a row.
                    Node selectedNode = null;
                    if (treeProgram != null)
                    {
                        var selectedNodes = treeProgram.GetSelectedNodes();
                        if (selectedNodes != null && selectedNodes.Length > 0)
                            selectedNode = selectedNodes[0];
                    }

                    var selectedItem = selectedNode != null
                        ? TryGetItem(selectedNode)
                        : null;

                    var baseName = schemeItem.OperationName;
                    var newName = baseName;
                    int i = 0;
                    // Appends _COPY plus a counter until the name is free. Example: if "ROUGH" and
                    // "ROUGH_COPY0" exist, the new name is "ROUGH_COPY1". If the base name is
                    // unused, it stays unchanged.
                    while (_workingScheme.CurrentScheme.Any(x => x.OperationName == newName))
                    {
                        newName = $"{baseName}_COPY{i}";
                        i++;
                    }

                    // The new OperationItemData is built from the library item and the working
                    // scheme's tool library, then renamed to the free name.
                    var newItem = new OperationItemData(schemeItem, _workingScheme.ToolLibrary);
                    newItem.OperationName = newName;

                    // With an item selected, the clone goes into that item's group right after it.
                    // CopyItems is passed a one-element list. RefreshAndReselect redraws the tree
                    // and keeps the selection on the same item.
                    if (selectedItem != null)
                    {
                        var targetGroup = _workingScheme.FindGroupOfItem(selectedItem);

                        var targetItems = new List<OperationItemData>();
                        targetItems.Add(newItem);

                        _workingScheme.CopyItems(targetItems, targetGroup.Id, selectedItem, DropPosition.After);

                        RefreshAndReselect(selectedItem);
                    }
                    else
                    {
                        // Without a selected item, the clone is added to the first displayed group
                        // whose StepType equals the clone's OperationStep. If no such group
                        // exists, a new group for that step is created first. Then the whole tree
                        // is redrawn.
                        var stepGroup = _workingScheme.DisplayStepGroups.FirstOrDefault(a =>
                            a.StepType == newItem.OperationStep);

                        if (stepGroup != null)
                        {
                            _workingScheme.AddItem(stepGroup.Id, newItem);
                        }
                        else
                        {
                            stepGroup = _workingScheme.AddGroup(newItem.OperationStep);
                            _workingScheme.AddItem(stepGroup.Id, newItem);
                        }

                        RefreshNodeShow();
                    }

                    // The parent is resolved from treeProgramManager.CurrentNode, not from
                    // selectedNode above. A group row gives that group's name, and an operation
                    // row gives the group found by its operation name. "PROGRAM" is used when
                    // DisplayName is null or no program node is current.
                    string parentName;
                    var curRow = treeProgramManager.CurrentDataRow;
                    if (treeProgramManager.CurrentNode == null)
                    {
                        parentName = "PROGRAM";
                    }
                    else if (curRow is StepGroupPlaceholder)
                    {
                        var operationName = TryGetGroup(treeProgramManager.CurrentNode).DisplayName ?? "PROGRAM";
                        parentName = operationName;
                    }
                    else
                    {
                        var operationName = _workingScheme.FindGroupByName(
                                TryGetItem(treeProgramManager.CurrentNode).OperationName).DisplayName ??
                            "PROGRAM";
                        parentName = operationName;
                    }

                    // Creates the NX operation from the updated working scheme under the resolved
                    // parent name. This runs after the tree is refreshed in either branch.
                    _electrodeProgram.AddOperation(_workingScheme, parentName);
                }
                else if (dataRow is OperationApplication application)
                {
                    // Same flow as the ManufacturingSchemeItem branch. Only the source differs:
                    // the OperationApplication is passed to the OperationItemData constructor.
                    if (_workingScheme.CurrentScheme.Count == 0)
                    {
                        return;
                    }

                    // Resolve the actually-selected tree row.
                    Node selectedNode = null;
                    if (treeProgram != null)
                    {
                        var selectedNodes = treeProgram.GetSelectedNodes();
                        if (selectedNodes != null && selectedNodes.Length > 0)
                            selectedNode = selectedNodes[0];
                    }

                    var selectedItem = selectedNode != null
                        ? TryGetItem(selectedNode)
                        : null;

                    // Unique name suffix while cloning — appended to OperationApplication.OperationName.
                    var baseName = application.OperationName;
                    var newName = baseName;
                    int i = 0;
                    // Same naming rule as above. The loop checks every OperationName already in
                    // CurrentScheme, across all groups.
                    while (_workingScheme.CurrentScheme.Any(x => x.OperationName == newName))
                    {
                        newName = $"{baseName}_COPY{i}";
                        i++;
                    }

                    var newItem = new OperationItemData(application, _workingScheme.ToolLibrary);
                    newItem.OperationName = newName;

                    if (selectedItem != null)
                    {
                        var targetGroup = _workingScheme.FindGroupOfItem(selectedItem);

                        // DropPosition.After inserts right after selectedItem.
                        var targetItems = new List<OperationItemData>();
                        targetItems.Add(newItem);

                        _workingScheme.CopyItems(targetItems, targetGroup.Id, selectedItem, DropPosition.After);

                        RefreshAndReselect(selectedItem);
                    }
                    else
                    {
                        // No selection — fall back to matching StepGroup, or create a new one.
                        var stepGroup = _workingScheme.DisplayStepGroups.FirstOrDefault(a =>
                            a.StepType == newItem.OperationStep);

                        if (stepGroup != null)
                        {
                            _workingScheme.AddItem(stepGroup.Id, newItem);
                        }
                        else
                        {
                            stepGroup = _workingScheme.AddGroup(newItem.OperationStep);
                            _workingScheme.AddItem(stepGroup.Id, newItem);
                        }

                        RefreshNodeShow();
                    }

                    // Resolve parent name for NX operation creation, same fallback as SchemeItem path.
                    string parentName;
                    var curRow = treeProgramManager.CurrentDataRow;
                    if (treeProgramManager.CurrentNode == null)
                    {
                        parentName = "PROGRAM";
                    }
                    else if (curRow is StepGroupPlaceholder)
                    {
                        var operationName = TryGetGroup(treeProgramManager.CurrentNode).DisplayName ?? "PROGRAM";
                        parentName = operationName;
                    }
                    else
                    {
                        var operationName = _workingScheme.FindGroupByName(
                                TryGetItem(treeProgramManager.CurrentNode).OperationName).DisplayName ??
                            "PROGRAM";
                        parentName = operationName;
                    }

                    // Creates the NX operation for the cloned application, under the same
                    // parent-name rules as the scheme item branch.
                    _electrodeProgram.AddOperation(_workingScheme, parentName);
                }
            }
        }

        /// <summary>
        /// Sort comparer for the program tree. It returns 0 for every pair, so any two nodes
        /// compare as equal.
        /// </summary>
        private int ColumnProgramSortcallback(NXOpen.BlockStyler.Tree tree, int columnID,
            NXOpen.BlockStyler.Node node1, NXOpen.BlockStyler.Node node2)
        {
            return 0;
        }


        /// <summary>
        /// Allows a cell edit only for six columns, matched by their title text against the
        /// resource strings. Every other column is cancelled before an editor opens.
        /// </summary>
        private NXOpen.BlockStyler.Tree.BeginLabelEditState OnBeginProgramLabelEditCallback(
            NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID)
        {
            var column = tree.GetColumnTitle(columnID);
            if (column == ElectrodeProgramRes.Name
                || column == ElectrodeProgramRes.Cutting
                || column == ElectrodeProgramRes.Default_Tool
                || column == ElectrodeProgramRes.Reference_Tool
                || column == ElectrodeProgramRes.Stepover_Type
                || column == ElectrodeProgramRes.Selection_Strategy)
            {
                return NXOpen.BlockStyler.Tree.BeginLabelEditState.Continue;
            }

            return NXOpen.BlockStyler.Tree.BeginLabelEditState.Cancel; //Cancel Edit
        }

        /// <summary>
        /// A node without a parent is a group row. The edited text is applied to every item in that
        /// group through EditNodeData. The group's own cell then rejects the text, so it keeps its
        /// display.
        /// </summary>
        private NXOpen.BlockStyler.Tree.EndLabelEditState OnEndProgramLabelEditCallback(
            NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, string editedText)
        {
            if (node.ParentNode == null)
            {
                foreach (var item in _workingScheme.FindGroup(TryGetGroup(node).Id).Items)
                {
                    EditNodeData(item, columnID, editedText);
                }

                // No edit through
                return NXOpen.BlockStyler.Tree.EndLabelEditState.RejectText;
            }
            else
            {
                node.SetColumnDisplayText(columnID, editedText); //天坑，这玩意不执行之后就会导致title和value重合
                // On an operation row the display text is set first, and then the item is updated
                // from the same text.
                EditNodeData(TryGetItem(node), columnID, editedText);
                return NXOpen.BlockStyler.Tree.EndLabelEditState.AcceptText;
            }
        }

        /// <summary>
        /// Chooses the editor for a program-tree cell. Only Cutting and Stepover_Type can get a
        /// list box, and they fill its options just before it is returned. Rows with no item, and
        /// all other columns, get no control.
        /// </summary>
        private NXOpen.BlockStyler.Tree.ControlType AskEditProgramControlCallback(NXOpen.BlockStyler.Tree tree,
            NXOpen.BlockStyler.Node node, int columnID)
        {
            var column = tree.GetColumnTitle(columnID);
            var item = TryGetItem(node);
            if (item == null) return NXOpen.BlockStyler.Tree.ControlType.None;
            if (column == ElectrodeProgramRes.Cutting)
            {
                // Finds the tool library by the working scheme's library name, then the tool whose
                // ToolName equals the item's DefaultTool. With no matching tool, no editor is
                // offered.
                var toolLibrary = GalnoZo.CAM.CamConfigData.Config.ToolLibrarys.FirstOrDefault(t =>
                    t.Name == _workingScheme.ToolLibrary);
                var tool = toolLibrary.Tools.FirstOrDefault(t => t.ToolName == item.DefaultTool);
                if (tool != null)
                {
                    var cuttingParameterNames = tool.CuttingParameters.Select(cp => cp.Name).ToArray();
                    // A tool with no cutting parameters, or an item whose Cutting is the empty
                    // string, gets no list box.
                    if (cuttingParameterNames.Length != 0 && item.Cutting != "")
                    {
                        // An unknown current value preselects the first option. Example: options
                        // ["A","B"] with Cutting "C" gives index -1, which becomes 0.
                        var index = Array.IndexOf(cuttingParameterNames, item.Cutting);
                        if (index == -1)
                        {
                            index = 0;
                        }

                        tree.SetEditOptions(cuttingParameterNames, index);
                    }
                    else
                    {
                        return NXOpen.BlockStyler.Tree.ControlType.None;
                    }

                    return NXOpen.BlockStyler.Tree.ControlType.ListBox;
                }
                else
                {
                    return NXOpen.BlockStyler.Tree.ControlType.None;
                }
            }
            else if (column == ElectrodeProgramRes.Stepover_Type)
            {
                // Operations whose name contains "ZLEVEL" or "DATUM_FINISH" get no stepover-type
                // editor.
                if (TryGetItem(node).OperationName.Contains("ZLEVEL") ||
                    TryGetItem(node).OperationName.Contains("DATUM_FINISH"))
                {
                    return NXOpen.BlockStyler.Tree.ControlType.None;
                }
                else
                {
                    var stepoverTypeOptions = GalnoZo.PubClass.GetEnumDisplayOptions(typeof(StepoverTypeEnum));
                    // The preselected index is the enum's integer value. So the display options
                    // must come in the same order as the enum's values.
                    tree.SetEditOptions(stepoverTypeOptions, (int)item.StepoverType);
                    return NXOpen.BlockStyler.Tree.ControlType.ListBox;
                }
            }
            else
            {
                return NXOpen.BlockStyler.Tree.ControlType.None;
            }
        }

        /// <summary>
        /// Applies a choice from a list-box cell to the item and to the NX operation found by the
        /// item's OperationName. It always returns AcceptControl, so the chosen text stays in the
        /// cell.
        /// </summary>
        private NXOpen.BlockStyler.Tree.EditControlOption OnEditOptionSelectedProgramCallback(
            NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, int selectedOptionID,
            string selectedOptionText, NXOpen.BlockStyler.Tree.ControlType type)
        {
            var item = TryGetItem(node);
            // The operation is looked up by name before the control type is checked, so this
            // lookup runs for every edit.
            var op = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(item.OperationName);
            if (type == NXOpen.BlockStyler.Tree.ControlType.ListBox)
            {
                var column = tree.GetColumnTitle(columnID);
                if (column == ElectrodeProgramRes.Cutting)
                {
                    // The chosen cutting parameter name is stored on the operation as the user
                    // attribute "CuttingParameterName", with index -1 and an immediate update.
                    item.Cutting = selectedOptionText;
                    op.SetUserAttribute("CuttingParameterName", -1, item.Cutting, Update.Option.Now);
                    var toolLibrary = GalnoZo.CAM.CamConfigData.Config.ToolLibrarys.FirstOrDefault(t =>
                        t.Name == _workingScheme.ToolLibrary);
                    var tool = toolLibrary.Tools.FirstOrDefault(t => t.ToolName == item.DefaultTool);
                    if (tool != null)
                    {
                        // Copies the selected cutting parameter's stepover type, stepover, depth,
                        // speed, feeds and feed units onto the item. Each value goes through
                        // ToClone.
                        var cuttingParameter = tool.CuttingParameters.FirstOrDefault(t => t.Name == item.Cutting);
                        item.StepoverType = cuttingParameter.StepoverType.ToClone();
                        item.Stepover = cuttingParameter.MaximumValue.ToClone();
                        item.DepthPerCut = cuttingParameter.Depth.ToClone();
                        item.SpindleSpeed = cuttingParameter.Speed.ToClone();
                        item.FeedRate = cuttingParameter.Feed.ToClone();
                        item.EngageFeed = cuttingParameter.EngageFeed.ToClone();
                        item.EngageUnitType = cuttingParameter.EngageUnitType.ToClone();
                        item.TransferFeed = cuttingParameter.TransferFeed.ToClone();
                        item.TransferUnitType = cuttingParameter.TransferUnitType.ToClone();
                    }

                    var operationBuilder = OperationHelper.GetOperationBuilder(op as MillOperation);
                    // Stepover is written only when it is nonzero. Constant sets int parameter 270
                    // to 1 and puts the value in 272. Any other type sets 270 to 4 and puts the
                    // value in 273.
                    if (item.Stepover != 0)
                    {
                        if (item.StepoverType == StepoverTypeEnum.Constant)
                        {
                            UFSession.GetUFSession().Param.SetIntValue(op.Tag, 270, 1);
                            UFSession.GetUFSession().Param.SetDoubleValue(op.Tag, 272, item.Stepover);
                        }
                        else
                        {
                            UFSession.GetUFSession().Param.SetIntValue(op.Tag, 270, 4);
                            UFSession.GetUFSession().Param.SetDoubleValue(op.Tag, 273, item.Stepover);
                        }
                    }

                    // Depth, spindle and feeds are written only when depth, speed and cut feed are
                    // all above zero. Example: a speed of 0 leaves all six builder values
                    // unchanged. The engage and traverse units are mapped through FeedRateUnits,
                    // keyed by the item's unit types.
                    if (item.DepthPerCut > 0 && item.SpindleSpeed > 0 && item.FeedRate > 0)
                    {
                        operationBuilder.CutParameters.MultiDepthCut.Increment.Value = item.DepthPerCut;
                        operationBuilder.FeedsBuilder.SpindleRpmBuilder.Value = item.SpindleSpeed;
                        operationBuilder.FeedsBuilder.FeedCutBuilder.Value = item.FeedRate;
                        operationBuilder.FeedsBuilder.FeedEngageBuilder.Value = item.EngageFeed;
                        operationBuilder.FeedsBuilder.FeedEngageBuilder.Unit =
                            ElectrodeProgramHelper.FeedRateUnits[item.EngageUnitType];
                        operationBuilder.FeedsBuilder.FeedTraversalBuilder.Value = item.TransferFeed;
                        operationBuilder.FeedsBuilder.FeedTraversalBuilder.Unit =
                            ElectrodeProgramHelper.FeedRateUnits[item.TransferUnitType];
                    }

                    // The builder is committed and destroyed even when neither block above changed
                    // it.
                    operationBuilder.Commit();
                    operationBuilder.Destroy();
                }
                else if (column == ElectrodeProgramRes.Stepover_Type)
                {
                    // Converts the chosen display text back to the enum value. Then the same
                    // 270/272/273 parameters are written as in the Cutting branch, but without the
                    // nonzero-stepover check.
                    var stepover = GalnoZo.PubClass.GetEnumValueByDisplayText(typeof(StepoverTypeEnum), selectedOptionText);
                    item.StepoverType = (StepoverTypeEnum)stepover;
                    if (item.StepoverType == StepoverTypeEnum.Constant)
                    {
                        UFSession.GetUFSession().Param.SetIntValue(op.Tag, 270, 1);
                        UFSession.GetUFSession().Param.SetDoubleValue(op.Tag, 272, item.Stepover);
                    }
                    else
                    {
                        UFSession.GetUFSession().Param.SetIntValue(op.Tag, 270, 4);
                        UFSession.GetUFSession().Param.SetDoubleValue(op.Tag, 273, item.Stepover);
                    }
                }

                // Redraws the edited row from the item's new values.
                treeProgramManager.UpdateNode(item);
            }

            // The working scheme is marked as created after any option choice, including
            // non-list-box controls.
            _workingScheme.MarkAsCreated();

            return NXOpen.BlockStyler.Tree.EditControlOption.AcceptControl;
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Shows the panel for the first selected node of treeManufacturingScheme, resolving its
        /// row through treeManager. Both panels are hidden when details are off, nothing is
        /// selected, the row is the "123456789" scheme, or the row type is not one of those
        /// handled.
        /// </summary>
        private void RefreshCurrentDetailView()
        {
            if (!showDetail)
            {
                swImage.Show = false;
                swSchemeInfo.Show = false;
                return;
            }

            var selectedNodes = treeManufacturingScheme.GetSelectedNodes();
            var selected = selectedNodes == null || selectedNodes.Length == 0 ? null : selectedNodes[0];
            if (selected == null)
            {
                swImage.Show = false;
                swSchemeInfo.Show = false;
                return;
            }

            object dataRow = treeManager.GetValue(selected);
            // A scheme row shows only the image panel and redraws it from that scheme.
            if (dataRow is GalnoZo.CAM.ManufacturingScheme manufacturingScheme)
            {
                if (manufacturingScheme.Guid == "123456789")
                {
                    swImage.Show = false;
                    swSchemeInfo.Show = false;
                    return;
                }

                swImage.Show = true;
                swSchemeInfo.Show = false;
                UpdateDrawingAreaImage(manufacturingScheme);
            }
            else if (dataRow is GalnoZo.CAM.ManufacturingSchemeItem manufacturingSchemeItem)
            {
                // A scheme item shows only the info panel. Its tool, method, side stock, floor
                // stock and tolerance are filled in as strings.
                swImage.Show = false;
                swSchemeInfo.Show = true;
                var item = manufacturingSchemeItem;
                stringTool.Value = item.DefaultTool;
                stringMachiningMethod.Value = item.MachiningMethod.ToString();
                stringPartSideStock.Value = item.PartSideStock.ToString();
                stringFloorStock.Value = item.PartFloorStock.ToString();
                stringTolerance.Value = item.Tolerance.ToString();
                return;
            }
            else if (dataRow is GalnoZo.CAM.OperationApplication)
            {
                // An operation application shows the info panel but does not set the string
                // fields, so they keep whatever values they held before.
                swImage.Show = false;
                swSchemeInfo.Show = true;
                return;
            }
            else
            {
                swImage.Show = false;
                swSchemeInfo.Show = false;
            }
        }
        #endregion

        #region Read and write UserAttribute

        /// <summary>
        /// Opens the NX parameter editor for one operation: targetItem if one is given, otherwise
        /// the item of the program tree's CurrentNode. The operation is found by that item's
        /// OperationName in the work part's CAM setup.
        /// </summary>
        public void OpenProgramOrderViewEdit(OperationItemData targetItem = null)
        {
            try
            {
                // The operation navigator is switched to order view and refreshed before the edit
                // dialog opens.
                theUfSession.UiOnt.SwitchView(UFUiOnt.TreeMode.Order);
                theUfSession.UiOnt.Refresh();
                var item = targetItem ?? TryGetItem(treeProgramManager.CurrentNode);
                Part workPart = Session.GetSession().Parts.Work;
                // A work part without a CAM setup returns quietly, with no dialog shown.
                if (workPart.CAMSetup == null) return;
                var taggedObject =
                    workPart.CAMSetup.CAMOperationCollection.FindObject(item.OperationName);
                // Only a response of 2 from the edit dialog reads the operation's values back into
                // the item through GetParamaters. Any other response leaves the item unchanged.
                theUfSession.UiParam.EditObject(taggedObject.Tag, out var response);
                if (response == 2)
                {
                    GetParamaters(taggedObject, item);
                }
            }
            catch (Exception ex)
            {
                // Errors, including a missing item or operation, are shown in a message box and
                // not rethrown.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #endregion

    }
}
