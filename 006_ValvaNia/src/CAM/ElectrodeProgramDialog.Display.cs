/*
 * Builds and maintains the program tree of the electrode programming dialog, and pushes edits into
 * the NX CAM setup of the work part. Operation rows hold OperationItemData objects, and group rows
 * hold StepGroupPlaceholder objects carrying a group id, which TryGetGroup resolves through the
 * working scheme. RefreshNodeShow rebuilds every row from the scheme's DisplayStepGroups, so
 * callers change the scheme first and rebuild afterwards. AddManufacturingStep copies preset items
 * into the scheme, has the electrode program create the NX operations and rebuilds the tree.
 * EditNodeData writes one edited cell into both the item and its NX operation, and the remaining
 * helpers generate tool paths, toggle buttons, show the scheme picture and reload the workpiece
 * list on a delay.
 */
using GalnoZo;
using GalnoZo.CAM;
using GalnoZo.Utils;
using ValvaNia.Base;
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;
using System;
using System.Linq;
using System.Collections.Generic;
using Image = System.Drawing.Image;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramDialog : DialogBase
    {
        /// <summary>
        /// Collects every descendant of the group depth first: each member is appended before the
        /// members of any subgroup it holds, so a parent group always precedes its contents. The
        /// list belongs to the caller and is only appended to, so calling twice with the same list
        /// repeats its entries.
        /// </summary>
        private void GetAllMembersRecursive(NXOpen.CAM.NCGroup group, List<TaggedObject> members)
        {
            NXOpen.CAM.CAMObject[] directMembers = group.GetMembers();
            foreach (NXOpen.CAM.CAMObject member in directMembers)
            {
                members.Add(member); // 直接将成员（可能是Operation或NCGroup）添加到列表
                if (member is NXOpen.CAM.NCGroup subGroup)
                {
                    // 如果成员是一个子NC组，则递归调用自身来获取子组内的成员
                    this.GetAllMembersRecursive(subGroup, members);
                }
            }
        }

        // 生成选中的工序
        private void GenerateSelectOperation()
        {
            // Gathers the NX operations behind the selected tree rows and generates their tool
            // paths in one call. A selected group contributes all its items. A selected operation
            // is added on its own only when its parent group row is not also selected, so choosing
            // a group and one of its children yields that operation once. Operations from groups
            // come first in the array, followed by the loose operations.
            Node[] nodes = this.treeProgram.GetSelectedNodes();
            var ObjectList = new List<Operation>();
            var StepGroupNodes = nodes.Where(n => this.treeProgramManager.GetValue(n) is StepGroupPlaceholder).ToList();
            var OperationDataNode = nodes.Where(n => this.treeProgramManager.GetValue(n) is OperationItemData).ToList();

            foreach (var StepGroupNode in StepGroupNodes)
            {
                var stepGroup = TryGetGroup(StepGroupNode);
                foreach (var item in stepGroup.Items)
                {
                    // Operations are looked up by name in the work part's CAM setup, so an item's
                    // OperationName has to match the NX operation name exactly.
                    var operation = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(item.OperationName);
                    ObjectList.Add(operation);
                }
            }
            foreach (var operationNode in OperationDataNode)
            {
                if (!StepGroupNodes.Contains(operationNode.ParentNode))
                {
                    var operationItem = TryGetItem(operationNode);
                    var ncoperation = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(operationItem.OperationName);
                    ObjectList.Add(ncoperation);
                }
            }
            
            // 生成工序
            NXOpen.Session.GetSession().Parts.Work.CAMSetup.GenerateToolPath(ObjectList.ToArray());
        }

        /// <summary>
        /// Returns the NX group with the given name, or creates a program group with that name
        /// under parent when the lookup throws; any exception from FindObject is treated as not
        /// found. The parent only matters on creation, so an existing group is returned wherever it
        /// sits.
        /// </summary>
        private NCGroup GetOrCreateNCGroup(CAMSetup camSetup, NCGroup parent, string name)
        {
            try
            {
                return camSetup.CAMGroupCollection.FindObject(name);
            }
            catch (System.Exception)
            {
                return camSetup.CAMGroupCollection.CreateProgram(parent, "LanrelorCamV1", "PROGRAM", NCGroupCollection.UseDefaultName.False, name);
            }
        }

        /// <summary>
        /// Reloads the workpiece list 500 ms after being called. It first removes itself from
        /// OnElectrodeListUpdated, so later list updates no longer reach it unless it is subscribed
        /// again. The Windows Forms timer raises Tick on the UI thread, and stopping the timer at
        /// the start of the handler makes the reload run only once.
        /// </summary>
        private void RefreshDisplayList()
        {
            // 2. 取消事件订阅，防止内存泄漏
            this._electrodeProgram.OnElectrodeListUpdated -= this.RefreshDisplayList;
            // 3. 创建并配置定时器
            System.Windows.Forms.Timer refreshTimer = new System.Windows.Forms.Timer();
            refreshTimer.Interval = 500; // 设置延迟500ms
            refreshTimer.Tick += (s, e) =>
            {
                refreshTimer.Stop();
                // 1. 更新显示列表数据
                this.displays = this._electrodeProgram.GetElectrodeDisplays();
                this.treeWorkpieceManager.DataSource = this.displays;
                this.treeWorkpieceManager.RefreshNode(true, 0); //刷新工件列表
            };
            // 4. 启动计时器
            refreshTimer.Start();
        }

        /// <summary>
        /// Switches all fifteen per-operation editing buttons on or off with one flag; the
        /// group-level buttons are handled separately by SetGroupButton.
        /// </summary>
        private void SetButton(bool _isEnabled)
        {
            // 设置按钮可用状态
            buttonCopy.Enable = _isEnabled;
            buttonDelete.Enable = _isEnabled;
            buttonEditDefaultTool.Enable = _isEnabled;
            buttonEditReferenceTool.Enable = _isEnabled;
            buttonMore.Enable = _isEnabled;
            buttonDownProgram.Enable = _isEnabled;
            buttonUpProgram.Enable = _isEnabled;
            buttonSurfaceOffset.Enable = _isEnabled;
            buttonSetArea.Enable = _isEnabled;
            buttonSetCutLevel.Enable = _isEnabled;
            buttonSetCutDirection.Enable = _isEnabled;
            buttonEngagePoint.Enable = _isEnabled;
            buttonCheckBody.Enable = _isEnabled;
            buttonTrimBoundary.Enable = _isEnabled;
            buttonGenerate.Enable = _isEnabled;
        }

        /// <summary>
        /// Switches the four group-level buttons together, independent of SetButton.
        /// </summary>
        private void SetGroupButton(bool _isEnabled)
        {
            // 设置组按钮可用状态
            buttonDynamicProperty.Enable = _isEnabled;
            buttonDynamicCircle.Enable = _isEnabled;
            buttonCreateTool.Enable = _isEnabled;
            buttonText.Enable = _isEnabled;
        }

        // 重新生成树结构
        private void RefreshNodeShow()
        {
            // 清理现有节点
            treeProgramManager?.ClearNode();
            // ParentNodes is cleared together with the tree, so it holds only the group rows of
            // the current build; ExpandAllAndScrollToTop works from this list.
            ParentNodes.Clear();

            // 遍历步骤组
            foreach (var stepGroup in this._workingScheme.DisplayStepGroups)
            {
                // Group rows are created in DisplayStepGroups order, which therefore sets their
                // order in the tree.
                this.CreateOperationStepNode(stepGroup);
            }

            this.ExpandAllAndScrollToTop();
        }
        /// <summary>
        /// Adds one group row and its operation rows. The row shows DisplayName when it is set,
        /// otherwise the display name read from the StepType enum field. The row stores a new
        /// StepGroupPlaceholder instead of the StepGroup, so the placeholder objects change on
        /// every rebuild while the group id stays the same; RefreshAndReselect relies on this. An
        /// exception is shown in a message box and ends only this group, because the caller loops
        /// once per group.
        /// </summary>
        private void CreateOperationStepNode(StepGroup step)
        {
            try
            {
                // 获取步骤类型的显示名称
                var stepTypeName = PubClass.GetItemDispName(step.StepType.GetType().GetField(step.StepType.ToString()));

                string showname = step.DisplayName ?? stepTypeName;

                var stepDataObj = new StepGroupPlaceholder(step.Id, showname);

                Node parentNode = this.treeProgramManager.CreateNode(null, null, stepDataObj, 0, true);
                if (parentNode != null)
                {
                    // 设置节点的显示属性
                    parentNode.DisplayText = showname; // 使用规定的显示名称
                    parentNode.DisplayIcon = "group";
                    parentNode.SelectedIcon = "group";
                    this.ParentNodes.Add(parentNode);
                }
                foreach (var item in step.Items)
                {
                    // Each item becomes a child of the group row and stores the OperationItemData
                    // itself; if the group row was not created, parentNode is null and the items
                    // are passed with a null parent.
                    this.treeProgramManager.CreateNode(parentNode, null, item, item.Generate, true);
                }
            }
            // 节点生成失败
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show(ElectrodeProgramRes.TreeRefreshError, NXMessageBox.DialogType.Error, ex.ToString());
            }

        }
        /// <summary>
        /// Expands every group row while redraw is off, so the tree repaints once when redraw is
        /// switched back on, then scrolls the current row to the top. Groups are expanded from last
        /// to first. With no group rows nothing happens, and any exception is swallowed so a
        /// display problem never interrupts the caller.
        /// </summary>
        private void ExpandAllAndScrollToTop()
        {
            try
            {
                if (this.ParentNodes.Count == 0) return;
                treeProgram?.Redraw(false);
                for (var i = this.ParentNodes.Count - 1; i >= 0; i--)
                {
                    this.ParentNodes[i].Expand(Node.ExpandOption.Expand);
                }
                treeProgram?.Redraw(true);
                this.treeProgramManager?.CurrentNode?.ScrollTo(0, Node.Scroll.Top);
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Shows the scheme's Base64 picture in the drawing area. The picture is decoded, shrunk by
        /// CompressImage within the 200 by 160 bounds and saved as a PNG in the temp folder,
        /// because the drawing area is given a file path. A new GUID names the file, so every call
        /// writes a separate file. A missing or undecodable picture clears the area; any exception
        /// also clears it and shows the message with the stack trace.
        /// </summary>
        private void UpdateDrawingAreaImage(ManufacturingScheme manufacturingScheme)
        {
            try
            {
                // --- 1. 检查并加载图片 ---
                if (!string.IsNullOrEmpty(manufacturingScheme?.Picture))
                {
                    Image img = ImageHelper.Base64ToImage(manufacturingScheme.Picture);


                    if (img != null)
                    {
                        string tempPath = System.IO.Path.GetTempPath();
                        string tempImagePath = System.IO.Path.Combine(
                            tempPath,
                            $"ManufacturingScheme_{Guid.NewGuid()}.png"
                        );

                        // 根据容器大小调整图片大小
                        Image resizedImage = ImageHelper.CompressImage(img, 200, 160);
                        resizedImage.Save(tempImagePath, System.Drawing.Imaging.ImageFormat.Png);

                        // Both images are disposed after the save; from here on the drawing area
                        // uses the saved file, not these objects.
                        img.Dispose();
                        resizedImage.Dispose();

                        // 通知 UI 刷新图片
                        this.drawingArea0.GetProperties().SetFile("Image", tempImagePath);

                    }
                    else
                    {
                        this.drawingArea0.GetProperties().SetFile("Image", "");
                    }

                }
                else
                {
                    // 没有图片时清空绘图区
                    this.drawingArea0.GetProperties().SetFile("Image", "");
                }
            }
            catch (Exception ex)
            {
                // 捕获图片刷新相关的异常
                this.drawingArea0.GetProperties().SetFile("Image", "");

                theUI.NXMessageBox.Show(
                    ElectrodeProgramRes.Update_image_display,
                    NXMessageBox.DialogType.Warning,
                    ElectrodeProgramRes.Failed_to_update_image_display + ": " + ex.Message + ex.StackTrace
                );
            }
        }
        /// <summary>
        /// Adds the preset items configured for stepName, and does nothing when the preset has no
        /// items for that step. An empty scheme is first initialised with the tool library chosen
        /// in the dialog, grouped by step, shown and turned into preview operations. Otherwise the
        /// new items are renamed on conflict and numbered, then merged into the selected group of
        /// the same step or placed in a new group. The NX operations are added before the tree is
        /// rebuilt, and LastAddItems ends as the group that received the items.
        /// </summary>
        private void AddManufacturingStep(OperationStepEnum stepName)
        {
            // Reset first so that an early return leaves no group from the previous call.
            this.LastAddItems = null;
            // 1. 获取配置数据
            var itemList = camConfig.ConfigPreset.ConfigurationPreset
                .FirstOrDefault(x => x.Step == stepName)?.Items;

            if (itemList == null || itemList.Count == 0) return;

            // 2. 更新树形视图（用于显示选项）
            this.treeTemplateManager.DataSource = itemList;
            this.treeTemplateManager.RefreshNode(true, 2);

            // 3. 逻辑分支：第一次添加 vs 后续添加
            if (this._workingScheme.CurrentScheme.Count == 0)
            {
                // 情况 A：初始化新的工作方案
                this._workingScheme.InitWorkingScheme(new ManufacturingScheme(), "");
                // The library name is stored on both the electrode program and the working scheme;
                // items created in the incremental branch read it from the scheme.
                this._electrodeProgram.ToolLibraryName = this.enumToolLibrary.ValueAsString;
                this._workingScheme.ToolLibrary = this.enumToolLibrary.ValueAsString;

                foreach (var item in itemList)
                {
                    var newItem = new OperationItemData(item, this._workingScheme.ToolLibrary);

                    this._workingScheme.CurrentScheme.Add(newItem);
                }
                // Items are grouped by OperationStep in the order each step first appears, so one
                // group forms for each distinct step in the preset.
                this._workingScheme.DisplayStepGroups = this._workingScheme.CurrentScheme
                    .GroupBy(item => item.OperationStep)
                    .Select(group => new StepGroup(group.Key, group.ToList()))
                    .ToList();
                this.RefreshNodeShow();
                foreach (var item in this._workingScheme.CurrentScheme)
                {
                    // After the loop, LastAddItems is the first display group whenever the scheme
                    // holds items.
                    this.LastAddItems = this._workingScheme.DisplayStepGroups[0];
                }
                // 创建操作
                this._electrodeProgram.CreatePreviewOperation(this._workingScheme);
                this.SyncScanningHeightFromTopRough();
                this.buttonApply.Enable = true;
                this.buttonAddGroup.Enable = true;
            }
            else
            {
                // 情况 B：已有方案，进行增量添加
                var newItems = new List<OperationItemData>();

                // 1. 预处理：处理名称冲突并创建对象
                foreach (var item in itemList)
                {
                    // A preset name that is already used in the scheme gets a _COPY suffix with
                    // the first free counter: if ROUGH and ROUGH_COPY0 both exist, the loop tries
                    // ROUGH_COPY0 and then settles on ROUGH_COPY1.
                    string baseName = item.OperationName;
                    string newName = baseName;
                    int nameCounter = 0;

                    // 检查名称是否重复，若重复则改名为 Name_COPY0, Name_COPY1...
                    while (this._workingScheme.CurrentScheme.Any(x => x.OperationName == newName))
                    {
                        newName = $"{baseName}_COPY{nameCounter}";
                        nameCounter++;
                    }

                    var newItem = new OperationItemData(item, this._workingScheme.ToolLibrary);
                    newItem.OperationName = newName; // 更新重名后的名称
                    // StepIndex continues after the existing items and the items already prepared
                    // in this batch: with five items in the scheme, the third new item gets 5 + 2
                    // + 1 = 8.
                    newItem.StepIndex = this._workingScheme.CurrentScheme.Count() + newItems.Count + 1;

                    newItems.Add(newItem);
                }
                // 2. 根据当前选中节点决策添加到哪里

                if (this.treeProgramManager.CurrentDataRow != null)
                {
                    // 2a. 找到真正可插入的“工序组”父节点
                    var groupNode = (treeProgramManager.CurrentNode.ParentNode != null) ? treeProgramManager.CurrentNode.ParentNode : treeProgramManager.CurrentNode;
                    // The row value is kept before the rebuild so that the same group or operation
                    // can be selected again afterwards.
                    var currentRowValue = this.treeProgramManager.GetValue(groupNode);

                    var targetGroup = this.TryGetGroup(groupNode);

                    // 2b. 类型匹配校验
                    if (targetGroup.StepType == stepName)
                    {
                        // 与目标工序组类型一致：添加到该组
                        this._workingScheme.AddItems(targetGroup.Id, newItems);
                        this.LastAddItems = this._workingScheme.FindGroup(targetGroup.Id);
                    }
                    else
                    {
                        // 与目标工序组类型不一致：新建工序组
                        var newItemGroup = new StepGroup(stepName, newItems);
                        // A new group needs its items in both CurrentScheme and DisplayStepGroups,
                        // because RefreshNodeShow builds the tree only from DisplayStepGroups.
                        this._workingScheme.CurrentScheme.AddRange(newItems);
                        this._workingScheme.DisplayStepGroups.Add(newItemGroup);
                        this.LastAddItems = newItemGroup;
                    }
                    // 2c. NX 后台操作添加工序
                    this._electrodeProgram.AddOperation(this._workingScheme, "PROGRAM");

                    // 标记并刷新 UI
                    this._workingScheme.MarkAsCreated();
                    // The tree is rebuilt after AddOperation and MarkAsCreated so it shows the
                    // scheme with the new items; RefreshAndReselect then rebuilds it again and
                    // restores the selection.
                    this.RefreshNodeShow();
                    this.RefreshAndReselect(currentRowValue);
                }
                else
                {
                    // Without a current row, the items always form a new group at the end of
                    // DisplayStepGroups.
                    var newItemGroup = new StepGroup(stepName, newItems);
                    this._workingScheme.CurrentScheme.AddRange(newItems);
                    this._workingScheme.DisplayStepGroups.Add(newItemGroup);
                    this.LastAddItems = newItemGroup;
                    // groupName is the NX program group passed to AddOperation. It is the selected
                    // group's display name, or the display name of the group found by the selected
                    // operation's name, or PROGRAM when neither case applies or the name is null.
                    string groupName;
                    {
                        if (treeProgramManager.CurrentDataRow is StepGroupPlaceholder)
                        {
                            groupName = this.TryGetGroup(treeProgramManager.CurrentNode).DisplayName ?? "PROGRAM";
                        }
                        else if (treeProgramManager.CurrentDataRow is OperationItemData)
                        {
                            groupName = this._workingScheme
                                .FindGroupByName(this.TryGetItem(treeProgramManager.CurrentNode).OperationName)
                                .DisplayName ?? "PROGRAM";
                        }
                        else
                        {
                            groupName = "PROGRAM";
                        }
                    }

                    this._electrodeProgram.AddOperation(this._workingScheme, groupName);
                    this._workingScheme.MarkAsCreated();
                    this.RefreshNodeShow();
                }                
            }
        }
        /// <summary>
        /// 从 NXObject 用户属性中读取枚举值
        /// </summary>
        public static T GetEnumAttributeOrDefault<T>(NXOpen.NXObject obj, string attributeName, T defaultValue = default)
            where T : struct, System.Enum
        {
            // Returns defaultValue when the string attribute is missing, when its text does not
            // parse as T (case is ignored), or when any NX call throws. Enum.TryParse also accepts
            // numeric text, even when no member has that value.
            try
            {
                // 检查属性是否存在
                if (obj.HasUserAttribute(attributeName, NXOpen.NXObject.AttributeType.String, -1))
                {
                    string strValue = obj.GetUserAttribute(attributeName, NXOpen.NXObject.AttributeType.String, -1).StringValue;

                    if (Enum.TryParse<T>(strValue, true, out T result))
                    {
                        return result; 
                    }
                }
            }
            catch (Exception)
            {
            }

            return defaultValue;
        }
        /// <summary>
        /// Returns null when the node holds anything other than an OperationItemData, such as a
        /// group placeholder.
        /// </summary>
        public OperationItemData TryGetItem(NXOpen.BlockStyler.Node node)
        {
            return this.treeProgramManager.GetValue(node) as OperationItemData;
        }
        //获取工序的分组数据
        public StepGroup TryGetGroup(NXOpen.BlockStyler.Node node)
        {
            // Returns null for a null node, for a row that is not a group placeholder, or on any
            // exception. Otherwise the StepGroup with the placeholder's id is fetched from the
            // working scheme, so the result reflects the current scheme data and not the tree.
            if (node == null) return null;
            try
            {
                var rowValue = this.treeProgramManager.GetValue(node);
                if (rowValue is StepGroupPlaceholder placeholder)
                {
                    return this._workingScheme.FindGroup(placeholder.GroupId);
                }
                return null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
        // 刷新与选择的私有方法
        private void RefreshAndReselect(object currentRow)
        {
            // Rebuilds the tree and selects the row that held currentRow. Operation rows keep
            // their OperationItemData object across rebuilds, so it can be found directly in
            // NodeObjects. Group placeholders are created anew, so the matching placeholder is
            // searched by GroupId. When no row matches, nothing is selected.
            object targetRow = currentRow;
            this.RefreshNodeShow();

            if (currentRow is StepGroupPlaceholder oldPlaceholder)
            {
                // 查找新生成的、与旧占位符ID相同的新占位符对象
                targetRow = this.treeProgramManager.NodeObjects.Keys
                    .OfType<StepGroupPlaceholder>()
                    .FirstOrDefault(p => p.GroupId == oldPlaceholder.GroupId);
            }

            if (targetRow != null && this.treeProgramManager.NodeObjects.ContainsKey(targetRow))
            {
                Node targetNode = this.treeProgramManager.NodeObjects[targetRow];
                targetNode.ScrollTo(0, Node.Scroll.Top);
                this.treeProgram.SelectNode(targetNode, true, true);
            }
        }
        //粗加工，半精加工，精加工
        private void MaterialCheck(string use)
        {
            // Keeps only the stages whose material matches the stage named by use: each other
            // stage that is switched on is switched off when its material text differs. With rough
            // A, semi-finish B and finish A, and use set to rough, semi-finish is turned off and
            // finish stays on. An unknown use changes nothing, and a stage that is off is never
            // switched on here.
            var stockList = new List<string>
            {
                this.stringRoughMaterials.GetProperties().GetString("Value"),
                this.stringSemiFinishMaterials.GetProperties().GetString("Value"),
                this.stringFinishMaterials.GetProperties().GetString("Value")
            };

            // 使用区分
            if (use == ElectrodeProgramRes.RoughB) // 粗加工
            {
                if (this.useSemiFinish.Value && stockList[1] != stockList[0])
                {
                    this.useSemiFinish.Value = !this.useSemiFinish.Value;
                }
                if (this.useFine.Value && stockList[2] != stockList[0])
                {
                    this.useFine.Value = !this.useFine.Value;
                }
            }
            else if (use == ElectrodeProgramRes.Semi_Finish) // 半精加工
            {
                if (this.useRough.Value && stockList[0] != stockList[1])
                {
                    this.useRough.Value = !this.useRough.Value;
                }
                if (this.useFine.Value && stockList[2] != stockList[1])
                {
                    this.useFine.Value = !this.useFine.Value;
                }
            }
            else if (use == ElectrodeProgramRes.FineA) // 精加工
            {
                if (this.useSemiFinish.Value && stockList[1] != stockList[2])
                {
                    this.useSemiFinish.Value = !this.useSemiFinish.Value;
                }
                if (this.useRough.Value && stockList[0] != stockList[2])
                {
                    this.useRough.Value = !this.useRough.Value;
                }
            }
        }
        // 编辑节点数据
        private void EditNodeData(OperationItemData operationItemData, int columnID, string editText)
        {
            // The edited column is identified by its title, which is compared with localized
            // resource strings, so titles and resources must match. An item field is set only
            // after its text parses. The NX operation is then updated through the shared mill
            // builder, direct UF parameters or a subtype-specific builder, depending on the
            // column.
            string column = treeProgram.GetColumnTitle(columnID);
            var session = NXOpen.Session.GetSession();
            NXOpen.CAM.Operation ncOperation = session.Parts.Work.CAMSetup.CAMOperationCollection.FindObject(operationItemData.OperationName);
            UFSession ufSession = UFSession.GetUFSession();
            // The as cast yields null for an operation that is not a MillOperation; the builder is
            // always destroyed in finally.
            NXOpen.CAM.MillOperationBuilder builder = OperationHelper.GetOperationBuilder(ncOperation as MillOperation);
            // An empty cell counts as 0. Other text is parsed with double.Parse in the current
            // culture; text that is no number is reported below and leaves the value as it was.
            if (editText == "")
            {
                editText = "0";
            }
            try
            {
                if (column == ElectrodeProgramRes.Side_Stock)
                {
                    operationItemData.PartSideStock = double.Parse(editText);
                    builder.CutParameters.PartStock.Value = operationItemData.PartSideStock;
                }

                else if (column == ElectrodeProgramRes.Floor_Stock)
                {
                    operationItemData.PartFloorStock = double.Parse(editText);
                    builder.CutParameters.FloorStock.Value = operationItemData.PartFloorStock;
                }

                else if (column == ElectrodeProgramRes.Tolerance)
                {
                    operationItemData.Tolerance = double.Parse(editText);
                    double[] tol = new double[] { operationItemData.Tolerance, operationItemData.Tolerance };
                    // The tolerance is passed as a pair, with both entries equal to the edited
                    // value.
                    ufSession.Param.Set2dValue(ncOperation.Tag, 109, tol);

                }
                else if (column == ElectrodeProgramRes.Stepover)
                {
                    operationItemData.Stepover = double.Parse(editText);
                    NXOpen.UF.UFSession.GetUFSession().Obj.AskTypeAndSubtype(ncOperation.Tag, out _, out var realSubType);
                    // The subtype reported by UF decides the path. For subtype 210, both stepover
                    // distances are written through a surface contour builder that is committed
                    // here; for other subtypes a UF parameter is set directly.
                    if (realSubType == 210)
                    {
                        var surfaceContourBuilder = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(ncOperation);
                        surfaceContourBuilder.DmareaMillingBuilder.StepoverBuilder.DistanceBuilder.Value = operationItemData.Stepover;
                        surfaceContourBuilder.FlowBuilder.NonSteepCutting.Stepover.DistanceBuilder.Value = operationItemData.Stepover;
                        surfaceContourBuilder.Commit();
                        surfaceContourBuilder.Destroy();
                    }
                    else
                    {
                        // For other subtypes, StepoverType picks which UF parameter receives the
                        // value: one for ToolFlat, the other for every other type.
                        if (operationItemData.StepoverType == StepoverTypeEnum.ToolFlat)
                            ufSession.Param.SetDoubleValue(ncOperation.Tag, 272, operationItemData.Stepover);
                        else
                            ufSession.Param.SetDoubleValue(ncOperation.Tag, 273, operationItemData.Stepover);
                    }
                }
                else if (column == ElectrodeProgramRes.Depth_of_Cut)
                {
                    operationItemData.DepthPerCut = double.Parse(editText);
                    NXOpen.UF.UFSession.GetUFSession().Obj.AskTypeAndSubtype(ncOperation.Tag, out _, out var realSubType);
                    // Each subtype below opens its own builder, writes the depth and commits. For
                    // an unlisted subtype only the item field changes, and any exception here is
                    // swallowed, so the item can hold a value that the operation did not take.
                    try
                    {
                        if (realSubType == 210)
                        {
                            var surfaceContourBuilder = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(ncOperation);
                            surfaceContourBuilder.DmareaMillingBuilder.SteepCutting.DepthPerCut.StepoverType = NXOpen.CAM.StepoverBuilder.StepoverTypes.Distance;
                            surfaceContourBuilder.DmareaMillingBuilder.SteepCutting.DepthPerCut.DistanceBuilder.Value = operationItemData.DepthPerCut;
                            surfaceContourBuilder.Commit();
                            surfaceContourBuilder.Destroy();
                        }
                        else if (realSubType == 261)
                        {
                            var faceMillingBuilder = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(ncOperation);
                            faceMillingBuilder.DepthPerCut.Value = operationItemData.DepthPerCut;
                            faceMillingBuilder.Commit();
                            faceMillingBuilder.Destroy();
                        }
                        else if (realSubType == 110)
                        {
                            var planarMillingBuilder = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(ncOperation);
                            planarMillingBuilder.CutLevel.CommonDepth.Value = operationItemData.DepthPerCut;
                            planarMillingBuilder.Commit();
                            planarMillingBuilder.Destroy();
                        }
                        else if (realSubType == 260)
                        {
                            var cavityMillingBuilder = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(ncOperation);
                            // For this subtype the cut levels are reset to common depth with a
                            // single distance value before the global depth is applied to them.
                            cavityMillingBuilder.CutLevel.InitializeData();
                            cavityMillingBuilder.CutLevel.CutLevelType = NXOpen.CAM.CutLevel.Types.CommonDepth;
                            cavityMillingBuilder.CutLevel.GlobalDepthPerCut.StepoverType = NXOpen.CAM.StepoverBuilder.StepoverTypes.Distance;
                            cavityMillingBuilder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Intent = NXOpen.CAM.ParamValueIntent.Single;
                            cavityMillingBuilder.CutLevel.GlobalDepthPerCut.DistanceBuilder.InheritanceStatus = true;
                            cavityMillingBuilder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Value = operationItemData.DepthPerCut;
                            cavityMillingBuilder.CutLevel.ApplyGlobalDepthPerCut();
                            cavityMillingBuilder.Commit();
                            cavityMillingBuilder.Destroy();

                        }
                        else if (realSubType == 263)
                        {
                            var zLevelMillingBuilder = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(ncOperation);
                            zLevelMillingBuilder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Value = operationItemData.DepthPerCut;
                            zLevelMillingBuilder.Commit();
                            zLevelMillingBuilder.Destroy();
                        }
                    }
                    catch (Exception)
                    {
                    }

                }
                else if (column == ElectrodeProgramRes.Spindle_Speed)
                {
                    operationItemData.SpindleSpeed = double.Parse(editText);
                    builder.FeedsBuilder.SpindleRpmBuilder.Value = operationItemData.SpindleSpeed;
                }
                else if (column == ElectrodeProgramRes.Feed_Rate)
                {
                    operationItemData.FeedRate = double.Parse(editText);
                    builder.FeedsBuilder.FeedCutBuilder.Value = operationItemData.FeedRate;
                }

                // Depth of Cut and Stepover were written above by their own builders or by UF
                // calls, so the shared builder is not committed for them.
                if (column != ElectrodeProgramRes.Depth_of_Cut && column != ElectrodeProgramRes.Stepover)
                {
                    builder.Commit();
                }
            }
            catch (Exception ex)
            {
                // Any failure, text that is no number or a failed commit, is reported with the
                // ParamCannotBeZero message.
                theUI.NXMessageBox.Show(ElectrodeProgramRes.ParamCannotBeZero, NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                builder.Destroy();

            }
            // The row and the scheme's created mark are updated even after a failed edit, so the
            // row shows the item's current values, which stay unchanged when parsing failed.
            this.treeProgramManager.UpdateNode(operationItemData);
            this._workingScheme.MarkAsCreated();
        }

        /// <summary>
        /// Switches the step buttons, three tab pages, Apply and Add Group together with one flag.
        /// </summary>
        private void ButtonEnable(bool enable)
        {
            buttonAuto.Enable = enable;
            buttonRough.Enable = enable;
            buttonRestRough.Enable = enable;
            buttonDatum.Enable = enable;
            buttonSemiFinish.Enable = enable;
            buttonFinish.Enable = enable;
            buttonEngraving.Enable = enable;
            tabPage3.Enable = enable;
            tabPage2.Enable = enable;
            tabPage5.Enable = enable;
            buttonApply.Enable = enable;
            buttonAddGroup.Enable = enable;
        }
    }
}
