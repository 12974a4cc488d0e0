/*
 * Presents an NX Block Styler dialog for post-processing setup. One tree shows a part's program
 * bills, groups, programs and CAM operations, a second shows the configured machine templates, and
 * the user's choices are written back into Data. initialize_cb binds the dialog blocks and hooks
 * the tree callbacks, dialogShown_cb builds both trees and loads the option toggles, and update_cb
 * routes each changed block into Data or into an edit routine. Four dictionaries link tree nodes
 * to model objects, so checking a node updates the matching Selected flag. Data must be assigned
 * before the dialog is shown.
 */
using System.Collections.Generic;
using NXOpen.BlockStyler;
using ValvaNia.Utils;
using System;
using ValvaNia.Base;
using GalnoZo.Config;
using ValvaNia.ElectrodeDrawing;
using NXOpen;
using DormeTia.Config;
using System.Linq;
using ValvaNia.Entity;
using GalnoZo;
using System.Reflection;

namespace ValvaNia.PostProcess
{
    public class PostProcessDialog : DialogBase
    {
        /// <summary>
        /// Passed to TreeManager together with the program tree; the column layout saved by
        /// SaveColumnLayout in apply_cb and Cancel_cb goes through the manager created with this
        /// key.
        /// </summary>
        public const string  customizeKey= "PostProcessDialog-TreeControl";
        /// <summary>
        /// Created in LoadData; it stays null until LoadData runs, and the null-conditional calls
        /// on it then skip their work instead of throwing.
        /// </summary>
        public ValvaNia.Base.TreeManager<object> treeManager;
        /// <summary>
        /// Dialog layout bytes and label resources loaded by DialogBase; every block ID looked up
        /// in initialize_cb has to exist in this layout.
        /// </summary>
        protected  override byte[] DlxResource => PelvaLio.Properties.Resources.PostProcessDialog;
        protected override System.Resources.ResourceManager DlxLableResource => PostProcessRes.ResourceManager;

        /// <summary>
        /// Captured once in the constructor, while LoadMachineTree, LoadOptions and
        /// UpdatePackageOptions read ConfigData.Config directly each time they run.
        /// </summary>
        private SystemConfig systemConfig;
        public PostProcessData Data { get; set; }

        #region ClassMember
        /// <summary>
        /// Program nodes mapped to their PostNXObject; the operation leaves beneath them are kept
        /// in no dictionary.
        /// </summary>
        private Dictionary<NXOpen.BlockStyler.Node, PostNXObject> programNodes;
        /// <summary>
        /// Group nodes mapped to their group object. For electrode parts each group has its own
        /// node; for other parts the bill node itself is the key, so that node is also present in
        /// BillNodes.
        /// </summary>
        private Dictionary<NXOpen.BlockStyler.Node, GroupPostNXObject> groupNodes;
        /// <summary>
        /// Top-level bill nodes mapped to their PostBill; EditWorkpieceRemark and SpecifyZDatum act
        /// only on nodes found here.
        /// </summary>
        private Dictionary<NXOpen.BlockStyler.Node, PostBill> billNodes;
        /// <summary>
        /// Machine template nodes; the root node of the machine tree is never added, so
        /// SaveMachines never sees it.
        /// </summary>
        private Dictionary<NXOpen.BlockStyler.Node, MachineTemplate> machineNodes;
        private ScrolledWindow scrolledWindow;
        private Tree programTree;
        private Button buttonWorkpieceRemark;
        private Button buttonSpecifyZdatum;
        private Button buttonProgramRemark;
        private ScrolledWindow scrolledWindow1;
        private StringBlock stringTemplate;
        private Table table;
        private Toggle toggleShopDocumentation;
        private Separator separator0;
        private Table table1;
        private Toggle toggleGougeCheck;
        private Toggle toggleToolCollisionCheck;
        private Toggle togglePackage;
        private Toggle toggleDeleteFileAfterCompleted;
        private Toggle toggleUpload;
        private Tree machineTree;
        /// <summary>
        /// Node last reported as selected by OnSelectcallback, or null after a deselect.
        /// </summary>
        private NXOpen.BlockStyler.Node selectedNode;


