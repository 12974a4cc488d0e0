/*
 * Fills an operation row from an NX CAM operation and drives the right-click menus of the dialog's
 * program and manufacturing trees. GetParamaters reads the operation's user attributes first, then
 * falls back to its NX name or parent tool. It then opens a MillOperationBuilder plus UF
 * parameters for tolerance, stepover and feeds, and ReadDepthPerCutForSubtype opens a
 * subtype-specific builder for depth per cut; both destroy their builders in finally blocks. The
 * program menu is rebuilt on each right-click from the current row, selection and scheme, and
 * TreeProgramMenuSelectionCore dispatches the chosen id. Ids 100 to 199 add a configured operation
 * application to the working scheme and to NX. Each callback entry wraps its Core method so errors
 * are shown through ShowCallbackErrorSafely.
 */
using GalnoZo.CAM;
using GalnoZo.Config;
using DormeTia;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ValvaNia.Base;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using Tool = NXOpen.CAM.Tool;
using NXOpen.UF;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramDialogV2 : DialogBase
    {
        /// <summary>
        /// Copies names, tool, enum attributes, stock and cutting values from operation into item;
        /// a null operation or item returns with nothing changed. Attribute-based fields are set
        /// before the builder section, because a null builder returns early and an exception there
        /// is only logged, leaving the remaining fields as they were.
        /// </summary>
        public void GetParamaters(Operation operation, OperationItemData item)
        {
            if (operation == null || item == null) return;

            // Registers item with operation in CamOperationIdentityResolverV2, the same resolver
            // that CanSetArea and CanSetCutLevel later query with this item.
            CamOperationIdentityResolverV2.Remember(item, operation);
            UFSession ufs = UFSession.GetUFSession();

            // A stored OperationName attribute wins over the NX name, so a rename made through
            // menu item 4, which writes this attribute, is read back here as the display name.
            if (operation.HasUserAttribute("OperationName", NXObject.AttributeType.String, -1))
            {
                item.Name = operation.GetUserAttribute("OperationName", NXObject.AttributeType.String, -1).StringValue;
            }
            else
            {

                // Without the attribute, the display name is the NX name with its stage suffix
                // stripped, while OperationName below keeps the raw NX name, which is what the
                // rename branch passes to FindObject.
                item.Name = CamOperationAttributeNamesV2.StripStageSuffix(operation.Name);
            }

            item.OperationName = operation.Name;

            // The scheme attribute gives the default tool when present; otherwise the parent tool
            // in the machine tool view is used, with a trailing _SG followed by digits or dots
            // removed case-insensitively, e.g. D10R0.5_SG1.2 becomes D10R0.5. No parent tool gives
            // an empty string.
            try
            {
                if (operation.HasUserAttribute("MtSchemeDefaultTool", NXObject.AttributeType.String, -1))
                {
                    item.DefaultTool = operation.GetUserAttribute("MtSchemeDefaultTool", NXObject.AttributeType.String, -1).StringValue;
                }
                else
                {
                    var tool = operation.GetParent(CAMSetup.View.MachineTool) as Tool;
                    item.DefaultTool = tool != null && tool.Name != null
                        ? Regex.Replace(tool.Name, @"_SG[\d.]+$", "", RegexOptions.IgnoreCase)
                        : "";
                }
            }
            catch (Exception)
            {
                // If the attribute or parent lookup throws, the parent is looked up once more on
                // its own. When that also fails or the tool has no name, DefaultTool keeps its
                // prior value.
                Tool parent = null;
                try
                {
                    parent = operation.GetParent(CAMSetup.View.MachineTool) as Tool;
                }
                catch (Exception)
                {
                }

                item.DefaultTool = parent != null && parent.Name != null
                    ? Regex.Replace(parent.Name, @"_SG[\d.]+$", "", RegexOptions.IgnoreCase)
                    : item.DefaultTool;
            }

            item.OperationStep = GetEnumAttributeOrDefault<GalnoZo.CAM.OperationStepEnum>(
                operation, "StepType", GalnoZo.CAM.OperationStepEnum.Roughing);
            item.MachiningMethod = GetEnumAttributeOrDefault<GalnoZo.CAM.CuttingParameterTypeEnum>(
                operation, "MachiningMethod", GalnoZo.CAM.CuttingParameterTypeEnum.SemiFinishContour);

            // Scheme stock is taken only from the persisted scheme attribute. For operations that
            // lack it, the effective stock on the operation is read only to log it next to the
            // item's retained values; PartSideStock and PartFloorStock are not overwritten.
            if (CamSchemeStockAttributeV2.TryRead(operation, out double persistedPartSideStock, out double persistedPartFloorStock))
            {
                item.PartSideStock = persistedPartSideStock;
                item.PartFloorStock = persistedPartFloorStock;
            }
            else if (CamSchemeStockAttributeV2.TryReadEffectiveStock(operation, out double legacyEffectiveSideStock, out double legacyEffectiveFloorStock))
            {
                Debug.WriteLine(
                        "方案余量属性缺失（老部件工序）：" + operation.Name
                        + "，工序实际余量=侧 " + legacyEffectiveSideStock + "/底 " + legacyEffectiveFloorStock
                        + "，方案保留值=侧 " + item.PartSideStock + "/底 " + item.PartFloorStock);
            }

            // Cutting changes only when the attribute exists; otherwise the item keeps its current
            // value.
            if (operation.HasUserAttribute("CuttingParameterName", NXObject.AttributeType.String, -1))
            {
                item.Cutting = operation.GetUserAttribute("CuttingParameterName", NXObject.AttributeType.String, -1).StringValue;
            }

            // SelectionStrategy defaults to ManualSelection when the attribute is absent, the same
            // pattern used above for StepType and MachiningMethod.
            item.SelectionStrategy = GetEnumAttributeOrDefault(
                operation,
                "SelectionStrategy",
                ManufacturingSchemeItem.SelectionStrategyEnum.ManualSelection);

            // Declared outside the try so the finally block can destroy it whichever path is
            // taken.
            MillOperationBuilder builder = null;

            try
            {
                builder = OperationHelper.GetOperationBuilder(operation as MillOperation);
                // With no builder, reference tool, spindle speed, feed rate and depth per cut are
                // cleared and the method returns; tolerance, stepover and stepover type keep their
                // previous values.
                if (builder == null)
                {
                    item.ReferenceTool = string.Empty;
                    item.SpindleSpeed = 0;
                    item.FeedRate = 0;
                    item.DepthPerCut = 0;
                    return;
                }

                item.ReferenceTool = builder.ReferenceTool?.Name ?? "";
                double[] tolArr = new double[2];
                // NX parameter 109 holds a pair of values, and the smaller one is kept as the
                // tolerance, e.g. 0.03 and 0.01 give 0.01.
                ufs.Param.Ask2dValue(operation.Tag, 109, tolArr);
                item.Tolerance = Math.Min(tolArr[0], tolArr[1]);
                // Parameter 270 is read as an integer code and mapped to StepoverTypeEnum through
                // StepoverTypeNXToEnum.
                ufs.Param.AskIntValue(operation.Tag, 270, out int stepoverTypeNX);
                // Unknown NX codes fall back to ToolFlat, which then decides that parameter 272
                // is read instead of 273.
                item.StepoverType = StepoverTypeNXToEnum.TryGetValue(stepoverTypeNX, out StepoverTypeEnum stepoverType)
                    ? stepoverType
                    : StepoverTypeEnum.ToolFlat;
                // Stepover is read from parameter 272 for ToolFlat and from 273 for any other
                // type; for subtype 210, ReadDepthPerCutForSubtype later replaces both Stepover
                // and StepoverType.
                double stepover = 0;
                if (item.StepoverType == StepoverTypeEnum.ToolFlat)
                    ufs.Param.AskDoubleValue(operation.Tag, 272, out stepover);
                else
                    ufs.Param.AskDoubleValue(operation.Tag, 273, out stepover);

                item.Stepover = stepover;

                // Only the subtype is used; it selects which builder ReadDepthPerCutForSubtype
                // opens, and unlisted subtypes leave DepthPerCut unchanged.
                ufs.Obj.AskTypeAndSubtype(operation.Tag, out int operationType, out int operationSubtype);
                ReadDepthPerCutForSubtype(operation, operationSubtype, item);

                // Spindle speed and feed are read last, so a failure earlier in the try skips them
                // and they keep their previous values.
                item.SpindleSpeed = builder.FeedsBuilder.SpindleRpmBuilder.Value;
                item.FeedRate = builder.FeedsBuilder.FeedCutBuilder.Value;
            }
            catch (Exception ex)
            {
                // Only logged; the item may be left partly updated.
                Debug.WriteLine($"读取工序参数失败: {operation.Name} - {ex.Message}{ex.StackTrace}");
            }
            finally
            {
                // Destroy errors are logged rather than rethrown so they do not replace an
                // exception already being handled.
                if (builder != null)
                {
                    try
                    {
                        builder.Destroy();
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine($"释放工序参数 Builder 失败: {ex.Message}{ex.StackTrace}");
                    }
                }
            }
        }

        /// <summary>
        /// Opens a builder matched to operationSubtype from the work part's CAMOperationCollection,
        /// reads depth per cut (and, for subtype 210, stepover too) and destroys the builder in
        /// finally. Exceptions are logged, and fields already written stay as they are.
        /// </summary>
        private void ReadDepthPerCutForSubtype(
            NXOpen.CAM.Operation operation,
            int operationSubtype,
            OperationItemData item)
        {
            Builder builder = null;
            try
            {
                var session = NXOpen.Session.GetSession();
                var collection = session.Parts.Work.CAMSetup.CAMOperationCollection;

                if (operationSubtype == 210)
                {
                    var b = collection.CreateSurfaceContourBuilder(operation);
                    // Assigned right after creation so the finally block destroys it even if
                    // reading its values throws.
                    builder = b;
                    item.DepthPerCut = b.DmareaMillingBuilder.SteepCutting.DepthPerCut.DistanceBuilder.Value;
                    // Names containing FLOW_CUT in any case take stepover from the flow builder's
                    // non-steep settings; others use the area milling stepover. The helper returns
                    // value and type together, replacing what GetParamaters read from parameters
                    // 272 or 273.
                    var stepoverBuilder = (operation.Name?.IndexOf("FLOW_CUT", StringComparison.OrdinalIgnoreCase) >= 0)
                        ? b.FlowBuilder.NonSteepCutting.Stepover
                        : b.DmareaMillingBuilder.StepoverBuilder;
                    item.Stepover = ElectrodeProgramHelperV2.ReadBuilderStepover(stepoverBuilder, out StepoverTypeEnum stepoverType);
                    item.StepoverType = stepoverType;
                }
                else if (operationSubtype == 261)
                {
                    // Subtypes 261, 110, 260 and 263 set only DepthPerCut, each from the field its
                    // own builder exposes; the stepover read earlier is kept.
                    var b = collection.CreateFaceMillingBuilder(operation);
                    builder = b;
                    item.DepthPerCut = b.DepthPerCut.Value;
                }
                else if (operationSubtype == 110)
                {
                    var b = collection.CreatePlanarMillingBuilder(operation);
                    builder = b;
                    item.DepthPerCut = b.CutLevel.CommonDepth.Value;
                }
                else if (operationSubtype == 260)
                {
                    var b = collection.CreateCavityMillingBuilder(operation);
                    builder = b;
                    item.DepthPerCut = b.CutLevel.GlobalDepthPerCut.DistanceBuilder.Value;
                }
                else if (operationSubtype == 263)
                {
                    var b = collection.CreateZlevelMillingBuilder(operation);
                    builder = b;
                    item.DepthPerCut = b.CutLevel.GlobalDepthPerCut.DistanceBuilder.Value;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("读取切深参数失败: " + ex.Message + ex.StackTrace);
            }
            finally
            {
                if (builder != null)
                {
                    try
                    {
                        builder.Destroy();
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("释放切深 Builder 失败: " + ex.Message + ex.StackTrace);
                    }
                }
            }
        }

        /// <summary>
        /// Callback entry for the program tree's menu; any exception is shown through
        /// ShowCallbackErrorSafely instead of leaving the callback.
        /// </summary>
        public void TreeProgramMenu(Tree tree, Node node, int columnId)
        {
            try
            {
                TreeProgramMenuCore(tree, node, columnId);
            }
            catch (Exception ex)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
            }
        }

        /// <summary>
        /// Builds a new menu on every call with fixed ids 1 to 14. Edit and rename need one
        /// selected operation row; copy, delete, generate, mark, tool and reference tool need a
        /// current row and a non-empty scheme; operation selection also needs a single selection.
        /// Expand and collapse need a non-empty scheme, and column setting is always enabled.
        /// </summary>
        public void TreeProgramMenuCore(Tree tree, Node node, int columnId)
        {
            TreeListMenu menu = tree.CreateMenu();
            TreeListMenu subMenu = tree.CreateMenu();

            menu.AddMenuItem(1, "编辑");
            menu.AddMenuItem(2, "复制");
            menu.AddMenuItem(3, "删除(&D)");
            menu.AddMenuItem(4, "重命名");
            menu.AddMenuItem(5, "生成");
            menu.AddMenuItem(6, "标记生成状态");
            menu.AddMenuItem(7, "选择刀具");
            menu.AddMenuItem(8, "选择参考刀");
            menu.AddMenuItem(9, "工序选择");
            menu.AddMenuItem(10, "列配置");
            menu.AddMenuItem(11, "全部展开");
            menu.AddMenuItem(12, "全部折叠");
            menu.AddMenuItem(13, "复制区域面(&C)");
            menu.AddMenuItem(14, "粘贴区域面(&V)");

            // Submenu ids are 100 plus the application index, e.g. the third application gets 102;
            // the selection handler subtracts 100 to find it again.
            for (int i = 0; i < camConfig.OperationApplications.Count; i++)
            {
                subMenu.AddMenuItem(i + 100, camConfig.OperationApplications[i].Name);
            }

            bool hasCurrentRowAndScheme = treeProgramManager.CurrentDataRow != null && _workingScheme.CurrentScheme.Count != 0;
            bool schemeHasItems = _workingScheme.CurrentScheme.Count != 0;
            bool currentRowIsOperation = treeProgramManager.CurrentDataRow != null && treeProgramManager.CurrentDataRow is OperationItemData;
            bool isSingleSelection = treeProgram.GetSelectedNodes().Length == 1;
            // Area copy needs exactly one transferable context operation; paste needs copied faces
            // in _cutAreaFaceTransferService and every context operation transferable.
            // GetContextOperationItems decides whether the clicked node or the whole selection
            // counts.
            var contextOperationItems = GetContextOperationItems(tree, node);
            bool canCopyAreaFaces = contextOperationItems.Count == 1 && CanTransferArea(contextOperationItems[0]);
            bool canPasteAreaFaces = _cutAreaFaceTransferService.HasCopiedFaces
                && contextOperationItems.Count > 0
                && contextOperationItems.All(CanTransferArea);
            menu.SetItemDisable(1, !(currentRowIsOperation && isSingleSelection));
            menu.SetItemDisable(2, !hasCurrentRowAndScheme);
            menu.SetItemDisable(3, !hasCurrentRowAndScheme);
            menu.SetItemDisable(4, !(currentRowIsOperation && isSingleSelection));
            menu.SetItemDisable(5, !hasCurrentRowAndScheme);
            menu.SetItemDisable(6, !hasCurrentRowAndScheme);
            menu.SetItemDisable(7, !hasCurrentRowAndScheme);
            menu.SetItemDisable(8, !hasCurrentRowAndScheme);
            menu.SetItemDisable(9, !(hasCurrentRowAndScheme && isSingleSelection));
            menu.SetItemDisable(10, false);
            menu.SetItemDisable(11, !schemeHasItems);
            menu.SetItemDisable(12, !schemeHasItems);
            menu.SetItemDisable(13, !canCopyAreaFaces);
            menu.SetItemDisable(14, !canPasteAreaFaces);

            // Items 1, 4, 7 and 8 are flagged as dialog-launching; item 9 carries the application
            // submenu and does nothing when chosen itself.
            menu.SetItemDialogLaunching(1, true);
            menu.SetItemDialogLaunching(4, true);
            menu.SetItemDialogLaunching(7, true);
            menu.SetItemDialogLaunching(8, true);
            menu.SetSubMenu(9, subMenu);
            tree.SetMenu(menu);
        }

        /// <summary>
        /// Callback entry for menu selections in the program tree, with the same error wrapping as
        /// TreeProgramMenu.
        /// </summary>
        private void TreeProgramMenuSelection(Tree tree, Node node, int menuItemID)
        {
            try
            {
                TreeProgramMenuSelectionCore(tree, node, menuItemID);
            }
            catch (Exception ex)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
            }
        }

        /// <summary>
        /// Dispatches on the ids assigned in TreeProgramMenuCore; ids 100 to 199 come from the
        /// application submenu.
        /// </summary>
        private void TreeProgramMenuSelectionCore(Tree tree, Node node, int menuItemID)
        {
            switch (menuItemID)
            {
                case 1:
                    // Hands the clicked item out through PendingEditItem and closes the dialog via
                    // PerformOK with the Edit result.
                    PendingEditItem = TryGetItem(node);
                    DialogResult = ValvaNia.Entity.DialogResultEnum.Edit;
                    theDialog.PerformOK();
                    break;

                case 2:
                    CopySelectedOperation();
                    break;

                case 3:
                    DeleteSelectedOperation();
                    break;

                case 4:
                    // An empty name from RenameItem.Main means the rename was cancelled. The new
                    // name reaches the tree node at once, and the NX OperationName attribute only
                    // when the operation is found by its raw NX name. Lookup errors are swallowed,
                    // so the tree rename stands either way.
                    string name = RenameItem.Main();
                    if (name != "")
                    {
                        OperationItemData item = TryGetItem(node);
                        item.Name = name;
                        treeProgramManager.UpdateNode(item);
                        Operation op = null;
                        try
                        {
                            var part = NXOpen.Session.GetSession().Parts.Work;
                            op = part.CAMSetup.CAMOperationCollection.FindObject(item.OperationName);
                        }
                        catch (Exception)
                        {
                        }

                        if (op != null)
                        {
                            op.SetUserAttribute("OperationName", -1, item.Name, Update.Option.Now);
                        }
                    }
                    break;

                case 5:
                    GenerateSelectOperation();
                    break;

                case 6:
                    // Selected groups are toggled as groups. Selected items whose parent group is
                    // also selected are left out of the item list, and nodes without an item are
                    // dropped. Each item reported as changed then gets a checkbox state that
                    // follows its Generate value.
                    var selectedNodes = treeProgram.GetSelectedNodes();
                    var selectedGroups = selectedNodes
                        .Where(sourceNode => TryGetGroup(sourceNode) != null)
                        .ToList();
                    var selectedItems = selectedNodes
                        .Where(sourceNode => !selectedGroups.Contains(sourceNode.ParentNode))
                        .Select(TryGetItem)
                        .Where(item => item != null)
                        .ToList();
                    var changedItems = _treeMutationService.ToggleGenerate(
                        selectedGroups.Select(TryGetGroup),
                        selectedItems);
                    foreach (OperationItemData changedItem in changedItems)
                    {
                        Node childNode = treeProgramManager.GetNode(changedItem);
                        childNode?.SetState(changedItem.Generate == OperationItemData.GenerateEnabled ? NodeStateChecked : NodeStateUnchecked);
                    }
                    break;

                case 7:
                    // The row is refreshed and the scheme marked only when the default tool edit
                    // reports success; the reference tool branch below refreshes and marks
                    // unconditionally.
                    if (EditDefaultToolSelectedOperation())
                    {
                        treeProgramManager.UpdateNode(treeProgramManager.CurrentDataRow);
                        _workingScheme.MarkAsCreated();
                    }
                    break;

                case 8:
                    EditReferenceToolSelectedOperation();
                    treeProgramManager.UpdateNode(treeProgramManager.CurrentDataRow);
                    _workingScheme.MarkAsCreated();
                    break;
                case 9:
                    break;

                case 10:
                    DialogResult = ValvaNia.Entity.DialogResultEnum.ColumnSetting;
                    theDialog.PerformOK();
                    break;

                case 11:
                    // Expands or collapses each node in ParentNodes, one level per node.
                    foreach (Node item in this.ParentNodes)
                    {
                        item.Expand(Node.ExpandOption.Expand);
                    }
                    break;

                case 12:
                    foreach (Node item in this.ParentNodes)
                    {
                        item.Expand(Node.ExpandOption.Collapse);
                    }

                    break;

                case 13:
                    CopySelectedAreaFaces(tree, node);
                    break;

                case 14:
                    PasteCopiedAreaFaces(tree, node);
                    break;
                default:
                    // Ids outside 100 to 199 are ignored. Inside that range, the id minus 100
                    // indexes OperationApplications, e.g. 103 selects the fourth entry. The lookup
                    // by name then takes the first application with that name, so among duplicate
                    // names the earliest wins.
                    if (menuItemID < 100 || menuItemID >= 200)
                    {
                        return;
                    }

                    {
                        string originalName = this.camConfig.OperationApplications[menuItemID - 100].Name;
                        var app = camConfig.OperationApplications.FirstOrDefault(a => a.Name == originalName);
                        if (app == null)
                            break;

                        string expectedOperationName = app.OperationName;

                        // When the template name is already used in the scheme, suffixes _COPY0,
                        // _COPY1 and so on are tried until one is free, e.g. with ROUGH and
                        // ROUGH_COPY0 present the new item becomes ROUGH_COPY1.
                        int counter = 0;
                        while (_workingScheme.CurrentScheme.Any(x => x.OperationName == expectedOperationName))
                        {
                            expectedOperationName = $"{app.OperationName}_COPY{counter}";
                            counter++;
                        }

                        // StepIndex is one past the current item count, so the new item numbers
                        // after every existing one.
                        var item = new OperationItemData(app, _workingScheme.ToolLibrary)
                        {
                            OperationName = expectedOperationName,
                            StepIndex = _workingScheme.CurrentScheme.Count + 1
                        };
                        // The clicked node, or else the first selected one, decides placement: its
                        // parent group, or the node itself when it has no parent, is the target
                        // group, and an item node is the reference to insert after. addTarget is
                        // what gets reselected when adding fails.
                        var sourceNode = node ?? GetFirstSelectedNode(treeProgram);
                        var newItemGroup = TryGetGroup(sourceNode?.ParentNode ?? sourceNode);
                        var referenceItem = TryGetItem(sourceNode);
                        var addTarget = (object)referenceItem ?? newItemGroup;
                        // For a loaded generated program, the add goes through
                        // _loadedProgramMutationService with the loaded stage name, or the
                        // template's rough group name when there is none. Its success decides
                        // whether the new item or the fallback target is reselected, and the
                        // normal path below is skipped.
                        if (_loadedProgramService.IsLoadedGeneratedProgram)
                        {
                            var mutation = _loadedProgramMutationService.AddItems(
                                _workingScheme,
                                _electrodeProgram,
                                NXOpen.Session.GetSession().Parts.Work?.CAMSetup,
                                EleProperty?.Electorde_ID,
                                _loadedProgramService.LoadedStageName
                                    ?? ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName,
                                item.OperationStep,
                                newItemGroup,
                                new[] { item },
                                referenceItem,
                                ShowLoadedProgramTargetWarning);
                            LastAddItems = mutation.TargetGroup;
                            RefreshAndReselect(mutation.IsSuccess ? item : addTarget);
                            SetCompletionButtonsEnabled(_workingScheme.CurrentScheme.Count > 0);
                            break;
                        }

                        try
                        {
                        // Inserts after referenceItem only when it really belongs to the target
                        // group; otherwise the item is appended to the group. With no group, it
                        // goes to the first display group of its step type, which is created if
                        // missing.
                        if (referenceItem != null
                            && newItemGroup != null
                            && newItemGroup.Items.Contains(referenceItem))
                        {
                            _workingScheme.CopyItems(
                                new[] { item },
                                newItemGroup.Id,
                                referenceItem,
                                ValvaNia.CAM.Data.DropPosition.After);
                        }
                        else if (newItemGroup != null)
                        {
                            _workingScheme.AddItem(newItemGroup.Id, item);
                        }
                        else
                        {
                            var processGroup = _workingScheme.DisplayStepGroups
                                .FirstOrDefault(group => group.StepType == item.OperationStep)
                                ?? _workingScheme.AddGroup(item.OperationStep);
                            _workingScheme.AddItem(processGroup.Id, item);
                            newItemGroup = processGroup;
                        }

                        // The NX operation group name falls back to PROGRAM when the scheme group
                        // has no display name.
                        string operationGroupName = string.IsNullOrWhiteSpace(newItemGroup?.DisplayName)
                            ? "PROGRAM"
                            : newItemGroup.DisplayName;

                        // The NX operation is created after the scheme change. On failure the item
                        // is deleted from the scheme again and the previous target is reselected,
                        // so the scheme does not keep a row without an operation.
                        var opResult = _electrodeProgram.AddOperation(
                            _workingScheme,
                            operationGroupName);
                        if (!opResult.IsSuccess)
                        {
                            _workingScheme.DeleteItems(new[] { item });
                            RefreshAndReselect(addTarget);
                            break;
                        }

                        _workingScheme.MarkAsCreated();
                        LastAddItems = newItemGroup;
                        RefreshAndReselect(item);
                        SetCompletionButtonsEnabled(true);
                        }
                        catch (Exception ex)
                        {
                            // On an exception the same rollback is applied, deleting the item only
                            // if it was already added to the scheme.
                            if (_workingScheme.CurrentScheme.Contains(item))
                            {
                                _workingScheme.DeleteItems(new[] { item });
                            }

                            ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
                            RefreshAndReselect(addTarget);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Callback entry for the manufacturing tree's menu, wrapped like the program tree
        /// callbacks.
        /// </summary>
        private void TreeManuMenu(Tree tree, Node node, int columnID)
        {
            try
            {
                TreeManuMenuCore(tree, node, columnID);
            }
            catch (Exception ex)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
            }
        }

        /// <summary>
        /// Column setting is hidden when a node was right-clicked, so it shows only on empty tree
        /// space; expand and collapse are always enabled.
        /// </summary>
        private void TreeManuMenuCore(Tree tree, Node node, int columnID)
        {
            TreeListMenu menu = tree.CreateMenu();
            bool hasNode = node != null;

            menu.AddMenuItem(1, "列配置");
            menu.AddMenuItem(2, "全部展开");
            menu.AddMenuItem(3, "全部折叠");
            menu.SetItemHidden(1, hasNode);
            menu.SetItemDisable(2, false);
            menu.SetItemDisable(3, false);

            tree.SetMenu(menu);
        }

        private void TreeManuMenuSelection(Tree tree, Node node, int menuItemID)
        {
            try
            {
                TreeManuMenuSelectionCore(tree, node, menuItemID);
            }
            catch (Exception ex)
            {
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
            }
        }

        /// <summary>
        /// Expand and collapse act on the whole manufacturing tree from its root, whatever node was
        /// clicked.
        /// </summary>
        private void TreeManuMenuSelectionCore(Tree tree, Node node, int menuItemID)
        {
            Node rootNode = treeManufacturingScheme.RootNode;
            switch (menuItemID)
            {
                case 1:
                    DialogResult = ValvaNia.Entity.DialogResultEnum.ManuColumnSetting;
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

        /// <summary>
        /// Does nothing when no tree controller is set; the same holds for CollapseNodes.
        /// </summary>
        private void ExpandNodes(Node node)
        {
            _treeController?.Expand(node);
        }

        private void CollapseNodes(Node node)
        {
            _treeController?.Collapse(node);
        }

        /// <summary>
        /// The program tree asks the tree controller for its first selected node. Other trees take
        /// the first non-null selected node, and a null tree gives null.
        /// </summary>
        private Node GetFirstSelectedNode(Tree tree)
        {
            if (tree == treeProgram)
                return _treeController?.GetFirstSelectedNode();

            return tree?.GetSelectedNodes()?.FirstOrDefault(node => node != null);
        }

        /// <summary>
        /// A clicked node that holds no operation item gives an empty list. A clicked item outside
        /// the selection is used alone; otherwise every selected item counts once and other nodes
        /// are skipped. E.g. with A and B selected, right-clicking C gives [C], and right-clicking
        /// A gives [A, B].
        /// </summary>
        private List<OperationItemData> GetContextOperationItems(Tree tree, Node contextNode)
        {
            Node[] selectedNodes = tree?.GetSelectedNodes() ?? new Node[0];
            OperationItemData contextItem = TryGetItem(contextNode);

            if (contextNode != null && contextItem == null)
            {
                return new List<OperationItemData>();
            }

            if (contextItem != null && !selectedNodes.Contains(contextNode))
            {
                return new List<OperationItemData> { contextItem };
            }

            return selectedNodes
                .Select(TryGetItem)
                .Where(item => item != null)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Tool actions validate through _operationValidator; this single-item form and
        /// ValidateToolActionOperations are pass-throughs.
        /// </summary>
        private bool ValidateToolActionOperation(OperationItemData item)
        {
            return _operationValidator.Validate(item);
        }

        /// <summary>
        /// Needs a name or a non-null tag, a selection strategy that SetArea supports, and a
        /// resolved operation that SetArea accepts. Resolution errors are logged under AREA, and
        /// the resolved result is still passed to IsSupportedOperation; exceptions are logged and
        /// give false.
        /// </summary>
        private static bool CanSetArea(OperationItemData item)
        {
            if (item == null || (string.IsNullOrWhiteSpace(item.OperationName) && item.OperationTag == Tag.Null)
                || !SetArea.IsSupportedSelectionStrategy(item))
            {
                return false;
            }

            try
            {
                var camSetup = NXOpen.Session.GetSession().Parts.Work?.CAMSetup;
                var operation = CamOperationIdentityResolverV2.Resolve(camSetup, item, out string resolutionError);
                if (operation == null && !string.IsNullOrWhiteSpace(resolutionError))
                {
                    ElectrodeProgramLogV2.Write(
                        "AREA",
                        "设置选面不可用 | 工序="
                            + (item.OperationName ?? item.Name)
                            + " | 原因="
                            + resolutionError);
                }
                return SetArea.IsSupportedOperation(operation);
            }
            catch (Exception ex)
            {
                ElectrodeProgramLogV2.WriteException(
                    "AREA",
                    "检查设置选面可用性失败 | 工序=" + (item.OperationName ?? item.Name),
                    ex);
                return false;
            }
        }

        /// <summary>
        /// Same checks as CanSetArea without the selection strategy test, logged under CUT_LEVEL;
        /// exceptions give false without being logged.
        /// </summary>
        private static bool CanSetCutLevel(OperationItemData item)
        {
            if (item == null || (string.IsNullOrWhiteSpace(item.OperationName) && item.OperationTag == Tag.Null))
            {
                return false;
            }

            try
            {
                var camSetup = NXOpen.Session.GetSession().Parts.Work?.CAMSetup;
                var operation = CamOperationIdentityResolverV2.Resolve(camSetup, item, out string resolutionError);
                if (operation == null && !string.IsNullOrWhiteSpace(resolutionError))
                {
                    ElectrodeProgramLogV2.Write(
                        "CUT_LEVEL",
                        "设置切削层不可用 | 工序="
                            + (item.OperationName ?? item.Name)
                            + " | 原因="
                            + resolutionError);
                }
                return SetCutLevelV2.IsSupportedOperation(operation);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool ValidateToolActionOperations(IEnumerable<OperationItemData> items)
        {
            return _operationValidator.ValidateAll(items);
        }

        /// <summary>
        /// Requires exactly one context operation and resolves it to an NX operation, then copies
        /// its faces into _cutAreaFaceTransferService, whose HasCopiedFaces enables paste item 14.
        /// Each failure stops with a message box.
        /// </summary>
        private void CopySelectedAreaFaces(Tree tree, Node contextNode)
        {
            var selectedItems = GetContextOperationItems(tree, contextNode);
            if (selectedItems.Count != 1)
            {
                ValvaNia.Base.DialogBase.theUI.NXMessageBox.Show(
                    ElectrodeProgramRes.Tip,
                    NXMessageBox.DialogType.Information,
                    "复制区域面时只能选择一个源工序。");
                return;
            }

            if (!TryResolveAreaTransferOperation(
                    selectedItems[0],
                    out Operation sourceOperation,
                    out string errorMessage))
            {
                ValvaNia.Base.DialogBase.theUI.NXMessageBox.Show(
                    ElectrodeProgramRes.Tip,
                    NXMessageBox.DialogType.Warning,
                    errorMessage);
                return;
            }

            if (!_cutAreaFaceTransferService.TryCopy(sourceOperation, out int copiedCount, out errorMessage))
            {
                ValvaNia.Base.DialogBase.theUI.NXMessageBox.Show(
                    ElectrodeProgramRes.Tip,
                    NXMessageBox.DialogType.Warning,
                    errorMessage);
                return;
            }

            // The success message appears only when the template setting asks for it; it warns
            // that pasting replaces the target operation's area faces.
            if (ConfigData.Config.DefaultElectrodeProgramTemplate.PromptOnCopyCutAreaFaces)
            {
                ValvaNia.Base.DialogBase.theUI.NXMessageBox.Show(
                    ElectrodeProgramRes.Tip,
                    NXMessageBox.DialogType.Information,
                    $"已复制工序“{sourceOperation.Name}”的 {copiedCount} 个区域面，粘贴时将替换目标工序的区域面。");
            }
        }
    }
}
