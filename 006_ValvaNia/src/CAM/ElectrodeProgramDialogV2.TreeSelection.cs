/*
 * Implements the tree callbacks of the electrode programming dialog: the scheme tree on one side
 * and the program tree on the other, both tied to the shared `_workingScheme` and
 * `_electrodeProgram`. Toggling a template node's check box moves operation items between
 * `LastAddItems` and `LastDeletedItems`, creating or deleting the matching NX operations.
 * Selecting a row in the program tree sets which editing buttons are usable and shows that
 * operation's existing toolpath. Double-clicking a scheme loads it as a fresh preview, and
 * double-clicking a single operation inserts it into a program group. The `_shownToolpath*` fields
 * record what is on screen so a later selection can hide it first.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using System.Data.SqlTypes;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.CAM;
using GalnoZo.CAM;
using NXOpen.Preferences;
using GalnoZo.Utils;
using static ValvaNia.Base.DialogBase;
using GalnoZo.Config;
using System.Diagnostics.Eventing.Reader;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramDialogV2 : ValvaNia.Base.DialogBase
    {
        // 树节点勾选状态值
        private const int NodeStateUnchecked = 1;
        /// <summary>
        /// Raw values used with `Node.GetState` and `Node.SetState`: 1 means unchecked and 2 means
        /// checked.
        /// </summary>
        private const int NodeStateChecked = 2;

        /// <summary>
        /// Handles a check-box toggle on a template node. If the tree already has a selection that
        /// excludes the toggled node, it selects that node and empties the local selection array,
        /// so only the toggled node is processed by the single-node branch. Checking restores an
        /// item from `LastDeletedItems`; unchecking deletes the item from NX and moves it into
        /// `LastDeletedItems`.
        /// </summary>
        private void OnStateChangecallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int state)
        {
            // 当前选中的节点
            NXOpen.BlockStyler.Node[] currentSelectedNodes = tree.GetSelectedNodes();

            // 当 当前树中有选中节点 且 勾选节点不是选中的节点
            if (currentSelectedNodes.Length > 0 && !currentSelectedNodes.Contains(node))
            {
                // 选中当前勾选节点
                tree.SelectNode(node, true, true);

                // 树中原先选中的节点不再选中，后面要处理勾选节点
                currentSelectedNodes = new NXOpen.BlockStyler.Node[] { };
            }

            // 是否为选中
            bool isChecked = (node.GetState() == NodeStateUnchecked);

            // 1. 批量操作
            if (currentSelectedNodes.Length > 0)
            {
                // Batch mode applies the toggled node's direction, decided once in `isChecked`, to
                // every selected node, whatever state each one had before.
                foreach (var currentNode in currentSelectedNodes)
                {
                    if (isChecked)
                    {
                        // 状态确保勾选
                        currentNode.SetState(NodeStateChecked);
                        // Items are matched by name prefix against the template's `OperationName`,
                        // so a template named ROUGH matches a deleted item named ROUGH_COPY0; the
                        // first match in list order wins.
                        OperationItemData lastDelItem = LastDeletedItems.FirstOrDefault(s => s.OperationName.StartsWith(((OperationApplication)treeTemplateManager.GetValue(currentNode)).OperationName));
                        LastAddItems.Items.Add(lastDelItem);
                        _workingScheme.CurrentScheme.Add(lastDelItem);
                        // The tree is refreshed before `AddOperation` runs, so the new item is
                        // displayed before the NX operations are generated under the PROGRAM
                        // group.
                        RefreshNodeShow();
                        _electrodeProgram.AddOperation(_workingScheme,  "PROGRAM",false);
                    }
                    else
                    {
                        // 状态确保取消勾选
                        currentNode.SetState(NodeStateUnchecked);
                        // This is the reverse of the check path: it looks the item up in
                        // `LastAddItems`, removes it from NX, from the program tree and from the
                        // scheme, then parks it in `LastDeletedItems` so a later check can bring
                        // back the same object.
                        OperationItemData lastAddItem = LastAddItems.Items.FirstOrDefault(s => s.OperationName.StartsWith(((OperationApplication)treeTemplateManager.GetValue(currentNode)).OperationName));
                        _electrodeProgram.OperationDelete(lastAddItem.OperationName);           // 在 NX 中删除对应的操作
                        treeProgramManager.DeleteNodeByData(lastAddItem);
                        _workingScheme.CurrentScheme.Remove(lastAddItem);
                        LastDeletedItems.Add(lastAddItem);
                        LastAddItems.Items.Remove(lastAddItem);
                        _workingScheme.MarkAsCreated();    // 状态调整为 "修改"
                    }
                }
            }
            // 2. 非批量操作
            else
            {
                // Single-node path, used when nothing else is selected or the selection was
                // replaced by the toggled node; its steps match the batch branch.
                if (isChecked)
                {
                    // 001. 勾选节点的状态确保勾选
                    node.SetState(NodeStateChecked);

                    // 002. 列表操作
                    OperationItemData lastDelItem = LastDeletedItems.FirstOrDefault(s => s.OperationName.StartsWith(((OperationApplication)treeTemplateManager.GetValue(node)).OperationName));
                    LastAddItems.Items.Add(lastDelItem);
                    _workingScheme.CurrentScheme.Add(lastDelItem);
                    // 003. 当前树刷新
                    RefreshNodeShow();
                    // 004. 添加数据 
                    _electrodeProgram.AddOperation(_workingScheme, "PROGRAM", false);
                }
                else
                {
                    // 001. 勾选节点的状态确保取消勾选
                    node.SetState(NodeStateUnchecked);

                    // 002. 列表操作
                    OperationItemData lastAddItem = LastAddItems.Items.FirstOrDefault(s => s.OperationName.StartsWith(((OperationApplication)treeTemplateManager.GetValue(node)).OperationName));
                    // 003. 删除NX数据
                    _electrodeProgram.OperationDelete(lastAddItem.OperationName);           // 在 NX 中删除对应的操作
                    // The NX operation is deleted first by the item's name, and only then is the
                    // item dropped from the tree and the lists, while the reference is still at
                    // hand.
                    treeProgramManager.DeleteNodeByData(lastAddItem);
                    _workingScheme.CurrentScheme.Remove(lastAddItem);
                    LastDeletedItems.Add(lastAddItem);
                    LastAddItems.Items.Remove(lastAddItem);
                    _workingScheme.MarkAsCreated();    // 状态调整为 "修改"
                }
            }
        }

        /// <summary>
        /// Selection handler for the program tree. Deselecting hides any displayed toolpath and
        /// clears `CurrentNode`. Selecting first turns the buttons on through `SetButton(true)`,
        /// then switches off whatever the position, node kind or selection count rules out.
        /// Exceptions are reported instead of leaving the callback.
        /// </summary>
        private void OnSelectProgramCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, bool selected)
        {
            try
            {
            // Deselection hides the toolpath first, so nothing stays drawn for a row that is no
            // longer selected.
            if (!selected)
            {
                HidePageSelectedToolpath();
                treeProgramManager.CurrentNode = null;
            }
            else
            {
                //批量操作数据
                SetButton(true);

                #region 添加时候相关功能使能
                // Holds every selected node in the tree, used below to tell a single selection
                // from a multiple one.
                NXOpen.BlockStyler.Node[] nodes;

                //首尾判断确认使能
                if (node.NextSiblingNode == null)
                    buttonDownProgram.Enable = false;
                else
                    buttonDownProgram.Enable = true;
                // Up is disabled for the first sibling, and down (just above) is disabled for the
                // last, because neither can move further in that direction.
                if (node.PreviousSiblingNode == null)
                    buttonUpProgram.Enable = false;
                else
                    buttonUpProgram.Enable = true;

                //区分是节点还是真实数据
                bool hasParent = (node.FirstChildNode != null);
                // `hasParent` is true when the node has children, which marks a group row rather
                // than an operation; per-operation edit buttons are turned off for it.
                if (hasParent)
                {
                    //这几个真实数据操作的按钮是不允许的
                    buttonMore.Enable = false;
                    buttonSurfaceOffset.Enable = false;
                    buttonSetArea.Enable = false;
                    buttonSetCutLevel.Enable = false;
                    buttonSetCutDirection.Enable = false;
                    buttonEngagePoint.Enable = false;
                    buttonCheckBody.Enable = false;
                    buttonTrimBoundary.Enable = false;
                }

                //选中节点是否多个节点？
                nodes = treeProgram.GetSelectedNodes();
                // A null result or more than one selected node turns off all single-operation
                // actions, including moving up and down.
                if (nodes == null || nodes?.Length > 1)
                {
                    // 说明是选中了多个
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
                #endregion

                //子节点的类型判断
                object value = treeProgramManager.GetValue(node);
                // `CurrentNode` changes only when the node carries data; a node without a value
                // leaves the previous `CurrentNode` in place.
                if (value != null)
                {
                    treeProgramManager.CurrentNode = node;
                }

                // Area and cut-level are reset to off here, so only the single-operation check
                // below can turn them back on.
                buttonSetArea.Enable = false;
                buttonSetCutLevel.Enable = false;
                if (value is OperationItemData selectedItem)
                {
                    // Geometry edits need a leaf operation row that is the only selection;
                    // `CanSetArea` and `CanSetCutLevel` then decide for each button separately.
                    bool canSetGeometry = !hasParent && nodes != null && nodes.Length == 1;
                    buttonSetArea.Enable = canSetGeometry && CanSetArea(selectedItem);
                    buttonSetCutLevel.Enable = canSetGeometry && CanSetCutLevel(selectedItem);
                    if (canSetGeometry)
                    {
                        // Showing the toolpath has its own preconditions, and it hides the
                        // toolpath itself when they fail.
                        ShowPageSelectedToolpath(selectedItem);
                    }
                    else
                    {
                        HidePageSelectedToolpath();
                    }
                }
                else
                {
                    HidePageSelectedToolpath();
                }

            }
            }
            catch (Exception ex)
            {
                // Any failure in the handler is shown under the Tip title rather than leaving the
                // callback.
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
            }
        }

        //选择节点回调函数
        private void OnSelectcallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node,int columnID, bool selected)
        {
            // Selection handler for the scheme tree. A scheme, a scheme item or a template
            // operation refreshes the detail view; deselection also refreshes it.
            if (selected && node != null)
            {
                object value = treeManager.GetValue(node);
                if (value is ManufacturingScheme scheme)
                {
                    // The fixed Guid value marks the virtual scheme, as the comment below says, so
                    // the image and scheme info panels are hidden instead of refreshed.
                    if (scheme.Guid == "123456789")
                    {
                        // 虚拟 scheme，不显示详情
                        swImage.Show = false;
                        swSchemeInfo.Show = false;
                    }
                    else
                    {
                        RefreshCurrentDetailView();
                    }
                }
                else if (value is ManufacturingSchemeItem || value is OperationApplication)
                {
                    // Scheme items and template operations reuse the same detail refresh as a real
                    // scheme.
                    RefreshCurrentDetailView();
                }
            }
            else
            {
                // 没有选中时也刷新，让界面区分"安全高度模板主表"和"无方案"两种状态
                RefreshCurrentDetailView();
            }
        }

        /// <summary>
        /// Wrapper that reports exceptions from the double-click logic, so a failure inside NX
        /// calls does not end the callback unhandled.
        /// </summary>
        private void OnDefaultActionCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID)
        {
            try
            {
                OnDefaultActionCallbackCore(tree, node, columnID);
            }
            catch (Exception ex)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
            }
        }

        /// <summary>
        /// Double-click on the scheme tree. On a real scheme it rebuilds `_workingScheme` from that
        /// scheme and the chosen tool library, then generates preview operations. On a scheme item
        /// or template operation it inserts one new operation, but only once a scheme is loaded.
        /// </summary>
        private void OnDefaultActionCallbackCore(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID)
        {
            if (node != null)
            {
                object nodeValue = treeManager.GetValue(node);
                if (nodeValue is ManufacturingScheme ms)
                {
                    //说明数据为temp
                    if (ms.Guid == "123456789")
                    {

                    }
                    else
                    {
                        // A null result means the chosen library was not found; the error box has
                        // already been shown, so loading stops before anything is deleted.
                        ToolLibrary selectedLibrary = GetSelectedToolLibraryForScheme();
                        if (selectedLibrary == null) return;
                        // Missing tools are found on the source scheme before anything changes, so
                        // the later warning lists every tool name the library lacks.
                        HashSet<string> missingTools = GetMissingSchemeTools(ms, selectedLibrary);

                        // The existing PROGRAM group is deleted before rebuilding, so the new
                        // preview does not stack on operations from the previously loaded scheme.
                        DeletePreviewProgramGroupSafely();
                        _electrodeProgram.ToolLibraryName = selectedLibrary.Name;

                        //清空数据，准备重构数据
                        _workingScheme.ToolLibrary = selectedLibrary.Name;
                        // `ToolLibrary` is set first because its value is passed into
                        // `InitWorkingScheme` along with a `CloneTool.ToClone` result of the
                        // scheme.
                        _workingScheme.InitWorkingScheme(CloneTool.ToClone<ManufacturingScheme>(ms),_workingScheme.ToolLibrary);
                        // Items that use a missing tool are set to 未生成 before the preview run, so
                        // they start unchecked for generation.
                        DisableItemsWithMissingTools(_workingScheme.CurrentScheme, missingTools);

                        //方案和树绑定后兼容测试程序
                        if (treeProgramManager != null)
                        {
                            // 把默认方案中的各个工序执行生成，这里逻辑修正，相加执行时候，上次执行产生了错误或者跳过操作，后面的工序就不应该执行了
                            OperationBatchResultV2 generateResult = _electrodeProgram.CreatePreviewOperation(_workingScheme, true, true, true);
                            // Scanning height is synced only after a successful run that produced
                            // at least one operation; an empty success skips it.
                            if (generateResult.IsSuccess)
                            {
                                if (generateResult.SuccessfulOperations.Any())
                                    SyncScanningHeightFromTopRough();
                            }
                            else
                            {
                                // On failure the checks of failed operations are turned off first;
                                // the block below handles failures that name no item.
                                TurnOffFailedOperationChecks(generateResult);

                                // 失败结果均未关联工序时，全部工序标记为未生成
                                if (!generateResult.Failures.Any(result => result?.Item != null))
                                {
                                    // When no failure points at a specific item, the code cannot
                                    // tell which ones failed, so every item in the scheme is set
                                    // to 未生成.
                                    foreach (OperationItemData item in _workingScheme.CurrentScheme)
                                    {
                                        if (item != null) item.Generate = (int)GenerateState.未生成;
                                    }
                                }
                            }

                            // Only results that succeeded and carry both an NX operation and a
                            // source item count as created; the set lets `LastCreateScheme` keep
                            // `CurrentScheme` order.
                            HashSet<OperationItemData> createdItems = new HashSet<OperationItemData>(
                                generateResult.Results
                                .Where(result => result != null && result.IsSuccess && result.Operation != null && result.Item != null)
                                .Select(result => result.Item));
                            // `LastCreateScheme` receives `CloneTool.ToClone` results of the
                            // created items only, in `CurrentScheme` order; items that failed or
                            // were skipped are left out.
                            _workingScheme.LastCreateScheme = _workingScheme.CurrentScheme
                                .Where(item => item != null && createdItems.Contains(item))
                                .Select(item => CloneTool.ToClone<OperationItemData>(item))
                                .ToList();
                            RefreshNodeShow();

                            //添加组操作
                            buttonAddGroup.Enable = true;
                            HandleSkippedOperations(generateResult);
                            // Completion buttons are enabled only if at least one item ended in
                            // the 生成 state.
                            SetCompletionButtonsEnabled(_workingScheme.CurrentScheme.Any(item => item != null && item.Generate == (int)GenerateState.生成));
                        }

                        //这边最后再弹框提示
                        WarnMissingSchemeTools(selectedLibrary, missingTools);
                    }
                }
                else if (nodeValue is ManufacturingSchemeItem msitem)
                {
                    // Double-clicking an operation does nothing until a scheme has been loaded,
                    // because an empty `CurrentScheme` gives it no group to join.
                    if (_workingScheme.CurrentScheme.Count == 0)
                        return;
                    // The new item is built from the template with the working scheme's tool
                    // library name, then handed to the shared insert routine.
                    AddDefaultActionOperation(new OperationItemData(msitem, _workingScheme.ToolLibrary));
                }
                else if (nodeValue is OperationApplication operation)
                {
                    if (_workingScheme.CurrentScheme.Count == 0)
                        return;
                    AddDefaultActionOperation(new OperationItemData(operation, _workingScheme.ToolLibrary));
                }
            }
        }

        /// <summary>
        /// Shows the existing toolpath of the selected row. It requires a loaded generated program
        /// and a work part that is also the displayed part with a CAM setup. The row is resolved to
        /// an NX operation that must already have a generated path; any failed check hides the
        /// current display instead.
        /// </summary>
        private void ShowPageSelectedToolpath(OperationItemData item)
        {
            if (!_loadedProgramService.IsLoadedGeneratedProgram || item == null) { HidePageSelectedToolpath(); return; }
            try
            {
                Session nxSession = Session.GetSession();
                Part part = nxSession.Parts.Work;
                // The work part must be the displayed part; otherwise the toolpath would be drawn
                // for a part the user is not viewing.
                if (part == null || part.Tag == Tag.Null || nxSession.Parts.Display?.Tag != part.Tag || part.CAMSetup == null) { HidePageSelectedToolpath(); return; }

                NXOpen.CAM.Operation operation = CamOperationIdentityResolverV2.Resolve(part.CAMSetup, item, out string failure);
                // Operations without a generated path are hidden rather than shown; a log line is
                // written only when resolution failed and gave a reason.
                if (operation == null || operation.Tag == Tag.Null || !ElectrodeProgramCamProgramServiceV2.HasGeneratedToolpath(operation, out double _, out double _))
                {
                    HidePageSelectedToolpath();
                    if (operation == null && !string.IsNullOrWhiteSpace(failure))
                        ElectrodeProgramLogV2.Write("TOOLPATH", "选中行未显示刀路 | 原因=" + failure);
                    return;
                }
                // If the same part and operation are already shown, it returns at once, so
                // repeated selection events do not hide and redraw the same path.
                if (_shownToolpathPartTag == part.Tag && _shownToolpathOperationTag == operation.Tag) return;

                // The previous path is hidden before the new one is shown, which keeps at most one
                // path displayed by this page.
                HidePageSelectedToolpath();
                nxSession.CAMSession.PathDisplay.ShowToolPath(operation);
                _shownToolpathPartTag = part.Tag;
                _shownToolpathOperationTag = operation.Tag;
                // The name is stored along with the tags because hiding looks the operation up by
                // name and then checks its tag.
                _shownToolpathOperationName = operation.Name;
                ElectrodeProgramLogV2.Write("TOOLPATH", "页面选中行已显示现有刀路 | 工序=" + operation.Name + " | 部件=" + part.Name);
            }
            catch (Exception ex) { ElectrodeProgramLogV2.WriteException("TOOLPATH", "显示所选工序刀路失败", ex); }
        }

        /// <summary>
        /// Clears the recorded toolpath first, then hides the path in NX only if the same work part
        /// is still active and the operation found by the stored name still has the stored tag.
        /// </summary>
        private void HidePageSelectedToolpath()
        {
            Tag oldPartTag = _shownToolpathPartTag;
            Tag oldOperationTag = _shownToolpathOperationTag;
            string oldName = _shownToolpathOperationName;
            _shownToolpathPartTag = Tag.Null;
            _shownToolpathOperationTag = Tag.Null;
            _shownToolpathOperationName = null;
            // The fields are already cleared here, so a skipped or failed hide still leaves the
            // page with nothing recorded as shown.
            if (oldPartTag == Tag.Null || oldOperationTag == Tag.Null || string.IsNullOrWhiteSpace(oldName)) return;
            try
            {
                Session nxSession = Session.GetSession();
                Part part = nxSession.Parts.Work;
                // If the work part changed or lost its CAM setup, nothing is hidden; the path
                // belongs to another part.
                if (part?.Tag != oldPartTag || part.CAMSetup == null) return;
                Operation operation = part.CAMSetup.CAMOperationCollection.FindObject(oldName);
                // The tag check keeps a different operation that now has the same name from being
                // hidden.
                if (operation?.Tag == oldOperationTag) nxSession.CAMSession.PathDisplay.HideToolPath(operation);
            }
            catch (Exception ex) { ElectrodeProgramLogV2.WriteException("TOOLPATH", "隐藏页面所选工序刀路失败", ex); }
        }

        //切换刀具库
        private ToolLibrary GetSelectedToolLibraryForScheme()
        {
            // The library is matched by name without regard to case; a missing match shows an
            // error using the <空> text when no name is set, and returns null.
            string selectedName = enumToolLibrary?.ValueAsString;
            ToolLibrary selectedLibrary = GalnoZo.CAM.CamConfigData.Config.ToolLibrarys?
                .FirstOrDefault(candidate => candidate != null && string.Equals(candidate.Name, selectedName, StringComparison.OrdinalIgnoreCase));
            if (selectedLibrary == null)
            {
                theUI.NXMessageBox.Show(ElectrodeProgramRes.Error, NXMessageBox.DialogType.Error, "当前刀具库不存在：" + (selectedName ?? "<空>"));
            }
            return selectedLibrary;
        }

        /// <summary>
        /// Gathers the default and reference tool names of every scheme item, trimmed and
        /// deduplicated without regard to case, keeping those the library does not hold. When the
        /// library has no tool list, every name counts as missing. For example, "D10 " and "d10"
        /// collapse to one name, which is not missing if the library has "D10".
        /// </summary>
        private static HashSet<string> GetMissingSchemeTools(ManufacturingScheme scheme, ToolLibrary library)
        {
            return new HashSet<string>((scheme.ManufacturingSchemeItems ?? new List<ManufacturingSchemeItem>())
                .Where(item => item != null)
                .SelectMany(item => new[] { item.DefaultTool, item.ReferenceTool })
                .Where(name => !string.IsNullOrWhiteSpace(name))
                .Select(name => name.Trim())
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .Where(name => library.Tools == null || !library.Tools.Any(tool =>
                    tool != null && string.Equals(tool.ToolName, name, StringComparison.OrdinalIgnoreCase))), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Compares each item's trimmed default and reference tool names with the missing set,
        /// whose comparer ignores case, and sets matching items to 未生成. Blank names never match,
        /// because blank names were filtered out when the set was built.
        /// </summary>
        private static void DisableItemsWithMissingTools(IEnumerable<OperationItemData> items, HashSet<string> missingTools)
        {
            foreach (OperationItemData item in items)
            {
                if (item == null) continue;
                string defaultTool = item.DefaultTool?.Trim() ?? string.Empty;
                string referenceTool = item.ReferenceTool?.Trim() ?? string.Empty;
                if (missingTools.Contains(defaultTool) || missingTools.Contains(referenceTool))
                {
                    item.Generate = (int)GenerateState.未生成;
                }
            }
        }

        /// <summary>
        /// Shows nothing when every tool was found; otherwise it lists the missing names in sorted
        /// order, one per line, in a single warning.
        /// </summary>
        private void WarnMissingSchemeTools(ToolLibrary library, HashSet<string> missingTools)
        {
            if (missingTools.Count == 0) return;
            string names = string.Join("\n", missingTools.OrderBy(name => name, StringComparer.OrdinalIgnoreCase));
            theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning,
                "方案已加载。当前刀具库“" + library.Name + "”中缺少以下刀具，相关工序已取消生成勾选：\n" + names);
        }

        /// <summary>
        /// Deletes the CAM group named PROGRAM through the update manager under a visible undo
        /// mark, then clears the preview-created flag for the current electrode index. A missing
        /// setup or group does nothing, and errors only go to debug output.
        /// </summary>
        private void DeletePreviewProgramGroupSafely()
        {
            try
            {
                Session nxSession = Session.GetSession();
                Part workPart = nxSession.Parts.Work;
                if (workPart != null && workPart.CAMSetup != null && workPart.CAMSetup.Tag != NXOpen.Tag.Null)
                {
                    NXOpen.CAM.CAMSetup camSetup = workPart.CAMSetup;
                    NXOpen.CAM.NCGroup programGroup = null;
                    try
                    {
                        // A lookup failure is treated the same as no group, so loading a scheme
                        // continues.
                        programGroup = camSetup.CAMGroupCollection.FindObject("PROGRAM");
                    }
                    catch (Exception)
                    {
                        programGroup = null;
                    }

                    if (programGroup != null && programGroup.Tag != NXOpen.Tag.Null)
                    {
                        nxSession.UpdateManager.AddObjectsToDeleteList(new NXOpen.TaggedObject[] { programGroup });
                        nxSession.UpdateManager.DoUpdate(nxSession.SetUndoMark(NXOpen.Session.MarkVisibility.Visible, "delete-preview-program-group"));

                        // The flag is cleared only when the current electrode index is valid,
                        // which keeps the array access in range.
                        if (_electrodeProgram != null && _electrodeProgram.electrodeState != null && _electrodeProgram.electrodeState.IsCurrentIndexValid)
                        {
                            _electrodeProgram.electrodeState.IsPreviewCreated[_electrodeProgram.electrodeState.CurrentIndex] = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("切换方案时清理预览程序组失败: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Inserts one new operation from a double-click. On a loaded generated program it goes
        /// through the mutation service and needs a target group. Otherwise it places the item in
        /// the chosen or matching step group and generates it; if generation fails or throws, the
        /// item is removed again.
        /// </summary>
        private void AddDefaultActionOperation(OperationItemData newItem)
        {
            if (newItem == null || _workingScheme?.CurrentScheme == null)
                return;

            if (!EnsureCurrentElectrodeContext())
                return;

            // The name is made unique against both the scheme and the NX operations; a blank
            // original yields null and stops the insert.
            newItem.OperationName = GetUniqueDefaultActionOperationName(newItem.OperationName);
            if (string.IsNullOrWhiteSpace(newItem.OperationName))
            {
                theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning,
                    "新增工序名称为空，未添加工序。");
                return;
            }

            // The step index is one past the current item count, so with 5 items the new one gets
            // 6.
            newItem.StepIndex = _workingScheme.CurrentScheme.Count + 1;
            // The target comes from the first selected program node; `CurrentNode` is used as a
            // fallback only outside loaded-program mode.
            NXOpen.BlockStyler.Node targetNode = GetFirstSelectedNode(treeProgram);
            if (targetNode == null && !_loadedProgramService.IsLoadedGeneratedProgram) targetNode = treeProgramManager?.CurrentNode;

            object targetData = null;
            OperationItemData anchorItem = null;
            ValvaNia.CAM.Data.StepGroup targetGroup = null;

            try
            {
                // A placeholder row gives its group directly, while an operation row gives both an
                // anchor and the group that holds it; any lookup error leaves no target.
                targetData = targetNode == null ? null : treeProgramManager.GetValue(targetNode);
                if (targetData is ValvaNia.CAM.Data.StepGroupPlaceholder placeholder)
                {
                    targetGroup = _workingScheme.FindGroup(placeholder.GroupId);
                }
                else if (targetData is OperationItemData itemData)
                {
                    anchorItem = itemData;
                    targetGroup = _workingScheme.FindGroupOfItem(itemData);
                }
            }
            catch (Exception)
            {
                targetData = null;
                anchorItem = null;
                targetGroup = null;
            }

            // In loaded-program mode the insert is refused without a target group, with a warning
            // asking the user to choose one.
            if (_loadedProgramService.IsLoadedGeneratedProgram && targetGroup == null)
            {
                ShowLoadedProgramTargetWarning("请先在左侧选择目标程序组或其中的工序，再双击右侧工序进行添加。");
                return;
            }

            if (_loadedProgramService.IsLoadedGeneratedProgram)
            {
                // The stage name falls back to the configured rough group name when no stage was
                // loaded.
                ElectrodeProgramLoadedProgramMutationResultV2 insert = _loadedProgramMutationService.AddItems(
                    _workingScheme, _electrodeProgram, Session.GetSession().Parts.Work?.CAMSetup,
                    EleProperty?.Electorde_ID, _loadedProgramService.LoadedStageName ?? GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName,
                    newItem.OperationStep, targetGroup, new[] { newItem }, anchorItem, ShowLoadedProgramTargetWarning);
                // `LastAddItems` is replaced by the group the service inserted into; the new item
                // is reselected only on success, otherwise the previous target is.
                LastAddItems = insert.TargetGroup;
                HandleSkippedOperations(insert.BatchResult);
                RefreshAndReselect(insert.IsSuccess ? (object)newItem : targetData);
                SetCompletionButtonsEnabled(_workingScheme.CurrentScheme.Count > 0);
                return;
            }

            ValvaNia.CAM.Data.StepGroup insertGroup = targetGroup;
            bool insertedIntoPreview = false;
            try
            {
                // Without a target, the first displayed group with the same step type is used, and
                // a new group is created if none exists.
                if (insertGroup == null)
                {
                    insertGroup = _workingScheme.DisplayStepGroups
                        .FirstOrDefault(group => group.StepType == newItem.OperationStep);
                    if (insertGroup == null)
                        insertGroup = _workingScheme.AddGroup(newItem.OperationStep);
                }

                if (insertGroup == null)
                {
                    theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning,
                        "没有找到可接收新增工序的有效程序组。");
                    return;
                }

                // 先完成方案落点，再触发预览生成。生成失败会撤销这次预览，方案失败时立即回滚。
                if (anchorItem != null && insertGroup.Items.Contains(anchorItem))
                {
                    _workingScheme.CopyItems(new[] { newItem }, insertGroup.Id, anchorItem,
                        ValvaNia.CAM.Data.DropPosition.After);
                }
                else
                {
                    _workingScheme.AddItem(insertGroup.Id, newItem);
                }
                // This flag tells the catch block whether the scheme already holds the new item
                // and must be rolled back.
                insertedIntoPreview = true;

                // Generation runs under the group's display name, or under PROGRAM when the name
                // is blank.
                string programGroupName = string.IsNullOrWhiteSpace(insertGroup.DisplayName)
                    ? "PROGRAM"
                    : insertGroup.DisplayName;

                OperationBatchResultV2 addResult = _electrodeProgram.AddOperation(
                    _workingScheme,
                    programGroupName,
                    true);

                HandleSkippedOperations(addResult);

                // A failed generation removes the item from the scheme again and reselects the
                // original target, leaving the scheme as before.
                if (!addResult.IsSuccess)
                {
                    _workingScheme.DeleteItems(new[] { newItem });
                    insertedIntoPreview = false;
                    RefreshAndReselect(targetData);
                    SetCompletionButtonsEnabled(_workingScheme.CurrentScheme.Count > 0);
                    return;
                }

                _workingScheme.MarkAsCreated();
                RefreshAndReselect(newItem);
                SetCompletionButtonsEnabled(true);
            }
            catch (Exception ex)
            {
                // Rollback happens only if the item was inserted and is still in `CurrentScheme`,
                // so an earlier exception does not try to delete it.
                if (insertedIntoPreview && _workingScheme.CurrentScheme.Contains(newItem))
                {
                    _workingScheme.DeleteItems(new[] { newItem });
                }
                theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Error,
                    "添加工序失败，已恢复原方案：" + ex.Message + ex.StackTrace);
                RefreshAndReselect(targetData);
                SetCompletionButtonsEnabled(_workingScheme.CurrentScheme.Count > 0);
            }
        }

        /// <summary>
        /// Builds a name set that ignores case from the scheme items and every NX operation in the
        /// work part, then appends _COPY plus a counter until the name is free. If ROUGH and
        /// ROUGH_COPY0 exist, the result is ROUGH_COPY1. A blank input returns null.
        /// </summary>
        private string GetUniqueDefaultActionOperationName(string originalName)
        {
            if (string.IsNullOrWhiteSpace(originalName))
                return null;

            HashSet<string> existingNames = new HashSet<string>(_workingScheme.CurrentScheme
                .Where(item => item != null && !string.IsNullOrWhiteSpace(item.OperationName))
                .Select(item => item.OperationName), StringComparer.OrdinalIgnoreCase);

            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                if (workPart?.CAMSetup != null)
                {
                    foreach (Operation camOperation in workPart.CAMSetup.CAMOperationCollection.ToArray())
                    {
                        if (camOperation != null && !string.IsNullOrWhiteSpace(camOperation.Name))
                            existingNames.Add(camOperation.Name);
                    }
                }
            }
            catch (Exception)
            {
                // 查不到 NX 现有操作时仍使用当前方案内的重名判断作为兜底。
            }

            string uniqueName = originalName;
            int suffix = 0;
            while (existingNames.Contains(uniqueName))
            {
                uniqueName = originalName + "_COPY" + suffix;
                suffix++;
            }

            return uniqueName;
        }
        /// <summary>
        /// Sort callback that reports every pair of nodes as equal.
        /// </summary>
        private int ColumnProgramSortcallback(NXOpen.BlockStyler.Tree tree, int columnID, NXOpen.BlockStyler.Node node1, NXOpen.BlockStyler.Node node2)
        {
            return 0;
        }

        /// <summary>
        /// Wrapper that refuses the edit when the check throws, so a failed check never opens a
        /// cell for editing.
        /// </summary>
        private NXOpen.BlockStyler.Tree.BeginLabelEditState OnBeginProgramLabelEditCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID)
        {
            try
            {
                return OnBeginProgramLabelEditCallbackCore(tree, node, columnID);
            }
            catch (Exception ex)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
                return NXOpen.BlockStyler.Tree.BeginLabelEditState.Disallow;
            }
        }

        /// <summary>
        /// Editing is refused for the name, cutting, default tool, reference tool, stepover type
        /// and selection strategy columns, matched by their resource titles; every other column is
        /// editable.
        /// </summary>
        private NXOpen.BlockStyler.Tree.BeginLabelEditState OnBeginProgramLabelEditCallbackCore(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID)
        {
            string columnName = tree.GetColumnTitle(columnID);
            if (columnName == ElectrodeProgramRes.Name ||
                columnName == ElectrodeProgramRes.Cutting ||
                columnName == ElectrodeProgramRes.Default_Tool ||
                columnName == ElectrodeProgramRes.Reference_Tool ||
                columnName == ElectrodeProgramRes.Stepover_Type ||
                columnName == ElectrodeProgramRes.Selection_Strategy)
            {
                return NXOpen.BlockStyler.Tree.BeginLabelEditState.Disallow;
            }
            return NXOpen.BlockStyler.Tree.BeginLabelEditState.Allow;
        }
    }
}