        private Dictionary<NXOpen.BlockStyler.Node, PostNXObject> ProgramNodes
        {
            get => programNodes;
            set => programNodes = value;
        }

        private Dictionary<NXOpen.BlockStyler.Node, GroupPostNXObject> GroupNodes
        {
            get => groupNodes;
            set => groupNodes = value;
        }

        private Dictionary<NXOpen.BlockStyler.Node, PostBill> BillNodes
        {
            get => billNodes;
            set => billNodes = value;
        }

        private Dictionary<NXOpen.BlockStyler.Node, MachineTemplate> MachineNodes
        {
            get => machineNodes;
            set => machineNodes = value;
        }

        private NXOpen.BlockStyler.Node SelectedNode
        {
            get => selectedNode;
            set => selectedNode = value;
        }

        #endregion

        /// <summary>
        /// The four node maps start empty and are filled when the dialog is shown.
        /// </summary>
        public PostProcessDialog()
        {
            systemConfig = ConfigData.Config;
            programNodes = new Dictionary<NXOpen.BlockStyler.Node, PostNXObject>();
            groupNodes = new Dictionary<NXOpen.BlockStyler.Node, GroupPostNXObject>();
            billNodes = new Dictionary<NXOpen.BlockStyler.Node, PostBill>();
            machineNodes = new Dictionary<NXOpen.BlockStyler.Node, MachineTemplate>();
        }

        #region 加载数据
        /// <summary>
        /// 设置列样式
        /// </summary>
        private void LoadData()
        {
            // The first argument of each column matches a property name set on the node data
            // objects in LoadProgramTree. The index is what other code writes to: column 3 takes
            // workpiece remarks and program remarks, and column 4 takes the Z datum marker, so
            // reordering columns means changing those indices as well.
            List<ColumnInfo> columns = new List<ColumnInfo>();
            columns.Add(new ColumnInfo("Name", "Name", 200, 0));
            columns.Add(new ColumnInfo("Geometry", "Geometry", 120, 1));
            columns.Add(new ColumnInfo("Type", "Type", 100, 2));
            columns.Add(new ColumnInfo("WorkpieceRemark", PostProcessRes.Workpiece_Setting_Remark, 150, 3));
            columns.Add(new ColumnInfo("DatumPlane", "Datum plane", 120, 4));
            // treeManager has to exist before LoadProgramTree, which creates every program node
            // through it.
            treeManager = new TreeManager<object>(programTree, customizeKey, columns.ToArray());

            //准备数据绑定
            LoadProgramTree(Data.PostPart);
            // Column 1 of the machine tree receives each template's PostName in LoadMachineTree.
            machineTree.InsertColumn(0, "Name", 140);
            machineTree.InsertColumn(1, PostProcessRes.Post_name, 160);
            //加载机床树
            LoadMachineTree();
        }

