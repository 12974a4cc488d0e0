/*
 * Handles editing in the operation tree of the electrode programming dialog, plus moving between
 * electrodes, removing electrodes and showing details on the scheme page. Label edits and list-box
 * choices write into OperationItemData items. When the item has no pending retry and its NX
 * operation is found, the change is also pushed into that operation, mostly through
 * ElectrodeProgramHelperV2. Navigation and deletion only save the page state, record a pending
 * index or index list, and start the dialog exit timer, so the caller acts after the dialog
 * closes. Each callback wrapper catches exceptions, reports them through ShowCallbackErrorSafely
 * and returns a fallback result.
 */
using GalnoZo.CAM;
using GalnoZo.Utils;
using ValvaNia.Base;
using ValvaNia.CAM.Data;
using ValvaNia.Entity;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using static GalnoZo.PubClass;
using Tool = GalnoZo.CAM.Tool;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 程序生成页独立入口 V2。
    /// </summary>
    public partial class ElectrodeProgramDialogV2 : DialogBase
    {
        #region 回调
        /// <summary>
        /// Wrapper for label edits: if the core logic throws, the error is shown and RejectText is
        /// returned, so the cell keeps its previous text.
        /// </summary>
        private NXOpen.BlockStyler.Tree.EndLabelEditState OnEndProgramLabelEditCallback(
            NXOpen.BlockStyler.Tree tree,
            NXOpen.BlockStyler.Node node,
            int columnID,
            string editedText)
        {
            try
            {
                return OnEndProgramLabelEditCallbackCore(tree, node, columnID, editedText);
            }
            catch (Exception ex)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
                return NXOpen.BlockStyler.Tree.EndLabelEditState.RejectText;
            }
        }

        private NXOpen.BlockStyler.Tree.EndLabelEditState OnEndProgramLabelEditCallbackCore(
            NXOpen.BlockStyler.Tree tree,
            NXOpen.BlockStyler.Node node,
            int columnID,
            string editedText)
        {
            // A node without a parent is a group row. The edited value is applied to every item of
            // the matching group in _workingScheme. RejectText is returned so the group row's own
            // label stays unchanged.
            if (node.ParentNode == null)
            {
                var nodeGroup = TryGetGroup(node);
                var group = _workingScheme.FindGroup(nodeGroup.Id);
                foreach (var o in group.Items)
                {
                    EditNodeData(o, columnID, editedText);
                }
                return NXOpen.BlockStyler.Tree.EndLabelEditState.RejectText;
            }

            // For an operation row, the cell text is updated before the item data, and AcceptText
            // is returned.
            node.SetColumnDisplayText(columnID, editedText);//UI节点编辑
            OperationItemData item = TryGetItem(node);
            EditNodeData(item, columnID, editedText);//编辑数据
            return NXOpen.BlockStyler.Tree.EndLabelEditState.AcceptText;
        }

        /// <summary>
        /// Wrapper that decides which editor a cell gets. On an exception it returns None, so no
        /// editor opens.
        /// </summary>
        private NXOpen.BlockStyler.Tree.ControlType AskEditProgramControlCallback(
        NXOpen.BlockStyler.Tree tree,
        NXOpen.BlockStyler.Node node,
        int columnID)
        {
            try
            {
                return AskEditProgramControlCallbackCore(tree, node, columnID);
            }
            catch (Exception ex)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
                return NXOpen.BlockStyler.Tree.ControlType.None;
            }
        }

        /// <summary>
        /// 通过 preview 工序树导航电极时只设置外部状态，关闭 dialog 后由 preview 会话按状态切换。
        /// </summary>
        private void RequestElectrodeNavigation(int targetIndex)
        {
            // Requests are ignored while operations are being generated or the project is being
            // completed. They are also ignored while an earlier request is pending
            // (PendingElectrodeIndex >= 0), so a second click cannot overwrite the first.
            if (_executionState.IsGeneratingOperations ||
                _executionState.IsCompletingProject ||
                PendingElectrodeIndex >= 0)
            {
                return;
            }

            var state = _electrodeProgram.electrodeState;
            if (targetIndex == state.CurrentIndex)
            {
                return;
            }

            // Out-of-range targets only show a message. With 5 electrodes, -1 reports the first
            // one and 5 reports the end, and neither closes the dialog.
            if (targetIndex < 0)
            {
                theUI.NXMessageBox.Show(
                    ElectrodeProgramRes.Tip,
                    NXMessageBox.DialogType.Information,
                    ElectrodeProgramRes.Already_at_the_first);
                return;
            }

            if (targetIndex >= state.ElectrodeList.Count)
            {
                theUI.NXMessageBox.Show(
                    ElectrodeProgramRes.Tip,
                    NXMessageBox.DialogType.Information,
                    ElectrodeProgramRes.Already_at_the_end);
                return;
            }

            // The current page is saved before the pending index is set and the timer starts.
            // Without this, edits on this page would be lost when the dialog closes for the
            // switch.
            PersistCurrentPageState();
            PendingElectrodeIndex = targetIndex;
            StartDialogExitTimer(DialogResultEnum.Ok);
        }

        /// <summary>
        /// 将电极工序页中选中的电极移出被加工电极列表。
        /// </summary>
        private void DeleteSelectedElectrodesFromProject()
        {
            if (_executionState.IsCompletingProject || treeWorkpieceManager == null)
            {
                return;
            }

            // Each selected node is mapped to its part and then to that part's index in
            // electrodeState. Nodes without a part, and parts not in the list, are dropped.
            // Duplicates are removed and the result is sorted ascending; for example, selections
            // giving 3, 1, 3 become [1, 3].
            var deletionIndices = (treeWorkpiece.GetSelectedNodes() ?? new Node[0])
                .Where(node => node != null)
                .Select(node => treeWorkpieceManager.GetValue(node)?.Part)
                .Where(part => part != null)
                .Select(part => _electrodeProgram.electrodeState.IndexOfPart(part))
                .Where(index => index >= 0)
                .Distinct()
                .OrderBy(index => index)
                .ToList();

            if (deletionIndices.Count == 0)
            {
                theUI.NXMessageBox.Show(
                    ElectrodeProgramRes.Tip,
                    NXMessageBox.DialogType.Information,
                    "请先选择要从电极列表移除的电极。");
                return;
            }

            // As with navigation, the page is saved first, and the actual removal is left to
            // whoever reads PendingElectrodeDeletionIndices after the dialog exits.
            PersistCurrentPageState();
            PendingElectrodeDeletionIndices = deletionIndices;
            StartDialogExitTimer(DialogResultEnum.Ok);
        }

        /// <summary>
        /// 按刀具类型优先、直径次序和名称聚合参考页刀具树，避免同名刀分裂。
        /// </summary>
        private static List<Tool> GetOrderedToolOptions(ToolLibrary toolLibrary)
        {
            if (toolLibrary?.Tools == null)
            {
                return new List<Tool>();
            }

            // Tools with the same exact name collapse to the first one in library order. Sorting
            // then runs by type rank, by type value (which separates the types sharing rank 3), by
            // diameter descending, and by name ignoring case. For example, a round-nose D10, a
            // ball D6 and a mill D12 come out in that order, and within one type D12 precedes D8.
            return toolLibrary.Tools
                .Where(t => t != null && !string.IsNullOrWhiteSpace(t.ToolName))
                .GroupBy(t => t.ToolName, StringComparer.Ordinal)
                .Select(group => group.First())
                .OrderBy(t => GetToolTypeSortOrder(t.ToolType))
                .ThenBy(t => t.ToolType)
                .ThenByDescending(t => t.Diameter)
                .ThenBy(t => t.ToolName, StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// Rank used as the first sort key: round-nose 0, ball 1, flat mill 2, every other type 3.
        /// </summary>
        private static int GetToolTypeSortOrder(ToolTypeEnum toolType)
        {
            switch (toolType)
            {
                case ToolTypeEnum.ROUND_NOSE_MILL:
                    return 0;
                case ToolTypeEnum.BALL_MILL:
                    return 1;
                case ToolTypeEnum.MILL:
                    return 2;
                default:
                    return 3;
            }
        }

        /// <summary>
        /// Both the list offered to the user and the lookup of the chosen option go through this
        /// text. Changing it changes how a selected option is matched back to a tool.
        /// </summary>
        private static string GetToolOptionDisplayText(Tool tool)
        {
            return tool.ToolName;
        }

        private NXOpen.BlockStyler.Tree.ControlType AskEditProgramControlCallbackCore(
            NXOpen.BlockStyler.Tree tree,
            NXOpen.BlockStyler.Node node,
            int columnID)
        {
            // The column is identified by comparing its title with resource strings, not by its
            // ID.
            string columnTitle = tree.GetColumnTitle(columnID);
            OperationItemData item = TryGetItem(node);
            if (item == null) return NXOpen.BlockStyler.Tree.ControlType.None;

            // 这里的候选项表达的是“当前工序还能切到哪些刀具”，
            // 因此不能再按刀具长度做筛选，否则短柄圆鼻刀会被错误隐藏。
            if (columnTitle == ElectrodeProgramRes.Default_Tool)
            {
                // The tool library is chosen by the name stored in _workingScheme.ToolLibrary. A
                // missing library gives an empty list, and then no editor.
                ToolLibrary t = GalnoZo.CAM.CamConfigData.Config.ToolLibrarys?
                    .FirstOrDefault(l => l != null && l.Name == _workingScheme.ToolLibrary);
                List<Tool> orderedTools = GetOrderedToolOptions(t);
                string[] toolName = orderedTools
                    .Select(GetToolOptionDisplayText)
                    .ToArray();
                if (toolName.Length == 0) return NXOpen.BlockStyler.Tree.ControlType.None;

                // The item's current default tool is preselected. If it is not in the list, the
                // first option (index 0) is used instead.
                int selectedIndex = orderedTools.FindIndex(tool =>
                    string.Equals(tool.ToolName, item.DefaultTool, StringComparison.Ordinal));
                if (selectedIndex < 0)
                {
                    selectedIndex = 0;
                }

                tree.SetEditOptions(toolName, selectedIndex);
                return NXOpen.BlockStyler.Tree.ControlType.ListBox;
            }

            if (columnTitle == ElectrodeProgramRes.Cutting)
            {
                // The Cutting column offers the names of the cutting parameter sets of the item's
                // current default tool. If that tool is not in the library, no editor is shown.
                ToolLibrary toolLibrary = CamConfigData.Config.ToolLibrarys.FirstOrDefault(t => t.Name == _workingScheme.ToolLibrary);
                Tool defaultTool = toolLibrary.Tools.FirstOrDefault(t => t.ToolName == item.DefaultTool);
                if (defaultTool != null)
                {
                    string[] cuttingParameterNames = defaultTool.CuttingParameters.Select(cp => cp.Name).ToArray();
                    // An unknown current name falls back to the first option.
                    var index = Array.IndexOf(cuttingParameterNames, item.Cutting);
                    if (index == -1)
                    {
                        index = 0;
                    }
                    // The list is only offered when the tool has parameter sets and the item's
                    // Cutting value is not empty. Otherwise the cell cannot be edited.
                    if (cuttingParameterNames.Length != 0 && item.Cutting != "")
                    {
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
            else if (columnTitle == ElectrodeProgramRes.Stepover_Type)
            {
                //Z轮廓铣必须为深度恒定，碳棒清根距离不可修改，所以不可修改
                if (item.OperationName.Contains("ZLEVEL") || item.OperationName.Contains("DATUM_FINISH"))
                {
                    return NXOpen.BlockStyler.Tree.ControlType.None;
                }
                else
                {
                    // The current StepoverType, cast to int, is passed as the index of the
                    // preselected option.
                    string[] nominalDiameter = GalnoZo.PubClass.GetEnumDisplayOptions(typeof(StepoverTypeEnum));

                    tree.SetEditOptions(nominalDiameter, (int)item.StepoverType);
                    return NXOpen.BlockStyler.Tree.ControlType.ListBox;
                }
            }
            else
            {
                return NXOpen.BlockStyler.Tree.ControlType.None;
            }
        }

        /// <summary>
        /// Wrapper for list-box choices. On an exception it shows the error and returns Accept.
        /// </summary>
        private NXOpen.BlockStyler.Tree.EditControlOption OnEditOptionSelectedProgramCallback(
            NXOpen.BlockStyler.Tree tree,
            NXOpen.BlockStyler.Node node,
            int columnID,
            int selectedOptionID,
            string selectedOptionText,
            NXOpen.BlockStyler.Tree.ControlType type)
        {
            try
            {
                return OnEditOptionSelectedProgramCallbackCore(
                    tree,
                    node,
                    columnID,
                    selectedOptionID,
                    selectedOptionText,
                    type);
            }
            catch (Exception ex)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
                return NXOpen.BlockStyler.Tree.EditControlOption.Accept;
            }
        }

        private NXOpen.BlockStyler.Tree.EditControlOption OnEditOptionSelectedProgramCallbackCore(
            NXOpen.BlockStyler.Tree tree,
            NXOpen.BlockStyler.Node node,
            int columnID,
            int selectedOptionID,
            string selectedOptionText,
            NXOpen.BlockStyler.Tree.ControlType type)
        {
            // Rows without an OperationItemData, such as group rows, reject the choice.
            var item = TryGetItem(node);

            if (item == null)
            {
                return NXOpen.BlockStyler.Tree.EditControlOption.Reject;
            }

            if (type == NXOpen.BlockStyler.Tree.ControlType.ListBox)
            {
                string title = tree.GetColumnTitle(columnID);
                if (title == ElectrodeProgramRes.Default_Tool)
                {
                    ToolLibrary t = CamConfigData.Config.ToolLibrarys?
                        .FirstOrDefault(l => l != null && l.Name == _workingScheme.ToolLibrary);
                    List<Tool> orderedTools = GetOrderedToolOptions(t);
                    // The chosen tool is found by matching the option text first. If no text
                    // matches, it falls back to the option index, but only when that index is
                    // within the ordered list.
                    Tool tool = orderedTools
                        .FirstOrDefault(currentTool => string.Equals(
                            GetToolOptionDisplayText(currentTool),
                            selectedOptionText,
                            StringComparison.Ordinal));
                    if (tool == null && selectedOptionID >= 0 && selectedOptionID < orderedTools.Count)
                    {
                        tool = orderedTools[selectedOptionID];
                    }

                    if (tool == null)
                    {
                        return NXOpen.BlockStyler.Tree.EditControlOption.Reject;
                    }

                    // The new tool must have a parameter set with the same name as the item's
                    // current Cutting. Otherwise a warning is shown and the change is rejected, so
                    // the item never points at a cutting set its tool lacks.
                    var cutParam = tool.CuttingParameters?.FirstOrDefault(t => t.Name == item.Cutting);

                    if (cutParam == null)
                    {
                        theUI.NXMessageBox.Show(
                            ElectrodeProgramRes.Tip,
                            NXMessageBox.DialogType.Warning,
                            $"刀具“{tool.ToolName}”未配置切削参数“{item.Cutting}”，无法完成换刀。");
                        return NXOpen.BlockStyler.Tree.EditControlOption.Reject;
                    }

                    // The new tool name is set before OperationEdit so the edit sees it. If
                    // OperationEdit fails, the old name is restored and the change is rejected.
                    // When RetryRequired is set, OperationEdit is skipped and only the item data
                    // changes.
                    var previousTool = item.DefaultTool;
                    item.DefaultTool = tool.ToolName;
                    if (!item.RetryRequired &&
                        !_electrodeProgram.OperationEdit(item, _workingScheme.ToolLibrary))
                    {
                        item.DefaultTool = previousTool;
                        return NXOpen.BlockStyler.Tree.EditControlOption.Reject;
                    }

                    // Feeds, speeds, depth and stepover values are copied from the matching
                    // parameter set of the new tool, replacing the item's previous values.
                    item.StepoverType = cutParam.StepoverType.ToClone();
                    item.Stepover = OperationItemData.GetStepoverValue(cutParam);
                    item.DepthPerCut = cutParam.Depth.ToClone();
                    item.SpindleSpeed = cutParam.Speed.ToClone();
                    item.FeedRate = cutParam.Feed.ToClone();
                    item.EngageFeed = cutParam.EngageFeed.ToClone();
                    item.EngageUnitType = cutParam.EngageUnitType.ToClone();
                    item.TransferFeed = cutParam.TransferFeed.ToClone();
                    item.TransferUnitType = cutParam.TransferUnitType.ToClone();

                    // The NX operation is looked up only when no retry is pending. SetScheme runs
                    // only if the operation is found.
                    Operation oper = item.RetryRequired ? null
                        : Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(item.OperationName);
                    var helper = new ElectrodeProgramHelperV2(_electrodeProgram.electrode, _workingScheme);
                    if (oper != null) helper.SetScheme(oper, item);
                }
                else if (title == ElectrodeProgramRes.Cutting)
                {
                    // The operation's CuttingParameterName attribute is updated right away. The
                    // values are then copied only if both the tool and the named set are found,
                    // but SetScheme runs whenever the operation exists, even when no values were
                    // copied.
                    Operation oper = item.RetryRequired ? null
                        : Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(item.OperationName);
                    item.Cutting = selectedOptionText;
                    oper?.SetUserAttribute("CuttingParameterName", -1, item.Cutting, Update.Option.Now);
                    Tool tool = CamConfigData.Config.ToolLibrarys.FirstOrDefault(t => t.Name == _workingScheme.ToolLibrary)?.Tools?.FirstOrDefault(t => t.ToolName == item.DefaultTool);
                    if (tool != null)
                    {
                        var cutParam = tool.CuttingParameters?.FirstOrDefault(t => t.Name == item.Cutting);
                        if (cutParam != null)
                        {
                            item.StepoverType = cutParam.StepoverType.ToClone();
                            item.Stepover = OperationItemData.GetStepoverValue(cutParam);
                            item.DepthPerCut = cutParam.Depth.ToClone();
                            item.SpindleSpeed = cutParam.Speed.ToClone();
                            item.FeedRate = cutParam.Feed.ToClone();

                            item.EngageFeed = cutParam.EngageFeed.ToClone();
                            item.EngageUnitType = cutParam.EngageUnitType.ToClone();
                            item.TransferFeed = cutParam.TransferFeed.ToClone();
                            item.TransferUnitType = cutParam.TransferUnitType.ToClone();
                        }
                    }
                    {
                        var helper = new ElectrodeProgramHelperV2(_electrodeProgram.electrode, _workingScheme);
                        if (oper != null) helper.SetScheme(oper, item);
                    }
                }
                else if (title == ElectrodeProgramRes.Stepover_Type)
                {
                    Operation oper = item.RetryRequired ? null
                        : Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(item.OperationName);
                    // The display text is mapped back to a StepoverTypeEnum. Only the stepover is
                    // applied to the operation, not the other cutting values.
                    object a = GetEnumValueByDisplayText(typeof(StepoverTypeEnum), selectedOptionText);
                    item.StepoverType = (StepoverTypeEnum)a;
                    if (oper != null) ElectrodeProgramHelperV2.ApplyOperationStepover(oper, item);
                }

                // Every list-box column reaches this point, including a title that matches none of
                // the branches, so the item is marked modified and its row redrawn in all these
                // cases.
                MarkLoadedOperationModified(item);
                treeProgramManager.UpdateNode(item);
            }
            // The scheme is marked created on every path past the null-item check, whatever the
            // control type.
            _workingScheme.MarkAsCreated();
            // Reject is returned even after a successful change. The row's text was already
            // refreshed from the item by UpdateNode above.
            return NXOpen.BlockStyler.Tree.EditControlOption.Reject;
        }

        private void RefreshCurrentDetailView()
        {
            // Detail panels are shown only when details are enabled and the scheme tab is active.
            // Otherwise both panels are hidden.
            if (!showDetail || !IsSchemeTabActive())
            {
                HideSchemeDetailView();
                return;
            }

            var node = GetFirstSelectedNode(treeManufacturingScheme);
            if (node == null)
            {
                HideSchemeDetailView();
                return;
            }

            // The type of the node's value chooses the panel. A scheme shows its picture. A scheme
            // item shows its tool, method, stock and tolerance. An OperationApplication shows the
            // info panel without refreshing its fields. Anything else hides both panels.
            var obj = treeManager.GetValue(node);

            if (obj is ManufacturingScheme m)
            {
                // A scheme with this fixed Guid shows neither the picture nor the info panel.
                if (m.Guid == "123456789")
                {
                    swImage.Show = false;
                    swSchemeInfo.Show = false;
                }
                else
                {
                    swImage.Show = true;
                    swSchemeInfo.Show = false;
                    _drawingAreaImagePresenter.Update(m?.Picture);
                }
            }
            else if (obj is ManufacturingSchemeItem macScheme)
            {
                swImage.Show = false;
                swSchemeInfo.Show = true;
                stringTool.Value = macScheme.DefaultTool;
                stringMachiningMethod.Value = macScheme.MachiningMethod.ToString();
                stringPartSideStock.Value = macScheme.PartSideStock.ToString();
                stringFloorStock.Value = macScheme.PartFloorStock.ToString();
                stringTolerance.Value = macScheme.Tolerance.ToString();
            }
            else if (obj is OperationApplication)
            {
                swImage.Show = false;
                swSchemeInfo.Show = true;
            }
            else
            {
                HideSchemeDetailView();
            }
        }

        private bool IsSchemeTabActive()
        {
            // The scheme page is tab index 3. If the tab control does not exist yet, the result is
            // false.
            return tabControl1 != null && tabControl1.ActivePage == 3;
        }

        private void HideSchemeDetailView()
        {
            // Each block is null-checked, so this can run before the blocks exist.
            if (swImage != null)
            {
                swImage.Show = false;
            }
            if (swSchemeInfo != null)
            {
                swSchemeInfo.Show = false;
            }
        }

        /// <summary>
        /// 右侧方案页通过页切换显示详情。
        /// </summary>
        private void RefreshRightTabDetailLayout()
        {
            if (IsSchemeTabActive())
            {
                RefreshCurrentDetailView();
            }
            else
            {
                HideSchemeDetailView();
            }
        }

        /// <summary>
        /// Opens NX's own parameter dialog for one operation. The target is either the item passed
        /// in or the current node of the program tree.
        /// </summary>
        public void OpenProgramOrderViewEdit(OperationItemData targetItem = null)
        {
            try
            {
                string blockedReason;
                // The CAM navigator must be hidden before the operation is edited. If that is
                // refused, the reason is shown and nothing opens.
                if (ElectrodeProgramCamNavigatorV2.TryHideNavigatorForCamMutation(out blockedReason) == false)
                {
                    DialogBase.theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning,
                        "无法安全打开工序编辑：" + blockedReason);
                    return;
                }
                OperationItemData item = targetItem ?? TryGetItem(treeProgramManager.CurrentNode);
                string operationName = !Equals(item, null) ? item.OperationName : "";
                if (item == null || string.IsNullOrWhiteSpace(operationName))
                {
                    theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information,
                        ElectrodeProgramRes.SelectOperationFirst);
                    return;
                }

                Part workPart = Session.GetSession().Parts.Work;
                // A work part without a CAM setup returns silently, with no message.
                if (workPart.CAMSetup == null) { return; }
                Operation oper = workPart.CAMSetup.CAMOperationCollection.FindObject(operationName);
                // The item can outlive its NX operation. A missing operation, or one with a null
                // tag, gets a warning asking the user to regenerate.
                if (oper == null || oper.Tag == NXOpen.Tag.Null)
                {
                    theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning,
                        "工序 " + operationName + " 在 NX 中已不存在，请重新生成后再编辑。");
                    return;
                }

                theUfSession.UiParam.EditObject(oper.Tag, out int response);

                //应答=2确认
                if (response == 2)
                {
                    // Only a response of 2 reads the edited parameters back into the item and
                    // marks it modified. Any other response leaves the item unchanged.
                    GetParamaters(oper, item);
                    MarkLoadedOperationModified(item);
                }
            }
            catch (Exception ex)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
            }
        }
        #endregion
    }
}
