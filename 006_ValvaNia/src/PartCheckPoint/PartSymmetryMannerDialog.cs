/*
 * A Block Styler dialog edits the symmetry check settings of one part (`Data.CheckPart`): its
 * identifiers, the check order, the Z positioning flags, the datum type, the cylinder benchmark,
 * and a list of numbered workpieces with their bodies and datum faces. `initialize_cb` binds the
 * UI blocks by name, registers both tree selection handlers and fills the enumerations;
 * `dialogShown_cb` then pushes the stored values into the controls and builds both trees. After
 * that, `update_cb` and the two tree select handlers write each user change straight into
 * `Data.CheckPart`, and `update_cb` ends every pass by recomputing the WCS and refreshing the tray
 * preview. `apply_cb` copies the remaining control values back. `keyWorkpieceIds` and
 * `CurWorkpieceNode` are the shared state linking a tree node to its `WorkpieceData`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using ValvaNia;
using ValvaNia.Base;
using ValvaNia.ElectrodeTools;
using ValvaNia.Entity;
using ValvaNia.Utils;
using DormeTia;
using DormeTia.Server;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Utilities;
using static NXOpen.BlockStyler.Enumeration;


/// <summary>
/// NX Block UI Styler - Dialog
/// </summary>
///
namespace ValvaNia.PartCheckPoint
{
    /// <summary>
    /// 零件对称检测方式设置
    /// </summary>
    public class PartSymmetryMannerDialog : DialogBase
    {
        /// <summary>
        /// Passed as the key argument when the order tree manager is built in `LoadData`.
        /// </summary>
        public const string customizeOrderKey = "b54edfee-31cf-a1af-d874-35c25b6dd132";
        /// <summary>
        /// Passed as the key argument when the workpiece tree manager is built in `LoadData`.
        /// </summary>
        public const string customizeWorkpieceKey = "1aa9fca1-71fb-98b4-448b-257ecd4b5101";
        /// <summary>
        /// 订单交付树管理器
        /// </summary>
        private TreeManager<object> treeOrderManager;

        /// <summary>
        /// 工件位置管理器
        /// </summary>
        private TreeManager<object> treeWorkpieceManager;

        /// <summary>
        /// These block fields stay unset until `initialize_cb` looks each one up by its layout
        /// name; every other method assumes that has already happened.
        /// </summary>
        private NXOpen.BlockStyler.StringBlock stringMouldId;
        private NXOpen.BlockStyler.StringBlock stringPartId;
        private NXOpen.BlockStyler.Group groupCmList;
        private NXOpen.BlockStyler.Tree tree_control0;
        private NXOpen.BlockStyler.StringBlock stringPartOrder;
        private NXOpen.BlockStyler.Group group;
        private NXOpen.BlockStyler.Enumeration enumCheckType;
        private NXOpen.BlockStyler.Toggle toggleZDoesNotMove;
        private NXOpen.BlockStyler.Enumeration enumDatum;
        private NXOpen.BlockStyler.Enumeration enumCylinder;
        private NXOpen.BlockStyler.Group group1;
        private NXOpen.BlockStyler.DoubleBlock doubleFontSize;
        private NXOpen.BlockStyler.SelectObject selectionBody;
        private NXOpen.BlockStyler.Tree tree_control01;
        private NXOpen.BlockStyler.Button buttonAdd;
        private NXOpen.BlockStyler.Button buttonDelete;
        private NXOpen.BlockStyler.Button buttonCarveCharacters;
        private NXOpen.BlockStyler.Separator separator0;
        private NXOpen.BlockStyler.FaceCollector face_select01;
        private NXOpen.BlockStyler.FaceCollector face_select0;
        private NXOpen.BlockStyler.Button buttonClearSelFace;
        private NXOpen.BlockStyler.Toggle toggleZBottom;
        private NXOpen.BlockStyler.Toggle toggleZTop;
        private NXOpen.BlockStyler.DoubleBlock doubleZAxisOffset;

        /// <summary>
        /// 工件ID与pose结合
        /// </summary>
        private Dictionary<Node, int> keyWorkpieceIds = new Dictionary<Node, int>();
        /// <summary>
        /// 当前选中的工件
        /// </summary>
        private Node CurWorkpieceNode = null;

        /// <summary>
        /// Font size for carved characters; 3.2 is used only when the dialog's own value is below
        /// 0.1 at load time, otherwise the dialog value replaces it.
        /// </summary>
        private double fontSize { get; set; } = 3.2;
        /// <summary>
        /// Must be set before the dialog is initialized, because `initUiData` already reads
        /// `Data.CheckPart.OrderConfig` inside `initialize_cb`.
        /// </summary>
        public PartSymmetryCheckPointData Data { get; set; }
        /// <summary>
        /// Apply copies the control values into `Data.CheckPart` through `ReadData`; changes made
        /// earlier through `update_cb` are already stored.
        /// </summary>
        public override int apply_cb()
        {
            ReadData();
            return 0;
        }


        /// <summary>
        /// Runs once the dialog is visible, so all blocks found in `initialize_cb` exist when
        /// `LoadData` touches them.
        /// </summary>
        public override void dialogShown_cb()
        {
            // Any failure while loading is shown as an error box with the full exception text
            // instead of leaving the callback.
            try
            {
                LoadData();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        private void LoadData()
        {
            // The part order field uses the "WideValue" property, unlike the two ID fields, and
            // `ReadData` reads it back the same way.
            stringMouldId.GetProperties().SetString("Value", Data.CheckPart.MouldId);
            stringPartId.GetProperties().SetString("Value", Data.CheckPart.PartId);
            stringPartOrder.GetProperties().SetString("WideValue", Data.CheckPart.CheckType);
            // Delete, body selection, carving and both face collectors act on the current
            // workpiece, so they stay disabled until `WorkpieceOnSelectcallback` receives a
            // selected node.
            buttonDelete.Enable = false;
            selectionBody.Enable = false;
            buttonCarveCharacters.Enable = false;
            face_select0.Enable = false;
            face_select01.Enable = false;
            enumCylinder.Show = true;

            // A dialog value below 0.1 (for example 0) is treated as unset and replaced by the
            // field default; any larger value becomes the working font size.
            double fontSizeTmp = doubleFontSize.GetProperties().GetDouble("Value");
            if (doubleZAxisOffset != null)
            {
                doubleZAxisOffset.GetProperties().SetDouble("Value",
                    Data.CheckPart.OrderConfig.ZOffset);
            }
            if (fontSizeTmp < 0.1)
            {
                doubleFontSize.GetProperties().SetDouble("Value", fontSize);
            }
            else
            {
                fontSize = fontSizeTmp;
            }
            // Restricts body selection to solid bodies and replaces any filter the layout defined.
            this.selectionBody.SetSelectionFilter(Selection.SelectionAction.ClearAndEnableSpecific, new Selection.MaskTriple[]
    {
        new Selection.MaskTriple()
        {
            Type=NXOpen.UF.UFConstants.UF_solid_type,
            Subtype =0,
            SolidBodySubtype=NXOpen.UF.UFConstants.UF_UI_SEL_FEATURE_SOLID_BODY,
        }
    });
            // Starts with an empty body selection; the bodies of a workpiece are pushed in only
            // when its tree node is selected.
            this.selectionBody.GetProperties().SetTaggedObjectVector("SelectedObjects", new NXOpen.TaggedObject[0]);


            // Column specs are name, header text, width and column index; the order tree shows the
            // order name in column 0 and the layer in column 1.
            var columnInfos = new List<ColumnInfo>();
            columnInfos.Add(new ColumnInfo("Name", PartCheckPointRes.Check_data_order, 200, 0));
            columnInfos.Add(new ColumnInfo("Layer", "Layer", 70, 1));
            this.treeOrderManager = new TreeManager<object>(
                this.tree_control0, customizeOrderKey,
                columnInfos.ToArray());
            // A fresh list is built for the workpiece tree, whose column 1 holds the body count
            // that `update_cb` rewrites after each body selection.
            columnInfos = new List<ColumnInfo>();
            columnInfos.Add(new ColumnInfo("Name", PartCheckPointRes.Workstation, 160, 0));
            columnInfos.Add(new ColumnInfo("Quantity", "Quantity", 70, 1));
            this.treeWorkpieceManager = new TreeManager<object>(
                this.tree_control01, customizeWorkpieceKey,
                columnInfos.ToArray());
            // Toggle defaults come first so that `UpdateZAxisLockState` can then override them for
            // the selected check type; the trees must exist before `LoadTreeData` adds nodes, and
            // `SetWcs` runs last on the settled control values.
            InitZPositionToggleState();
            UpdateZAxisLockState();
            LoadTreeData();
            SetWcs();
        }

        /// <summary>
        /// 加载树数据
        /// </summary>
        private void LoadTreeData()
        {
            // Each stored order becomes one top-level node of the order tree, in collection order.
            foreach (var checkTitle in Data.CheckPart.PartCheckDataOrders)
            {
                CreateOrderNodeLoadData(checkTitle);
            }

            // Only the values of the workpiece collection are used; each node is mapped back to
            // its entry by `workpieceData.Number`.
            foreach (var keyValue in Data.CheckPart.WorkpieceDatas)
            {
                CreateWorkpieceNodeLoadData(keyValue.Value);
            }
        }

        /// <summary>
        /// 加载节点数据
        /// </summary>
        /// <param name="checkTitle"></param>
        private Node CreateOrderNodeLoadData(PartCheckDataOrder checkTitle)
        {
            // Builds a runtime object with Name and Layer properties, which the tree manager uses
            // as the node data.
            var orderNodeData = ReflectionTool.GetDynamic("OrdersNodeData"
                , new List<string> { "Name", "Layer"
                });


            ReflectionTool.SetDynamicProperty(orderNodeData, "Name", checkTitle.OrderName);
            ReflectionTool.SetDynamicProperty(orderNodeData, "Layer", checkTitle.LayerNumber);

            // A null parent makes this a top-level node.
            var orderNode = this.treeOrderManager.CreateNode(null, null,
                orderNodeData, "Mt_Check_Data");
            // A null layer number shows as an empty cell.
            orderNode.SetColumnDisplayText(1, checkTitle.LayerNumber ?? "");
            return orderNode;
        }


        /// <summary>
        /// 加载工件位姿树数据
        /// </summary>
        /// <param name="workpieceData"></param>
        private Node CreateWorkpieceNodeLoadData(WorkpieceData workpieceData)
        {
            // Node data here carries the workpiece name and the number of bodies it holds.
            var nodeData = ReflectionTool.GetDynamic("WorkpiecePosNodeData"
                , new List<string> { "Name", "Quantity"
                });

            ReflectionTool.SetDynamicProperty(nodeData, "Name", workpieceData.Name);
            ReflectionTool.SetDynamicProperty(nodeData, "Quantity", workpieceData.WorkpieceObjects.Count);
            var posNode = this.treeWorkpieceManager.CreateNode(null, null,
                nodeData, "Select_Body");

            // Records the node-to-number link that `DeleteNode`, `WorkpieceOnSelectcallback` and
            // `update_cb` use to reach the `WorkpieceData`. Those lookups only work while the
            // collection key equals `workpieceData.Number`.
            keyWorkpieceIds.Add(posNode, workpieceData.Number);
            return posNode;
        }


        /// <summary>
        /// 添加工件位姿
        /// </summary>
        private void AddNode()
        {

            // Takes the lowest number from 1 to 99 that no node uses. With numbers {1, 2, 4} in
            // use the loop stops at 3 and names the workpiece "W3". If all 99 are taken, `curNo`
            // stays 1.
            int curNo = 1;
            for (int i = 1; i < 100; i++)
            {
                if (!this.keyWorkpieceIds.ContainsValue(i))
                {
                    curNo = i;
                    break;
                }
            }


            // The number is both the suffix of the display name and the collection key on the next
            // line, which keeps the key equal to `Number` as the node lookup requires.
            var workpieceData = new WorkpieceData("W" + curNo.ToString(), curNo, Data.CheckPart);

            Data.CheckPart.WorkpieceDatas.Add(curNo, workpieceData);
            var posNode = CreateWorkpieceNodeLoadData(workpieceData);
            // Selecting the new node makes it the current workpiece, so bodies can be picked for
            // it right away.
            this.tree_control01.SelectNode(posNode, true, true);

        }

        /// <summary>
        /// 删除工件位姿
        /// </summary>
        private void DeleteNode()
        {
            // Does nothing when no workpiece is selected; the delete button is also disabled in
            // that state.
            if (CurWorkpieceNode != null)
            {
                // The collection entry is removed through the node's number before the mapping
                // itself is removed, because that lookup needs the mapping.
                Data.CheckPart.WorkpieceDatas.Remove(keyWorkpieceIds[CurWorkpieceNode]);
                this.keyWorkpieceIds.Remove(CurWorkpieceNode);
                this.tree_control01.DeleteNode(CurWorkpieceNode);
                // The controls that act on the current workpiece are switched off, since none is
                // selected after deletion.
                CurWorkpieceNode = null;
                selectionBody.Enable = false;
                buttonCarveCharacters.Enable = false;
            }
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <returns></returns>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            // Each branch handles one block; the shared `SetWcs` call after the chain runs for
            // every block, including the empty branches, so any change refreshes the coordinate
            // system and preview.
            try
            {


                if (block == stringMouldId)
                {
                }
                else if (block == stringPartId)
                {
                }
                else if (block == stringPartOrder)
                {
                }
                else if (block == enumCheckType)
                {
                    // Guards against an `enumCheckType` that was not found in the layout.
                    if (enumCheckType != null)
                    {
                        var checkType = (PartCheckTypeEnum)(enumCheckType.GetProperties().GetEnum("Value"));
                        if (checkType != Data.CheckPart.OrderConfig.PartCheckType)
                        {
                            // Whether a check bill or point load existed is captured before both
                            // are cleared, because the later re-initialisation depends on the
                            // state from before the change.
                            bool loadPointState = Data.CheckPart.CurrentPartCheckBill != null || Data.CheckPart.IsLoadPoint;
                            // Clears every selection in the order tree, because a selected order
                            // belongs to the previous check type; a null result is treated as no
                            // selection.
                            foreach (var item in tree_control0.GetSelectedNodes() ?? new Node[0])
                            {
                                this.tree_control0.SelectNode(item, false, true);
                            }
                            Data.CheckPart.CurrentPartCheckBill = null;
                            Data.CheckPart.IsLoadPoint = false;
                            if (loadPointState)
                            {
                                // Only when order data was loaded are the order data rebuilt and
                                // the part order text refreshed and made editable again.
                                Data.CheckPart.InitOrderCmm();
                                this.stringPartOrder.GetProperties().SetString("WideValue", Data.CheckPart.CheckType);
                                this.stringPartOrder.Enable = true;
                            }

                        }
                        // Store and template switch run even when the type is unchanged, so
                        // re-picking the same value re-applies its template without clearing the
                        // order selection.
                        Data.CheckPart.OrderConfig.PartCheckType = checkType;
                        Data.CheckPart.SwitchPartCheckPointTemplate(checkType);
                        // Re-applies the Z toggle rules for the new type, which can force or
                        // disable toggles.
                        UpdateZAxisLockState();
                    }
                }
                else if (block == enumCylinder)
                {
                    // Stores the new cylinder benchmark on the current workpiece, or on the part
                    // when no workpiece is selected.
                    ApplyCylinderBenchmarkType();
                }
                else if (block == toggleZBottom)
                {
                    // The three Z toggles act as one exclusive choice: turning one on turns the
                    // other two off in both the config and the UI. Turning one off only clears its
                    // own flag, so all three can end up off.
                    if (toggleZBottom.GetProperties().GetLogical("Value"))
                    {
                        Data.CheckPart.OrderConfig.ZBottom = true;
                        Data.CheckPart.OrderConfig.ZTop = false;
                        Data.CheckPart.OrderConfig.ZDoesNotMove = false;
                        if (toggleZTop != null) toggleZTop.GetProperties().SetLogical("Value", false);
                        if (toggleZDoesNotMove != null) toggleZDoesNotMove.GetProperties().SetLogical("Value", false);
                    }
                    else
                    {
                        Data.CheckPart.OrderConfig.ZBottom = false;
                    }
                }
                else if (block == toggleZTop)
                {
                    if (toggleZTop.GetProperties().GetLogical("Value"))
                    {
                        Data.CheckPart.OrderConfig.ZBottom = false;
                        Data.CheckPart.OrderConfig.ZTop = true;
                        Data.CheckPart.OrderConfig.ZDoesNotMove = false;
                        if (toggleZBottom != null) toggleZBottom.GetProperties().SetLogical("Value", false);
                        if (toggleZDoesNotMove != null) toggleZDoesNotMove.GetProperties().SetLogical("Value", false);
                    }
                    else
                    {
                        Data.CheckPart.OrderConfig.ZTop = false;
                    }
                }
                else if (block == toggleZDoesNotMove)
                {
                    if (toggleZDoesNotMove.GetProperties().GetLogical("Value"))
                    {
                        Data.CheckPart.OrderConfig.ZBottom = false;
                        Data.CheckPart.OrderConfig.ZTop = false;
                        Data.CheckPart.OrderConfig.ZDoesNotMove = true;
                        if (toggleZBottom != null) toggleZBottom.GetProperties().SetLogical("Value", false);
                        if (toggleZTop != null) toggleZTop.GetProperties().SetLogical("Value", false);
                    }
                    else
                    {
                        Data.CheckPart.OrderConfig.ZDoesNotMove = false;
                    }
                }
                else if (block == enumDatum)
                {
                }
                else if (block == doubleZAxisOffset)
                {
                    // Z offset goes straight into the order config; `ReadData` reads it again on
                    // apply.
                    Data.CheckPart.OrderConfig.ZOffset = doubleZAxisOffset.GetProperties().GetDouble("Value");
                }
                else if (block == doubleFontSize)
                {
                    // Only updates the working size; it takes effect at the next carve.
                    fontSize = this.doubleFontSize.GetProperties().GetDouble("Value");
                }
                else if (block == this.selectionBody)
                {
                    // The body selector is enabled only while a workpiece node is selected, so
                    // `CurWorkpieceNode` and `CurWorkpieceData` are set here. The selection
                    // replaces the workpiece's body list and the quantity cell shows the new
                    // count.
                    var selectedBodies = this.selectionBody.GetProperties().GetTaggedObjectVector("SelectedObjects").ToList();
                    Data.CheckPart.CurWorkpieceData.WorkpieceObjects = selectedBodies;
                    Data.CheckPart.RefreshSelectedWorkpieceDatumFaces();
                    CurWorkpieceNode.SetColumnDisplayText(1, selectedBodies.Count.ToString());
                    // Datum faces are reloaded after the bodies change, so the two face collectors
                    // match the refreshed datum tags.
                    LoadFaceData();
                }
                else if (block == buttonAdd)
                {
                    AddNode();
                }
                else if (block == buttonDelete)
                {
                    DeleteNode();
                }
                else if (block == this.buttonCarveCharacters)
                {
                    // Carves the workpiece's display name from column 0 (for example "W3") at the
                    // current font size.
                    string content = CurWorkpieceNode.GetColumnDisplayText(0);
                    CarveCharacters.CreateCarveCharacters(new[] { content },
                        fontSize, false);
                }
                else if (block == face_select01)
                {
                    var selFaces = this.face_select01.GetProperties()
                        .GetTaggedObjectVector("SelectedObjects").ToList();

                    // After the call the same list is written back into the collector, so the
                    // collector shows whatever the list holds when `AddDatumPlans` returns.
                    Data.CheckPart.AddDatumPlans(selFaces);
                    this.face_select01.GetProperties()
                        .SetTaggedObjectVector("SelectedObjects", selFaces.ToArray());
                }
                else if (block == face_select0)
                {
                    List<TaggedObject> selFaces = this.face_select0.GetProperties().GetTaggedObjectVector("SelectedObjects")
                        .ToList();

                    // Side datum faces go through the two-argument form with true; `LoadFaceData`
                    // uses the one-argument form.
                    Data.CheckPart.AddDatumFace(selFaces, true);
                    this.face_select0.GetProperties().SetTaggedObjectVector("SelectedObjects", selFaces.ToArray());

                }
                else if (block == buttonClearSelFace)
                {
                    // Clears both collectors and passes empty lists, so the stored datum sides and
                    // planes are emptied the same way a manual deselection would.
                    face_select0.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
                    face_select01.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
                    Data.CheckPart.AddDatumFace(new List<TaggedObject>(), true);
                    Data.CheckPart.AddDatumPlans(new List<TaggedObject>());
                }
                SetWcs();
            }
            catch (Exception ex)
            {
                // Errors in any branch are reported in a message box; the callback still returns 0
                // and the dialog stays open.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Pushes the stored Z flags into the toggles; when all three are false it defaults to
        /// "does not move" and writes that back to the config.
        /// </summary>
        private void InitZPositionToggleState()
        {
            bool zBottom = Data.CheckPart.OrderConfig.ZBottom;
            bool zTop = Data.CheckPart.OrderConfig.ZTop;
            bool zDoesNotMove = Data.CheckPart.OrderConfig.ZDoesNotMove;
            if (!zBottom && !zTop && !zDoesNotMove)
            {
                zDoesNotMove = true;
                Data.CheckPart.OrderConfig.ZDoesNotMove = true;
            }
            if (toggleZBottom != null) toggleZBottom.GetProperties().SetLogical("Value", zBottom);
            if (toggleZTop != null) toggleZTop.GetProperties().SetLogical("Value", zTop);
            if (toggleZDoesNotMove != null) toggleZDoesNotMove.GetProperties().SetLogical("Value", zDoesNotMove);
        }

        /// <summary>
        /// 设置WCS
        /// </summary>
        private void SetWcs()
        {
            // Reads the datum type and Z toggles from the controls into the config before
            // recomputing the WCS, so the controls must already show the wanted state when this is
            // called.
            Data.CheckPart.OrderConfig.CoordinateReferencePositionType
                = (CoordinateReferencePositionTypeEnum)(enumDatum.GetProperties().GetEnum("Value"));
            if (toggleZBottom != null) Data.CheckPart.OrderConfig.ZBottom = toggleZBottom.GetProperties().GetLogical("Value");
            if (toggleZTop != null) Data.CheckPart.OrderConfig.ZTop = toggleZTop.GetProperties().GetLogical("Value");
            if (toggleZDoesNotMove != null) Data.CheckPart.OrderConfig.ZDoesNotMove = toggleZDoesNotMove.GetProperties().GetLogical("Value");
            Data.CheckPart.SetWcs();
            // The tray preview is redrawn after every WCS recomputation.
            Data.TrayPreview.PreView();
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        private void ReadData()
        {
            // Deselects the current workpiece node before the values are read.
            if (CurWorkpieceNode != null)
            {
                this.tree_control01.SelectNode(CurWorkpieceNode, false, false);
            }

            // Copies the identifier fields and the part order text back into the part.
            Data.CheckPart.MouldId = stringMouldId.GetProperties().GetString("Value");
            Data.CheckPart.PartId = stringPartId.GetProperties().GetString("Value");
            Data.CheckPart.CheckType = stringPartOrder.GetProperties().GetString("WideValue");
            if (enumCheckType != null)
            {
                // The check type and its template are taken again from the control, matching what
                // `update_cb` does on change.
                Data.CheckPart.OrderConfig.PartCheckType = (PartCheckTypeEnum)(enumCheckType.GetProperties().GetEnum("Value"));
                Data.CheckPart.SwitchPartCheckPointTemplate(Data.CheckPart.OrderConfig.PartCheckType);
            }
            if (toggleZBottom != null) Data.CheckPart.OrderConfig.ZBottom = toggleZBottom.GetProperties().GetLogical("Value");
            if (toggleZTop != null) Data.CheckPart.OrderConfig.ZTop = toggleZTop.GetProperties().GetLogical("Value");
            if (toggleZDoesNotMove != null) Data.CheckPart.OrderConfig.ZDoesNotMove = toggleZDoesNotMove.GetProperties().GetLogical("Value");
            if (doubleZAxisOffset != null) Data.CheckPart.OrderConfig.ZOffset = doubleZAxisOffset.GetProperties().GetDouble("Value");
            // Applies the cylinder choice to the current workpiece, or to the part when none is
            // selected.
            ApplyCylinderBenchmarkType();
        }
        /// <summary>
        /// 订单列表的选中事件 
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <param name="Selected"></param>
        public void OrderOnSelectcallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, bool Selected)
        {
            // On deselection the part order field goes back to the part's own check type, becomes
            // editable, and any loaded bill is dropped.
            if (!Selected)
            {
                this.stringPartOrder.GetProperties().SetString("WideValue", Data.CheckPart.CheckType);
                this.stringPartOrder.GetProperties().SetLogical("Enable", true);


                Data.CheckPart.CurrentPartCheckBill = null;
                Data.CheckPart.IsLoadPoint = false;
            }
            else
            {
                // Column 0 holds the order name; it is first matched as an exact check type, then
                // as part ID plus order name. With part ID "P1" and order "A", entries with
                // CheckType "A" are tried first, then "P1A".
                string tmpCheckType = node.GetColumnDisplayText(0);
                var tmpOrder = $"{Data.CheckPart.PartId}{tmpCheckType}";


                // The previous bill is cleared first, so a selection with no matching data leaves
                // no bill loaded.
                Data.CheckPart.CurrentPartCheckBill = null;
                Data.CheckPart.IsLoadPoint = false;

                if (Data.CheckPart.PartCheckDatas != null && Data.CheckPart.PartCheckDatas.Count > 0)
                {
                    var matchingCheckDatas = Data.CheckPart.PartCheckDatas.Where(pd => pd.CheckType == tmpCheckType).ToList();
                    if (matchingCheckDatas.Count < 1)
                    {
                        matchingCheckDatas = Data.CheckPart.PartCheckDatas.Where(pd => pd.CheckType == tmpOrder).ToList();
                    }
                    if (matchingCheckDatas.Count > 0)
                    {
                        // When several entries match, the first in list order is used.
                        var pd = matchingCheckDatas.FirstOrDefault();

                        Data.CheckPart.CurrentPartCheckBill = new PartCheckBill() { PartCheckData = pd };
                        Data.CheckPart.IsLoadPoint = true;
                    }
                }
                // While an order is selected the field shows the order name and cannot be edited.
                this.stringPartOrder.GetProperties().SetString("WideValue", tmpCheckType);
                this.stringPartOrder.Enable = false;

                // If the tray configuration cannot be read, the controls keep their current values
                // and no WCS refresh happens.
                if (!Data.CheckPart.ReadTrayConfig())
                {
                    return;
                }
                ReadConfig();
            }

        }

        /// <summary>
        /// 读配置文件
        /// </summary>
        private void ReadConfig()
        {
            // Pushes the freshly read config into the controls; the enum values are cast to int
            // and used as member indices.
            if (enumCheckType != null)
            {
                enumCheckType.GetProperties().SetEnum("Value",
                    (int)Data.CheckPart.OrderConfig.PartCheckType);
            }
            enumDatum.GetProperties().SetEnum("Value",
                (int)Data.CheckPart.OrderConfig.CoordinateReferencePositionType);
            if (doubleZAxisOffset != null)
            {
                doubleZAxisOffset.GetProperties().SetDouble("Value",
                    Data.CheckPart.OrderConfig.ZOffset);
            }
            // Control values are set before `SetWcs`, because `SetWcs` reads the datum and Z
            // toggles back from the controls.
            LoadCylinderBenchmarkType();
            InitZPositionToggleState();
            UpdateZAxisLockState();
            this.SetWcs();
            
            // The template switch runs last, after the controls and WCS reflect the loaded config.
            Data.CheckPart.SwitchPartCheckPointTemplate(Data.CheckPart.OrderConfig.PartCheckType);
        }

        /// <summary>
        /// Enforces the Z rules of the selected check type on both the toggles and the config; any
        /// type other than the two handled here leaves them as they are.
        /// </summary>
        private void UpdateZAxisLockState()
        {
            if (enumCheckType == null) return;
            var checkType = (PartCheckTypeEnum)(enumCheckType.GetProperties().GetEnum("Value"));
            // For this type the part is fixed in Z: "does not move" is forced on, bottom and top
            // are forced off, and all three are locked.
            if (checkType == PartCheckTypeEnum.dan_mian_jian_ce)
            {
                if (toggleZDoesNotMove != null)
                {
                    toggleZDoesNotMove.GetProperties().SetLogical("Value", true);
                    toggleZDoesNotMove.GetProperties().SetLogical("Enable", false);
                }
                if (toggleZBottom != null)
                {
                    toggleZBottom.GetProperties().SetLogical("Value", false);
                    toggleZBottom.GetProperties().SetLogical("Enable", false);
                }
                if (toggleZTop != null)
                {
                    toggleZTop.GetProperties().SetLogical("Value", false);
                    toggleZTop.GetProperties().SetLogical("Enable", false);
                }
                Data.CheckPart.OrderConfig.ZDoesNotMove = true;
                Data.CheckPart.OrderConfig.ZBottom = false;
                Data.CheckPart.OrderConfig.ZTop = false;
            }
            else if (checkType == PartCheckTypeEnum.PartSymmetry)
            {
                if (toggleZDoesNotMove != null)
                {
                    toggleZDoesNotMove.GetProperties().SetLogical("Value", false);
                    toggleZDoesNotMove.GetProperties().SetLogical("Enable", false);
                }
                // A missing toggle counts as off.
                bool zBottom = toggleZBottom != null && toggleZBottom.GetProperties().GetLogical("Value");
                bool zTop = toggleZTop != null && toggleZTop.GetProperties().GetLogical("Value");
                if (!zBottom && !zTop)
                {
                    if (toggleZBottom != null)
                    {
                        toggleZBottom.GetProperties().SetLogical("Value", true);
                    }
                    zBottom = true;
                }
                if (toggleZBottom != null) toggleZBottom.GetProperties().SetLogical("Enable", true);
                if (toggleZTop != null) toggleZTop.GetProperties().SetLogical("Enable", true);
                Data.CheckPart.OrderConfig.ZDoesNotMove = false;
                Data.CheckPart.OrderConfig.ZBottom = zBottom;
                Data.CheckPart.OrderConfig.ZTop = zTop;
            }
        }

        /// <summary>
        /// 工件树列表的选中事件 
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <param name="Selected"></param>
        public void WorkpieceOnSelectcallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, bool Selected)
        {
            // Selecting a node makes it the current workpiece, with `CurWorkpieceData` taken from
            // the collection through the node's number. The workpiece controls are enabled and
            // loaded with its bodies and faces.
            if (Selected)
            {
                CurWorkpieceNode = node;
                Data.CheckPart.CurWorkpieceData = Data.CheckPart.WorkpieceDatas[keyWorkpieceIds[CurWorkpieceNode]];
                buttonDelete.Enable = true;
                buttonCarveCharacters.Enable = true;
                selectionBody.Enable = true;
                face_select0.Enable = true;
                face_select01.Enable = true;
                selectionBody.GetProperties().SetTaggedObjectVector("SelectedObjects", Data.CheckPart.CurWorkpieceData.WorkpieceObjects.ToArray());
                // Focus goes to the body selector when the workpiece has no bodies yet, or when it
                // already has at least one datum plane and two side faces. Otherwise it goes to
                // the plane collector, so the next pick is the missing datum.
                if (Data.CheckPart.CurWorkpieceData.WorkpieceObjects.Count == 0 || (Data.CheckPart.CurWorkpieceData.DatumPlaneTags.Count > 0 && Data.CheckPart.CurWorkpieceData.DatumSideTags.Count > 1))
                {
                    selectionBody.Focus();
                }
                else
                {
                    face_select01.Focus();
                }
                // Face collectors and cylinder enum are refreshed from the newly selected
                // workpiece.
                LoadFaceData();
                LoadCylinderBenchmarkType();
            }
            else
            {
                // With nothing selected, the workpiece controls are disabled and the current
                // workpiece is cleared at the part level too.
                CurWorkpieceNode = null;
                Data.CheckPart.CurWorkpieceData = null;
                buttonDelete.Enable = false;
                buttonCarveCharacters.Enable = false;
                selectionBody.Enable = false;
                face_select0.Enable = false;
                face_select01.Enable = false;
            }
        }

        /// <summary>
        /// 加载基准面数据
        /// </summary>
        private void LoadFaceData()
        {
            // Both lists stay empty when no workpiece is selected, which clears both collectors
            // below.
            List<TaggedObject> faces = new List<TaggedObject>();
            List<TaggedObject> facePlans = new List<TaggedObject>();
            if (Data.CheckPart.CurWorkpieceData != null)
            {
                var workpieceData = Data.CheckPart.CurWorkpieceData;
                foreach (var t in workpieceData.DatumSideTags)
                {
                    // Stored tags are turned back into NX objects before they fill the collectors.
                    faces.Add(NXObjectManager.Get(t));
                }
                foreach (var t in workpieceData.DatumPlaneTags)
                {
                    facePlans.Add(NXObjectManager.Get(t));
                }
                // The resolved faces are also handed to the part, so its datum state matches what
                // the collectors show.
                Data.CheckPart.AddDatumFace(faces);
                Data.CheckPart.AddDatumPlans(facePlans);
            }

            face_select0.GetProperties().SetTaggedObjectVector("SelectedObjects",
                faces.ToArray());
            face_select01.GetProperties().SetTaggedObjectVector("SelectedObjects",
                facePlans.ToArray());
        }

        /// <summary>
        /// Converts the enum index to its benchmark string and stores it; does nothing if the enum
        /// or the data is missing.
        /// </summary>
        private void ApplyCylinderBenchmarkType()
        {
            if (enumCylinder == null || Data == null || Data.CheckPart == null)
            {
                return;
            }

            string benchmarkType = GetCylinderBenchmarkType(enumCylinder.GetProperties().GetEnum("Value"));
            var workpieceData = Data.CheckPart.CurWorkpieceData;
            if (workpieceData != null)
            {
                // The part takes the workpiece's stored value after the setter runs, not the
                // string passed in.
                workpieceData.SetCylinderBenchmarkType(benchmarkType);
                Data.CheckPart.BenchmarkType = workpieceData.BenchmarkType;
            }
            else
            {
                Data.CheckPart.BenchmarkType = benchmarkType;
            }
        }

        /// <summary>
        /// Shows the current workpiece's benchmark type, or the part's when no workpiece is
        /// selected.
        /// </summary>
        private void LoadCylinderBenchmarkType()
        {
            if (enumCylinder == null || Data == null || Data.CheckPart == null)
            {
                return;
            }

            string benchmarkType = Data.CheckPart.CurWorkpieceData != null
                ? Data.CheckPart.CurWorkpieceData.BenchmarkType
                : Data.CheckPart.BenchmarkType;
            enumCylinder.GetProperties().SetEnum("Value", GetCylinderBenchmarkTypeValue(benchmarkType));
        }

        /// <summary>
        /// Index 1 and 2 match the second and third members set in `initUiData`; index 0 and any
        /// other value give an empty string.
        /// </summary>
        private static string GetCylinderBenchmarkType(int value)
        {
            switch (value)
            {
                case 1:
                    return "InnerCircle";
                case 2:
                    return "OuterCircle";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Reverse of the mapping above; an empty, null or unknown string gives index 0.
        /// </summary>
        private static int GetCylinderBenchmarkTypeValue(string benchmarkType)
        {
            if (benchmarkType == "InnerCircle")
            {
                return 1;
            }
            if (benchmarkType == "OuterCircle")
            {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// The dialog layout is loaded from this embedded resource.
        /// </summary>
        protected override byte[] DlxResource { get => PelvaLio.Properties.Resources.PartSymmetryMannerDialog; }

        /// <summary>
        /// Block labels are resolved through the check point resource manager.
        /// </summary>
        protected override ResourceManager DlxLableResource
        {
            get => PartCheckPointRes.ResourceManager;
        }

        /// <summary>
        /// Runs before the dialog is shown: binds every block field by name, hooks the tree
        /// selection handlers and fills the enumerations.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {

                // Each block is looked up by its layout name and cast to its control type; a
                // lookup returning a block of another type fails the cast.
                stringMouldId = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringMouldId");
                stringPartId = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringPartId");
                groupCmList = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupCmList");
                tree_control0 = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control0");
                stringPartOrder = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringPartOrder");
                group = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
                enumCheckType = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumCheckType");
                toggleZDoesNotMove = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleZDoesNotMove");
                toggleZBottom = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleZBottom");
                toggleZTop = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleZTop");
                enumDatum = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumDatum");
                enumCylinder = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumCylinder");
                group1 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group1");
                doubleFontSize = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleFontSize");
                selectionBody = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selectionBody");
                tree_control01 = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control01");
                buttonAdd = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonAdd");
                buttonDelete = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDelete");
                buttonCarveCharacters = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonCarveCharacters");
                separator0 = (NXOpen.BlockStyler.Separator)theDialog.TopBlock.FindBlock("separator0");
                face_select01 = (NXOpen.BlockStyler.FaceCollector)theDialog.TopBlock.FindBlock("face_select01");
                face_select0 = (NXOpen.BlockStyler.FaceCollector)theDialog.TopBlock.FindBlock("face_select0");
                buttonClearSelFace = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonClearSelFace");
                doubleZAxisOffset = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleZAxisOffset");

                // The handlers are registered here, before `LoadData` creates any node, so later
                // selections reach `OrderOnSelectcallback` and `WorkpieceOnSelectcallback`.
                tree_control0.SetOnSelectHandler(OrderOnSelectcallback);
                this.tree_control01.SetOnSelectHandler(WorkpieceOnSelectcallback);

                // Needs `Data` to be set already, since it selects the stored check type and datum
                // type.
                initUiData();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }


        /// <summary>
        /// One members list is reused for both enumerations and cleared before each fill.
        /// </summary>
        private void initUiData()
        {
            List<string> members = new List<string>();
            if (enumCheckType != null)
            {
                members.Clear();
                Type type = typeof(PartCheckTypeEnum);
                // Members follow `Enum.GetValues` order, which sorts by value; each label comes
                // from the field's display name. Selecting with `(int)value` then assumes the
                // values run 0, 1, 2 and so on.
                foreach (var item in Enum.GetValues(type))
                {
                    string content = GalnoZo.PubClass.GetItemDispName(type.GetField(item.ToString()));
                    members.Add(content);
                }
                this.enumCheckType.GetProperties().SetEnumMembers("Value", members.ToArray());
                enumCheckType.GetProperties().SetEnum("Value",
                    (int)Data.CheckPart.OrderConfig.PartCheckType);
            }

            members.Clear();
            // The datum enum is filled the same way and is not null-checked, unlike
            // `enumCheckType`.
            Type postureType = typeof(CoordinateReferencePositionTypeEnum);
            foreach (var item in Enum.GetValues(postureType))
            {
                string content = GalnoZo.PubClass.GetItemDispName(postureType.GetField(item.ToString()));
                members.Add(content);
            }
            this.enumDatum.GetProperties().SetEnumMembers("Value", members.ToArray());
            enumDatum.GetProperties().SetEnum("Value",
                (int)Data.CheckPart.OrderConfig.CoordinateReferencePositionType);
            if (enumCylinder != null)
            {
                // Member order here defines the indices 0, 1 and 2 used by
                // `GetCylinderBenchmarkType` and `GetCylinderBenchmarkTypeValue`.
                enumCylinder.GetProperties().SetEnumMembers("Value", new[] { "自动", "内圆", "外圆" });
                LoadCylinderBenchmarkType();
            }
        }
    }
}