        /// <summary>
        /// Builds the program tree from postPart in up to four levels: one node per bill, one node
        /// per group only for electrode parts, one node per program, and one leaf per CAM operation
        /// with the "cam" icon. Each bill, group and program node starts in state 2 or 1 from its
        /// object's Selected flag and is recorded in the matching dictionary.
        /// </summary>
        private void LoadProgramTree(PostPart postPart)
        {
            foreach (var it in postPart.PostBills)
            {
                //创建一级节点
                object _node_data = ReflectionTool.GetDynamic("BillNodeData", new List<string>() { "Name", "Geometry", "Type", "WorkpieceRemark", "DatumPlane" });
                // Each node carries a dynamic object whose property names match the column keys
                // from LoadData, with empty strings for the columns not used at this level.
                ReflectionTool.SetDynamicProperty(_node_data, "Name", it.BillName);
                ReflectionTool.SetDynamicProperty(_node_data, "Geometry", it.MCSName);
                // The Type column of a bill shows the electrode or the part label, decided once
                // for the whole part by postPart.IsElectorde.
                ReflectionTool.SetDynamicProperty(_node_data, "Type", postPart.IsElectorde ? PostProcessRes.Electrode : PostProcessRes.Part);
                ReflectionTool.SetDynamicProperty(_node_data, "WorkpieceRemark", "");
                ReflectionTool.SetDynamicProperty(_node_data, "DatumPlane", "");
                // Created with no parent, so the bill is a top-level node and RootOf returns it
                // for every node beneath.
                Node tmp_bill_node = treeManager?.CreateNode(null, null, _node_data, 
                    "Mt_Program_Group", 0, true);
                
                //记住该节点
                if (tmp_bill_node != null)
                {
                    BillNodes.Add(tmp_bill_node, it);
                    // State 2 stands for a checked item and 1 for an unchecked one throughout both
                    // trees.
                    if (it.Selected)
                        tmp_bill_node.SetState(2);
                    else
                        tmp_bill_node.SetState(1);

                    // Fills column 3 of the bill with its X, Y and Z workpiece setting names.
                    ShowWorkpieceRemark(it.WorkpieceRemarkData, tmp_bill_node);
                    tmp_bill_node.Expand(Node.ExpandOption.Expand);
                }
                //节点数据    	
                foreach (var group in it.GroupPostNXObjects)
                {
                    // For non-electrode parts no group level is shown: groupNode stays the bill
                    // node and programs hang directly under it.
                    Node groupNode = tmp_bill_node;
                    if (postPart.IsElectorde)
                    {
                        object group_node_data = ReflectionTool.GetDynamic("GroupPostNodeData", new List<string>() { "Name", "Geometry", "Type", "WorkpieceRemark", "DatumPlane" });
                        ReflectionTool.SetDynamicProperty(group_node_data, "Name", group.ProgramGroupName);
                        ReflectionTool.SetDynamicProperty(group_node_data, "Geometry", "");
                        ReflectionTool.SetDynamicProperty(group_node_data, "Type", group.PostBillType.ToString());
                        ReflectionTool.SetDynamicProperty(group_node_data, "WorkpieceRemark", "");
                        ReflectionTool.SetDynamicProperty(group_node_data, "DatumPlane", "");
                        groupNode = treeManager?.CreateNode(tmp_bill_node, null, group_node_data, 
                            "Mt_Program_Group", 0, true);
                        if (groupNode != null)
                        {
                            if (group.Selected)
                                groupNode.SetState(2);
                            else
                                groupNode.SetState(1);
                            GroupNodes.Add(groupNode, group);
                        }
                    }
                    else
                    {
                        // Dictionary.Add throws on a key already present, so using the bill node
                        // as key here only works for a bill that has one group.
                        GroupNodes.Add(groupNode, group);
                    }

                    // Program nodes are placed under the group node for electrode parts and under
                    // the bill node otherwise.
                    foreach (var postObject in group.PostNXObjects)
                    {
                        object prog_node_data = ReflectionTool.GetDynamic("ProgNodeData", new List<string>() { "Name", "Geometry", "Type", "WorkpieceRemark", "DatumPlane" });
                        ReflectionTool.SetDynamicProperty(prog_node_data, "Name", postObject.ProgramGroupName);
                        ReflectionTool.SetDynamicProperty(prog_node_data, "Geometry", "");
                        ReflectionTool.SetDynamicProperty(prog_node_data, "Type", postObject.ProgramType);
                        // Program remarks go into column 3, the same column the bill uses for its
                        // workpiece remark.
                        ReflectionTool.SetDynamicProperty(prog_node_data, "WorkpieceRemark", postObject.Remarks);
                        ReflectionTool.SetDynamicProperty(prog_node_data, "DatumPlane", "");

                        Node progNode = treeManager?.CreateNode(groupNode, null, prog_node_data, 
                            "Mt_Program_Group", 0, true);
                        if (progNode != null)
                        {
                            if (postObject.Selected)
                                progNode.SetState(2);
                            else
                                progNode.SetState(1);

                            ProgramNodes.Add(progNode, postObject);
                            // Operation leaves get the "cam" icon, which SetProgramNodeState
                            // checks to leave them out of check-state changes.
                            foreach (NXOpen.CAM.CAMObject camObject in postObject.NXObjects)
                            {
                                object cam_node_data = ReflectionTool.GetDynamic("OperNodeData", new List<string>() { "Name", "Geometry", "Type", "WorkpieceRemark", "DatumPlane" });
                                ReflectionTool.SetDynamicProperty(cam_node_data, "Name", camObject.Name);
                                ReflectionTool.SetDynamicProperty(cam_node_data, "Geometry", "");
                                ReflectionTool.SetDynamicProperty(cam_node_data, "Type", postObject.ProgramType);
                                ReflectionTool.SetDynamicProperty(cam_node_data, "WorkpieceRemark", "");
                                ReflectionTool.SetDynamicProperty(cam_node_data, "DatumPlane", "");

                                Node camNode = treeManager?.CreateNode(progNode, null, cam_node_data, "cam", 0, true);
                            }
                        }
                    }
                }
            }
            // Selects the first key of BillNodes when any bill was added; with no bills nothing is
            // selected.
            if (BillNodes.Count > 0)
            {
                programTree.SelectNode(BillNodes.Keys.First(), true, true);
            }
        }

