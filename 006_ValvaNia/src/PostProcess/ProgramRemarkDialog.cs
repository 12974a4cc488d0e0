/*
 * Lets the user set a remark on each program of a post-process part and, on OK, writes those
 * remarks into the NX groups' Remarks attribute. EditRemark opens the dialog over a
 * PostProcessData. When the dialog is shown, it builds a tree of bill rows, electrode group rows
 * where needed, and program rows, and only the program rows go into _dictNodes. While the dialog
 * is open, remarks are changed directly on the PostNXObject instances through the list box in the
 * remark column, the clear button, or the text box that appears when several rows are selected.
 * Only an OK response copies them into attributes.
 */
using ValvaNia.Base;
using GalnoZo.Config;
using ValvaNia.PostProcess.Entitys;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ValvaNia.Utils;

namespace ValvaNia.PostProcess;

public class ProgramRemarkDialog : DialogBase
{
    /// <summary>
    /// Key given to TreeManager so that the column layout saved on apply and cancel belongs to this
    /// dialog.
    /// </summary>
    public const string customizeKey = $"{nameof(ProgramRemarkDialog)}-TreeControl";

    private NXOpen.BlockStyler.ScrolledWindow scrolledWindow0 = null;
    private NXOpen.BlockStyler.Tree tree_control0 = null;
    private NXOpen.BlockStyler.Button button0 = null;
    private NXOpen.BlockStyler.StringBlock stringRemark = null;

    public TreeManager<object> treeManager;
    /// <summary>
    /// Loads the default program-bill template, initialises the part with a null argument and opens
    /// the remark editor on the result.
    /// </summary>
    public static void Main()
    {
        PostProcessData data = new PostProcessData();
        data.Template = ConfigData.Config.DefaultProgramBillTemplate;
        data.InitPart(null);
        EditRemark(data);
    }
    public static void EditRemark(PostProcessData postProcessData)
    {
        ProgramRemarkDialog richDialog = new ProgramRemarkDialog();
        richDialog.Data = postProcessData;
        var dialogResponse = richDialog.Show();
        if (dialogResponse == NXOpen.Selection.Response.Ok)
        {
            // On OK, every program's remark is written to its group, and a null remark is first
            // turned into an empty string. On any other response, remarks already changed in
            // memory stay changed, but no attribute is written.
            foreach (var item in postProcessData.PostPart.PostBills)
            {
                foreach (var group in item.GroupPostNXObjects)
                {
                    foreach (var node in group.PostNXObjects)
                    {
                        if (node.Remarks == null)
                        {
                            node.Remarks = string.Empty;
                        }
                        PropertyTool.SetAttribute(node.NXNcGroup, "Remarks", node.Remarks);
                    }
                }
            }
        }
    }
    #region 新增储存

    /// <summary>
    /// Must be set before Show, because InitTreeControl reads PostPart and Template from it.
    /// </summary>
    public PostProcessData Data { get; set; }
    #endregion

    protected override byte[] DlxResource
    {
        get
        {
            return PelvaLio.Properties.Resources.ProgramRemarkDialog;
        }
    }

    protected override System.Resources.ResourceManager DlxLableResource
    {
        get
        {
            return PostProcessRes.ResourceManager;
        }
    }
    public override void initialize_cb()
    {
        try
        {
            scrolledWindow0 = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");

            tree_control0 = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control0");
            button0 = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("button0");

            stringRemark = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringRemark");
            // Selection drives the button and text box; the two edit handlers supply and accept
            // the remark list box in column 2.
            tree_control0.SetOnSelectHandler(OnSelectcallback);
            tree_control0.SetOnEditOptionSelectedHandler(OnEditOptionSelectedCallback);
            tree_control0.SetAskEditControlHandler(AskEditControlCallback);
        }
        catch (Exception ex)
        {
            theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
        }
    }
    /// <summary>
    /// Only program rows are keys, so bill and group rows can never be edited.
    /// </summary>
    Dictionary<NXOpen.BlockStyler.Node, PostNXObject> _dictNodes = new Dictionary<NXOpen.BlockStyler.Node, PostNXObject>();
    /// <summary>
    /// Last row reported as selected; it is cleared on deselection and used to fill the
    /// multi-selection text box.
    /// </summary>
    NXOpen.BlockStyler.Node _selectNode;
    List<string> programRemarks = new List<string>();
    /// <summary>
    /// 初始化树形控件
    /// </summary>
    void InitTreeControl()
    {
        List<ColumnInfo> columns = new List<ColumnInfo>();
        columns.Add(new ColumnInfo("Name", "Name", 200, 0));
        columns.Add(new ColumnInfo("Type", "Type", 120, 1));
        columns.Add(new ColumnInfo("MtRemark", PostProcessRes.Mt_Remark, 150, 2));
        treeManager = new TreeManager<object>(this.tree_control0, customizeKey, columns.ToArray());


        AddTreeControlNodes(Data.PostPart);
        RefreshDynamicBlock();
        // Template remarks may hold several values joined by ';' or ','; they are flattened into
        // one list with empties removed. Example: "A;B", "C,D" and "" give A, B, C, D.
        programRemarks = string.Join(";", Data.Template.ProgramRemarks).Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
    }

