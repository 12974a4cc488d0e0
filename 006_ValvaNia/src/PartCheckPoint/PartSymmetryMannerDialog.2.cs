/*
 * Block Styler dialog that edits the check setup held in Data.CheckPart: an order tree, numbered
 * workpieces with their selected bodies and datum faces, the datum reference position and the
 * Z-fixed toggle. initialize_cb binds the UI blocks and fills the datum enum from Data, so Data
 * must be assigned before the dialog is launched; dialogShown_cb then fills the text fields and
 * builds both trees. Selecting an order looks up matching check data and reloads the tray
 * configuration, while selecting a workpiece makes it current and enables the body and face
 * pickers. DictWorkPieceNode links each workpiece node to the number used as its key in
 * WorkpieceDatas. Nearly every change ends in DataChanged, which writes the datum settings back,
 * sets the WCS and refreshes the tray preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using PelvaLio;
using GalnoZo;
using DormeTia;
using DormeTia.Server;
using ValvaNia.Base;
using ValvaNia.ElectrodeTools;
using ValvaNia.PartCheckPoint;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;

namespace ValvaNia.PartCheckPoint {
    public class PartSymmetryMannerDialog : DialogBase {
        public PartSymmetryCheckPointData Data { get; set; }

        /// <summary>
        /// NumberCode: 排序查找
        /// Please do not change or delete these customize_key
        /// </summary>
        public const string customizeOrderKey = "b54edfee-31cf-a1af-d874-35c25b6dd132";

        /// <summary>
        /// NumberCode:  工件摆放布局 查找
        /// Please do not change or delete these customize_key
        /// </summary>
        public const string customizeWorkpieceKey = "1aa9fca1-71fb-98b4-448b-257ecd4b5101";

        /// <summary>
        /// Built in BeforeShow over tree_control0 with Name and Layer columns; one root node per
        /// order.
        /// </summary>
        private TreeManager<object> treeManagerOrder;
        /// <summary>
        /// Built in BeforeShow over tree_control01 with Name and Quantity columns; one root node
        /// per workpiece.
        /// </summary>
        private TreeManager<object> TreeManagerWorkpiece;
        /// <summary>
        /// Maps each workpiece tree node to its WorkpieceData.Number. AddWorkpiece searches its
        /// values for a free number, and the select and delete handlers use it to reach the
        /// matching WorkpieceDatas entry.
        /// </summary>
        private readonly Dictionary<Node, int> DictWorkPieceNode;
        /// <summary>
        /// The selected workpiece node, or null when none is selected. The body-selection and carve
        /// branches of update_cb read it, and those controls are enabled only while it is set.
        /// </summary>
        private Node curWorkpieceNode;
        /// <summary>
        /// 文字大小
        /// </summary>
        private double TextSize { get; set; }

        private NXOpen.BlockStyler.StringBlock stringMouldId;
        private NXOpen.BlockStyler.StringBlock stringPartId;
        private NXOpen.BlockStyler.Group groupCmList;
        private NXOpen.BlockStyler.Tree tree_control0;
        private NXOpen.BlockStyler.StringBlock stringPartOrder;
        private NXOpen.BlockStyler.Group group;
        private NXOpen.BlockStyler.Toggle toggleZDoesNotMove;
        private NXOpen.BlockStyler.Enumeration enumDatum;
        private NXOpen.BlockStyler.Group group1;
        private NXOpen.BlockStyler.DoubleBlock doubleFontSize;
        private NXOpen.BlockStyler.SelectObject selectionBody;
        private NXOpen.BlockStyler.Tree tree_control01;
        private NXOpen.BlockStyler.Button buttonAdd;
        /// <summary>
        /// Bound in initialize_cb to the block ID "buttonDelete".
        /// </summary>
        private NXOpen.BlockStyler.Button ButtonDeleteWokpiece;
        private NXOpen.BlockStyler.Button buttonCarveCharacters;
        private NXOpen.BlockStyler.Separator separator0;
        /// <summary>
        /// Bound in initialize_cb to the block ID "face_select01"; face_Side below is bound to
        /// "face_select0".
        /// </summary>
        private NXOpen.BlockStyler.FaceCollector face_Normal;
        private NXOpen.BlockStyler.FaceCollector face_Side;
        private NXOpen.BlockStyler.Button buttonClearSelFace;

        public PartSymmetryMannerDialog() {
            DictWorkPieceNode = new Dictionary<Node, int>();
            curWorkpieceNode = null;
            // The default text height of 3.2 is kept only if the font-size block holds less than
            // 0.1 when the dialog is shown.
            TextSize = 3.2;
        }

        #region 重写


        /// <summary>
        /// The dialog layout comes from an embedded resource, and its labels come from
        /// PartCheckPointRes.
        /// </summary>
        protected override Byte[] DlxResource {
            get { return PelvaLio.Properties.Resources.PartSymmetryMannerDialog; }
        }

        protected override ResourceManager DlxLableResource {
            get { return PartCheckPointRes.ResourceManager; }
        }

        //------------------------------------------------------------------------------
        // Callback Name: initialize_cb
        //------------------------------------------------------------------------------
        public override void initialize_cb() {
            try {
                // Each string must match a block ID in the layout resource.
                stringMouldId = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringMouldId");
                stringPartId = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringPartId");
                groupCmList = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupCmList");
                tree_control0 = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control0");
                stringPartOrder = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringPartOrder");
                group = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
                toggleZDoesNotMove = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleZDoesNotMove");
                enumDatum = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumDatum");
                group1 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group1");
                doubleFontSize = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleFontSize");
                selectionBody = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selectionBody");
                tree_control01 = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control01");
                buttonAdd = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonAdd");
                ButtonDeleteWokpiece = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDelete");
                buttonCarveCharacters = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonCarveCharacters");
                separator0 = (NXOpen.BlockStyler.Separator)theDialog.TopBlock.FindBlock("separator0");
                face_Normal = (NXOpen.BlockStyler.FaceCollector)theDialog.TopBlock.FindBlock("face_select01");
                face_Side = (NXOpen.BlockStyler.FaceCollector)theDialog.TopBlock.FindBlock("face_select0");
                buttonClearSelFace = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonClearSelFace");
                // Both tree selection callbacks are registered here, before BeforeShow fills the
                // trees.
                tree_control0.SetOnSelectHandler(new NXOpen.BlockStyler.Tree.OnSelectCallback(OrderOnSelectcallback));
                tree_control01.SetOnSelectHandler(new NXOpen.BlockStyler.Tree.OnSelectCallback(WorkpieceOnSelectcallback));
                // InitDatumEnum reads Data.CheckPart.OrderConfig, so Data must be set before this
                // callback runs.
                InitDatumEnum();
            } catch (Exception ex) {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 初始化基准位置枚举
        /// </summary>
        private void InitDatumEnum() {
            // One display name is added per enum value, in the order Enum.GetValues returns them
            // (sorted by value). The current value is then selected by casting it to int, which
            // matches its list position only when the values run 0, 1, 2 and so on.
            List<string> members = new List<string>();
            Type enumType = typeof(CoordinateReferencePositionTypeEnum);
            foreach (object value in Enum.GetValues(enumType)) {
                string dispName = PubClass.GetItemDispName((MemberInfo)enumType.GetField(value.ToString()));
                members.Add(dispName);
            }
            enumDatum.GetProperties().SetEnumMembers("Value", members.ToArray());
            enumDatum.GetProperties().SetEnum("Value", (int)Data.CheckPart.OrderConfig.CoordinateReferencePositionType);
        }


        public override int apply_cb() {
            // Copies the three text fields back into Data.CheckPart.
            GetData();
            return 0;
        }

        //------------------------------------------------------------------------------
        // Callback Name: dialogShown_cb
        //------------------------------------------------------------------------------
        public override void dialogShown_cb() {
            try {
                BeforeShow();
            } catch (Exception ex) {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }


        private void BeforeShow() {
            // Each field is filled from Data here, and GetData reads it back on apply.
            stringMouldId.GetProperties().SetString("Value", Data.CheckPart.MouldId);
            stringPartId.GetProperties().SetString("Value", Data.CheckPart.PartId);
            // The order string uses the "WideValue" property here, in GetData and in the order
            // callback.
            stringPartOrder.GetProperties().SetString("WideValue", Data.CheckPart.CheckType);

            // No workpiece is selected yet, so every control that acts on a current workpiece
            // starts disabled.
            ButtonDeleteWokpiece.Enable = false;
            selectionBody.Enable = false;
            buttonCarveCharacters.Enable = false;
            face_Side.Enable = false;
            face_Normal.Enable = false;
            double fontsize = doubleFontSize.GetProperties().GetDouble("Value");
            // A value below 0.1, such as an unset 0, is replaced by the 3.2 default. Otherwise the
            // block's value wins and becomes TextSize.
            if (fontsize < 0.1) {
                doubleFontSize.GetProperties().SetDouble("Value", TextSize);
            } else {
                TextSize = fontsize;
            }
            // Restricts the body picker to solid bodies, then clears any selection it holds.
            SelectionAction action = SelectionAction.ClearAndEnableSpecific;
            MaskTriple[] masks = {
                new MaskTriple {
                    Type = UFConstants.UF_solid_type,
                    Subtype = 0,
                    SolidBodySubtype = UFConstants.UF_solid_body_subtype
                }
            };
            selectionBody.SetSelectionFilter(action, masks);
            selectionBody.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[] { });

            List<ColumnInfo> infos = new List<ColumnInfo>();
            infos.Add(new ColumnInfo("Name", PartCheckPointRes.Check_data_order, 200, 0));
            infos.Add(new ColumnInfo("Layer", "Layer", 70, 1));
            // Column 0 shows the order name, which OrderOnSelectcallback reads back as the order
            // number.
            this.treeManagerOrder = new TreeManager<Object>(tree_control0, PartSymmetryMannerDialog.customizeOrderKey, infos.ToArray());

            infos = new List<ColumnInfo>();
            infos.Add(new ColumnInfo("Name", PartCheckPointRes.Workstation, 160, 0));
            infos.Add(new ColumnInfo("Quantity", "Quantity", 70, 1));
            this.TreeManagerWorkpiece = new TreeManager<Object>(tree_control01, PartSymmetryMannerDialog.customizeWorkpieceKey, infos.ToArray());

            // Trees are filled only after both managers exist, because CreateOrderNode and
            // CreateWorkpieceNode use them.
            InitOrderAndWorkpiece();
            // Runs once at show time, so the WCS and tray preview match the loaded configuration
            // before the user changes anything.
            DataChanged();

        }


        private void InitOrderAndWorkpiece() {

            foreach (PartCheckDataOrder order in Data.CheckPart.PartCheckDataOrders) {
                CreateOrderNode(order);
            }

            // Each workpiece node is also registered in DictWorkPieceNode by CreateWorkpieceNode.
            foreach (KeyValuePair<int, WorkpieceData> pair in Data.CheckPart.WorkpieceDatas) {
                CreateWorkpieceNode(pair.Value);
            }
        }

        private NXOpen.BlockStyler.Node CreateOrderNode(PartCheckDataOrder o) {
            // A runtime-built object with Name and Layer properties becomes the node data, filled
            // from the order's name and layer number.
            Object nodeData = ReflectionTool.GetDynamic("OrdersNodeData", new List<String> { "Name", "Layer" });
            ReflectionTool.SetDynamicProperty(nodeData, "Name", o.OrderName);
            ReflectionTool.SetDynamicProperty(nodeData, "Layer", o.LayerNumber);
            NXOpen.BlockStyler.Node node = treeManagerOrder.CreateNode(null, root_treenode: null, nodeData: nodeData, "Mt_Check_Data", image_index: 0, true);
            return node;
        }


        /// <summary>
        /// 创建工件节点
        /// </summary>
        /// <param name="w"></param>
        /// <returns></returns>
        private Node CreateWorkpieceNode(WorkpieceData w) {
            Object nodeData = ReflectionTool.GetDynamic("WorkpiecePosNodeData", new List<String> { "Name", "Quantity" });
            ReflectionTool.SetDynamicProperty(nodeData, "Name", w.Name);
            // Quantity starts as the number of bodies stored on the workpiece; update_cb rewrites
            // column 1 when the body selection changes.
            ReflectionTool.SetDynamicProperty(nodeData, "Quantity", w.WorkpieceObjects.Count);

            NXOpen.BlockStyler.Node node = TreeManagerWorkpiece.CreateNode(root_node: null, root_treenode: null, nodeData: nodeData, "Select_Body", image_index: 0, expanded: true);
            // Dictionary.Add throws if this node is already a key, so each node is registered
            // once.
            DictWorkPieceNode.Add(node, w.Number);
            return node;
        }

        private void AddWorkpiece() {
            // Picks the lowest number from 1 to 99 not yet used by any node. For example, with W1
            // and W3 present it picks 2. If all 99 are taken, index stays 1, which is already in
            // use.
            int index = 1;
            for (int i = 1; i < 100; i++) {
                if (!DictWorkPieceNode.ContainsValue(i)) {
                    index = i;
                    break;
                }
            }

            // The new workpiece is named "W" plus its number, for example "W2", and is keyed by
            // that number.
            WorkpieceData workpieceData = new WorkpieceData("W" + index, index, Data.CheckPart);
            Data.CheckPart.WorkpieceDatas.Add(index, workpieceData);
            Node node = CreateWorkpieceNode(workpieceData);
            // The third argument true runs WorkpieceOnSelectcallback, which makes the new node
            // current and enables its pickers.
            tree_control01.SelectNode(node, true, true);
        }

        private void DeleteWorkpiece() {
            if (curWorkpieceNode != null) {
                // The number must be read from DictWorkPieceNode before the node is removed from
                // it and from the tree.
                Data.CheckPart.WorkpieceDatas.Remove(DictWorkPieceNode[curWorkpieceNode]);
                DictWorkPieceNode.Remove(curWorkpieceNode);
                tree_control01.DeleteNode(curWorkpieceNode);
                curWorkpieceNode = null;
                selectionBody.Enable = false;
                buttonCarveCharacters.Enable = false;
            }

        }

        public override int update_cb(NXOpen.BlockStyler.UIBlock block) {
            try {
                // Branches on which block raised the update; every branch then falls through to
                // DataChanged.
                if (block == doubleFontSize) {
                    TextSize = doubleFontSize.GetProperties().GetDouble("Value");
                } else if (block == selectionBody) {
                    // The current workpiece's body list is replaced by the whole selection, and
                    // its count is shown in column 1 (Quantity). This relies on a workpiece being
                    // current, since the picker is enabled only then.
                    List<TaggedObject> list = selectionBody.GetProperties()
                                                .GetTaggedObjectVector("SelectedObjects")
                                                .ToList();
                    Data.CheckPart.CurWorkpieceData.WorkpieceObjects = list;
                    this.curWorkpieceNode.SetColumnDisplayText(1, list.Count.ToString());
                } else if (block == buttonAdd) {
                    AddWorkpiece();
                } else if (block == ButtonDeleteWokpiece) {
                    DeleteWorkpiece();
                } else if (block == buttonCarveCharacters) {
                    // Column 0 holds the workpiece name, for example "W2", which is carved as text
                    // at the current TextSize.
                    string layerNumber = curWorkpieceNode.GetColumnDisplayText(0);
                    CarveCharacters.CreateCarveCharacters(new string[] { layerNumber }, TextSize);
                } else if (block == face_Side) {
                    List<TaggedObject> list = face_Side.GetProperties()
                                                .GetTaggedObjectVector("SelectedObjects")
                                                .ToList();
                    // The picker is then reset from the same list, so it shows whatever the list
                    // holds after AddDatumFace has received it.
                    Data.CheckPart.AddDatumFace(list, true);
                    face_Side.GetProperties()
                             .SetTaggedObjectVector("SelectedObjects", list.ToArray());
                } else if (block == face_Normal) {
                    List<TaggedObject> list = face_Normal.GetProperties()
                                                .GetTaggedObjectVector("SelectedObjects")
                                                .ToList();
                    Data.CheckPart.AddDatumPlans(list);
                    face_Normal.GetProperties()
                               .SetTaggedObjectVector("SelectedObjects", list.ToArray());
                } else if (block == buttonClearSelFace) {
                    // Empties both face pickers and passes empty lists to both datum calls, so the
                    // stored faces are cleared as well.
                    face_Side.GetProperties()
                             .SetTaggedObjectVector("SelectedObjects", new TaggedObject[] { });
                    face_Normal.GetProperties()
                               .SetTaggedObjectVector("SelectedObjects", new TaggedObject[] { });
                    Data.CheckPart.AddDatumFace(new List<TaggedObject>(), true);
                    Data.CheckPart.AddDatumPlans(new List<TaggedObject>());
                }
                // Runs for every block, including ones no branch handles, so the WCS and preview
                // are refreshed after any update.
                DataChanged();
            } catch (Exception ex) {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        private void DataChanged() {
            // GetEnum's int is cast back to the enum, which reverses InitDatumEnum's
            // value-to-position mapping.
            Data.CheckPart.OrderConfig.CoordinateReferencePositionType =
                                                (CoordinateReferencePositionTypeEnum)enumDatum.GetProperties().GetEnum("Value");
            Data.CheckPart.OrderConfig.ZDoesNotMove = toggleZDoesNotMove.GetProperties().GetLogical("Value");
            // The WCS is set from the config before the tray preview is redrawn.
            Data.CheckPart.SetWcs();
            Data.TrayPreview.PreView();
        }


        private void GetData() {
            // Deselects the node without running WorkpieceOnSelectcallback, so curWorkpieceNode
            // and CurWorkpieceData keep their values.
            if (curWorkpieceNode != null) {
                tree_control01.SelectNode(curWorkpieceNode, false, false);
            }
            Data.CheckPart.MouldId = stringMouldId.GetProperties().GetString("Value");
            Data.CheckPart.PartId = stringPartId.GetProperties().GetString("Value");
            Data.CheckPart.CheckType = stringPartOrder.GetProperties().GetString("WideValue");
        }

        /// <summary>
        /// 排序
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <param name="Selected"></param>
        public void OrderOnSelectcallback(Tree tree, NXOpen.BlockStyler.Node node, Int32 columnID, bool Selected) {
            // On deselection the order field shows CheckType again and becomes editable, and the
            // loaded check bill is dropped.
            if (!Selected) {
                stringPartOrder.GetProperties().SetString("WideValue", Data.CheckPart.CheckType);
                stringPartOrder.GetProperties().SetLogical("Enable", true);
                Data.CheckPart.CurrentPartCheckBill = null;
                Data.CheckPart.IsLoadPoint = false;
            } else {
                // Looks for check data whose CheckType equals the order text, then falls back to
                // PartId plus the order text. For example, PartId "P1" and order "A" tries "A" and
                // then "P1A". The first match becomes the current bill; if nothing matches, the
                // bill and IsLoadPoint keep their earlier values.
                string orderNumber = node.GetColumnDisplayText(0);
                string selCheckType = Data.CheckPart.PartId + orderNumber;
                if (Data.CheckPart.PartCheckDatas != null && Data.CheckPart.PartCheckDatas.Count > 0) {
                    var list =
                        Data.CheckPart.PartCheckDatas.Where(pd => pd.CheckType == orderNumber).ToList();
                    if (list.Count < 1) {
                        list = Data.CheckPart.PartCheckDatas.Where(pd => pd.CheckType == selCheckType).ToList();
                    }
                    if (list.Count > 0) {
                        PartCheckData pcd = list.First();
                        Data.CheckPart.CurrentPartCheckBill = new PartCheckBill() { PartCheckData = pcd };
                        Data.CheckPart.IsLoadPoint = true;
                    }
                }
                stringPartOrder.GetProperties().SetString("WideValue", orderNumber);
                stringPartOrder.Enable = false;
                // When ReadTrayConfig returns false, the datum controls are not refreshed and
                // DataChanged is not run.
                if(!Data.CheckPart.ReadTrayConfig())
                    return;
                BeforeOrderSelect();
            }
        }

        private void BeforeOrderSelect() {
            // The config just read is pushed into the enum and toggle, and DataChanged then writes
            // it straight back and refreshes the preview.
            enumDatum.GetProperties().SetEnum("Value", (int)Data.CheckPart.OrderConfig.CoordinateReferencePositionType);
            toggleZDoesNotMove.GetProperties().SetLogical("Value", Data.CheckPart.OrderConfig.ZDoesNotMove);
            DataChanged();
        }





        /// <summary>
        /// 工件摆放
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <param name="Selected"></param>
        public void WorkpieceOnSelectcallback(Tree tree, NXOpen.BlockStyler.Node node, Int32 columnID, bool Selected) {
            if (Selected) {
                curWorkpieceNode = node;
                // Goes from node to number to WorkpieceData; the dictionary indexer throws
                // KeyNotFoundException for a node that was never registered.
                Data.CheckPart.CurWorkpieceData = Data.CheckPart.WorkpieceDatas[DictWorkPieceNode[curWorkpieceNode]];
                ButtonDeleteWokpiece.Enable = true;
                buttonCarveCharacters.Enable = true;
                selectionBody.Enable = true;
                face_Side.Enable = true;
                face_Normal.Enable = true;
                // Shows the bodies already stored on this workpiece in the body picker.
                selectionBody.GetProperties().SetTaggedObjectVector("SelectedObjects", Data.CheckPart.CurWorkpieceData.WorkpieceObjects.ToArray());
                // Focus goes to the body picker when the workpiece has no bodies yet, or when it
                // already has at least one datum plane and at least two side faces; otherwise it
                // goes to the normal-face picker.
                if (Data.CheckPart.CurWorkpieceData.WorkpieceObjects.Count == 0 || (Data.CheckPart.CurWorkpieceData.DatumPlaneTags.Count > 0 && Data.CheckPart.CurWorkpieceData.DatumSideTags.Count > 1)) {
                    selectionBody.Focus();
                } else {
                    face_Normal.Focus();
                }
                PreparedWorkpiece();
            } else {
                // Clears the current workpiece and disables every control that needs one.
                curWorkpieceNode = null;
                Data.CheckPart.CurWorkpieceData = null;
                ButtonDeleteWokpiece.Enable = false;
                buttonCarveCharacters.Enable = false;
                selectionBody.Enable = false;
                face_Side.Enable = false;
                face_Normal.Enable = false;
            }
        }

        /// <summary>
        /// 准备工件摆放关联数据
        /// </summary>
        private void PreparedWorkpiece() {
            List<TaggedObject> sideTags = new List<TaggedObject>();
            List<TaggedObject> normalTags = new List<TaggedObject>();
            // Each stored datum tag is resolved back to its object with NXObjectManager.Get and
            // passed to AddDatumFace, here without the second argument that update_cb passes, and
            // to AddDatumPlans.
            if (Data.CheckPart.CurWorkpieceData != null) {
                WorkpieceData wp = Data.CheckPart.CurWorkpieceData;
                foreach (NXOpen.Tag sideTag in wp.DatumSideTags) {
                    sideTags.Add(NXObjectManager.Get(sideTag));
                }
                foreach (NXOpen.Tag normalTag in wp.DatumPlaneTags) {
                    normalTags.Add(NXObjectManager.Get(normalTag));
                }
                Data.CheckPart.AddDatumFace(sideTags);
                Data.CheckPart.AddDatumPlans(normalTags);
            }
            // With no current workpiece, both lists stay empty and both face pickers are cleared.
            face_Side.GetProperties().SetTaggedObjectVector("SelectedObjects", sideTags.ToArray());
            face_Normal.GetProperties().SetTaggedObjectVector("SelectedObjects", normalTags.ToArray());
        }
        #endregion


    }
}