        /// <summary>
        /// 加载机床树
        /// </summary>
        private void LoadMachineTree()
        {
            //准备数据绑定
            MachineNodes.Clear();
            // MachineNodes is cleared just before this, so repeated loads add no duplicate keys.
            // The root is labelled with the machine resource string and is not stored in the map.
            Node rootNode = machineTree.CreateNode(PostProcessRes.Machine);
            rootNode.DisplayIcon = "machine_library";
            rootNode.SelectedIcon = "machine_library";
            machineTree.InsertNode(rootNode, null, null, Tree.NodeInsertOption.Last);
            // The root starts unchecked whatever the state of its children.
            rootNode.SetState(1);
            rootNode.Expand(Node.ExpandOption.Expand);

            foreach (var it in ConfigData.Config.MachineTemplates)
            {
                Node machineNode = machineTree.CreateNode(it.Name);
                machineNode.DisplayIcon = "machine_control";
                machineNode.SelectedIcon = "machine_control";
                machineTree.InsertNode(machineNode, rootNode, null, Tree.NodeInsertOption.Last);
                machineNode.SetColumnDisplayText(1, it.PostName);
                // A template starts checked when Data.Machines already contains it, so earlier
                // choices reappear.
                if (Data.Machines.Contains(it))
                    machineNode.SetState(2);
                else
                    machineNode.SetState(1);
                MachineNodes.Add(machineNode, it);
            }
            machineTree.SelectNode(rootNode, true, true);
        }

        /// <summary>
        /// 处理开关，TXT，枚举
        /// </summary>
        private void LoadOptions()
        {
            // The template box shows the configured default name; Data.Template changes only when
            // the user edits this block in update_cb.
            stringTemplate.GetProperties().SetString("Value", systemConfig.DefaultProgramBillTemplateName);
            toggleGougeCheck.GetProperties().SetLogical("Value", Data.GougeCheck);
            toggleToolCollisionCheck.GetProperties().SetLogical("Value", Data.ToolCollisionCheck);
            toggleShopDocumentation.GetProperties().SetLogical("Value", Data.ShopDocumentation);
            togglePackage.GetProperties().SetLogical("Value", Data.Package);
            toggleDeleteFileAfterCompleted.GetProperties().SetLogical("Value", Data.DeleteFileAfterCompleted);

            // When the configuration demands upload, the upload toggle is forced on and locked;
            // otherwise its enablement follows the package option.
            if (ConfigData.Config.UploadElectrodeData)
            {
                toggleUpload.GetProperties().SetLogical("Value", true);
                toggleUpload.GetProperties().SetLogical("Enable", false);
            }
            else
            {
                UpdatePackageOptions();
            }

            // Data.UpLoad is read back from the toggle, so it matches what is displayed, including
            // the forced value.
            Data.UpLoad = toggleUpload.GetProperties().GetLogical("Value");
        }

        /// <summary>
        /// Delete-after-completion and upload are offered only while packaging is on; even then,
        /// upload stays disabled when the configuration forces it.
        /// </summary>
        private void UpdatePackageOptions()
        {
            if (Data.Package)
            {
                toggleDeleteFileAfterCompleted.Enable = true;
                toggleUpload.Enable = !ConfigData.Config.UploadElectrodeData;
            }
            else
            {
                toggleDeleteFileAfterCompleted.Enable = false;
                toggleUpload.Enable = false;
            }
        }


