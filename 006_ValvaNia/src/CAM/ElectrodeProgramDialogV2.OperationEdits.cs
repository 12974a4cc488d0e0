/*
 * Handles edits to the current electrode's CAM operations from the program tree: pasting copied
 * cut-area faces onto operations, copying and deleting selected groups or items, marking loaded
 * items that failed, and changing default or reference tools. The copy, delete and default-tool
 * paths first check that the selected electrode part is still the NX work part. Selected tree
 * nodes are turned into group and item objects through TryGetGroup and TryGetItem. The actual
 * changes go to the tree-mutation, loaded-program and face-transfer services or to
 * _electrodeProgram. Afterwards the tree is redrawn with RefreshAndReselect or RefreshNodeShow.
 * All of these paths share _workingScheme, and the camHelper field is rebuilt on demand by
 * GetCamHelper.
 */
using GalnoZo.CAM;
using GalnoZo.Config;
using GalnoZo.Utils;
using DormeTia;
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.Features;
using NXOpen.UF;
using NXMessageBox = NXOpen.NXMessageBox;
using NXObject = NXOpen.NXObject;
using Part = NXOpen.Part;
using Session = NXOpen.Session;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;
using TextBox = System.Windows.Controls.TextBox;
using Tree = NXOpen.BlockStyler.Tree;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramDialogV2 : Base.DialogBase
    {
        /// <summary>
        /// 将当前复制面组粘贴到所选工序，后端负责所有几何与参数修改。
        /// </summary>
        private void PasteCopiedAreaFaces(Tree tree, NXOpen.BlockStyler.Node contextNode)
        {
            // Checks the copied-face buffer before looking at the tree, so the user is prompted to
            // copy first when the buffer is empty.
            if (!_cutAreaFaceTransferService.HasCopiedFaces)
            {
                theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, "没有已复制的区域面，请先选择源工序并执行“复制区域面”。");
                return;
            }

            var contextItems = GetContextOperationItems(tree, contextNode);
            if (contextItems.Count == 0)
            {
                theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.SelectOperationFirst);
                return;
            }

            var targetOperations = new List<NXOpen.CAM.Operation>();
            foreach (var item in contextItems)
            {
                // Resolution is all-or-nothing: the first item that cannot be mapped to an NX
                // operation shows its error and returns before Paste runs, so no target is touched
                // by this call.
                if (!TryResolveAreaTransferOperation(item, out var operation, out var error))
                {
                    theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning, error);
                    return;
                }

                targetOperations.Add(operation);
            }

            // The service applies the faces to every resolved operation and reports counts for
            // changed and unchanged operations and for applied and replaced faces.
            var result = _cutAreaFaceTransferService.Paste(targetOperations);
            if (!result.IsSuccess)
            {
                theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning, result.Error);
                return;
            }

            // This flag only suppresses the summary dialog; by this point the paste has already
            // been applied.
            if (!ConfigData.Config.DefaultElectrodeProgramTemplate.PromptOnPasteCutAreaFaces)
            {
                return;
            }

            string detail;
            // Example: pasting onto 3 operations whose faces already match gives changed 0 and
            // unchanged 3, which shows the "no replacement needed" text. Changed 2 and unchanged 1
            // gives the replacement summary plus the note about 1 untouched operation.
            if (result.ChangedOperationCount == 0)
            {
                detail = $"所选 {result.UnchangedOperationCount} 个目标工序的区域面与复制的区域面完全一致，无需替换。";
            }
            else
            {
                detail = $"已向 {result.ChangedOperationCount} 个工序替换区域面：写入 {result.AppliedFaceCount} 个面，替换掉原有 {result.ReplacedFaceCount} 个面。";
                if (result.UnchangedOperationCount > 0)
                {
                    detail += $"（另有 {result.UnchangedOperationCount} 个工序的区域面原本已一致，未修改）";
                }
            }

            theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, detail);
        }

        /// <summary>
        /// 校验当前打开的电极项目与实际工作部件是否一致（通过部件 Tag）。
        /// </summary>
        private bool EnsureCurrentElectrodeContext()
        {
            try
            {
                var state = _electrodeProgram.electrodeState;
                // IsCurrentIndexValid guards the ElectrodeList indexing below; without it a stale
                // index could throw or pick the wrong part.
                if (state == null || !state.IsCurrentIndexValid)
                {
                    theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning,
                        "当前没有有效的电极部件，请重新选择电极后再试。");
                    return false;
                }

                Part owningModel = state.ElectrodeList[state.CurrentIndex];
                Part workPart = Session.GetSession().Parts.Work;

                // Tags are compared so the selected electrode and the work part must be the same
                // NX object. A null owning tag is rejected even if the work part's tag were also
                // null.
                if (owningModel == null
                    || workPart == null
                    || owningModel.Tag == NXOpen.Tag.Null
                    || owningModel.Tag != workPart.Tag)
                {
                    theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning,
                        "当前工作部件与所选电极不一致（电极切换可能尚未完成），请关闭本页面后重新打开该电极再试。");
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception is treated as an invalid context and blocks the caller, but only a
                // debug line is written; no message is shown to the user.
                Debug.WriteLine("校验电极上下文失败: " + ex);
                return false;
            }
        }

        /// <summary>
        /// Builds a fresh helper from _workingScheme on every call and stores it in camHelper. If
        /// construction throws, the field becomes null, which is why callers use ?. on the result.
        /// </summary>
        private ElectrodeProgramHelperV2 GetCamHelper()
        {
            try
            {
                camHelper = new ElectrodeProgramHelperV2(_workingScheme);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("重建工序 Helper 失败: " + ex.Message + ex.StackTrace);
                camHelper = null;
            }

            return camHelper;
        }
        private void CopySelectedOperation()
        {
            if (!EnsureCurrentElectrodeContext()) return;

            var nodes = treeProgram?.GetSelectedNodes() ?? new NXOpen.BlockStyler.Node[0];
            // The first non-null selected node is the context node; its value is reselected after
            // the copy.
            var contextNode = nodes.FirstOrDefault(node => node != null);
            if (contextNode == null)
            {
                theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.SelectOperationFirst);
                return;
            }

            var selectedGroups = nodes
                .Select(TryGetGroup)
                .Where(group => group != null)
                .Distinct()
                .ToList();
            // Items whose parent node is a selected group are excluded, because copying the group
            // already includes them and they would otherwise be copied twice.
            var selectedItems = nodes
                .Where(node => !selectedGroups.Any(group => TryGetGroup(node.ParentNode)?.Id == group.Id))
                .Select(TryGetItem)
                .Where(item => item != null)
                .Distinct()
                .ToList();

            // The copy targets the loaded stage name, or the configured rough-operation group name
            // when no program is loaded.
            var result = _treeMutationService.Copy(_workingScheme, _electrodeProgram,
                selectedGroups, selectedItems,
                _loadedProgramService.LoadedStageName ?? ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName);
            if (!result.IsSuccess)
            {
                theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning, result.Warning);
                return;
            }
            RefreshAndReselect(treeProgramManager.GetValue(contextNode));
        }

        private void DeleteSelectedOperation()
        {
            if (!EnsureCurrentElectrodeContext()) return;

            var nodes = treeProgram?.GetSelectedNodes() ?? new NXOpen.BlockStyler.Node[0];
            var contextNode = nodes.FirstOrDefault(node => node != null);
            if (contextNode == null)
            {
                theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.SelectOperationFirst);
                return;
            }

            // The next sibling's value is captured before deleting, because the context node will
            // no longer exist afterwards. If there is no sibling, the selection is cleared
            // instead.
            var afterDeleteTarget = contextNode.NextSiblingNode == null
                ? null
                : treeProgramManager.GetValue(contextNode.NextSiblingNode);
            var selectedGroups = nodes
                .Select(TryGetGroup)
                .Where(group => group != null)
                .Distinct()
                .ToList();
            // Unlike the copy path, items under selected groups are not filtered out here; both
            // groups and their selected children are passed to Delete.
            var selectedItems = nodes
                .Select(TryGetItem)
                .Where(item => item != null)
                .Distinct()
                .ToList();

            var result = _treeMutationService.Delete(_workingScheme, _electrodeProgram, selectedGroups, selectedItems);
            if (!result.IsSuccess)
            {
                // A failure with a blank warning stays silent. In both cases the method continues,
                // so the tree is refreshed even after a partial delete.
                if (!string.IsNullOrWhiteSpace(result.Warning))
                    theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning, result.Warning);
            }

            // Deleting may leave no operations, so loaded-program mode is checked before the tree
            // is rebuilt.
            TryExitLoadedProgramModeIfEmpty();

            if (afterDeleteTarget != null)
            {
                RefreshAndReselect(afterDeleteTarget);
            }
            else
            {
                RefreshNodeShow();
                treeProgramManager.CurrentNode = null;
            }

            treeTemplateManager.ClearNode();
        }

        private void TryExitLoadedProgramModeIfEmpty()
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                // The work part's CAM setup, or null when there is no work part, is passed with
                // the electrode ID and both configured group names. Exceptions here are only
                // logged so they cannot abort the delete flow.
                _loadedProgramService.ExitLoadedModeIfEmpty(
                    _workingScheme,
                    workPart?.CAMSetup,
                    EleProperty?.Electorde_ID,
                    ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName,
                    ConfigData.Config.DefaultElectrodeProgramTemplate.FinishOperationGroupName);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("退出已加载程序模式检查失败: " + ex.Message + ex.StackTrace);
            }
        }

        private void MarkLoadedItemFailedUnchecked(OperationItemData item)
        {
            try
            {
                if (item != null)
                {
                    // Setting Generate to the disabled value unchecks the item in the tree; a null
                    // item just triggers the redraw.
                    item.Generate = OperationItemData.GenerateDisabled;
                }

                RefreshNodeShow();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("标记失败工序取消勾选失败: " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Returns true only when at least one operation ended up with the new default tool; it
        /// returns false on a bad context, no selection, or a cancelled dialog.
        /// </summary>
        public bool EditDefaultToolSelectedOperation()
        {
            if (!EnsureCurrentElectrodeContext()) return false;
            if (treeProgramManager.CurrentDataRow == null) return false;

            // 从树选中节点解析出实际工序（支持选中阶段组时批量修改组内所有工序）。
            var selectedNodes = treeProgram.GetSelectedNodes() ?? new NXOpen.BlockStyler.Node[0];
            // Node values decide the role: stage-group placeholders expand to all their items, and
            // operation rows are taken one by one.
            var groupNodes = selectedNodes.Where(n => treeProgramManager.GetValue(n) is StepGroupPlaceholder).ToList();
            var itemNodes = selectedNodes.Where(n => treeProgramManager.GetValue(n) is OperationItemData).ToList();

            var items = new List<ManufacturingSchemeItem>();
            var editDataRow = treeProgramManager.CurrentDataRow;
            foreach (var g in groupNodes)
            {
                var group = TryGetGroup(g);
                if (group == null) continue;
                foreach (var gi in group.Items)
                {
                    if (gi != null) items.Add(gi);
                }
            }
            foreach (var n in itemNodes)
            {
                // Skips items whose parent group node is also selected, since they were already
                // added through the group.
                if (groupNodes.Contains(n.ParentNode)) continue;
                var item = TryGetItem(n);
                if (item != null) items.Add(item);
            }
            items = items.Distinct().ToList();
            if (items.Count == 0) return false;

            // Records each item's tool before the dialog writes new tools into the items, so
            // failures can be rolled back. Distinct above keeps ToDictionary from throwing on
            // duplicate keys.
            var originalDefaultTools = items.ToDictionary(item => item, item => item.DefaultTool);

            if (!ManufacturingSchemeItemSelectToolDialog.SelectTool(_workingScheme.ToolLibrary, items, true, _toolService.TemporaryTools.ToList()))
            {
                return false;
            }

            var failedNames = new List<string>();
            int changedCount = 0;
            foreach (var item in items)
            {
                bool hasChanged = false;
                try
                {
                    // 优先按对象引用定位当前工序，确保只修改当前选择的工序
                    OperationItemData currentItem = null;
                    if (item is OperationItemData itemRow)
                    {
                        // Matching by reference first ensures that only the selected row is edited
                        // even when two rows share an operation name.
                        currentItem = _workingScheme?.CurrentScheme?.FirstOrDefault(a => a != null && ReferenceEquals(a, itemRow));
                    }
                    if (currentItem == null)
                    {
                        // 引用找不到时，回退按名称定位对应工序
                        currentItem = _workingScheme?.CurrentScheme?.FirstOrDefault(a => a != null && a.OperationName == item.OperationName);
                    }
                    if (currentItem == null)
                    {
                        // 找不到对应工序：直接拒绝并保持原刀具。
                        RestoreDefaultTool(item, null, originalDefaultTools);
                        failedNames.Add(item?.Name ?? item?.OperationName ?? "<未命名工序>");
                        continue;
                    }

                    // The name is copied only when it is non-empty and differs, so a blank name on
                    // the edited item never clears the scheme row's name.
                    if (!string.IsNullOrWhiteSpace(item.OperationName)
                        && !string.Equals(currentItem.OperationName, item.OperationName, StringComparison.Ordinal))
                    {
                        currentItem.OperationName = item.OperationName;
                    }
                    currentItem.DefaultTool = item.DefaultTool;

                    // 工序编辑失败时恢复原刀具并提示，而不是静默成功
                    if (!currentItem.RetryRequired && !_electrodeProgram.OperationEdit(currentItem, _workingScheme.ToolLibrary))
                    {
                        RestoreDefaultTool(item, currentItem, originalDefaultTools);
                        failedNames.Add(item.Name ?? item.OperationName ?? "<未命名工序>");
                        continue;
                    }

                    // Set only after the NX edit succeeds, so exceptions from the parameter sync
                    // or refresh below do not roll back the tool change.
                    hasChanged = true;
                    MarkLoadedOperationModified(currentItem);

                    // 查找刀具与刀具参数（用于同步 StepoverType / Stepover / DepthPerCut / SpindleSpeed / FeedRate / EngageFeed / EngageUnitType / TransferFeed / TransferUnitType）
                    var toolLibrary = CamConfigData.Config.ToolLibrarys.FirstOrDefault(t => t.Name == _workingScheme.ToolLibrary);
                    var tool = toolLibrary?.Tools?.FirstOrDefault(t => t.ToolName == item.DefaultTool);
                    var toolCuttingParameter = tool?.CuttingParameters?.FirstOrDefault(t => t.Name == item.Cutting);
                    if (toolCuttingParameter != null)
                    {
                        currentItem.StepoverType = toolCuttingParameter.StepoverType.ToClone();
                        currentItem.Stepover = OperationItemData.GetStepoverValue(toolCuttingParameter);
                        currentItem.DepthPerCut = toolCuttingParameter.Depth.ToClone();
                        currentItem.SpindleSpeed = toolCuttingParameter.Speed.ToClone();
                        currentItem.FeedRate = toolCuttingParameter.Feed.ToClone();
                        currentItem.EngageFeed = toolCuttingParameter.EngageFeed.ToClone();
                        currentItem.EngageUnitType = toolCuttingParameter.EngageUnitType.ToClone();
                        currentItem.TransferFeed = toolCuttingParameter.TransferFeed.ToClone();
                        currentItem.TransferUnitType = toolCuttingParameter.TransferUnitType.ToClone();
                    }

                    // 换刀成功后刷新多层切削参考。
                    var refreshOperation = currentItem.RetryRequired
                        ? null
                        : Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(currentItem.OperationName);
                    if (refreshOperation != null)
                    {
                        GetCamHelper()?.RefreshPlanarBase3DMultiplePasses(refreshOperation, currentItem);
                    }
                    changedCount++;
                }
                catch (Exception ex)
                {
                    // An exception before the edit succeeded restores the old tool and reports the
                    // item. One after it only counts the change and logs the exception.
                    if (!hasChanged)
                    {
                        RestoreDefaultTool(item, null, originalDefaultTools);
                        failedNames.Add(item?.Name ?? item?.OperationName ?? "<未命名工序>");
                    }
                    else
                    {
                        // 刀具已成功更换，后续刷新步骤失败只记录，不影响本次换刀工序计数与失败提示。
                        changedCount++;
                    }

                    Debug.WriteLine("修改默认刀具失败：" + (item?.Name ?? item?.OperationName ?? "<null>") + "，" + ex);
                }
            }

            if (failedNames.Count > 0)
            {
                try
                {
                    // Failures are reported together in one dialog; any exception from showing it
                    // is swallowed so the tree refresh still runs.
                    theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning, "以下工序未能完成换刀，已恢复原刀具：\n" + string.Join("\n", failedNames) + "\n\n请确认该工序已经存在于 NX 程序导航器后再试。");
                }
                catch { }
            }

            // Reselects the data row captured before the edits rather than whatever is selected
            // after the refresh.
            RefreshAndReselect(editDataRow);
            return changedCount > 0;
        }

        /// <summary>
        /// Does nothing when the item has no recorded original tool. Otherwise it writes that tool
        /// to the item and, when given, to the matching scheme row.
        /// </summary>
        private static void RestoreDefaultTool(GalnoZo.CAM.ManufacturingSchemeItem item, OperationItemData currentItem, IDictionary<GalnoZo.CAM.ManufacturingSchemeItem, string> originalDefaultTools)
        {
            if (item == null
                || originalDefaultTools == null
                || !originalDefaultTools.TryGetValue(item, out var originalTool))
            {
                return;
            }

            item.DefaultTool = originalTool;
            if (currentItem != null)
            {
                currentItem.DefaultTool = originalTool;
            }
        }

        /// <summary>
        /// Has no electrode-context check and no return value. Passing false to the tool dialog
        /// selects reference tools instead of default tools, and there is no rollback on failure.
        /// </summary>
        public void EditReferenceToolSelectedOperation()
        {
            if (treeProgramManager.CurrentDataRow == null) return;

            // 从树选中节点解析出实际工序（支持选中阶段组时批量修改组内所有工序）。
            var selectedNodes = treeProgram.GetSelectedNodes() ?? new NXOpen.BlockStyler.Node[0];
            var groupNodes = selectedNodes.Where(n => treeProgramManager.GetValue(n) is StepGroupPlaceholder).ToList();
            var itemNodes = selectedNodes.Where(n => treeProgramManager.GetValue(n) is OperationItemData).ToList();

            var items = new List<ManufacturingSchemeItem>();
            foreach (var g in groupNodes)
            {
                var group = TryGetGroup(g);
                if (group == null) continue;
                foreach (var gi in group.Items)
                {
                    if (gi != null) items.Add(gi);
                }
            }
            foreach (var n in itemNodes)
            {
                if (groupNodes.Contains(n.ParentNode)) continue; // 已通过组批量处理
                var item = TryGetItem(n);
                if (item != null) items.Add(item);
            }
            items = items.Distinct().ToList();
            if (items.Count == 0) return;

            if (ManufacturingSchemeItemSelectToolDialog.SelectTool(_workingScheme.ToolLibrary, items, false, _toolService.TemporaryTools.ToList()))
            {
                var failedNames = new List<string>();
                foreach (var item in items)
                {
                    try
                    {
                        // 优先按名称定位当前工序，找不到时回退为所选行本身
                        var currentItem = _workingScheme?.CurrentScheme?
                            .FirstOrDefault(a => a != null && a.OperationName == item.OperationName)
                            ?? item as OperationItemData;
                        if (currentItem == null)
                        {
                            failedNames.Add(item.Name ?? item.OperationName ?? "<未命名工序>");
                            continue;
                        }

                        // The NX operation is looked up by name in the work part's CAM setup; if
                        // it is missing, the item is reported and its data is left unchanged.
                        var operation = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(item.OperationName);
                        if (operation == null)
                        {
                            failedNames.Add(item.Name ?? item.OperationName ?? "<未命名工序>");
                            continue;
                        }

                        // The data row is updated before the NX call. If SetReferenceTool throws,
                        // the row keeps the new tool while the item is still listed as failed.
                        currentItem.ReferenceTool = item.ReferenceTool;
                        GetCamHelper()?.SetReferenceTool(operation, currentItem.ReferenceTool);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("修改参考刀具失败：" + (item?.Name ?? item?.OperationName ?? "<null>") + "，" + ex);
                        failedNames.Add(item?.Name ?? item?.OperationName ?? "<未命名工序>");
                    }
                }

                if (failedNames.Count > 0)
                {
                    try
                    {
                        theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning, "以下工序未能完成参考刀具修改（工序与 NX 不同步或未找到对应工序）：\n" + string.Join("\n", failedNames) + "\n\n请重新进入该电极的编程页面后再试。");
                    }
                    catch { }
                }
            }

            // Runs whether or not the dialog was confirmed, so the tree always reflects the
            // current data.
            RefreshNodeShow();
        }
    }
}
