/*
 * Builds the electrode programming dialog. Once the dialog exists, it binds each named block to a
 * field and hooks up the callbacks for the program, manufacturing-scheme, template and workpiece
 * trees. Drag-and-drop in the program tree reorders step groups and operations in
 * `_workingScheme`, mirrors those moves onto NX program folders through `_electrodeProgram`, and
 * then re-sorts the NX operations to match the scheme. Checking or unchecking a template node adds
 * or removes an operation. It moves items between `LastAddItems` and `LastDeletedItems` so that a
 * later toggle can undo the change.
 */
using ValvaNia.Base;
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DataTable = System.Data.DataTable;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramDialog : DialogBase
    {

        /// <summary>
        /// Block Styler calls this after the dialog is created and before it is shown. Every field
        /// bound here is used by the callbacks below, so the block lookups must run before any
        /// handler is registered.
        /// </summary>
        public override void initialize_cb()
        {
        
            // Reads the CAM configuration before the try block, so a failure here is not caught by
            // the message box below.
            camConfig = GalnoZo.CAM.CamConfigData.Config;
            try
            {
                // Each lookup uses a block id from the dialog layout. If a block exists with a
                // different type, the cast throws and the rest of initialization is skipped. If an
                // id is not found, the field is left null.
                tabControl = (TabControl)theDialog.TopBlock.FindBlock("tabControl");
                tabPage1 = (Group)theDialog.TopBlock.FindBlock("tabPage1");
                buttonAnalyze = (Button)theDialog.TopBlock.FindBlock("buttonAnalyze");
                buttonAuto = (Button)theDialog.TopBlock.FindBlock("buttonAuto");
                enumToolLibrary = (Enumeration)theDialog.TopBlock.FindBlock("enumToolLibrary");
                stringSparkGap = (StringBlock)theDialog.TopBlock.FindBlock("stringSparkGap");
                buttonPrevious = (Button)theDialog.TopBlock.FindBlock("buttonPrevious");
                buttonNext = (Button)theDialog.TopBlock.FindBlock("buttonNext");
                buttonApply = (Button)theDialog.TopBlock.FindBlock("buttonApply");
                buttonShowMore = (Button)theDialog.TopBlock.FindBlock("buttonShowMore");
                buttonShowDetailed = (Button)theDialog.TopBlock.FindBlock("buttonShowDetailed");
                group = (Group)theDialog.TopBlock.FindBlock("group");
                buttonRough = (Button)theDialog.TopBlock.FindBlock("buttonRough");
                buttonRestRough = (Button)theDialog.TopBlock.FindBlock("buttonRestRough");
                buttonDatum = (Button)theDialog.TopBlock.FindBlock("buttonDatum");
                buttonSemiFinish = (Button)theDialog.TopBlock.FindBlock("buttonSemiFinish");
                buttonFinish = (Button)theDialog.TopBlock.FindBlock("buttonFinish");
                buttonEngraving = (Button)theDialog.TopBlock.FindBlock("buttonEngraving");
                buttonAddGroup = (Button)theDialog.TopBlock.FindBlock("buttonAddGroup");
                stringElectrodeId = (StringBlock)theDialog.TopBlock.FindBlock("stringElectrodeId");
                WindowLeft = (ScrolledWindow)theDialog.TopBlock.FindBlock("WindowLeft");
                buttonDynamicProperty = (Button)theDialog.TopBlock.FindBlock("buttonDynamicProperty");
                buttonDynamicCircle = (Button)theDialog.TopBlock.FindBlock("buttonDynamicCircle");
                buttonSurfaceOffset = (Button)theDialog.TopBlock.FindBlock("buttonSurfaceOffset");
                buttonSetArea = (Button)theDialog.TopBlock.FindBlock("buttonSetArea");
                buttonSetCutLevel = (Button)theDialog.TopBlock.FindBlock("buttonSetCutLevel");
                buttonSetCutDirection = (Button)theDialog.TopBlock.FindBlock("buttonSetCutDirection");
                buttonEngagePoint = (Button)theDialog.TopBlock.FindBlock("buttonEngagePoint");
                buttonCheckBody = (Button)theDialog.TopBlock.FindBlock("buttonCheckBody");
                buttonTrimBoundary = (Button)theDialog.TopBlock.FindBlock("buttonTrimBoundary");
                treeProgram = (Tree)theDialog.TopBlock.FindBlock("treeProgram");
                buttonCopy = (Button)theDialog.TopBlock.FindBlock("buttonCopy");
                buttonMore = (Button)theDialog.TopBlock.FindBlock("buttonMore");
                buttonEditDefaultTool = (Button)theDialog.TopBlock.FindBlock("buttonEditDefaultTool");
                buttonEditReferenceTool = (Button)theDialog.TopBlock.FindBlock("buttonEditReferenceTool");
                buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
                buttonUpProgram = (Button)theDialog.TopBlock.FindBlock("buttonUpProgram");
                buttonDownProgram = (Button)theDialog.TopBlock.FindBlock("buttonDownProgram");
                tabControl1 = (TabControl)theDialog.TopBlock.FindBlock("tabControl1");
                tabPage2 = (Group)theDialog.TopBlock.FindBlock("tabPage2");
                treeManufacturingScheme = (Tree)theDialog.TopBlock.FindBlock("treeManufacturingScheme");
                swImage = (ScrolledWindow)theDialog.TopBlock.FindBlock("swImage");
                drawingArea0 = (DrawingArea)theDialog.TopBlock.FindBlock("drawingArea0");
                msSchemeDescription = (MultilineString)theDialog.TopBlock.FindBlock("msSchemeDescription");
                swSchemeInfo = (ScrolledWindow)theDialog.TopBlock.FindBlock("swSchemeInfo");
                stringTool = (StringBlock)theDialog.TopBlock.FindBlock("stringTool");
                stringMachiningMethod = (StringBlock)theDialog.TopBlock.FindBlock("stringMachiningMethod");
                stringPartSideStock = (StringBlock)theDialog.TopBlock.FindBlock("stringPartSideStock");
                stringFloorStock = (StringBlock)theDialog.TopBlock.FindBlock("stringFloorStock");
                stringTolerance = (StringBlock)theDialog.TopBlock.FindBlock("stringTolerance");
                group2 = (Group)theDialog.TopBlock.FindBlock("group2");
                tabPage4 = (Group)theDialog.TopBlock.FindBlock("tabPage4");
                table2 = (Table)theDialog.TopBlock.FindBlock("table2");
                label013 = (Label)theDialog.TopBlock.FindBlock("label013");
                label012 = (Label)theDialog.TopBlock.FindBlock("label012");
                useRough = (Toggle)theDialog.TopBlock.FindBlock("useRough");
                stringRoughMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringRoughMaterials");
                RoughGap = (DoubleBlock)theDialog.TopBlock.FindBlock("RoughGap");
                useSemiFinish = (Toggle)theDialog.TopBlock.FindBlock("useSemiFinish");
                stringSemiFinishMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringSemiFinishMaterials");
                SemiFinishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("SemiFinishGap");
                useFine = (Toggle)theDialog.TopBlock.FindBlock("useFine");
                stringFinishMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringFinishMaterials");
                FinishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("FinishGap");
                doubleDatumProtectionAllowance = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleDatumProtectionAllowance");
                doubleScanningHeight = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleScanningHeight");
                enumProcessingMethod = (Enumeration)theDialog.TopBlock.FindBlock("enumProcessingMethod");
                tabPage3 = (Group)theDialog.TopBlock.FindBlock("tabPage3");
                toggleShopDocumentation = (Toggle)theDialog.TopBlock.FindBlock("toggleShopDocumentation");
                stringTemplate = (StringBlock)theDialog.TopBlock.FindBlock("stringTemplate");
                table1 = (Table)theDialog.TopBlock.FindBlock("table1");
                toggleGougeCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleGougeCheck");
                toggleToolCollisionCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleToolCollisionCheck");
                treeMachine = (Tree)theDialog.TopBlock.FindBlock("treeMachine");
                tabPage5 = (Group)theDialog.TopBlock.FindBlock("tabPage5");
                treeTemplate = (Tree)theDialog.TopBlock.FindBlock("treeTemplate");
                tabPage = (Group)theDialog.TopBlock.FindBlock("tabPage");
                buttonOpen = (Button)theDialog.TopBlock.FindBlock("buttonOpen");
                buttonCreateTool = (Button)theDialog.TopBlock.FindBlock("buttonCreateTool");
                treeWorkpiece = (Tree)theDialog.TopBlock.FindBlock("treeWorkpiece");
                buttonText = (Button)theDialog.TopBlock.FindBlock("buttonText");
                enumMCS = (Enumeration)theDialog.TopBlock.FindBlock("enumMCS");
                integerRough = (IntegerBlock)theDialog.TopBlock.FindBlock("integerRough");
                integerSemiFinish = (IntegerBlock)theDialog.TopBlock.FindBlock("integerSemiFinish");
                integerFinish = (IntegerBlock)theDialog.TopBlock.FindBlock("integerFinish");
                buttonHide = (Button)theDialog.TopBlock.FindBlock("buttonHide");
                toggleGroupBy = (Toggle)theDialog.TopBlock.FindBlock("toggleGroupBy");
                emumMachineType = (Enumeration)theDialog.TopBlock.FindBlock("emumMachineType");
                btSynchronizeToolLibrary = (Button)theDialog.TopBlock.FindBlock("btSynchronizeToolLibrary");
                buttonGenerate = (Button)theDialog.TopBlock.FindBlock("buttonGenerate");
                toggleAllowGeneration = (Toggle)theDialog.TopBlock.FindBlock("toggleAllowGeneration");
                toggleSphericalMillR = (Toggle)theDialog.TopBlock.FindBlock("toggleSphericalMillR");
                

                // The helper is built only once, from the current `_workingScheme`. If
                // `initialize_cb` runs again, the existing helper is kept and no new one is
                // created.
                if (camHelper == null)
                {
                    camHelper = new ElectrodeProgramHelper(_workingScheme);
                }

                // The program tree gets the full set of handlers: selection, drag and drop,
                // double-click, inline label editing, edit options and context menu. Drag and drop
                // only works because all three drag and drop handlers are registered together.
                treeProgram.SetOnSelectHandler(OnSelectProgramCallback);
                treeProgram.SetIsDropAllowedHandler(IsDropAllowedCallback);
                treeProgram.SetIsDragAllowedHandler(IsDragAllowedCallback);
                treeProgram.SetOnDropHandler(OnDropCallback);
                treeProgram.SetOnDefaultActionHandler(OnDefaultProgramActionCallback);
                treeProgram.SetOnBeginLabelEditHandler(OnBeginProgramLabelEditCallback);
                treeProgram.SetOnEndLabelEditHandler(OnEndProgramLabelEditCallback);
                treeProgram.SetAskEditControlHandler(AskEditProgramControlCallback);
                treeProgram.SetOnEditOptionSelectedHandler(OnEditOptionSelectedProgramCallback);
                treeProgram.SetOnMenuHandler(TreeProgramMenu);
                treeProgram.SetOnMenuSelectionHandler(TreeProgramMenuSelection);

                // The manufacturing-scheme tree supports selection, column sorting, a context menu
                // and double-click, but no dragging or editing.
                treeManufacturingScheme.SetOnSelectHandler(OnSelectcallback);
                treeManufacturingScheme.SetColumnSortHandler(ColumnProgramSortcallback);
                treeManufacturingScheme.SetOnMenuHandler(TreeManuMenu);
                treeManufacturingScheme.SetOnMenuSelectionHandler(TreeManuMenuSelection);
                treeManufacturingScheme.SetOnDefaultActionHandler(OnDefaultActionCallback);


                // In the template tree, only check-state changes are handled; they add or remove
                // operations from the current scheme.
                treeTemplate.SetOnStateChangeHandler(OnStateChangecallback);

                // Double-clicking a workpiece node makes that electrode the current one.
                treeWorkpiece.SetOnDefaultActionHandler(OnDefaultWorkpieceActionCallback);


            }
            catch (Exception ex)
            {
                // Any exception during block binding or handler registration is shown as an NX
                // error box instead of being thrown back to NX. Handlers registered after the
                // failing line stay unregistered.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// Runs on a double-click in the program tree. It picks its action by the title of the
        /// clicked column, so only the default-tool and reference-tool columns react; every other
        /// column is ignored.
        /// </summary>
        private void OnDefaultProgramActionCallback(Tree tree, Node node, int columnID)
        {
            string columnTitle = tree.GetColumnTitle(columnID);

            if (columnTitle == ElectrodeProgramRes.Default_Tool)
            {
                EditDefaultToolSelectedOperation();
                // After the tool is edited, only the current row's node is redrawn, not the whole
                // tree. The scheme is then marked as created so the change counts as real content.
                treeProgramManager.UpdateNode(treeProgramManager.CurrentDataRow);
                _workingScheme.MarkAsCreated();
            }
            else if (columnTitle == ElectrodeProgramRes.Reference_Tool)
            {
                EditReferenceToolSelectedOperation();
                treeProgramManager.UpdateNode(treeProgramManager.CurrentDataRow);
                _workingScheme.MarkAsCreated();

            }
        }

        /// <summary>
        /// Runs on a double-click of an electrode in the workpiece tree. It switches the current
        /// electrode by its part and, if the default template enables auto analysis, re-runs the
        /// analysis at once.
        /// </summary>
        private void OnDefaultWorkpieceActionCallback(Tree tree, Node node, int columnID)
        {
            var electrodeData = treeWorkpieceManager.GetValue(node);
            // Nodes with no electrode data attached are ignored.
            if (electrodeData == null)  return;

            // The current electrode must be set by part before `GetCurrentElectrode` reads it
            // back, so these two calls must stay in this order.
            _electrodeProgram.electrodeState.SetCurrentByPart(electrodeData.Part);
            _electrodeProgram.GetCurrentElectrode();

            if (GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.AutoAnalysis)
            {
                Analyze();
            }
        }

        //拖拽
        private Node.DragType IsDragAllowedCallback(Tree tree, Node node, int columnID)
        {
            // A drag can start only from the Name column; a press on any other column returns
            // `None`, so no drag begins.
            string columnTitle = tree.GetColumnTitle(columnID);
            if (columnTitle == ElectrodeProgramRes.Name)
            {
                
                return Node.DragType.All;
            }
            return Node.DragType.None;
        }

        /// <summary>
        /// Decides where a dragged node may land, using only tree depth. A top-level node (no
        /// parent) is a group; a node with a parent is an operation inside a group. The result
        /// limits which drop positions the tree offers; `OnDropCallback` then interprets the chosen
        /// position.
        /// </summary>
        private Node.DropType IsDropAllowedCallback(Tree tree, Node node, int columnID, Node targetNode, int targetColumnID)
        {
            // 不允许拖到自己
            if (node.Tag == targetNode.Tag)
                return Node.DropType.None;

            // 情况1：拖拽源是组内的程序节点（父节点不为null）
            if (node.ParentNode != null)
            {
                // For an operation dropped on a group node, only `After` is offered.
                // `OnDropCallback` then moves the item to the end of that group, whatever position
                // was chosen.
                if(targetNode.ParentNode != null) 
                    return Node.DropType.BeforeAndAfter;
                else
                    return Node.DropType.After;
            }

            // 情况2：拖拽源是组节点（父节点为null）
            if (targetNode.ParentNode != null)
                return Node.DropType.After;
            else
                return Node.DropType.BeforeAndAfter;
        }

        /// <summary>
        /// Applies a finished drop. Depending on the dragged nodes, it moves whole step groups or
        /// individual operations in `_workingScheme`, mirrors the move onto the NX folders and then
        /// re-sorts the NX operations. It returns true only when something was moved. A selection
        /// that mixes groups and operations matches neither branch and returns false.
        /// </summary>
        private bool OnDropCallback(Tree tree, Node[] node, int columnID, Node targetNode, int targetColumnID, Node.DropType dropType, int dropMenuItemId)
        {
            // Only an explicit `Before` drop means before. `After`, and any other drop type the
            // tree reports, is treated as after.
            var position = dropType == Node.DropType.Before ? DropPosition.Before : DropPosition.After;

            // 检查拖拽的是否是组节点
            bool isDraggingGroup = node.All(n => treeProgramManager.GetValue(n) is StepGroupPlaceholder);

            // 检查拖拽的是否是程序节点
            bool isDraggingOperation = node.All(n => treeProgramManager.GetValue(n) is OperationItemData);


            // Only the first dragged node's data is kept; after the refresh it is the node that
            // gets reselected.
            var draggedNode = treeProgramManager.GetValue(node[0]);

            

            // Group move. The target group is either the dropped-on group or, for a drop on an
            // operation, that operation's parent group. A drop on an operation with no parent
            // group is refused.
            if (isDraggingGroup)
            {
                
                // 情况1：拖到组节点上 → 移入组的末尾
                StepGroupPlaceholder targetGroup = treeProgramManager.GetValue(targetNode) as StepGroupPlaceholder;
                Guid targetGroupId;

                if (targetGroup != null)
                    targetGroupId = targetGroup.GroupId;
                else
                {
                    // 情况2：拖到项目上 → 插入到其父组的指定位置
                    var parentGroup = treeProgramManager.GetValue(targetNode.ParentNode) as StepGroupPlaceholder;
                    if (parentGroup != null)
                    {
                        targetGroupId = parentGroup.GroupId;
                        // A group cannot sit inside another group. Dropping on an operation
                        // therefore places the dragged groups after the operation's own group.
                        position = DropPosition.After; // 改为插入到项目之后
                    }
                    else
                        return false;
                }

                // 获取被拖拽的所有组 ID
                List<Guid> draggedGroupIds = node.Select(n => (treeProgramManager.GetValue(n) as StepGroupPlaceholder).GroupId).ToList();
                // Groups are moved one at a time, each relative to the same target group. For
                // After they are moved in reverse so they end up in selection order.
                foreach (Guid id in position == DropPosition.After ? Enumerable.Reverse(draggedGroupIds) : draggedGroupIds)
                    _workingScheme.MoveGroup(id, targetGroupId, position);


                // These are the group display names in their new order, since they are read after
                // the moves above. Unnamed groups are left out because they have no NX folder to
                // move.
                var oldNames = _workingScheme.DisplayStepGroups.Select(g => g.DisplayName).Where(n => !string.IsNullOrEmpty(n)).ToList();
                if (oldNames.Count >= 2)
                {
                    // With one group, a single NX folder move relative to the target is enough.
                    // With several groups, the NX folders are rebuilt in order from the scheme.
                    if (draggedGroupIds.Count == 1)
                    {
                        var moved = _workingScheme.FindGroup(draggedGroupIds[0]);
                        var target = _workingScheme.FindGroup(targetGroupId);

                        if (moved.DisplayName != null && target.DisplayName != null)
                        {
                            if (position == DropPosition.After)
                                _electrodeProgram.MoveNXFolderAfter(moved.DisplayName, target.DisplayName);
                            else
                                _electrodeProgram.MoveNXFolderBefore(moved.DisplayName, target.DisplayName);
                        }
                    }
                    else
                    {
                        // Chains each folder after the one before it. For example, with names G1,
                        // G2, G3, G2 is moved after G1 and then G3 after G2, so the NX folder
                        // order matches `DisplayStepGroups` exactly.
                        for (int i = 1; i < oldNames.Count; i++) _electrodeProgram.MoveNXFolderAfter(oldNames[i], oldNames[i - 1]);
                    }
                }

                // Folder moves alone do not reorder the operations inside NX, so the operations
                // are always re-sorted to the scheme order before the tree is refreshed.
                _electrodeProgram.SortOperations(_workingScheme);


                // 刷新并重新选中
                RefreshAndReselect(draggedNode);
                return true;
            }
            else if (isDraggingOperation)
            {
                 // ===== 情况3：拖动程序 =====
                List<OperationItemData> draggedItems = node.Select(n => treeProgramManager.GetValue(n) as OperationItemData).ToList();

                // 记录原始组ID
                Dictionary<OperationItemData, Guid> sourceGroupMap = new Dictionary<OperationItemData, Guid>();

                // Records each item's group before the move, so changes of group can be detected
                // afterwards. An item whose group lookup throws is left out of the map and never
                // causes a folder move.
                foreach (var item in draggedItems)
                {
                    try
                    {
                        var sourceGroup = _workingScheme.FindGroupOfItem(item);
                        sourceGroupMap[item] = sourceGroup.Id;
                    }
                    catch (Exception)
                    {
                        // 忽略无法找到的组
                    }
                }

                // Operation move. The destination group comes from the drop target: a group node
                // receives the items at its end, and an operation node receives them before or
                // after itself, in its own group.
                Guid targetGroupId;

                // 情况1：拖到组节点上 → 移入组的末尾
                StepGroupPlaceholder targetGroup = treeProgramManager.GetValue(targetNode) as StepGroupPlaceholder;
                if (targetGroup != null)
                {
                    targetGroupId = targetGroup.GroupId;
                    // 使用 MoveItemsToEnd 确保排在末尾
                    _workingScheme.MoveItemsToEnd(draggedItems, targetGroupId);
                }
                else
                {
                    // A target that is neither a group nor an operation, or an operation without a
                    // parent group, refuses the drop and leaves the scheme unchanged.
                    OperationItemData targetItem = treeProgramManager.GetValue(targetNode) as OperationItemData;
                    if (targetItem != null)
                    {
                        // 情况2：拖到项目上 → 与目标项目同组
                        var parentGroup = treeProgramManager.GetValue(targetNode.ParentNode) as StepGroupPlaceholder;
                        if (parentGroup == null)
                            return false;

                        targetGroupId = parentGroup.GroupId;
                        // 移动到目标位置
                        _workingScheme.MoveItems(draggedItems, targetGroupId, targetItem, position);
                    }
                    else
                        return false;
                }

                // 检查是否有 NX 资料夹相关的变化

                bool hasFolderOperation = draggedItems.Any(item =>
                                                    sourceGroupMap.ContainsKey(item) &&
                                                    sourceGroupMap[item] != targetGroupId);

                // NX folders are touched only when at least one item changed group. A reorder
                // inside the same group only needs the sort below.
                if (hasFolderOperation)
                {
                    // 移动操作到目标组对应的资料夹
                    var targetGroupData = _workingScheme.FindGroup(targetGroupId);
                    string targetFolderName = targetGroupData?.DisplayName;

                    // A target group without a display name has no NX folder, so only the scheme
                    // and the operation order change.
                    if (!string.IsNullOrEmpty(targetFolderName))
                    {
                        // Every dragged operation is sent to the target folder, including any that
                        // were already in that group.
                        _electrodeProgram.MoveOperationsToNXFolder(
                            draggedItems.Select(i => i.OperationName),
                            targetFolderName
                        );
                    }
                }

                // The sort runs for every operation drop, so the NX operation order follows the
                // positions set by `MoveItems` or `MoveItemsToEnd`.
                _electrodeProgram.SortOperations(_workingScheme);

                // 刷新树并重选
                RefreshAndReselect(draggedNode);
                return true;
            }
            // 两者都不是 → 不允许拖拽
            return false;
        }

        /// <summary>
        /// Runs when a template node's check state changes. State 1 is read as checked; the node is
        /// then set to 2 and its operation is added back to the scheme. Any other state sets the
        /// node to 1 and removes its operation. Items are matched by operation-name prefix against
        /// the template node's operation name.
        /// </summary>
        private void OnStateChangecallback(Tree tree, Node node, int state)
        {
            Node[] selectedNodes = tree.GetSelectedNodes();
            // If the changed node is not part of the current selection, it becomes selected and
            // only that node is handled, through the single-node path below.
            if (selectedNodes.Length != 0 && !selectedNodes.Contains(node))
            {
                tree.SelectNode(node, true, true);
                selectedNodes = new Node[0];
            }

            // The state is read once from the changed node and applied to every selected node, so
            // a multi-selection is switched in one direction together.
            bool isChecked = node.GetState() == 1;
            if (selectedNodes.Length != 0)
            {
                foreach (Node selectedNode in selectedNodes)
                {
                    if (isChecked)
                    {
                        selectedNode.SetState(2);
                        // Re-adding takes the first previously deleted item whose name starts with
                        // the template operation's name. The item moves into `LastAddItems` and
                        // the current scheme, and the NX operations are then rebuilt under
                        // "PROGRAM".
                        OperationItemData deletedItem = LastDeletedItems.FirstOrDefault((OperationItemData s) => s.OperationName.StartsWith(treeTemplateManager.GetValue(selectedNode).OperationName));
                        LastAddItems.Items.Add(deletedItem);
                        _workingScheme.CurrentScheme.Add(deletedItem);
                        RefreshNodeShow();
                        _electrodeProgram.AddOperation(_workingScheme, "PROGRAM");
                        _workingScheme.MarkAsCreated();
                    }
                    else
                    {
                        selectedNode.SetState(1);
                        // Removal deletes the NX operation and its program-tree node, then moves
                        // the item from the scheme and `LastAddItems` into `LastDeletedItems`, so
                        // checking the node again can restore it.
                        OperationItemData operationItemData = LastAddItems.Items.FirstOrDefault((OperationItemData s) => s.OperationName.StartsWith(treeTemplateManager.GetValue(selectedNode).OperationName));
                        _electrodeProgram.OperationDelete(operationItemData.OperationName);
                        treeProgramManager.DeleteNodeByData(operationItemData);
                        _workingScheme.CurrentScheme.Remove(operationItemData);
                        LastDeletedItems.Add(operationItemData);
                        LastAddItems.Items.Remove(operationItemData);
                        _workingScheme.MarkAsCreated();
                    }
                }
                // The multi-selection path ends here so that the changed node is not handled a
                // second time below.
                return;
            }
            // Single-node path, used when nothing was selected or the selection was replaced
            // above. It applies the same add and remove steps to the changed node alone.
            if (isChecked)
            {
                node.SetState(2);
                OperationItemData deletedItem = LastDeletedItems.FirstOrDefault((OperationItemData s) => s.OperationName.StartsWith(treeTemplateManager.GetValue(node).OperationName));
                LastAddItems.Items.Add(deletedItem);
                _workingScheme.CurrentScheme.Add(deletedItem);
                RefreshNodeShow();
                _electrodeProgram.AddOperation(_workingScheme, "PROGRAM");
                _workingScheme.MarkAsCreated();
                return;
            }
            // Unchecking reverses the addition: the matching entry in `LastAddItems` is deleted
            // from NX, the program tree and the scheme, and is kept in `LastDeletedItems`.
            node.SetState(1);
            OperationItemData addedItem = LastAddItems.Items.FirstOrDefault((OperationItemData s) => s.OperationName.StartsWith(treeTemplateManager.GetValue(node).OperationName));
            _electrodeProgram.OperationDelete(addedItem.OperationName);
            treeProgramManager.DeleteNodeByData(addedItem);
            _workingScheme.CurrentScheme.Remove(addedItem);
            LastDeletedItems.Add(addedItem);
            LastAddItems.Items.Remove(addedItem);
            _workingScheme.MarkAsCreated();

        }
       
    }
}