        /// <summary>
        /// 加载工件设置备注数据
        /// </summary>
        private void ShowWorkpieceRemark(WorkpieceSettingRemarkData remarkData, NXOpen.BlockStyler.Node b)
        {
            // Builds the column-3 text by finding, through reflection, the enum field named by
            // each setting and taking its display name. For settings shown as A, B and C the
            // column reads X:A,Y:B,Z:C.
            Type types_xy = typeof(WorkpieceSettingXYTypeEnum);
            Type types_z = typeof(WorkpieceSettingZTypeEnum);
            List<string> texts = new List<string>();
            // X and Y both use the XY enum type, while Z uses its own.
            texts.Add("X:" + PubClass.GetItemDispName(types_xy.GetField(remarkData.WorkpieceSettingXType.ToString())));
            texts.Add("Y:" + PubClass.GetItemDispName(types_xy.GetField(remarkData.WorkpieceSettingYType.ToString())));
            texts.Add("Z:" + PubClass.GetItemDispName(types_z.GetField(remarkData.WorkpieceSettingZType.ToString())));

            b.SetColumnDisplayText(3, string.Join(",", texts));
        }


        #endregion

        #region 机床

        /// <summary>
        /// Rebuilds Data.Machines from scratch with the template of each machine node in state 2;
        /// machines left unchecked drop out.
        /// </summary>
        private void SaveMachines()
        {
            Data.Machines.Clear();
            foreach (var it in MachineNodes)
            {
                if (it.Key.GetState() == 2)
                    Data.Machines.Add(it.Value);
            }
        }

        #endregion

        #region 覆写函数


        //------------------------------------------------------------------------------
        // Overridden by applications.
        //            
        // Overridden base method, which will be called by styler framework when user		
        // clicks on Ok button of dialog.		
        //------------------------------------------------------------------------------			
        public override int apply_cb()
        {
            #region 保存机床
            // Machine choices reach Data only on OK, whereas program-tree Selected flags are
            // written immediately by the state-change handlers.
            SaveMachines();
            #endregion

            #region 保存树列宽
            // Column widths of the program tree are saved whether the dialog ends with OK or
            // Cancel.
            treeManager?.SaveColumnLayout(true);
            #endregion

            return 0;
        }

        //------------------------------------------------------------------------------		
        // Overridden by applications.		
        // Overridden base method, which will be called by styler frame work when user		
        // clicks on Cancel button of dialog.		
        //------------------------------------------------------------------------------			
        public override int Cancel_cb()
        {
            #region 保存树列宽
            treeManager?.SaveColumnLayout(true);
            #endregion

            #region 清空缓存
            // Data.Machines keeps its earlier content because SaveMachines is not called here, but
            // Selected flags already changed in the program tree are not reset.
            ProgramNodes.Clear();
            GroupNodes.Clear();
            BillNodes.Clear();
            MachineNodes.Clear();
            #endregion

            return base.Cancel_cb();
        }

        //------------------------------------------------------------------------------		
        // Overridden by applications		
        // Overridden base method, which will be called by styler framework when Styler		
        // dialog is shown		
        //------------------------------------------------------------------------------			
        public override void dialogShown_cb()
        {
            // Both trees and all option values are filled only here, after initialize_cb has bound
            // the blocks they use.
            LoadData();
            LoadOptions();
        }

