/*
 * Runs an NX Open Block Styler dialog where the user chooses which program bills, groups and
 * programs of a part to post-process, which configured machines to post to, and which
 * template-driven options to apply. When the dialog is shown, it builds two trees: a program tree
 * (bill, then group for electrodes, then program, then operation) and a machine tree. Dictionaries
 * map tree nodes back to data objects, so check changes and context-menu actions write straight
 * into the shared PostProcessData. update_cb copies each control change into Data. apply_cb reads
 * the machine checks, saves remarks as NX attributes, validates the selection, and resolves and
 * creates the output folder. It returns 1 to keep the dialog open when a check fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using GalnoZo.Config;
using DormeTia.Config;
using ValvaNia.Base;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Entity;
using ValvaNia.SelectObject;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.Features;
using NXOpen.UF;
using NXOpen.Utilities;

namespace ValvaNia.PostProcess;


public class PostProcessDialog : DialogBase
{
    /// <summary>
    /// Key passed to TreeManager for the program tree's saved column layout; SaveColumnLayout on
    /// that manager runs from both apply_cb and Cancel_cb.
    /// </summary>
    public const string customizeKey = "PostProcessDialog-TreeControl-V2";

    // 刀路检查信任功能菜单项 ID
    private const int GougeCheckTrustMenuId = 1001;
    /// <summary>
    /// Both menu IDs are passed to AddMenuItem in OnMenuCallback and compared in
    /// OnMenuSelectionCallback, so they must stay distinct from each other.
    /// </summary>
    private const int GougeCheckCancelTrustMenuId = 1002;

    // 树节点勾选状态
    private const int NodeStateUnchecked = 1;
    /// <summary>
    /// Values passed to Node.SetState and compared with GetState. The state-change callbacks treat
    /// any state equal to NodeStateUnchecked as a request to check and anything else as a request
    /// to uncheck.
    /// </summary>
    private const int NodeStateChecked = 2;

    // 程序单树列索引
    private const int ColumnResName = 1;
    /// <summary>
    /// These indices must match the index argument of the ColumnInfo entries built in LoadData;
    /// column 4 is shared by the bill workpiece text and the program remarks.
    /// </summary>
    private const int ColumnWorkpieceRemark = 4;
    private const int ColumnDatumPlane = 5;
    private const int ColumnCenteringMethod = 6;
    private const int ColumnNCRemarks = 7;
    private const int ColumnGougeCheck = 8;

    /// <summary>
    /// Created in LoadData, so it is null until the dialog is shown; every use goes through ?. for
    /// that reason.
    /// </summary>
    public TreeManager<object> treeManager;
    /// <summary>
    /// Program nodes mapped to their PostNXObject. This map is the only route from a program row to
    /// its data: trust targets, check-state changes and the remark refresh all look items up here.
    /// Operation rows are never added.
    /// </summary>
    private Dictionary<Node, PostNXObject> NodePostNXObjects { get; set; } = new Dictionary<Node, PostNXObject>();

    /// <summary>
    /// For electrode parts the keys are group nodes. For other parts each group is keyed by its
    /// bill node, so that node also appears in NodePostBills.
    /// </summary>
    private Dictionary<Node, GroupPostNXObject> NodeGroupPostNXObjects { get; set; } = new Dictionary<Node, GroupPostNXObject>();

    private Dictionary<Node, PostBill> NodePostBills { get; set; } = new Dictionary<Node, PostBill>();
    /// <summary>
    /// Machine nodes mapped to their templates. The "Machine" parent node is not included, so its
    /// state never reaches Data.Machines.
    /// </summary>
    private Dictionary<Node, MachineTemplate> AllMachNodes { get; set; } = new Dictionary<Node, MachineTemplate>();
    /// <summary>
    /// Taken from ConfigData.Config when the dialog object is constructed; template lookups use
    /// this field, while machine and upload settings read ConfigData.Config directly.
    /// </summary>
    private SystemConfig Config = ConfigData.Config;

    /// <summary>
    /// Resid shown when the data loads. SetResIdPatch either restores it or appends "patch" to it.
    /// It stays empty when PostPart has no ResId.
    /// </summary>
    private string _originalResId = string.Empty;

    #region block styler 代码
    
    /// <summary>
    /// Each block field is assigned in initialize_cb by FindBlock with the same name; the names
    /// must match the dialog layout resource.
    /// </summary>
    private global::NXOpen.BlockStyler.ScrolledWindow scrolledWindow;// Block type: ScrolledWindow
    private global::NXOpen.BlockStyler.Tree tree_control0;// Block type: Tree
    private global::NXOpen.BlockStyler.Button buttonWorkpieceRemark;// Block type: Button
    private global::NXOpen.BlockStyler.Button buttonSpecifyZdatum;// Block type: Button
    private global::NXOpen.BlockStyler.Button buttonDrawingInformationSupplyment;// Block type: Button
    private global::NXOpen.BlockStyler.Button buttonSideSelection;// Block type: Button
    private global::NXOpen.BlockStyler.Button buttonProgramRemark;// Block type: Button
    private global::NXOpen.BlockStyler.ScrolledWindow scrolledWindow1;// Block type: ScrolledWindow
    private global::NXOpen.BlockStyler.StringBlock stringTemplate;// Block type: String
    private global::NXOpen.BlockStyler.Table table;// Block type: Table
    private global::NXOpen.BlockStyler.Toggle toggleShopDocumentation;// Block type: Toggle
    private global::NXOpen.BlockStyler.Toggle toggleUpdate;// Block type: Toggle
    private global::NXOpen.BlockStyler.Separator separator0;// Block type: Separator
    private global::NXOpen.BlockStyler.Table table1;// Block type: Table
    private global::NXOpen.BlockStyler.Toggle toggleGougeCheck;// Block type: Toggle
    private global::NXOpen.BlockStyler.Toggle toggleToolCollisionCheck;// Block type: Toggle
    private global::NXOpen.BlockStyler.Toggle togglePackage;// Block type: Toggle
    private global::NXOpen.BlockStyler.Toggle toggleDeleteFileAfterCompleted;// Block type: Toggle
    private global::NXOpen.BlockStyler.Toggle toggleUpload;// Block type: Toggle
    private global::NXOpen.BlockStyler.Toggle toggleElectrodeToolLengthUseDepth;// Block type: Toggle
    private global::NXOpen.BlockStyler.Tree tree_control01;// Block type: Tree
    private global::NXOpen.BlockStyler.StringBlock stringResid;// Block type: String
    private global::NXOpen.BlockStyler.Toggle togglePost;// Block type: Toggle
    private global::NXOpen.BlockStyler.Toggle togglePatch;// Block type: Toggle
    private global::NXOpen.BlockStyler.Toggle toggleAutoSavePart;// Block type: Toggle
    private global::NXOpen.BlockStyler.Toggle toggleMinTool;// Block type: Toggle
    private global::NXOpen.BlockStyler.Enumeration enum0;
    
    /// <summary>
    /// Layout bytes for the dialog; DlxLableResource below supplies the label strings used with it.
    /// </summary>
    protected override byte[] DlxResource => PelvaLio.Properties.Resources.PostProcessDialog;

    protected override System.Resources.ResourceManager DlxLableResource => PostProcessRes.ResourceManager;

    /// <summary>
    /// Shared state read and written by every callback. It must be set before the dialog starts,
    /// because initialize_cb already reads Data.IsPatch.
    /// </summary>
    public PostProcessData Data { get; set; }

    

    /// <summary>
    /// Set by OnSelectcallback. The button actions run only when it is a key of NodePostBills.
    /// </summary>
    private Node CurNode { get; set; }

    #endregion


    /// <summary>
    /// Order matters here: treeManager must exist before LoadDataToListView, because every
    /// CreateNode call goes through it. The machine tree needs its columns before LoadMachTreeData
    /// writes column 1.
    /// </summary>
    private void LoadData()
    {
        // Each ColumnInfo takes a key, a header, a width and the column index the Column*
        // constants refer to.
        List<ColumnInfo> columns = new List<ColumnInfo>();
        columns.Add(new ColumnInfo("Name", "Name", 200,0));
        columns.Add(new ColumnInfo("ResName", PostProcessRes.ResName, 120, 1));
        columns.Add(new ColumnInfo("Geometry", "Geometry", 120,2));
        columns.Add(new ColumnInfo("Type", nameof(Type), 100,3));
        columns.Add(new ColumnInfo("WorkpieceRemark",PostProcessRes.Workpiece_Setting_Remark , 150, 4));
        columns.Add(new ColumnInfo("DatumPlane", "Datum plane", 120, 5));
        columns.Add(new ColumnInfo("CenteringMethod", PostProcessRes.CenteringMethod, 120,6));
        columns.Add(new ColumnInfo("NCRemarks", PostProcessRes.NC_Remarks, 120,7));
        columns.Add(new ColumnInfo("GougeCheck", PostProcessRes.Gouge_Check, 120,8));
        treeManager = new TreeManager<object>(tree_control0, customizeKey, columns.ToArray());

        

        // The electrode resid is taken as is. For other parts it is cut out of ResId by the
        // template's part-number expression, through PropertyTool.GetIdByRegex.
        if (Data.PostPart != null && !string.IsNullOrEmpty(Data.PostPart.ResId))
        {
            string  resid;
            if (Data.PostPart.IsElectorde)
            {
                resid = Data.PostPart.ResId;
            }
            else
            {
                string templateExpression;
                if (Data.Template != null)
                {
                    templateExpression = Data.Template.StillExpressionForPartNumber;
                }
                else
                {
                    // LoadBaseData has not run yet, so Data.Template is whatever the caller set.
                    // Without it, the first Steelworkpiece template is used, then the default
                    // template.
                    var partTemplate = Config.ProgramBillTemplateConfigs
                                          .FirstOrDefault(t => t.ProgramType == SheetProgramTemplateType.Steelworkpiece)
                                      ?? Config.DefaultProgramBillTemplate;
                    templateExpression = partTemplate.StillExpressionForPartNumber;
                }
                resid = PropertyTool.GetIdByRegex(Data.PostPart.ResId, templateExpression);
            }
            stringResid.GetProperties().SetString("Value", resid);
            // Kept so that patch toggling can rebuild the textbox value from the loaded resid
            // rather than from user edits.
            _originalResId = resid;
        }

        LoadDataToListView(Data.PostPart);

        // Column 1 of the machine tree later shows each machine's PostName.
        tree_control01.InsertColumn(0, "Name", 140);
        tree_control01.InsertColumn(1, PostProcessRes.Post_name, 160);


        LoadMachTreeData();
    }

    /// <summary>
    /// Builds the program tree from part.PostBills. Electrode parts get bill, group, program and
    /// operation levels. Other parts skip the group row, and programs hang directly under the bill.
    /// Each row's check state copies its object's Selected flag.
    /// </summary>
    private void LoadDataToListView(PostPart part)
    {
        foreach (PostBill postBill in part.PostBills)
        {
            

            // A runtime object whose property names are the column keys given to TreeManager.
            // WorkpieceRemark is left blank because LoadWorkpieceRemark writes that column once
            // the node exists.
            dynamic data = ReflectionTool.GetDynamic("BillNodeData",new List<string>()
            {
                "Name",
                "Geometry",
                "Type",
                "WorkpieceRemark",
                "DatumPlane",
                "ResName",
                "NCRemarks",
                "GougeCheck"
            });
            ReflectionTool.SetDynamicProperty(data,"Name",postBill.BillName);
            ReflectionTool.SetDynamicProperty(data, "Geometry", postBill.MCSName);
            // Bill rows show the part kind, Electrode or Part text, in the Type column.
            ReflectionTool.SetDynamicProperty(data, nameof(Type), part.IsElectorde?PostProcessRes.Electrode:PostProcessRes.Part);
            ReflectionTool.SetDynamicProperty(data, "WorkpieceRemark", "");
            ReflectionTool.SetDynamicProperty(data, "DatumPlane", "");
            ReflectionTool.SetDynamicProperty(data, "ResName", postBill.ResName??"");
            ReflectionTool.SetDynamicProperty(data, "NCRemarks", postBill.NCRemarks ?? "");
            ReflectionTool.SetDynamicProperty(data, "GougeCheck", "");
            // A null parent makes the bill a top-level node. If treeManager is null, no node is
            // created and the bill is not mapped.
            Node nodeBill = treeManager?.CreateNode(null,null,data, "Mt_Program_Group");
            if (nodeBill != null)
            {
                NodePostBills.Add(nodeBill, postBill);
                // The checkbox starts from the bill's Selected flag; later check changes write
                // back through StateChangeChildNode.
                if (postBill.Selected)
                {
                    nodeBill.SetState(NodeStateChecked);
                }
                else
                {
                    nodeBill.SetState(NodeStateUnchecked);
                }
                // Fills column 4 with the X/Y/Z workpiece setting text for this bill.
                LoadWorkpieceRemark(postBill.WorkpieceRemarkData, nodeBill);
                nodeBill.Expand(Node.ExpandOption.Expand);
            }
            foreach (var group in postBill.GroupPostNXObjects)
            {
                // Defaults to the bill node, so that non-electrode programs are created under the
                // bill and the group is keyed by the bill node.
                Node nodeGroup = nodeBill;
                if (part.IsElectorde)
                {
                    dynamic groupData = ReflectionTool.GetDynamic("GroupPostNodeData", new List<string>()
                    {
                        "Name",
                        "Geometry",
                        "Type",
                        "WorkpieceRemark",
                        "DatumPlane",
                        "ResName",
                        "NCRemarks",
                        "GougeCheck"
                    });
                    ReflectionTool.SetDynamicProperty(groupData, "Name", group.ProgramGroupName);
                    ReflectionTool.SetDynamicProperty(groupData, "Geometry","");
                    ReflectionTool.SetDynamicProperty(groupData, nameof(Type), group.PostBillType.ToString());
                    ReflectionTool.SetDynamicProperty(groupData, "WorkpieceRemark", "");
                    ReflectionTool.SetDynamicProperty(groupData, "DatumPlane", "");
                    ReflectionTool.SetDynamicProperty(groupData, "ResName", "");
                    ReflectionTool.SetDynamicProperty(groupData, "NCRemarks", "");
                    ReflectionTool.SetDynamicProperty(groupData, "GougeCheck", "");
                    // Electrode groups get their own row showing PostBillType as text. That type
                    // later drives AutoSelectMachine when the row is checked.
                    nodeGroup = treeManager?.CreateNode(nodeBill, null, groupData, "Mt_Program_Group");
                    if (nodeGroup != null)
                    {
                        if (group.Selected)
                        {
                            nodeGroup.SetState(NodeStateChecked);
                        }
                        else
                        {
                            nodeGroup.SetState(NodeStateUnchecked);
                        }
                        NodeGroupPostNXObjects.Add(nodeGroup, group);
                    }
                }
                else
                {
                    NodeGroupPostNXObjects.Add(nodeGroup, group);
                }
                // Program rows show their Remarks in column 4 and the gouge-check summary in
                // column 8.
                foreach (var post in group.PostNXObjects)
                {
                    dynamic postData = ReflectionTool.GetDynamic("ProgNodeData",new List<string>()
                    {
                        "Name",
                        "Geometry",
                        "Type",
                        "WorkpieceRemark",
                        "DatumPlane",
                        "ResName",
                        "NCRemarks",
                        "GougeCheck"
                    });
                    ReflectionTool.SetDynamicProperty(postData, "Name", post.ProgramGroupName);
                    ReflectionTool.SetDynamicProperty(postData, "Geometry", "");
                    ReflectionTool.SetDynamicProperty(postData, nameof(Type),post.ProgramType);
                    ReflectionTool.SetDynamicProperty(postData, "WorkpieceRemark",post.Remarks);
                    ReflectionTool.SetDynamicProperty(postData, "DatumPlane", "");
                    ReflectionTool.SetDynamicProperty(postData, "ResName", "");
                    ReflectionTool.SetDynamicProperty(postData, "NCRemarks", "");
                    // The column text comes from GetGougeCheckDisplay, so it follows the same
                    // precedence used after trust changes.
                    ReflectionTool.SetDynamicProperty(postData, "GougeCheck", GetGougeCheckDisplay(post));
                    Node nodePost=treeManager?.CreateNode(nodeGroup,null,postData, "Mt_Program_Group");
                    if (nodePost != null)
                    {
                        if (post.Selected)
                        {
                            nodePost.SetState(NodeStateChecked);
                        }
                        else
                        {
                            nodePost.SetState(NodeStateUnchecked);
                        }
                        NodePostNXObjects.Add(nodePost, post);
                        // Operation rows get the "cam" icon name and go into no dictionary.
                        // StateChangeChildNode stops on that icon, so checking operations changes
                        // no data.
                        foreach (var cam in post.NXObjects)
                        {
                            dynamic camNodeData = ReflectionTool.GetDynamic("OperNodeData",new List<string>()
                            {
                                "Name",
                                "Geometry",
                                "Type",
                                "WorkpieceRemark",
                                "DatumPlane",
                                "ResName",
                                "NCRemarks",
                                "GougeCheck"
                            });
                            ReflectionTool.SetDynamicProperty(camNodeData, "Name", cam.Name);
                            ReflectionTool.SetDynamicProperty(camNodeData, "Geometry", "");
                            ReflectionTool.SetDynamicProperty(camNodeData, nameof(Type), post.ProgramType);
                            ReflectionTool.SetDynamicProperty(camNodeData, "WorkpieceRemark", "");
                            ReflectionTool.SetDynamicProperty(camNodeData, "DatumPlane ", "");
                            ReflectionTool.SetDynamicProperty(camNodeData, "ResName", "");
                            ReflectionTool.SetDynamicProperty(camNodeData, "NCRemarks", "");
                            ReflectionTool.SetDynamicProperty(camNodeData, "GougeCheck", "");
                            treeManager?.CreateNode(nodePost, null, camNodeData, "cam");
                        }
                    }
                }
            }
        }

        // Selects the first key of NodePostBills, when any bill row was created.
        if (NodePostBills.Count>0)
        {
            tree_control0.SelectNode(NodePostBills.Keys.First(), true,true);
        }

    }

    /// <summary>
    /// Precedence: trusted wins over any result, so a trusted program shows "✔" plus the trusted
    /// label even when unchecked. Next, a null or unchecked program shows "-". A passed check shows
    /// "✔" alone. Otherwise "×" and the failing tool name are shown.
    /// </summary>
    private string GetGougeCheckDisplay(PostNXObject postNX)
    {
        if (postNX?.GougeCheckTrusted == true)
            return "✔ " + PostProcessRes.Gouge_Check_Trusted;
        if (postNX == null || !postNX.HasGougeChecked)
            return "-";
        if (postNX.GougeCheckPassed)
            return "✔";
        return "× " + postNX.GougeCheckFailedToolName;
    }

    /// <summary>
    /// 右键菜单回调：显示刀路检查信任功能菜单
    /// </summary>
    public void OnMenuCallback(Tree tree, Node node, int columnID)
    {
        try
        {
            // A fresh menu is built on each right-click. Items are added only when the click scope
            // covers at least one mapped program. Right-clicking an operation row finds no program
            // at or below it, so the menu stays empty.
            TreeListMenu menu = tree.CreateMenu();
            var targets = GetGougeCheckTrustTargets(tree, node);
            if (targets.Count > 0)
            {
                // With one target, the single-item text is used. With more, the batch text is
                // formatted with the count; for example, three programs under a bill give the
                // batch wording with 3.
                string trustText = targets.Count == 1
                    ? PostProcessRes.Trust_Program_For_Gouge_Check
                    : string.Format(PostProcessRes.Batch_Trust_Programs_For_Gouge_Check, targets.Count);
                string cancelText = targets.Count == 1
                    ? PostProcessRes.Cancel_Gouge_Check_Trust
                    : string.Format(PostProcessRes.Batch_Cancel_Gouge_Check_Trust, targets.Count);
                menu.AddMenuItem(GougeCheckTrustMenuId, trustText);
                menu.AddMenuItem(GougeCheckCancelTrustMenuId, cancelText);
                // With 3 targets of which 1 is trusted, both items stay enabled. With all 3
                // trusted, only cancel is enabled. With none trusted, only trust is enabled.
                menu.SetItemDisable(GougeCheckTrustMenuId, targets.All(item => item.Value.GougeCheckTrusted));
                menu.SetItemDisable(GougeCheckCancelTrustMenuId, targets.All(item => !item.Value.GougeCheckTrusted));
            }
            // Set even when no items were added, so the tree always receives the menu built for
            // this click.
            tree.SetMenu(menu);
        }
        catch (Exception ex)
        {
            theUI.NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
        }
    }

    /// <summary>
    /// 右键菜单选择回调：设置刀路检查信任状态
    /// </summary>
    public void OnMenuSelectionCallback(Tree tree, Node node, int menuItemID)
    {
        try
        {
            // Any other menu ID is ignored.
            if (menuItemID != GougeCheckTrustMenuId && menuItemID != GougeCheckCancelTrustMenuId)
            {
                return;
            }

            // Targets are worked out again from the current selection, using the same rule as when
            // the menu was built.
            var targets = GetGougeCheckTrustTargets(tree, node);
            SetGougeCheckTrusted(targets, menuItemID == GougeCheckTrustMenuId);
        }
        catch (Exception ex)
        {
            theUI.NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
        }
    }

    /// <summary>
    /// 获取右键菜单信任操作目标（自身或所有子节点中的 PostNXObject）
    /// 如果右键点击的节点已被选中（NX 树形控件多选），则对所有已选中的节点生效；
    /// 否则仅对右键点击的节点生效。
    /// </summary>
    private List<KeyValuePair<Node, PostNXObject>> GetGougeCheckTrustTargets(Tree tree, Node clickedNode)
    {
        if (tree == null || clickedNode == null)
        {
            return new List<KeyValuePair<Node, PostNXObject>>();
        }

        // A null selection is treated as empty, so the clicked node alone becomes the scope.
        Node[] selectedNodes = tree.GetSelectedNodes() ?? new Node[0];
        List<Node> scopeNodes = selectedNodes.Contains(clickedNode)
            ? selectedNodes.ToList()
            : new List<Node> { clickedNode };

        // Filtering the dictionary entries, rather than walking each scope node, returns each
        // program at most once, even when a bill and one of its programs are both selected.
        return NodePostNXObjects
            .Where(item => scopeNodes.Any(scopeNode => IsSameOrDescendant(item.Key, scopeNode)))
            .ToList();
    }

    /// <summary>
    /// Walks up the parent chain from node. It returns true for the node itself or any ancestor
    /// match, and false once past the top-level node.
    /// </summary>
    private static bool IsSameOrDescendant(Node node, Node possibleAncestor)
    {
        for (Node current = node; current != null; current = current.ParentNode)
        {
            if (current == possibleAncestor)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Trusting and cancelling both reset the check result to "not checked" (HasGougeChecked false,
    /// passed true, no info or tool name). Afterwards the column shows the trusted text or "-".
    /// Each value is also written as an attribute on the program's NX group. Info and tool name are
    /// written as empty strings.
    /// </summary>
    private void SetGougeCheckTrusted(IEnumerable<KeyValuePair<Node, PostNXObject>> targets, bool trusted)
    {
        foreach (var target in targets)
        {
            var postNX = target.Value;
            postNX.GougeCheckTrusted = trusted;
            postNX.HasGougeChecked = false;
            postNX.GougeCheckPassed = true;
            postNX.GougeCheckInfo = null;
            postNX.GougeCheckFailedToolName = null;
            PropertyTool.SetAttribute(postNX.NXNcGroup, nameof(PostNXObject.GougeCheckTrusted), postNX.GougeCheckTrusted);
            PropertyTool.SetAttribute(postNX.NXNcGroup, nameof(PostNXObject.HasGougeChecked), postNX.HasGougeChecked);
            PropertyTool.SetAttribute(postNX.NXNcGroup, nameof(PostNXObject.GougeCheckPassed), postNX.GougeCheckPassed);
            PropertyTool.SetAttribute(postNX.NXNcGroup, nameof(PostNXObject.GougeCheckInfo), "");
            PropertyTool.SetAttribute(postNX.NXNcGroup, nameof(PostNXObject.GougeCheckFailedToolName), "");

            target.Key.SetColumnDisplayText(ColumnGougeCheck, GetGougeCheckDisplay(postNX));
        }
    }
    /// <summary>
    /// Builds one top-level "Machine" node with a child per configured MachineTemplate. A child
    /// starts checked when Data.Machines contains that template. The parent always starts
    /// unchecked.
    /// </summary>
    private void LoadMachTreeData()
    {
        // Cleared first, so that only nodes created in this pass are mapped.
        AllMachNodes.Clear();

        Node machineTypeNode = tree_control01.CreateNode(PostProcessRes.Machine);
        machineTypeNode.DisplayIcon = "machine_library";
        machineTypeNode.SelectedIcon = "machine_library";
        tree_control01.InsertNode(machineTypeNode, null, null, Tree.NodeInsertOption.AlwaysLast);
        machineTypeNode.SetState(NodeStateUnchecked);
        machineTypeNode.Expand(Node.ExpandOption.Expand);

        foreach (var machine in GalnoZo.Config.ConfigData.Config.MachineTemplates)
        {
            Node machineNode = tree_control01.CreateNode(machine.Name);
            machineNode.DisplayIcon = "machine_control";
            machineNode.SelectedIcon = "machine_control";
            tree_control01.InsertNode(machineNode, machineTypeNode, null, Tree.NodeInsertOption.AlwaysLast);
            // Column 1 shows the post name inserted as a header in LoadData.
            machineNode.SetColumnDisplayText(1, machine.PostName);
            if (Data.Machines.Contains(machine))
            {
                machineNode.SetState(NodeStateChecked);
            }
            else
            {
                machineNode.SetState(NodeStateUnchecked);
            }
            AllMachNodes.Add(machineNode, machine);
        }

        tree_control01.SelectNode(machineTypeNode, true,true);

    }


    /// <summary>
    /// 加载数据
    /// </summary>
    private void LoadBaseData()
    {
        // Electrode parts use Program templates and other parts use Steelworkpiece templates. The
        // same rule is repeated in the enum0 branch of update_cb.
        var targetType = Data.PostPart.IsElectorde ? SheetProgramTemplateType.Program : SheetProgramTemplateType.Steelworkpiece;
        var currentDirection = Config.DefaultProgramBillDirection;

        // The direction comes from Data.Template when set. Otherwise it starts from the configured
        // default. If no template of the type has that direction, it becomes the direction of the
        // first template of the type. For example, with default direction D and only direction E
        // templates for the type, the direction becomes E.
        if (Data.Template != null)
        {
            currentDirection = Data.Template.ProgramTypeUnidirectional;
        }
        else
        {
            var match = Config.ProgramBillTemplateConfigs
                .FirstOrDefault(t => t.ProgramType == targetType && t.ProgramTypeUnidirectional == currentDirection)
                       ?? Config.ProgramBillTemplateConfigs.FirstOrDefault(t => t.ProgramType == targetType);
            if (match != null) currentDirection = match.ProgramTypeUnidirectional;
        }

        // 设置方向选择器（Enum 控件）
        enum0.GetProperties().SetEnum("Value", (int)currentDirection);

        // 按 ProgramType + Direction 联动过滤模板列表
        LoadTemplateList(targetType, currentDirection);

        // 确定默认模板
        var defaultTemplate = Config.ProgramBillTemplateConfigs
            .FirstOrDefault(t => t.ProgramType == targetType && t.ProgramTypeUnidirectional == currentDirection)
                              ?? Config.ProgramBillTemplateConfigs
                                  .FirstOrDefault(t => t.ProgramType == targetType)
                              ?? Config.DefaultProgramBillTemplate;

        stringTemplate.GetProperties().SetString("Value", defaultTemplate.Name);
        Data.Template = defaultTemplate;

        // Copies the template's option flags into Data. ShopDocumentation, Update and Post are not
        // on the template and keep the values the caller set.
        if (Data.Template != null)
        {
            Data.GougeCheck = Data.Template.GougeCheck;
            Data.ToolCollisionCheck = Data.Template.ToolCollisionCheck;
            Data.Package = Data.Template.Packet;
            Data.DeleteFileAfterCompleted = Data.Template.DeleteFileAfterCompleted;
            Data.ElectrodeToolLengthUseDepth = Data.Template.ElectrodeToolLengthUseDepth;
            Data.AutoSavePart = Data.Template.AutoSavePart;
            Data.MinTool = Data.Template.MinTool;
            Data.UploadImage = Data.Template.UploadImage;
        }

        toggleGougeCheck.GetProperties().SetLogical("Value", Data.GougeCheck);
        toggleToolCollisionCheck.GetProperties().SetLogical("Value", Data.ToolCollisionCheck);
        toggleShopDocumentation.GetProperties().SetLogical("Value", Data.ShopDocumentation);
        togglePackage.GetProperties().SetLogical("Value", Data.Package);
        toggleDeleteFileAfterCompleted.GetProperties().SetLogical("Value", Data.DeleteFileAfterCompleted);
        toggleElectrodeToolLengthUseDepth.GetProperties().SetLogical("Value", Data.ElectrodeToolLengthUseDepth);
        toggleUpdate.GetProperties().SetLogical("Value", Data.Update);
        togglePost.GetProperties().SetLogical("Value", Data.Post);

        toggleAutoSavePart.GetProperties().SetLogical("Value", Data.AutoSavePart);
        toggleMinTool.GetProperties().SetLogical("Value", Data.MinTool);
        // MinTool and ElectrodeToolLengthUseDepth are kept mutually exclusive. Here MinTool wins;
        // in update_cb, whichever toggle changed last wins.
        if (Data.ElectrodeToolLengthUseDepth && Data.MinTool)
        {
            Data.ElectrodeToolLengthUseDepth = false;
            toggleElectrodeToolLengthUseDepth.GetProperties().SetLogical("Value", false);
        }

        // When the configuration forces electrode data upload, the toggle is set on and locked.
        // Otherwise its enabled state follows the Package option.
        if (ConfigData.Config.UploadElectrodeData)
        {
            toggleUpload.GetProperties().SetLogical("Value", true);
            toggleUpload.GetProperties().SetLogical("Enable", false);
        }
        else
        {
            ChangeUItoggleShow();
        }
        // Read back from the block, so the value matches the toggle whether it was forced here or
        // left at its current value.
        Data.UpLoad=toggleUpload.GetProperties().GetLogical("Value");
    }

    /// <summary>
    /// 按程序类型+方向联动过滤模板下拉列表
    /// </summary>
    private void LoadTemplateList(SheetProgramTemplateType targetType, UnidirectionalProgram direction)
    {
        // Falls back to every template of the type when none has the requested direction. Only
        // ListItems changes here; the displayed Value is set by the callers.
        var filtered = Config.ProgramBillTemplateConfigs
            .Where(t => t.ProgramType == targetType && t.ProgramTypeUnidirectional == direction)
            .ToList();
        if (filtered.Count == 0)
        {
            filtered = Config.ProgramBillTemplateConfigs
                .Where(t => t.ProgramType == targetType)
                .ToList();
        }

        var listItems = filtered.Select(t => t.Name).ToList();
        stringTemplate.GetProperties().SetStrings("ListItems", listItems.ToArray());
    }

    /// <summary>
    /// Delete-after-completion and upload apply only to packaged output, so both are enabled only
    /// with Package on. Upload also stays disabled while the configuration forces it.
    /// </summary>
    private void ChangeUItoggleShow()
    {
        if (Data.Package)
        {
            toggleDeleteFileAfterCompleted.Enable = true;
            toggleUpload.Enable = !GalnoZo.Config.ConfigData.Config.UploadElectrodeData;
        }
        else
        {
            toggleDeleteFileAfterCompleted.Enable = false;
            toggleUpload.Enable = false;
        }
    }

    /// <summary>
    /// 显示工件设置备注
    /// </summary>
    /// <param name="workpieceRemarkData"></param>
    /// <param name="nodeBill"></param>
    private void LoadWorkpieceRemark(ValvaNia.ElectrodeDrawing.WorkpieceSettingRemarkData workpieceRemarkData, Node nodeBill)
    {
        Type xyTypeEnum = typeof(WorkpieceSettingXYTypeEnum);
        Type zTypeEnum = typeof(WorkpieceSettingZTypeEnum);
        List<string> strs = new List<string>();
        // Each enum value's name is used to fetch the field's display name. For example, the three
        // parts join to "X:<name>,Y:<name>,Z:<name>" in column 4 of the bill row.
        strs.Add("X:" + GalnoZo.PubClass.GetItemDispName(xyTypeEnum.GetField(workpieceRemarkData.WorkpieceSettingXType.ToString())));
        strs.Add("Y:" + GalnoZo.PubClass.GetItemDispName(xyTypeEnum.GetField(workpieceRemarkData.WorkpieceSettingYType.ToString())));
        strs.Add("Z:" + GalnoZo.PubClass.GetItemDispName(zTypeEnum.GetField(workpieceRemarkData.WorkpieceSettingZType.ToString())));
        nodeBill.SetColumnDisplayText(ColumnWorkpieceRemark, string.Join(",", strs));
    }

    private void ReadMachData()
    {
        // Data.Machines is rebuilt from scratch from machine nodes whose state is checked. Any
        // machine added elsewhere only survives if its node is checked.
        Data.Machines.Clear();

        // 读取 State 为 Checked 的节点，而不是整棵树都计入。
        foreach (var item in AllMachNodes)
        {
            if (item.Key.GetState() == NodeStateChecked)
            {
                Data.Machines.Add(item.Value);
            }
        }
        
    }

    public override int apply_cb()
    {
        // Runs first so that the machine check below sees the current tree. The column layout is
        // saved on apply as well as on cancel.
        ReadMachData();
        treeManager?.SaveColumnLayout(true);

        // Remarks are written to NX attributes before any validation, so they are stored even when
        // a later check returns 1 and keeps the dialog open.
        SaveBillRemarks();

        // In update mode the partial-selection warning is skipped.
        if (!Data.Update)
        {
            bool hasPartialSelection = false;
            var messageItems = new List<string>();
            if (Data.PostPart?.PostBills != null)
            {
                foreach (var bill in Data.PostPart.PostBills)
                {
                    if (!bill.Selected)
                    {
                        continue;
                    }
                    // Electrode bills count their groups. Other bills count the non-reference
                    // programs of their first group. For example, 2 of 5 selected is partial,
                    // while 0 or 5 is not.
                    int totalCount = 0;
                    int selectedCount = 0;
                    if (Data.PostPart.IsElectorde)
                    {
                        totalCount = bill.GroupPostNXObjects.Count;
                        selectedCount = bill.GroupPostNXObjects.Count(g => g.Selected);
                    }
                    else
                    {
                        var group = bill.GroupPostNXObjects.FirstOrDefault();
                        if (group != null)
                        {
                            var filtered = group.PostNXObjects.Where(p => !p.IsReferenceToolpath).ToList();
                            totalCount = filtered.Count;
                            selectedCount = filtered.Count(p => p.Selected);
                        }
                    }
                    if (selectedCount > 0 && selectedCount < totalCount)
                    {
                        hasPartialSelection = true;
                        messageItems.Add(bill.BillName);
                    }
                }
            }
            if (hasPartialSelection)
            {
                // Lists each partially selected bill as an indented, numbered line, such as "  1.
                // name".
                string partialText = string.Join("\n", messageItems.Select((name, index) => $"  {index + 1}. {name}"));
                string promptMessage = string.Format(PostProcessRes.Confirm_BillNames_Message, partialText);
                var response=theUI.NXMessageBox.Show(PostProcessRes.ConfirmTitle, NXMessageBox.DialogType.Question, promptMessage);
                // Any response other than 1 keeps the dialog open.
                if (response != 1)
                {
                    return 1;
                }
            }
        }

        if (Data.PostPart != null)
        {
            // A non-empty textbox value replaces PostPart.ResId; an empty one keeps the existing
            // value. This runs before the output path, which uses ResId, is built.
            string userInputResid = stringResid.GetProperties().GetString("Value");
            if (!string.IsNullOrEmpty(userInputResid))
            {
                Data.PostPart.ResId = userInputResid;
            }
        }

        bool hasPost = false;
        if (Data.PostPart?.PostBills != null)
        {
            foreach (var b in Data.PostPart.PostBills)
            {
                if (b.Selected)
                {
                    hasPost = true;
                    break;
                }
            }
        }
        // When any bill is selected for posting, at least one checked machine is required.
        if (hasPost && Data.Machines.Count == 0)
        {
            theUI.NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXMessageBox.DialogType.Error, PostProcessRes.Please_select_at_least_one_post_processing_machine_tool);
            return 1;
        }

        // 零件程序单验证：检查选中程序单的药水图描述是否为空
        // 药水图描述为空表示需要用户在药水图对话框中填写，跳出警告并返回对话框
        if (Data.PostPart != null && !Data.PostPart.IsElectorde)
        {
            // A selected part bill whose ResName is null or empty blocks apply. All such bills are
            // listed with their count.
            List<string> missingDescBills = new List<string>();
            foreach (var b in Data.PostPart.PostBills)
            {
                if (!b.Selected)
                {
                    continue;
                }
                if (string.IsNullOrEmpty(b.ResName))
                {
                    missingDescBills.Add(b.BillName);
                }
            }
            if (missingDescBills.Count > 0)
            {
                string missingText = string.Join("\n", missingDescBills.Select((name, index) => $"  {index + 1}. {name}"));
                string msg = string.Format(PostProcessRes.Missing_Bill_Description_Message, missingDescBills.Count, missingText);
                theUI.NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXMessageBox.DialogType.Error, msg);
                return 1;
            }
        }

        if (Data.PostPart?.PostBills != null)
        {
            foreach (var b in Data.PostPart.PostBills)
            {
                // Copied onto every bill, selected or not.
                b.ProgramUpdate = Data.Update;
                b.ToolLengthUseDepth = Data.ElectrodeToolLengthUseDepth;
            }
        }

        // At least one of post-processing or shop documentation must be on, or there is nothing to
        // produce.
        if (!Data.Post && !Data.ShopDocumentation)
        {
            theUI.NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXMessageBox.DialogType.Warning, PostProcessRes.Require_WorkshopDocument_Or_PostProcess);
            return 1;
        }

        if (Data.PostPart != null && Data.Template != null)
        {
            // Output folder sources in order: the local path (or a NcProgram folder under the
            // common application data folder when blank), then the template's other export path,
            // then a folder beside the owner part's file. With CreatePostSubfolders, a subfolder
            // named by ResId is appended; for example, base folder B and ResId A12 give B\A12.
            if (Data.Template.LocalPostProcessing)
            {
                string localPath = Data.Template.LocalPostProcessingPath;
                if (string.IsNullOrEmpty(localPath))
                {
                    localPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "NcProgram");
                }
                bool createSubfolders = Data.Template?.CreatePostSubfolders ?? true;
                if (createSubfolders)
                {
                    Data.ProgramPath = System.IO.Path.Combine(localPath, Data.PostPart.ResId);
                }
                else
                {
                    Data.ProgramPath = localPath;
                }
            }
            else if (!string.IsNullOrEmpty(Data.Template.NCProgramExportOtherPath))
            {
                bool createSubfolders = Data.Template?.CreatePostSubfolders ?? true;
                if (createSubfolders)
                {
                    Data.ProgramPath = System.IO.Path.Combine(Data.Template.NCProgramExportOtherPath, Data.PostPart.ResId);
                }
                else
                {
                    Data.ProgramPath = Data.Template.NCProgramExportOtherPath;
                }
            }
            else
            {
                bool createSubfolders = Data.Template?.CreatePostSubfolders ?? true;
                if (createSubfolders)
                {
                    // The path is built relative to the owner part's file from the configured
                    // electrode NC folder name plus ResId.
                    Data.ProgramPath = PubTools.GetFileFullNameByReferenceFile(Data.PostPart.OwnerPart.FullPath, new string[] { GalnoZo.Config.ConfigData.Config.ElectrodeExportNcProgramFolder, Data.PostPart.ResId });
                }
                else
                {
                    Data.ProgramPath = PubTools.GetFileFullNameByReferenceFile(Data.PostPart.OwnerPart.FullPath, new string[] { GalnoZo.Config.ConfigData.Config.ElectrodeExportNcProgramFolder });
                }
            }
            try
            {
                // The folder is created only when missing. Lack of permission returns 1 with no
                // message, while other errors report the path and exception.
                if (!System.IO.Directory.Exists(Data.ProgramPath))
                {
                    System.IO.Directory.CreateDirectory(Data.ProgramPath);
                }
            }
            catch (UnauthorizedAccessException)
            {
                return 1;
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(PostProcessRes.Path_Error, NXMessageBox.DialogType.Error, string.Format(PostProcessRes.Create_Output_Directory_Failed_Message,  Data.ProgramPath, ex.Message + ex.StackTrace));
                return 1;
            }
        }

        // Zero is returned only when every check passed and the folder exists or there was nothing
        // to resolve.
        return 0;
    }

    public override int Cancel_cb()
    {
        // Saves the column layout and clears every node map, so that no stale node keeps pointing
        // at data after cancel.
        treeManager?.SaveColumnLayout(true);

        NodePostNXObjects.Clear();
        NodeGroupPostNXObjects.Clear();
        NodePostBills.Clear();
        AllMachNodes.Clear();
        return base.Cancel_cb();
    }

    public override void dialogShown_cb()
    {
        // LoadData must come first: it builds the trees and sets _originalResId. LoadBaseData
        // picks the template, and SetResIdPatch rebuilds the resid text from that field.
        LoadData();
        LoadBaseData();
        togglePatch.GetProperties().SetLogical("Value", Data.IsPatch);
        SetResIdPatch(Data.IsPatch);
        

    }

    public override void initialize_cb()
    {
        try
        {
            // 实例化UI
            scrolledWindow = (global::NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
            // Side selection starts disabled; OnSelectcallback enables it only when a bill row is
            // selected.
            tree_control0 = (global::NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control0");
            buttonWorkpieceRemark = (global::NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonWorkpieceRemark");
            buttonSpecifyZdatum = (global::NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSpecifyZdatum");
            buttonDrawingInformationSupplyment = (global::NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDrawingInformationSupplyment");
            buttonSideSelection = (global::NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSideSelection");
            buttonSideSelection.Enable = false;
            buttonProgramRemark = (global::NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonProgramRemark");
            scrolledWindow1 = (global::NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
            stringTemplate = (global::NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringTemplate");
            table = (global::NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table");
            toggleShopDocumentation = (global::NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleShopDocumentation");
            separator0 = (global::NXOpen.BlockStyler.Separator)theDialog.TopBlock.FindBlock("separator0");
            table1 = (global::NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table1");
            toggleGougeCheck = (global::NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleGougeCheck");
            toggleToolCollisionCheck = (global::NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleToolCollisionCheck");
            togglePackage = (global::NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("togglePackage");
            toggleDeleteFileAfterCompleted = (global::NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleDeleteFileAfterCompleted");
            toggleUpload = (global::NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleUpload");
            toggleElectrodeToolLengthUseDepth = (global::NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeToolLengthUseDepth");
            tree_control01 = (global::NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control01");
            stringResid = (global::NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringResid");
            toggleUpdate = (global::NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleUpdate");
            togglePost = (global::NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("togglePost");
            togglePatch = (global::NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("togglePatch");

            toggleAutoSavePart = (global::NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleAutoSavePart");
            toggleMinTool = (global::NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleMinTool");
            enum0 = (global::NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enum0");

            // 如果工艺打补丁对话框选项 且勾选打补丁选项
            if (Data.IsPatch && Data.IsLockPatch)
            {
                togglePatch.GetProperties().SetLogical("Enable", false);
            }

            // 初始化  程序模板
            List<string> ncProgramTemplateNames = new List<string>();
            // Starts with every template name. LoadBaseData later narrows the list by program type
            // and direction.
            foreach (var item in Config.ProgramBillTemplateConfigs)
            {
                ncProgramTemplateNames.Add(item.Name);
            }
            stringTemplate.GetProperties().SetStrings("ListItems", ncProgramTemplateNames.ToArray());

            // 注册回调
            tree_control0.SetOnSelectHandler(OnSelectcallback);
            // The program tree gets select, check-change and context-menu handlers. The machine
            // tree only needs check changes.
            tree_control0.SetOnStateChangeHandler(OnStateChangecallback);
            tree_control0.SetOnMenuHandler(OnMenuCallback);
            tree_control0.SetOnMenuSelectionHandler(OnMenuSelectionCallback);
            tree_control01.SetOnStateChangeHandler(MachOnStateChangecallback);
        }
        catch (Exception ex)
        {
            theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
        }
    }

    /// <summary>
    /// 将对话框中编辑的药水图描述、NC Remarks 与程序备注保存为工序组属性
    /// </summary>
    private void SaveBillRemarks()
    {
        // Bill ResName and NCRemarks go onto the first group's NX group, each with the ResId of
        // the bill's ParentPostPart at this moment. In apply_cb that is before the textbox resid
        // is copied into Data.PostPart.ResId. Empty values write nothing, so any attribute already
        // present stays.
        if (Data.PostPart?.PostBills == null) return;

        foreach (var bill in Data.PostPart.PostBills)
        {
            if (!string.IsNullOrEmpty(bill.ResName) && bill.GroupPostNXObjects.Count>0)
            {
                var firstGroup = bill.GroupPostNXObjects[0];
                if (firstGroup.NXNcGroup != null)
                {
                    PropertyTool.SetAttribute(firstGroup.NXNcGroup, nameof(bill.ResName), bill.ResName);
                    PropertyTool.SetAttribute(firstGroup.NXNcGroup, nameof(bill.ResNameOwnerId), bill.ParentPostPart.ResId);
                }
            }

            if (!string.IsNullOrEmpty(bill.NCRemarks) && bill.GroupPostNXObjects.Count > 0)
            {
                var firstGroup = bill.GroupPostNXObjects[0];
                if (firstGroup.NXNcGroup != null)
                {
                    PropertyTool.SetAttribute(firstGroup.NXNcGroup, nameof(bill.NCRemarks), bill.NCRemarks);
                    PropertyTool.SetAttribute(firstGroup.NXNcGroup, nameof(bill.NCRemarksOwnerId), bill.ParentPostPart.ResId);
                }
            }

            // Program remarks are stored on each program's own NX group, again only when
            // non-empty.
            foreach (var group in bill.GroupPostNXObjects)
            {
                foreach (var post in group.PostNXObjects)
                {
                    if (!string.IsNullOrEmpty(post.Remarks))
                    {
                        PropertyTool.SetAttribute(post.NXNcGroup, nameof(post.Remarks), post.Remarks);
                    }
                }
            }
        }
    }

    private void OnStateChangecallback(Tree tree, Node node, int state)
    {
        // When the clicked node is outside the current selection, the selection is moved to it and
        // only that node is handled. Otherwise every selected node gets the same new state.
        Node[] nodes = tree.GetSelectedNodes();
        if (nodes.Length > 0 && !nodes.Contains(node))
        {
            tree.SelectNode(node, true,true);
            nodes = new Node[0];
        }
        Node rootNode = RootOf(node);
        // An unchecked current state is taken as a request to check, and any other state as a
        // request to uncheck.
        bool becomesChecked = node.GetState() == NodeStateUnchecked;
        if (nodes.Length > 0)
        {
            foreach (var item in nodes)
            {
                if (becomesChecked)
                {
                    item.SetState(NodeStateChecked);
                }
                else
                {
                    item.SetState(NodeStateUnchecked);
                }
                // Each node is propagated with its own top-level ancestor, since a multi-selection
                // can span several bills.
                Node itemRoot = RootOf(item);
                if (becomesChecked)
                {
                    StateChangeChildNode(item, NodeStateChecked, itemRoot);
                }
                else
                {
                    StateChangeChildNode(item, NodeStateUnchecked, itemRoot);
                }
            }
        }else
        {
            if (becomesChecked)
            {
                StateChangeChildNode(node, NodeStateChecked, rootNode);
            }
            else
            {
                StateChangeChildNode(node, NodeStateUnchecked, rootNode);
            }
        }
    }
    /// <summary>
    /// The node's top-level ancestor (the node itself when it has no parent).
    /// </summary>
    private static Node RootOf(Node node)
    {
        while (node.ParentNode != null)
        {
            node = node.ParentNode;
        }
        return node;
    }
    /// <summary>
    /// Sets the state on a node and on the rows below it, and mirrors it into Selected flags.
    /// Checking also marks ancestor bills and groups selected and checked, and auto-selects
    /// machines. Unchecking leaves ancestors alone, so a bill stays checked after one of its
    /// programs is unchecked.
    /// </summary>
    private void StateChangeChildNode(Node node, int state, Node parentNode)
    {
        // Operation rows carry the "cam" icon and are left untouched.
        if (node.DisplayIcon == "cam")
        {
            return;
        }
        node.SetState(state);
        bool isChecked = state == NodeStateChecked;
        if (isChecked)
        {
            // Walks up from the node so that the enclosing bill and group become selected too. A
            // bill node then auto-selects a machine for each of its selected groups.
            ChangeBillSelected(node, isChecked);
            if (NodePostBills.ContainsKey(node))
            {
                var postBill = NodePostBills[node];
                foreach (var group in postBill.GroupPostNXObjects)
                {
                    if (group.Selected)
                    {
                        AutoSelectMachine(group);
                    }
                }
            }
        }
        if (NodePostBills.ContainsKey(node))
        {
            NodePostBills[node].Selected = isChecked;
        }
        if (NodeGroupPostNXObjects.ContainsKey(node))
        {
            NodeGroupPostNXObjects[node].Selected = isChecked;
            if (isChecked)
            {
                AutoSelectMachine(NodeGroupPostNXObjects[node]);
            }
        }
        if (NodePostNXObjects.ContainsKey(node))
        {
            NodePostNXObjects[node].Selected = isChecked;
            if (isChecked)
            {
                var postNX = NodePostNXObjects[node];
                // Finds the first group whose program list contains this program, and auto-selects
                // a machine by that group's type.
                foreach (var kvp in NodeGroupPostNXObjects)
                {
                    if (kvp.Value.PostNXObjects.Contains(postNX))
                    {
                        AutoSelectMachine(kvp.Value);
                        break;
                    }
                }
            }
        }
        // Descends when this node's parent or the child's parent is parentNode, the top-level
        // node. From a bill, this reaches groups and programs. From an electrode program, both
        // parents differ from the bill, so no descent happens. Operations are skipped by the icon
        // check anyway.
        for (Node childNode = node.FirstChildNode; childNode != null; childNode = childNode.NextSiblingNode)
        {
            if (node.ParentNode == parentNode || childNode.ParentNode == parentNode)
            {
                StateChangeChildNode(childNode, state, parentNode);
            }
        }
    }

    /// <summary>
    /// Recursive up the parent chain. Only nodes mapped as bill or group change; each is marked
    /// with the given flag and forced to the checked state. It is called only with true.
    /// </summary>
    private void ChangeBillSelected(Node node, bool selected)
    {
        if (NodePostBills.ContainsKey(node))
        {
            NodePostBills[node].Selected = selected;
            node.SetState(NodeStateChecked);
        }
        if (NodeGroupPostNXObjects.ContainsKey(node))
        {
            NodeGroupPostNXObjects[node].Selected = selected;
            node.SetState(NodeStateChecked);
        }
        Node parentNode = node.ParentNode;
        if (parentNode != null)
        {
            ChangeBillSelected(parentNode, selected);
        }
    }

    /// <summary>
    /// CurNode ends as the node when Selected is true, and null on deselection.
    /// </summary>
    public void OnSelectcallback(Tree tree, Node node, int columnID, bool Selected)
    {
        CurNode = node;
        if (Selected)
        {
            CurNode = node;
        }
        else
        {
            CurNode = null;
        }
        // The four bill actions are available only while a bill row is selected.
        if (Selected && NodePostBills.ContainsKey(node))
        {
            buttonWorkpieceRemark.Enable = true;
            buttonSpecifyZdatum.Enable = true;
            buttonDrawingInformationSupplyment.Enable = true;
            buttonSideSelection.Enable = true;
        }
        else
        {
            buttonWorkpieceRemark.Enable = false;
            buttonSpecifyZdatum.Enable = false;
            buttonDrawingInformationSupplyment.Enable = false;
            buttonSideSelection.Enable = false;
        }
    }

    

    /// <summary>
    /// Mirrors the program tree's check handling for machines. Checks stay in the tree and reach
    /// Data.Machines only through ReadMachData on apply.
    /// </summary>
    private void MachOnStateChangecallback(Tree tree, Node node, int state)
    {
        Node[] nodes = tree.GetSelectedNodes();
        if (nodes.Length > 0 && !nodes.Contains(node))
        {
            tree.SelectNode(node, true, true);
            nodes = new Node[0];
        }
        bool becomesChecked = node.GetState() == NodeStateUnchecked;
        if (nodes.Length > 0)
        {
            foreach (var item in nodes)
            {
                if (becomesChecked)
                {
                    item.SetState(NodeStateChecked);
                }
                else
                {
                    item.SetState(NodeStateUnchecked);
                }
                if (becomesChecked)
                {
                    MachStateChangeChildNode(item, NodeStateChecked, tree.RootNode);
                }
                else
                {
                    MachStateChangeChildNode(item, NodeStateUnchecked, tree.RootNode);
                }
            }
        }
        else
        {
            if (becomesChecked)
            {
                MachStateChangeChildNode(node, NodeStateChecked, tree.RootNode);
            }
            else
            {
                MachStateChangeChildNode(node, NodeStateUnchecked, tree.RootNode);
            }
        }
    }

    /// <summary>
    /// Sets the state and recurses only into children whose parent is the node passed as
    /// parentNode, which here is tree.RootNode.
    /// </summary>
    private void MachStateChangeChildNode(Node node, int state, Node parentNode)
    {
        node.SetState(state);
        for (Node childNode = node.FirstChildNode; childNode != null; childNode = childNode.NextSiblingNode)
        {
            if (childNode.ParentNode == parentNode)
            {
                MachStateChangeChildNode(childNode, state, parentNode);
            }
        }
    }

    

    private void WorkpieceSettingSelect()
    {
        if (CurNode == null)
        {
            return;
        }
        if (!NodePostBills.ContainsKey(CurNode))
        {
            return;
        }
        // Opens the workpiece setting editor on the bill's remark data, then redraws column 4 from
        // that same object.
        var workpieceSettingRemark = NodePostBills[CurNode].WorkpieceRemarkData;
        WorkpieceSettingRemark.SettingShow(workpieceSettingRemark);
        LoadWorkpieceRemark(workpieceSettingRemark, CurNode);
    }

    private void SelectZDatumPoint()
    {
        if (CurNode == null)
        {
            return;
        }
        if (!NodePostBills.ContainsKey(CurNode))
        {
            return;
        }
        // A null point means nothing was picked, and the bill is left unchanged. Otherwise column
        // 5 shows the Specify text, not the coordinates.
        double[] zDatumPoint = SelectPointTools.PointSubfunction(ValvaNia.Utils.ToolsRes.Select_the_point_of_the_Z_datum_plane);
        if (zDatumPoint != null)
        {
            NodePostBills[CurNode].ZDatumPoint = zDatumPoint;
            CurNode.SetColumnDisplayText(ColumnDatumPlane, ElectrodeDrawingRes.Mt_Specify);
        }
    }

    private void SelectDrawingSide()
    {
        if (CurNode == null || !NodePostBills.ContainsKey(CurNode)) return;
        // A null result from PrepareSideSelection skips the face dialog. Afterwards, hidden layers
        // of the original part state are shown again when one exists.
        var workpieceData = NodePostBills[CurNode].PrepareSideSelection();
        if (workpieceData == null) return;
        CreateBoxByFaceDialog.ShowSelectFaceDialog(workpieceData, SelectFaceTypeEnum.Side);
        Data.OriginalPartState?.UnHideLayers();
    }

    private void SelectZPoints()
    {
        if (CurNode == null || !NodePostBills.ContainsKey(CurNode)) return;
        var bill = NodePostBills[CurNode];

        DrawingInformationSupplymentDialog drawingInformationSupplymentDialog = null;
        try
        {
            drawingInformationSupplymentDialog = new DrawingInformationSupplymentDialog();
            // The points list is copied, so the sub-dialog's edits reach the bill only when it
            // returns Ok.
            drawingInformationSupplymentDialog.ZPoints = new List<double[]>(bill.ZPoints);
            drawingInformationSupplymentDialog.LabelZ = bill.LabelZ;
            drawingInformationSupplymentDialog.ResNameInput = bill.ResName;
            drawingInformationSupplymentDialog.CenteringMethodInput = bill.CenteringMethod;
            drawingInformationSupplymentDialog.StringNcRemarksInput = bill.NCRemarks;

            if (drawingInformationSupplymentDialog.Show(BlockDialog.DialogMode.Edit) == Selection.Response.Ok)
            {
                bill.ZPoints = drawingInformationSupplymentDialog.ZPoints;
                bill.LabelZ = drawingInformationSupplymentDialog.LabelZ;

                // Null inputs leave the bill field and its column as they were. Each non-null
                // value updates the bill and columns 1, 6 or 7.
                if (drawingInformationSupplymentDialog.ResNameInput != null)
                {
                    bill.ResName = drawingInformationSupplymentDialog.ResNameInput;
                    CurNode.SetColumnDisplayText(ColumnResName,
                        drawingInformationSupplymentDialog.ResNameInput);
                }
                if (drawingInformationSupplymentDialog.CenteringMethodInput != null)
                {
                    bill.CenteringMethod = drawingInformationSupplymentDialog.CenteringMethodInput;
                    CurNode.SetColumnDisplayText(ColumnCenteringMethod,
                        drawingInformationSupplymentDialog.CenteringMethodInput);
                }

                if (drawingInformationSupplymentDialog.StringNcRemarksInput != null)
                {
                    bill.NCRemarks = drawingInformationSupplymentDialog.StringNcRemarksInput;
                    CurNode.SetColumnDisplayText(ColumnNCRemarks,
                        drawingInformationSupplymentDialog.StringNcRemarksInput);
                }
            }
        }
        catch (Exception ex)
        {
            theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
        }
        finally
        {
            // The sub-dialog is disposed even when showing it throws.
            drawingInformationSupplymentDialog?.Dispose();
        }
    }

    /// <summary>
    /// 联动选择机台：根据程序类型自动选择对应的机台
    /// </summary>
    private void AutoSelectMachine(GroupPostNXObject groupPost)
    {
        if (groupPost == null)
        {
            return;
        }
        MachineTemplate matchedMachine = null;

        // Steel, CU and GR map to the first machine flagged IsSteel, IsCopper or IsGraphite. Any
        // other type selects nothing.
        switch (groupPost.PostBillType)
        {
            case PostBillTypeEnum.Steel:
                matchedMachine = GalnoZo.Config.ConfigData.Config.MachineTemplates.FirstOrDefault(m => m.IsSteel);
                break;
            case PostBillTypeEnum.CU:
                matchedMachine = GalnoZo.Config.ConfigData.Config.MachineTemplates.FirstOrDefault(m => m.IsCopper);
                break;
            case PostBillTypeEnum.GR:
                matchedMachine = GalnoZo.Config.ConfigData.Config.MachineTemplates.FirstOrDefault(m => m.IsGraphite);
                break;
        }

        if (matchedMachine != null)
        {
            // A machine node matches by Name or by PostName, so a different template sharing the
            // post name can be the node that gets checked.
            var machNode = AllMachNodes.FirstOrDefault(kvp => kvp.Value.Name == matchedMachine.Name
                                                               || kvp.Value.PostName == matchedMachine.PostName).Key;
            // An already checked node is left as is. ReadMachData on apply rebuilds Data.Machines
            // from node states regardless of what is added here.
            if (machNode != null && machNode.GetState() != NodeStateChecked)
            {
                machNode.SetState(NodeStateChecked);
                if (!Data.Machines.Contains(matchedMachine))
                {
                    Data.Machines.Add(matchedMachine);
                }
            }
        }
    }

    private void SetResIdPatch(bool isPatch)
    {
        // The textbox is locked while in patch mode.
        stringResid.GetProperties().SetLogical("Enable", !isPatch);
        if (isPatch)
        {
            // For example, "A12" becomes "A12patch", while a resid already ending in "patch" in
            // any case is left as displayed. Turning patch off restores the loaded resid and drops
            // any typed edit.
            if (!_originalResId.EndsWith("patch", StringComparison.OrdinalIgnoreCase))
            {
                stringResid.GetProperties().SetString("Value", _originalResId + "patch");
            }
        }
        else
        {
            stringResid.GetProperties().SetString("Value", _originalResId);
        }
    }

    public override int update_cb(UIBlock block)
    {
        try
        {
            // Dispatches on block identity. Each branch copies the control's value into Data, and
            // every branch ends in the same return 0.
            if (block==buttonWorkpieceRemark)
            {
                WorkpieceSettingSelect();
            }
            else if (block == buttonSpecifyZdatum)
            {
                SelectZDatumPoint();
            }
            else if (block == buttonDrawingInformationSupplyment)
            {
                SelectZPoints();
            }
            else if (block == buttonSideSelection)
            {
                SelectDrawingSide();
            }
            else if (block == buttonProgramRemark)
            {
                // The editor works on Data. Afterwards, every program row's column 4 is redrawn
                // from its Remarks.
                ProgramRemarkDialog.EditRemark(Data);
                // 同步刷新树列中的程序备注
                foreach (var kvp in NodePostNXObjects)
                {
                    kvp.Key.SetColumnDisplayText(ColumnWorkpieceRemark, kvp.Value.Remarks);
                }
            }
            else if (block == stringTemplate)
            {
                // Picks the template by name; if two share a name, the later one wins. With no
                // match, a non-null Data.Template is kept. Only UploadImage is refreshed here; the
                // other option flags keep their current values.
                string value = stringTemplate.GetProperties().GetString("Value");
                foreach (ProgramBillTemplateConfig ncProgramTemplate in Config.ProgramBillTemplateConfigs)
                {
                    if (ncProgramTemplate.Name == value)
                    {
                        Data.Template = ncProgramTemplate;
                    }
                }
                if (Data.Template == null)
                {
                    Data.Template = Config.DefaultProgramBillTemplate;
                }
                Data.UploadImage = Data.Template.UploadImage;
            }
            else if (block == togglePost)
            {
                Data.Post = togglePost.GetProperties().GetLogical("Value");
            }
            else if (block == togglePatch)
            {
                Data.IsPatch= togglePatch.GetProperties().GetLogical("Value");
                SetResIdPatch(Data.IsPatch);
            }
            else if (block == toggleToolCollisionCheck)
            {
                Data.ToolCollisionCheck = toggleToolCollisionCheck.GetProperties().GetLogical("Value");
            }
            else if (block == toggleUpdate)
            {
                Data.Update = toggleUpdate.GetProperties().GetLogical("Value");
            }
            else if (block == toggleShopDocumentation)
            {
                Data.ShopDocumentation = toggleShopDocumentation.GetProperties().GetLogical("Value");
            }
            else if (block == toggleGougeCheck)
            {
                Data.GougeCheck = toggleGougeCheck.GetProperties().GetLogical("Value");
            }
            else if (block == togglePackage)
            {
                // Package controls whether the delete and upload toggles are enabled.
                Data.Package = togglePackage.GetProperties().GetLogical("Value");
                ChangeUItoggleShow();
            }
            else if (block == toggleDeleteFileAfterCompleted)
            {
                Data.DeleteFileAfterCompleted = toggleDeleteFileAfterCompleted.GetProperties().GetLogical("Value");
            }
            else if (block == toggleUpload)
            {
                Data.UpLoad = toggleUpload.GetProperties().GetLogical("Value");
            }
            else if (block == toggleElectrodeToolLengthUseDepth)
            {
                // Turning depth on clears MinTool in Data, on its toggle and on Data.Template.
                // Data.Template is an entry of the configured template list, so the change is
                // visible there too.
                Data.ElectrodeToolLengthUseDepth = toggleElectrodeToolLengthUseDepth.GetProperties().GetLogical("Value");
                if (Data.ElectrodeToolLengthUseDepth && Data.MinTool)
                {
                    Data.MinTool = false;
                    toggleMinTool.GetProperties().SetLogical("Value", false);
                    if (Data.Template != null)
                    {
                        Data.Template.MinTool = false;
                    }
                }
            }
            else if (block == stringResid)
            {
                // 不需要从这读取,  在 apply_cb 中读取
            }
            else if (block == enum0)
            {
                // 单向/双向方式下拉菜单发生变化
                int enumValue = enum0.GetProperties().GetEnum("Value");
                // The block index is cast back to UnidirectionalProgram, relying on the same order
                // used when LoadBaseData set it.
                var selectedDirection = (UnidirectionalProgram)enumValue;
                var targetType = Data.PostPart.IsElectorde ? SheetProgramTemplateType.Program : SheetProgramTemplateType.Steelworkpiece;

                // 重新加载模板列表（按方向过滤）
                LoadTemplateList(targetType, selectedDirection);

                // 选取第一条匹配的模板
                var firstMatch = Config.ProgramBillTemplateConfigs
                    .FirstOrDefault(t => t.ProgramType == targetType && t.ProgramTypeUnidirectional == selectedDirection)
                    ?? Config.ProgramBillTemplateConfigs.FirstOrDefault(t => t.ProgramType == targetType);
                // When no template of the type exists, only the list changes. Otherwise the first
                // match becomes the template, and all its option flags and toggles are reloaded,
                // as in LoadBaseData.
                if (firstMatch != null)
                {
                    stringTemplate.GetProperties().SetString("Value", firstMatch.Name);
                    Data.Template = firstMatch;
                    Data.GougeCheck = Data.Template.GougeCheck;
                    Data.ToolCollisionCheck = Data.Template.ToolCollisionCheck;
                    Data.Package = Data.Template.Packet;
                    Data.DeleteFileAfterCompleted = Data.Template.DeleteFileAfterCompleted;
                    Data.ElectrodeToolLengthUseDepth = Data.Template.ElectrodeToolLengthUseDepth;
                    Data.AutoSavePart = Data.Template.AutoSavePart;
                    Data.MinTool = Data.Template.MinTool;
                    Data.UploadImage = Data.Template.UploadImage;
                    toggleGougeCheck.GetProperties().SetLogical("Value", Data.GougeCheck);
                    toggleToolCollisionCheck.GetProperties().SetLogical("Value", Data.ToolCollisionCheck);
                    togglePackage.GetProperties().SetLogical("Value", Data.Package);
                    toggleDeleteFileAfterCompleted.GetProperties().SetLogical("Value", Data.DeleteFileAfterCompleted);
                    toggleElectrodeToolLengthUseDepth.GetProperties().SetLogical("Value", Data.ElectrodeToolLengthUseDepth);
                    toggleAutoSavePart.GetProperties().SetLogical("Value", Data.AutoSavePart);
                    toggleMinTool.GetProperties().SetLogical("Value", Data.MinTool);
                    ChangeUItoggleShow();
                }
            }
            else if (block == toggleAutoSavePart)
            {
                Data.AutoSavePart = toggleAutoSavePart.GetProperties().GetLogical("Value");
            }
            else if (block == toggleMinTool)
            {
                // MinTool is stored on both Data and the shared template. Turning it on clears
                // ElectrodeToolLengthUseDepth.
                Data.MinTool = toggleMinTool.GetProperties().GetLogical("Value");
                if (Data.Template != null)
                {
                    Data.Template.MinTool = Data.MinTool;
                }
                if (Data.MinTool && Data.ElectrodeToolLengthUseDepth)
                {
                    Data.ElectrodeToolLengthUseDepth = false;
                    toggleElectrodeToolLengthUseDepth.GetProperties().SetLogical("Value", false);
                }
            }
        }
        catch (Exception ex)
        {
            theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
        }
        // Errors inside a branch are shown in a message box rather than passed back to Block
        // Styler.
        return 0;
    }
}
