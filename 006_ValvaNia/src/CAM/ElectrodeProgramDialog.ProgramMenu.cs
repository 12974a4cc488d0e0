/*
 * Handles the context menus of the dialog's two trees and copies CAM operation settings into the
 * dialog's list items. GetParamaters fills an OperationItemData from an NX operation's user
 * attributes, UF parameters and builders. TreeProgramMenu builds the program tree's menu and
 * enables items from the current selection and scheme. TreeProgramMenuSelection then acts on the
 * chosen id. Some ids close the dialog through PerformOK with a DialogResult for the caller to act
 * on. Others change _workingScheme, push it to the part through _electrodeProgram.AddOperation and
 * refresh the tree. Copies of groups or operations get names from GenerateUniqueName, which avoids
 * every OperationName already in the scheme.
 */
using ValvaNia.Base;
using ValvaNia.CAM.Data;
using ValvaNia.Entity;
using GalnoZo.CAM;
using GalnoZo.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramDialog : DialogBase
    {
        /// <summary>
        /// Returns at once if either argument is null. Name is set only while it is still null, so
        /// a display name already on the item survives a re-read, but OperationName is always
        /// overwritten with the NX name. The rename menu later uses OperationName to find the NX
        /// operation again.
        /// </summary>
        public void GetParamaters(NXOpen.CAM.Operation operation, OperationItemData item)
        {
            if (operation == null || item == null) return;
            var ufSession = NXOpen.UF.UFSession.GetUFSession();
            if (item.Name == null)
            {
                // The "OperationName" user attribute takes precedence over the NX name for
                // display, so a name stored by the rename menu comes back here when the operation
                // is read again.
                if (operation.HasUserAttribute("OperationName", NXObject.AttributeType.String, -1))
                {
                    item.Name = operation.GetUserAttribute("OperationName", NXObject.AttributeType.String, -1).StringValue;
                }
                else
                {
                    item.Name = operation.Name;
                }
            }
            item.OperationName = operation.Name;
            // 尝试获取刀具信息有可能会报错，因为导入工艺模板后SG类没有链接到刀柄组件上，获取属性值时会出错
            try
            {
                // If the parent in the machine-tool view is not a Tool, the cast throws and the
                // catch below leaves DefaultTool empty.
                var parentTool = (NXOpen.CAM.Tool)operation.GetParent(CAMSetup.View.MachineTool);
                
                // Strips a trailing "_SG" followed by digits and dots: "D10R0.5_SG12.5" becomes
                // "D10R0.5". A null parent or name gives "".
                string estimateToolName = parentTool?.Name == null ? "" : Regex.Replace(parentTool.Name, @"_SG[\d.]+$", "");
                item.DefaultTool = estimateToolName;
            }
            catch (Exception)
            {
                item.DefaultTool = "";
            }
            // Finishing, Null and later ManualSelection are the values passed for use when the
            // operation has no such attribute.
            item.OperationStep = GetEnumAttributeOrDefault<OperationStepEnum>(operation, "StepType", OperationStepEnum.Finishing);
            item.MachiningMethod = GetEnumAttributeOrDefault<CuttingParameterTypeEnum>(operation, "MachiningMethod", CuttingParameterTypeEnum.Null);

            // Side and floor stock are read straight from the operation's UF parameters by the ids
            // shown, not through a builder.
            ufSession.Param.AskDoubleValue(operation.Tag, 265, out var partSideStock);
            ufSession.Param.AskDoubleValue(operation.Tag, 264, out var partFloorStock);
            item.PartSideStock = partSideStock;
            item.PartFloorStock = partFloorStock;


            // Without the attribute, Cutting keeps whatever value the item already had.
            if (operation.HasUserAttribute("CuttingParameterName", NXObject.AttributeType.String, -1))
            {
                item.Cutting = operation.GetUserAttribute("CuttingParameterName", NXObject.AttributeType.String, -1).StringValue;
            }
            // This builder stays open until spindle speed and feed rate are read near the end of
            // the method, and is destroyed there.
            var operationBuilder = OperationHelper.GetOperationBuilder(operation as NXOpen.CAM.MillOperation);

            item.ReferenceTool = operationBuilder.ReferenceTool?.Name ?? "";
            double[] outputinfo = new double[2] { 0, 0 };
            // Ask2dValue fills both slots and the smaller becomes the tolerance: values 0.01 and
            // 0.02 give 0.01.
            ufSession.Param.Ask2dValue(operation.Tag, 109, outputinfo);
            item.Tolerance = Math.Min(outputinfo[0], outputinfo[1]);
            double stepoverValue = 0;
            // The int option is mapped through StepoverTypeNXToEnum. StepoverTypeEnum.ToolFlat
            // reads its value from one parameter and every other type reads from another.
            ufSession.Param.AskIntValue(operation.Tag, 270, out int stepoverOption);
            // The lookup expects every option value NX returns to have an entry in
            // StepoverTypeNXToEnum.
            item.StepoverType = StepoverTypeNXToEnum[stepoverOption];
            if (item.StepoverType == StepoverTypeEnum.ToolFlat) { ufSession.Param.AskDoubleValue(operation.Tag, 272, out stepoverValue); }
            else { ufSession.Param.AskDoubleValue(operation.Tag, 273, out stepoverValue); }
            item.Stepover = stepoverValue;

            //深度进给
            ufSession.Obj.AskTypeAndSubtype(operation.Tag, out var _, out int subType);
            // The subtype picks which builder to open; each one is opened only to read the depth
            // per cut, then committed and destroyed. A subtype outside the five listed, or any
            // exception, leaves DepthPerCut at its previous value.
            try
            {
                if (subType == 210)
                {
                    var surContourOper = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(operation);
                    item.DepthPerCut = surContourOper.DmareaMillingBuilder.SteepCutting.DepthPerCut.DistanceBuilder.Value;
                    surContourOper.Commit();
                    surContourOper.Destroy();
                }
                else if (subType == 261)
                {
                    var faceMillingOper = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(operation);
                    item.DepthPerCut = faceMillingOper.DepthPerCut.Value;
                    faceMillingOper.Commit();
                    faceMillingOper.Destroy();
                }
                else if (subType == 110)
                {
                    var planarMillingOper = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(operation);
                    item.DepthPerCut = planarMillingOper.CutLevel.CommonDepth.Value;
                    planarMillingOper.Commit();
                    planarMillingOper.Destroy();
                }
                else if (subType == 260)
                {
                    var cavityMillingDepth = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(operation);
                    item.DepthPerCut = cavityMillingDepth.CutLevel.GlobalDepthPerCut.DistanceBuilder.Value;
                    cavityMillingDepth.Commit();
                    cavityMillingDepth.Destroy();
                }
                else if (subType == 263)
                {
                    var zLevelMillingOper = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(operation);
                    item.DepthPerCut = zLevelMillingOper.CutLevel.GlobalDepthPerCut.DistanceBuilder.Value;
                    zLevelMillingOper.Commit();
                    zLevelMillingOper.Destroy();
                }
            }
            catch (Exception)
            {
            }
            // Read from the builder opened before the subtype branch, which is destroyed right
            // after.
            item.SpindleSpeed = operationBuilder.FeedsBuilder.SpindleRpmBuilder.Value;
            item.FeedRate = operationBuilder.FeedsBuilder.FeedCutBuilder.Value;
            operationBuilder.Destroy();
            var selectionStrategyTag = GetEnumAttributeOrDefault<ManufacturingSchemeItem.SelectionStrategyEnum>(operation, "SelectionStrategy", ManufacturingSchemeItem.SelectionStrategyEnum.ManualSelection);
            item.SelectionStrategy = selectionStrategyTag;
        }
        /// <summary>
        /// Rebuilds the menu on every call. Ids 1 to 12 must match the cases in
        /// TreeProgramMenuSelection, and the submenu ids start at 100.
        /// </summary>
        public void TreeProgramMenu(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnId)
        {
            var menu = tree.CreateMenu();
            var subMenuData = tree.CreateMenu();

            menu.AddMenuItem(1, "编辑");
            menu.AddMenuItem(2, "复制");
            menu.AddMenuItem(3, "删除");
            menu.AddMenuItem(4, "重命名");
            menu.AddMenuItem(5, "生成");
            menu.AddMenuItem(6, "标记生成状态");
            menu.AddMenuItem(7, "选择刀具");
            menu.AddMenuItem(8, "选择参考刀");
            menu.AddMenuItem(9, "工序选择");
            menu.AddMenuItem(10, "列配置");
            menu.AddMenuItem(11, "全部展开");
            menu.AddMenuItem(12, "全部折叠");

            // Submenu id is index + 100, and TreeProgramMenuSelection turns it back into an index
            // by subtracting 100. Its default branch handles only ids below 200, so any
            // application past index 99 would be listed but do nothing.
            for (int i = 0; i < camConfig.OperationApplications.Count; i++)
            {
                subMenuData.AddMenuItem(i + 100, camConfig.OperationApplications[i].Name);
            }
            
            // Most items need a current row and a non-empty scheme. Edit and rename also need
            // exactly one selected node whose row is an operation, and operation selection needs a
            // single node. Column config is always enabled, and expand/collapse only need a
            // non-empty scheme.
            bool checkFileExist = treeProgramManager.CurrentDataRow != null && _workingScheme.CurrentScheme.Count != 0;
            bool checkSchemeExist = _workingScheme.CurrentScheme.Count != 0;
            bool isItemSelected = (treeProgramManager.CurrentDataRow != null && treeProgramManager.CurrentDataRow is OperationItemData);
            // Counts selection on the treeProgram field rather than the tree argument.
            bool isSingleSelected = treeProgram.GetSelectedNodes().Length == 1;
            menu.SetItemDisable(1, !(isItemSelected && isSingleSelected));
            menu.SetItemDisable(2, !checkFileExist);
            menu.SetItemDisable(3, !checkFileExist);
            menu.SetItemDisable(4, !(isItemSelected && isSingleSelected));
            menu.SetItemDisable(5, !checkFileExist);
            menu.SetItemDisable(6, !checkFileExist);
            menu.SetItemDisable(7, !checkFileExist);
            menu.SetItemDisable(8, !checkFileExist);
            menu.SetItemDisable(9, !(checkFileExist && isSingleSelected));
            menu.SetItemDisable(10, false);
            menu.SetItemDisable(11, !checkSchemeExist);
            menu.SetItemDisable(12, !checkSchemeExist);

            menu.SetItemDialogLaunching(1, true);
            menu.SetItemDialogLaunching(4, true);
            menu.SetItemDialogLaunching(7, true);
            menu.SetItemDialogLaunching(8, true);
            // Item 9 only opens this submenu; its own case in TreeProgramMenuSelection does
            // nothing.
            menu.SetSubMenu(9, subMenuData);
            tree.SetMenu(menu);
        }

        //idx 100 起为工序选择子菜单
        void TreeProgramMenuSelection(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int menuItemID)
        {
            // Ids 1 to 12 come from TreeProgramMenu; 100 to 199 come from its operation-selection
            // submenu.
            switch (menuItemID)
            {
                case 1:
                    // The dialog closes with this result; the editing itself is done by whoever
                    // reads DialogResult.
                    DialogResult = DialogResultEnum.Edit;
                    theDialog.PerformOK();
                    break;
                case 2:
                    CopySelectedOperation();  
                    break;
                case 3:
                    DeleteSelectedOperation();
                    break;
                case 4:
                    // An empty string from the rename dialog is treated as cancel. Only the
                    // display Name changes; OperationName stays the NX name, so the lookup below
                    // can still find the operation.
                    var newName = RenameItem.Main();
                    if (newName != "")
                    {
                        var operationItem = TryGetItem(node);
                        operationItem.Name = newName;
                        treeProgramManager.UpdateNode(operationItem);
                        NXOpen.CAM.Operation operation = null;
                        try
                        {
                            // A failed lookup is swallowed and leaves operation null. The tree
                            // still shows the new name, but no attribute is written.
                            operation = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(operationItem.OperationName);
                        }
                        catch (System.Exception)
                        {
                        }
                        if (operation != null)
                        {
                            // Storing the name as a user attribute lets GetParamaters restore it
                            // the next time the operation is read.
                            operation.SetUserAttribute("OperationName", -1, operationItem.Name, NXOpen.Update.Option.Later);

                        }
                    }
                    break;
                case 5:
                    GenerateSelectOperation();
                    break;
                case 6:
                    // Node state 1 is read as unchecked and 2 as checked, and each affected item
                    // is flipped individually. So a selected group whose items are mixed gets
                    // every item inverted, not all set to one value.
                    var nodes = treeProgram.GetSelectedNodes();
                    var selectStepGroupNodeList = nodes.Where(n => treeProgramManager.GetValue(n) is StepGroupPlaceholder).ToList();
                    var selectOperNodeList = nodes.Where(n => treeProgramManager.GetValue(n) is OperationItemData).ToList();
                    // 扩大成选中有stepgroup的扩大成整个stepgroup，而有单独item节点的，如果同stepGroup就不用扩大
                    foreach (var nodeStepGroup in selectStepGroupNodeList)
                    {
                        var stepGroup = TryGetGroup(nodeStepGroup);
                        foreach (var item in stepGroup.Items)
                        {
                            NXOpen.BlockStyler.Node tempNode = treeProgramManager.GetNode(item);
                            bool isCurrentlyUnchecked = tempNode.GetState() == 1;
                            if (isCurrentlyUnchecked)
                            {
                                item.Generate = OperationItemData.GenerateEnabled;
                                tempNode.SetState(2);
                            }
                            else
                            {
                                item.Generate = OperationItemData.GenerateDisabled;
                                tempNode.SetState(1);
                            }
                        }
                    }
                    // An operation whose parent group is also selected was already flipped by the
                    // loop above. Flipping it again here would put it back, so it is skipped.
                    foreach (var operationNode in selectOperNodeList)
                    {
                        if (!selectStepGroupNodeList.Contains(operationNode.ParentNode))
                        {
                            bool isCurrentlyUnchecked = operationNode.GetState() == 1;
                            if (isCurrentlyUnchecked)
                            {
                                TryGetItem(operationNode).Generate = OperationItemData.GenerateEnabled;
                                operationNode.SetState(2);
                            }
                            else
                            {
                                TryGetItem(operationNode).Generate = OperationItemData.GenerateDisabled;
                                operationNode.SetState(1);
                            }

                        }
                    }
                    break;
                case 7:
                    EditDefaultToolSelectedOperation();
                    // Only the current row's node is redrawn, and the scheme is marked as changed.
                    treeProgramManager.UpdateNode(treeProgramManager.CurrentDataRow);
                    _workingScheme.MarkAsCreated();
                    break;
                case 8:
                    EditReferenceToolSelectedOperation();
                    treeProgramManager.UpdateNode(treeProgramManager.CurrentDataRow);
                    _workingScheme.MarkAsCreated();
                    break;
                case 9:
                    // 工序选择
                    break;
                case 10:
                    DialogResult = DialogResultEnum.ColumnSetting;
                    theDialog.PerformOK();
                    break;
                case 11:
                    foreach (var parentNode in ParentNodes)
                    {
                        parentNode.Expand(NXOpen.BlockStyler.Node.ExpandOption.Expand);
                    }
                    break;
                case 12:
                    foreach (var parentNode in ParentNodes)
                    {
                        parentNode.Expand(NXOpen.BlockStyler.Node.ExpandOption.Collapse);
                    }
                    break;
                default:
                    // Submenu ids from TreeProgramMenu; any other unknown id falls through with no
                    // effect.
                    if (menuItemID >= 100 && menuItemID < 200)
                    {
                        // The first selected node, if it is an operation, becomes the anchor the
                        // new operation is inserted after.
                        NXOpen.BlockStyler.Node curNode = null;
                        if (this.treeProgram != null)
                        {
                            NXOpen.BlockStyler.Node[] selectedNodes = this.treeProgram.GetSelectedNodes();
                            if (selectedNodes != null && selectedNodes.Length > 0)
                                curNode = selectedNodes[0];
                        }
                        OperationItemData curItem = null;
                        if (curNode != null)
                        {
                            curItem = TryGetItem(curNode);
                        }
                        // The template is found again by name. When two applications share a name,
                        // the first of them is used whichever was clicked.
                        var originalName = camConfig.OperationApplications[menuItemID - 100].Name;
                        var appOpDataTemplate=camConfig.OperationApplications.FirstOrDefault(a => a.Name == originalName);
                        string newOperName = appOpDataTemplate.OperationName;
                        int index = 0;
                        // Adds a suffix until no scheme operation has the name: if "OP" is taken,
                        // it tries "OP_COPY0", then "OP_COPY1", and so on.
                        while (_workingScheme.CurrentScheme.Any(x => x.OperationName == newOperName))
                        {
                            newOperName = $"{appOpDataTemplate.OperationName}_COPY{index}";
                            index++;
                        }
                        var newItem = new OperationItemData(appOpDataTemplate, _workingScheme.ToolLibrary);
                        newItem.OperationName = newOperName;
                        // With an anchor, the new item goes right after it in the anchor's group.
                        // Without one, it goes into the first displayed group with the same step
                        // type, and that group is created when none exists.
                        if (curItem != null)
                        {
                            var groupId = _workingScheme.FindGroupOfItem(curItem).Id;
                            List<OperationItemData> items = new List<OperationItemData>();
                            items.Add(newItem);
                            _workingScheme.CopyItems(items, groupId, curItem, DropPosition.After);
                            RefreshAndReselect(curItem);
                        }
                        else
                        {
                            var group = _workingScheme.DisplayStepGroups.FirstOrDefault(a => a.StepType == newItem.OperationStep);
                            if (group != null)
                            {
                                _workingScheme.AddItem(group.Id, newItem);
                            }
                            else
                            {
                                group = _workingScheme.AddGroup(newItem.OperationStep);
                                _workingScheme.AddItem(group.Id, newItem);
                            }
                            RefreshNodeShow();
                        }

                        // The step name comes from the current row after the refresh, falls back
                        // to the current node's value, and is "PROGRAM" when neither gives a group
                        // name.
                        var stepName = treeProgramManager.CurrentDataRow switch
                        {
                            StepGroupPlaceholder ph => _workingScheme.FindGroup(ph.GroupId)?.DisplayName ?? "PROGRAM",
                            OperationItemData it => _workingScheme.FindGroupByName(it.OperationName)?.DisplayName ?? "PROGRAM",
                            _ => treeProgramManager.CurrentNode != null ? treeProgramManager.GetValue(treeProgramManager.CurrentNode) switch
                            {
                                StepGroupPlaceholder ph => _workingScheme.FindGroup(ph.GroupId)?.DisplayName ?? "PROGRAM",
                                OperationItemData it => _workingScheme.FindGroupByName(it.OperationName)?.DisplayName ?? "PROGRAM",
                                _ => "PROGRAM",
                            } : "PROGRAM"
                        };
                        // Pushes the updated scheme to the part, placing operations under the
                        // resolved step name.
                        _electrodeProgram.AddOperation(_workingScheme, stepName);
                    }
                    break;
            }
        }

        /// <summary>
        /// The column-config item is hidden when the menu opens on a node and shown only on empty
        /// tree space; the expand and collapse items are always enabled.
        /// </summary>
        void TreeManuMenu(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID)
        {
            var menu = tree.CreateMenu();
            bool isNodeSelected = node != null;
            menu.AddMenuItem(1, "列配置");
            menu.AddMenuItem(2, "全部展开");
            menu.AddMenuItem(3, "全部折叠");
            menu.SetItemHidden(1, isNodeSelected);
            menu.SetItemDisable(2, false);
            menu.SetItemDisable(3, false);
            tree.SetMenu(menu);
        }
        void TreeManuMenuSelection(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int menuItemID)
        {
            // Only the root and the nodes after it at the same level are expanded or collapsed,
            // because ExpandNodes and CollapseNodes follow NextSiblingNode and never visit
            // children.
            var rootNode = treeManufacturingScheme.RootNode;
            switch (menuItemID)
            {
                case 1:
                    DialogResult = DialogResultEnum.ManuColumnSetting;
                    theDialog.PerformOK();
                    break;
                case 2:
                    ExpandNodes(rootNode);
                    break;
                case 3:
                    CollapseNodes(rootNode);
                    break;
            }
        }
        // 递归展开节点及其后续兄弟节点
        void ExpandNodes(NXOpen.BlockStyler.Node node)
        {
            if (node == null) return;

            node.Expand(NXOpen.BlockStyler.Node.ExpandOption.Expand);

            // Recursion depth equals the number of following siblings.
            ExpandNodes(node.NextSiblingNode);
        }

        // 递归折叠节点及其后续兄弟节点
        void CollapseNodes(NXOpen.BlockStyler.Node node)
        {
            if (node == null) return;

            node.Expand(NXOpen.BlockStyler.Node.ExpandOption.Collapse);

            CollapseNodes(node.NextSiblingNode);
        }

        /// <summary>
        /// When any group node is selected, only groups are copied and selected operations are
        /// ignored. Otherwise the selected operations are copied within their single shared group.
        /// </summary>
        private void CopySelectedOperation()
        {
            // 复制
            NXOpen.BlockStyler.Node[] nodes = this.treeProgram.GetSelectedNodes();
            // The first selected node's value is saved so it can be reselected after the tree is
            // rebuilt.
            var value = treeProgramManager.GetValue(nodes[0]);

            var selectNodeGroup = nodes.Where(n => treeProgramManager.GetValue(n) is StepGroupPlaceholder).ToList();
            var selectNodeItem = nodes.Where(n => treeProgramManager.GetValue(n) is OperationItemData).ToList();
            Guid selectStepGroupId;
            // The anchor group is the first selected group, or else the parent group of the first
            // selected operation.
            if (selectNodeGroup.Count != 0)
            {
                selectStepGroupId = TryGetGroup(selectNodeGroup[0]).Id;
            }
            else
            {
                selectStepGroupId = TryGetGroup(selectNodeItem[0].ParentNode).Id;
            }
            // Position of the anchor group; copied groups are inserted right after it.
            var currentIndex = _workingScheme.DisplayStepGroups.IndexOf(_workingScheme.FindGroup(selectStepGroupId));
            // 复制选中的group，复制出的group插入到当前group之后
            if (selectNodeGroup.Any())
            {
                //复制用户选中的那些group
                List<NXOpen.BlockStyler.Node> nodesToCopy = selectNodeGroup;
                HashSet<string> usedNames = new HashSet<string>();

                // 选中group的显示名，用于创建复制后的文件夹
                var selectedGroupNames = nodesToCopy.Select(n => TryGetGroup(n)).Where(g => g != null).Select(g => g.DisplayName).Where(n => !string.IsNullOrEmpty(n)).ToList();

                // Clone is given a naming callback that shares usedNames, so clones made in one
                // batch cannot get the same name from each other.
                var groupItems = nodesToCopy
                    .Select(n => (treeProgramManager.GetValue(n) as StepGroupPlaceholder).GroupId)
                    .Select(id => _workingScheme.FindGroup(id)
                        .Clone(baseName =>
                        {
                            var name = GenerateUniqueName(baseName, usedNames);
                            usedNames.Add(name);
                            return name;
                        }))
                    .ToList();
                // Each clone is inserted at currentIndex + 1, so later clones push earlier ones
                // down. Copying groups A then B yields anchor, B copy, A copy.
                for (int i = 0; i < groupItems.Count; i++)
                {
                    var newGroup = groupItems[i];
                    string newFolderName;
                    // selectedGroupNames skips groups with no display name, so its i-th entry
                    // lines up with the i-th clone only while every selected group has one.
                    if (i < selectedGroupNames.Count)
                    {
                        // A null result leaves the clone with the display name set by Clone.
                        newFolderName = _electrodeProgram.CreateCopySubGroupFolder(selectedGroupNames[i]);
                        if (newFolderName != null)
                        {
                            newGroup.DisplayName = newFolderName;
                        }
                    }
                    _workingScheme.DisplayStepGroups.Insert(currentIndex + 1, newGroup);
                    // The flat list is rebuilt after each direct insert into DisplayStepGroups,
                    // before AddOperation reads the scheme.
                    _workingScheme.RebuildFlatList();
                    var stepName = newGroup.DisplayName ?? "PROGRAM";
                    _electrodeProgram.AddOperation(_workingScheme, stepName);
                    _workingScheme.MarkAsCreated();
                }
            }
            else if (selectNodeItem.Any())
            {
                // 复制选中的工序，工序名加后缀保证唯一
                var parentGroups = selectNodeItem.Select(n => n.ParentNode).Distinct().ToList();
                List<NXOpen.BlockStyler.Node> nodesToCopy;
                if (parentGroups.Count > 1)
                {
                    // 如果选中的跨组，暂时不支持
                    nodesToCopy = new List<NXOpen.BlockStyler.Node>();
                    theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Warning, ElectrodeProgramRes.CannotCopyOpsFromDiffGroups);
                }
                else
                {
                    nodesToCopy = selectNodeItem;
                    HashSet<string> usedNames = new HashSet<string>();
                    var targetOper = nodesToCopy.Select(n => treeProgramManager.GetValue(n) as OperationItemData).ToList();
                    // Each operation is cloned before renaming, so the originals keep their names.
                    // Selecting "OP" and "OP_COPY0" when both exist yields "OP_COPY1" and
                    // "OP_COPY2", because both are cleaned back to "OP" and usedNames blocks the
                    // first result.
                    var operClones = targetOper.Select(item =>
                    {
                        item = item.ToClone();
                        //把工序名字换了，加个后缀，插在所属的组里
                        item.OperationName = GenerateUniqueName(item.OperationName, usedNames);
                        usedNames.Add(item.OperationName);
                        return item;
                    }).ToList();
                    var belongStepGroupId = (treeProgramManager.GetValue(parentGroups[0]) as StepGroupPlaceholder).GroupId;
                    var belongStepGroup = _workingScheme.FindGroup(belongStepGroupId);
                    // The clones go after the last operation in selection order, not necessarily
                    // the lowest one in the tree.
                    var anchor = targetOper.Last();
                    _workingScheme.CopyItems(operClones, belongStepGroupId, anchor, DropPosition.After);
                    var stepName = belongStepGroup.DisplayName ?? "PROGRAM";
                    _electrodeProgram.AddOperation(_workingScheme, stepName);
                }
            }
            RefreshAndReselect(value);
            // The group branch already marks the scheme after each insert and the operation branch
            // does not, so this runs only when neither kind of node was selected.
            if (!selectNodeGroup.Any() && !selectNodeItem.Any())
            {
                _workingScheme.MarkAsCreated();
            }
        }

        /// <summary>
        /// 生成唯一名称（处理多种后缀类型）
        /// </summary>
        /// <param name="baseName">原始名称</param>
        /// <param name="usedNames">已用名称集合（可选，用于批量生成）</param>
        /// <returns>唯一名称</returns>
        private string GenerateUniqueName(string baseName, HashSet<string> usedNames = null)
        {
            // Strips the suffixes earlier copies added so that names don't pile up, then counts up
            // from _COPY0.
            var cleanName = baseName;

            // 步骤1：移除组后缀 "-{粗加工组名}"
            var dashIndex = cleanName.IndexOf("-" + GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName, StringComparison.OrdinalIgnoreCase);
            if (dashIndex > 0)
            {
                cleanName = cleanName.Substring(0, dashIndex);
            }

            // 步骤2：移除复制后缀 "_COPY数字"
            cleanName = Regex.Replace(cleanName, "_COPY\\d*$", "");

            // 步骤3：循环生成唯一名称
            var candidate = cleanName;
            var copyIndex = 0;   //复制扩展后缀
            // Tries the cleaned name first, then _COPY0, _COPY1 and so on, skipping names in the
            // scheme and in usedNames. The caller adds the result to usedNames; this method does
            // not.
            while (_workingScheme.CurrentScheme.Any(x => x.OperationName == candidate) ||
                   (usedNames != null && usedNames.Contains(candidate)))
            {
                candidate = $"{cleanName}_COPY{copyIndex}";
                copyIndex++;
            }
            return candidate;
        }
    }
}