        #region 加载控件
        //------------------------------------------------------------------------------		
        // Overridden by applications		
        // Overridden base method, which will be called by styler framework when Styler		
        // dialog is initialized		
        //------------------------------------------------------------------------------			
        public override void initialize_cb()
        {
            try
            {
                // Each string is a block ID in the dialog layout. A block of another type makes
                // the cast throw, the catch shows the exception, and the remaining fields stay
                // unassigned.
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                programTree = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                buttonWorkpieceRemark = (Button)theDialog.TopBlock.FindBlock("buttonWorkpieceRemark");
                buttonSpecifyZdatum = (Button)theDialog.TopBlock.FindBlock("buttonSpecifyZdatum");
                buttonProgramRemark = (Button)theDialog.TopBlock.FindBlock("buttonProgramRemark");
                scrolledWindow1 = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
                stringTemplate = (StringBlock)theDialog.TopBlock.FindBlock("stringTemplate");
                table = (Table)theDialog.TopBlock.FindBlock("table");
                toggleShopDocumentation = (Toggle)theDialog.TopBlock.FindBlock("toggleShopDocumentation");
                separator0 = (Separator)theDialog.TopBlock.FindBlock("separator0");
                table1 = (Table)theDialog.TopBlock.FindBlock("table1");
                toggleGougeCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleGougeCheck");
                toggleToolCollisionCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleToolCollisionCheck");
                togglePackage = (Toggle)theDialog.TopBlock.FindBlock("togglePackage");
                toggleDeleteFileAfterCompleted = (Toggle)theDialog.TopBlock.FindBlock("toggleDeleteFileAfterCompleted");
                toggleUpload = (Toggle)theDialog.TopBlock.FindBlock("toggleUpload");
                machineTree = (Tree)theDialog.TopBlock.FindBlock("tree_control01");

                //绑定Nc程序名模板
                List<string> templateNames = new List<string>();
                // The list offers every configured template name; update_cb maps the chosen name
                // back to its config.
                foreach (ProgramBillTemplateConfig it in systemConfig.ProgramBillTemplateConfigs)
                {
                    templateNames.Add(it.Name);
                }
                stringTemplate.GetProperties().SetStrings("ListItems", templateNames.ToArray());

                // Selection drives the bill buttons, and check-state changes on either tree go to
                // the handlers below.
                programTree.SetOnSelectHandler(OnSelectcallback);
                programTree.SetOnStateChangeHandler(OnProgramTreeStateChange);
                machineTree.SetOnStateChangeHandler(OnMachineTreeStateChange);

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        #endregion

        #region 勾选状态
        /// <summary>
        /// Changes the check state of the toggled node, or of all selected nodes when the toggled
        /// node is part of the selection. The new state flips the node's state as read here: 1
        /// becomes 2 and any other value becomes 1. The state argument is not used.
        /// </summary>
        private void OnProgramTreeStateChange(Tree tree, Node node, int state)
        {
            Node[] selectedNodes = tree.GetSelectedNodes();
            // Toggling a node outside the current selection selects that node and empties the
            // local list, so only that node is changed.
            if (selectedNodes.Length != 0 && !selectedNodes.Contains(node))
            {
                tree.SelectNode(node, true, true);
                selectedNodes = new Node[0];
            }

            Node rootNode = RootOf(node);

            bool check = node.GetState() == 1;
            int newState = check ? 2 : 1;
            if (selectedNodes.Length != 0)
            {
                foreach (Node selected in selectedNodes)
                {
                    selected.SetState(newState);
                    // Each selected node propagates from its own root, since a selection may span
                    // several bills.
                    SetProgramNodeState(selected, newState, RootOf(selected));
                }
            }
            else
            {
                SetProgramNodeState(node, newState, rootNode);
            }
        }

        private static Node RootOf(Node node)
        {
            while (node.ParentNode != null)
            {
                node = node.ParentNode;
            }
            return node;
        }

        /// <summary>
        /// Applies a state to a program-tree node and its descendants, skipping operation leaves.
        /// Checking a node also checks its bill and group ancestors, while unchecking leaves
        /// ancestors unchanged. The Selected flag of the bound bill, group or program follows the
        /// new state.
        /// </summary>
        private void SetProgramNodeState(Node node, int state, Node rootNode)
        {
            if (node.DisplayIcon == "cam")
                return;

            node.SetState(state);
            bool selected = state == 2;
            if (selected)
                SelectParentNodes(node, selected);

            // A non-electrode bill node sits in both BillNodes and GroupNodes, so both its
            // PostBill and its group get the flag.
            if (BillNodes.ContainsKey(node))
                BillNodes[node].Selected = selected;
            if (GroupNodes.ContainsKey(node))
                GroupNodes[node].Selected = selected;
            if (ProgramNodes.ContainsKey(node))
                ProgramNodes[node].Selected = selected;

            // Recursion continues only from the root or from a direct child of the root. For an
            // electrode bill, unchecking reaches its groups and their programs but stops at the
            // programs; for other bills it goes from bill to programs to operation leaves, which
            // return at once.
            for (Node child = node.FirstChildNode; child != null; child = child.NextSiblingNode)
            {
                if (node.ParentNode == rootNode || child.ParentNode == rootNode)
                    SetProgramNodeState(child, state, rootNode);
            }
        }

        /// <summary>
        /// Walks from the node up to the top-level node, setting state 2 and the Selected flag on
        /// every bill or group node met; program nodes on the way are left as they are.
        /// </summary>
        private void SelectParentNodes(Node node, bool selected)
        {
            if (BillNodes.ContainsKey(node))
            {
                BillNodes[node].Selected = selected;
                node.SetState(2);
            }
            if (GroupNodes.ContainsKey(node))
            {
                GroupNodes[node].Selected = selected;
                node.SetState(2);
            }

            Node parent = node.ParentNode;
            if (parent != null)
                SelectParentNodes(parent, selected);
        }

        /// <summary>
        /// Uses the same selection rule and state flip as OnProgramTreeStateChange, applied to the
        /// machine tree.
        /// </summary>
        private void OnMachineTreeStateChange(Tree tree, Node node, int state)
        {
            Node[] selectedNodes = tree.GetSelectedNodes();
            if (selectedNodes.Length != 0 && !selectedNodes.Contains(node))
            {
                tree.SelectNode(node, true, true);
                selectedNodes = new Node[0];
            }

            bool check = node.GetState() == 1;
            int newState = check ? 2 : 1;
            if (selectedNodes.Length != 0)
            {
                foreach (Node selected in selectedNodes)
                {
                    selected.SetState(newState);
                    SetMachineNodeState(selected, newState, tree.RootNode);
                }
            }
            else
            {
                SetMachineNodeState(node, newState, tree.RootNode);
            }
        }

        /// <summary>
        /// Only the root passes its state down, because a child is recursed into only when its
        /// parent is the tree root. Checking the root sets every machine, checking one machine sets
        /// only that machine, and the root is never updated from its children.
        /// </summary>
        private void SetMachineNodeState(Node node, int state, Node rootNode)
        {
            node.SetState(state);
            for (Node child = node.FirstChildNode; child != null; child = child.NextSiblingNode)
            {
                if (child.ParentNode == rootNode)
                    SetMachineNodeState(child, state, rootNode);
            }
        }
        #endregion

        #region 勾选事件
        /// <summary>
        /// Enables the workpiece remark and Z datum buttons only while a bill node is selected; any
        /// other node, or a deselect, disables them.
        /// </summary>
        public void OnSelectcallback(Tree tree, Node node, System.Int32 columnID, System.Boolean Selected)
        {
            SelectedNode = node;
            if (Selected)
                SelectedNode = node;
            else
                SelectedNode = null;

            if (Selected && BillNodes.ContainsKey(node))
            {
                buttonWorkpieceRemark.Enable = true;
                buttonSpecifyZdatum.Enable = true;
            }
            else
            {
                buttonWorkpieceRemark.Enable = false;
                buttonSpecifyZdatum.Enable = false;
            }
        }
        #endregion



        //------------------------------------------------------------------------------		
        // Overridden by applications.		
        // Overridden base method, which will be called by styler frame work when user		
        // change some values in dialog. This method will take the block id as argument	
        // so application developer will get to know which UI item has been changed. 	
        // Changed UI item values can also get from this method.		
        //------------------------------------------------------------------------------			  
        public override int update_cb(UIBlock block)
        {
            try
            {
                // Each branch compares the changed block by reference with the fields bound in
                // initialize_cb.
                if (block == buttonWorkpieceRemark)
                {
                    #region 设置工件设置和备注
                    EditWorkpieceRemark();
                    #endregion
                }
                else if (block == buttonSpecifyZdatum)
                {
                    #region 设置Z向基准面
                    SpecifyZDatum();
                    #endregion
                }
                else if (block == buttonProgramRemark)
                {
                    #region 编辑备注
                    // After the remark dialog closes, column 3 of each program node is refreshed
                    // from its Remarks.
                    ProgramRemarkDialog.EditRemark(Data);
                    foreach (var it in ProgramNodes)
                    {
                        it.Key.SetColumnDisplayText(3, it.Value.Remarks);
                    }
                    #endregion
                }
                else if (block == stringTemplate)
                {
                    #region 程序单模板
                    string templateName = stringTemplate.GetProperties().GetString("Value");

                    // Every config is compared, so when names repeat the last match wins.
                    foreach (ProgramBillTemplateConfig it in systemConfig.ProgramBillTemplateConfigs)
                    {
                        if (it.Name == templateName)
                            Data.Template = it;
                    }

                    // With no match, Data.Template keeps any earlier value and falls back to the
                    // default template only when it is still null.
                    if (Data.Template == null)
                    {
                        Data.Template = systemConfig.DefaultProgramBillTemplate;
                    }
                    #endregion
                }
                else if (block == toggleToolCollisionCheck)
                {
                    #region 刀路碰撞检查
                    Data.ToolCollisionCheck = toggleToolCollisionCheck.GetProperties().GetLogical("Value");
                    #endregion
                }
                else if (block == toggleShopDocumentation)
                {
                    #region 车间文件
                    Data.ShopDocumentation = toggleShopDocumentation.GetProperties().GetLogical("Value");
                    #endregion
                }
                else if (block == toggleGougeCheck)
                {
                    #region 过切检查
                    Data.GougeCheck = toggleGougeCheck.GetProperties().GetLogical("Value");
                    #endregion
                }
                else if (block == togglePackage)
                {
                    #region 打包
                    Data.Package = togglePackage.GetProperties().GetLogical("Value");
                    // Refreshes which dependent toggles can be used.
                    UpdatePackageOptions();
                    #endregion
                }
                else if (block == toggleDeleteFileAfterCompleted)
                {
                    #region 打包并后删除原始文件
                    Data.DeleteFileAfterCompleted = toggleDeleteFileAfterCompleted.GetProperties().GetLogical("Value");
                    #endregion
                }
                else if (block == toggleUpload)
                {
                    #region 上传
                    Data.UpLoad = toggleUpload.GetProperties().GetLogical("Value");
                    #endregion
                }

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Returns 0 in every case, including after an exception was shown.
            return 0;
        }

        /// <summary>
        /// 设置工件设置和备注
        /// </summary>
        private void EditWorkpieceRemark()
        {
            // Does nothing unless a bill node is selected; the buttons follow the same rule, and
            // the check repeats it here.
            if (SelectedNode == null || !BillNodes.ContainsKey(SelectedNode))
                return;

            WorkpieceSettingRemarkData workpieceSettingRemarkData = BillNodes[SelectedNode].WorkpieceRemarkData;
            // The bill's remark data object is passed in, and column 3 is redrawn from that same
            // object afterwards, so changes SettingShow makes to it appear in the tree.
            WorkpieceSettingRemark.SettingShow(workpieceSettingRemarkData);
            ShowWorkpieceRemark(workpieceSettingRemarkData, SelectedNode);

        }

        /// <summary>
        /// 设置Z向基准面
        /// </summary>
        private void SpecifyZDatum()
        {
            if (SelectedNode == null || !BillNodes.ContainsKey(SelectedNode))
                return;

            // A null result from the point picker leaves the bill's earlier point and column 4
            // unchanged.
            double[] point = SelectPointTools.PointSubfunction(ToolsRes.Select_the_point_of_the_Z_datum_plane);
            if (point != null)
            {
                // The picked coordinates are stored on the bill, while column 4 shows only a
                // marker text and not the coordinates.
                BillNodes[SelectedNode].ZDatumPoint = point;
                SelectedNode.SetColumnDisplayText(4, ElectrodeDrawingRes.Mt_Specify);
            }
        }

        #endregion
    }
}