    void AddTreeControlNodes(PostPart part)
    {
        foreach (var bill in part.PostBills)
        {
            var nodeData = ValvaNia.Utils.ReflectionTool.GetDynamic("ParentNodeData", new List<string>() { "Name", "Type", "MtRemark" });
            ValvaNia.Utils.ReflectionTool.SetDynamicProperty(nodeData, "Name", bill.BillName);
            ValvaNia.Utils.ReflectionTool.SetDynamicProperty(nodeData, "Type", bill.MCSName);
            // On bill rows, the remark column shows whether the part is an electrode or a plain
            // part rather than a remark.
            ValvaNia.Utils.ReflectionTool.SetDynamicProperty(nodeData, "MtRemark", part.IsElectorde ? PostProcessRes.Electrode : PostProcessRes.Part);
            var parentNode = treeManager?.CreateNode(null, null, nodeData, "Group",0,true);
            if (parentNode != null)
            {
                parentNode.Expand(NXOpen.BlockStyler.Node.ExpandOption.Expand);
                foreach (GroupPostNXObject group in bill.GroupPostNXObjects)
                {
                    // For non-electrode parts, programs hang directly under the bill row;
                    // electrode parts get an extra row per program group between the two.
                    NXOpen.BlockStyler.Node ptNode = parentNode;
                    if (part.IsElectorde)
                    {
                        var dataGroupNode = ValvaNia.Utils.ReflectionTool.GetDynamic("GroupNodeData", new List<string>() { "Name", "Type", "MtRemark" });
                        ValvaNia.Utils.ReflectionTool.SetDynamicProperty(dataGroupNode, "Name", group.ProgramGroupName);
                        ValvaNia.Utils.ReflectionTool.SetDynamicProperty(dataGroupNode, "Type", group.PostBillType.ToString());
                        ValvaNia.Utils.ReflectionTool.SetDynamicProperty(dataGroupNode, "MtRemark", "");
                        ptNode = treeManager?.CreateNode(parentNode, null, dataGroupNode, "Group", 0, true);
                        if (ptNode != null)
                        {
                            ptNode.Expand(NXOpen.BlockStyler.Node.ExpandOption.Expand);
                        }
                    }
                    foreach (PostNXObject node in group.PostNXObjects)
                    {
                        var dataNode = ValvaNia.Utils.ReflectionTool.GetDynamic("ProgNodeData", new List<string>() { "Name", "Type", "MtRemark" });
                        ValvaNia.Utils.ReflectionTool.SetDynamicProperty(dataNode, "Name", node.ProgramGroupName);
                        ValvaNia.Utils.ReflectionTool.SetDynamicProperty(dataNode, "Type", node.ProgramType);
                        ValvaNia.Utils.ReflectionTool.SetDynamicProperty(dataNode, "MtRemark", node.Remarks ?? "");
                        var dataNodeNode = treeManager?.CreateNode(ptNode, null, dataNode, "Group", 0, true);
                        if (dataNodeNode != null)
                        {
                            _dictNodes.Add(dataNodeNode, node);
                        }
                    }
                }
            }
        }
    }

    public override int apply_cb()
    {
        treeManager?.SaveColumnLayout(true);
        return 0;
    }

    public override int Cancel_cb()
    {
        treeManager?.SaveColumnLayout(true);
        return base.Cancel_cb();
    }

    public override void dialogShown_cb()
    {
        InitTreeControl();
    }

    public override int update_cb(NXOpen.BlockStyler.UIBlock block)
    {
        try
        {
            if (block == button0)
            {
                // The button clears the remark of every selected program row.
                EditSelectedNodeRemark(string.Empty);
            }
            else if (block == stringRemark)
            {
                // Text typed in the box is applied to every selected program row at once.
                var value = stringRemark.GetProperties().GetString("WideValue");
                EditSelectedNodeRemark(value);
            }
        }
        catch (Exception ex)
        {
            theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
        }
        return 0;
    }

    /// <summary>
    /// Selected rows that are not program rows are skipped; for program rows, the stored remark and
    /// the column-2 text are both updated so that the tree and the data stay in step.
    /// </summary>
    private void EditSelectedNodeRemark(string value)
    {
        NXOpen.BlockStyler.Node[] nodes = tree_control0.GetSelectedNodes();
        foreach (var node in nodes)
        {
            if (_dictNodes.ContainsKey(node))
            {
                var postObj = _dictNodes[node];
                postObj.Remarks = value;
                node.SetColumnDisplayText(2, value);
            }
        }
    }

    public void OnSelectcallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, bool Selected)
    {
        // On selection, the row is remembered and the button enabled; on deselection, both are
        // reset. The text box is then refreshed for the new selection count.
        if (Selected)
        {
            _selectNode = node;
            if (_dictNodes.ContainsKey(node))
            {
                this.button0.Enable = true;
            }
            else
            {
                this.button0.Enable = true;
            }
        }
        else
        {
            _selectNode = null;
            this.button0.Enable = false;
        }
        RefreshDynamicBlock();
    }

    public NXOpen.BlockStyler.Tree.EditControlOption OnEditOptionSelectedCallback(NXOpen.BlockStyler.Tree
    tree, NXOpen.BlockStyler.Node node, int columnID, int selectedOptionID, string selectedOptionText,
    NXOpen.BlockStyler.Tree.ControlType type)
    {
        // Only a choice made in the remark column of a program row is stored and accepted; any
        // other edit is rejected.
        if (columnID == 2 && _dictNodes.ContainsKey(node))
        {
            if (_dictNodes.ContainsKey(node))
            {
                var postObj = _dictNodes[node];
                postObj.Remarks = selectedOptionText;
                return NXOpen.BlockStyler.Tree.EditControlOption.Accept;
            }
        }
        return NXOpen.BlockStyler.Tree.EditControlOption.Reject;
    }

    public NXOpen.BlockStyler.Tree.ControlType AskEditControlCallback(NXOpen.BlockStyler.Tree tree,
    NXOpen.BlockStyler.Node node, int columnID)
    {
        // Offers a list box of an empty entry, the template remarks and, if it is not already
        // listed, the row's own custom remark, with the current remark preselected. Example:
        // template remarks A and B with a current remark X give "", A, B, X with index 3; a null
        // remark leaves index 0.
        if (columnID == 2 && _dictNodes.ContainsKey(node))
        {
            var postObj = _dictNodes[node];
            List<string> options = new List<string>();
            options.Add("");
            options.AddRange(programRemarks);
            if (!string.IsNullOrEmpty(postObj.Remarks) && !options.Contains(postObj.Remarks))
            {
                options.Add(postObj.Remarks);
            }
            int selectedIndex = 0;
            if (options.Contains(postObj.Remarks))
            {
                selectedIndex = options.IndexOf(postObj.Remarks);
            }
            tree.SetEditOptions(options.ToArray(), selectedIndex);
            return NXOpen.BlockStyler.Tree.ControlType.ListBox;
        }
        else
        {
            return NXOpen.BlockStyler.Tree.ControlType.None;
        }
    }

    void RefreshDynamicBlock()
    {
        // The text box is shown only when two or more rows are selected, and it is pre-filled with
        // the remark of the last selected row when that row is a program row.
        if (tree_control0.GetSelectedNodes().Length < 2)
        {
            this.stringRemark.Show = false;
        }
        else
        {
            this.stringRemark.Show = true;
            if (_selectNode != null && _dictNodes.ContainsKey(_selectNode))
            {
                var postObj = _dictNodes[_selectNode];
                stringRemark.GetProperties().SetString("WideValue", postObj.Remarks);
            }
        }
    }
}
