/*
 * Lists the configured machine templates as checkable rows under one root row and hands back the
 * checked ones through Machines. A caller can fill Machines before the dialog opens, and those
 * templates then start out checked. When the dialog is shown, the tree is built from the config
 * list and each machine row is mapped to its template in _dictNodes. Checking the root row spreads
 * that state to every machine row. apply_cb rebuilds Machines from the checked rows, cancel leaves
 * Machines as it was, and both save the tree's column layout.
 */
using ValvaNia.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.PostProcess;

public class PostProcessingMachineDialog : DialogBase
{
    /// <summary>
    /// Key given to TreeManager with the column set; the same manager later saves the column layout
    /// on apply and on cancel.
    /// </summary>
    public const string customizeKey = $"{nameof(PostProcessingMachineDialog)}-TreeControl";

    /// <summary>
    /// Node state values passed to SetState and compared with GetState; the state-change callback
    /// treats only UncheckedState as a row that is about to be checked.
    /// </summary>
    private const int UncheckedState = 1;
    private const int CheckedState = 2;

    private NXOpen.BlockStyler.ScrolledWindow scrolledWindow0 = null;
    private NXOpen.BlockStyler.Tree tree_control0 = null;

    /// <summary>
    /// Created only in InitTreeControl after the dialog is shown, so it is null before then; apply
    /// and cancel reach it through null-conditional calls.
    /// </summary>
    public TreeManager<object> treeManager;


    /// <summary>
    /// Serves as both input and output: entries present when the tree is built are shown checked,
    /// and apply_cb replaces the contents with the checked templates.
    /// </summary>
    public List<GalnoZo.Config.MachineTemplate> Machines { get => machines; set => machines = value; }

    private List<GalnoZo.Config.MachineTemplate> machines;

    /// <summary>
    /// Refers to the config's template list read when the tree is built; it is only used while the
    /// rows are created.
    /// </summary>
    private List<GalnoZo.Config.MachineTemplate> _machines;

    /// <summary>
    /// Maps each machine row to its template; the root row is never added, so it can never end up
    /// in Machines.
    /// </summary>
    private Dictionary<NXOpen.BlockStyler.Node, GalnoZo.Config.MachineTemplate> _dictNodes;


    public PostProcessingMachineDialog()
    {
        Machines = new List<GalnoZo.Config.MachineTemplate>();
        _dictNodes = new Dictionary<NXOpen.BlockStyler.Node, GalnoZo.Config.MachineTemplate>();
    }

    protected override byte[] DlxResource
    {
        get
        {
            return PelvaLio.Properties.Resources.PostProcessingMachineDialog;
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
            tree_control0.SetOnStateChangeHandler(Tree_control0_OnStateChangeCallback);
        }
        catch (Exception ex)
        {
            theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
        }
    }

    public override int apply_cb()
    {
        SetMachines();
        treeManager?.SaveColumnLayout(true);
        return 0;
    }

    public override int Cancel_cb()
    {
        treeManager?.SaveColumnLayout(true);
        return base.Cancel_cb();
    }


    /// <summary>
    /// Clears Machines and refills it from the rows whose state is checked, so a preset template
    /// that the user unchecked is dropped. Example: with rows A, B, C and only A and C checked,
    /// Machines holds A and C.
    /// </summary>
    private void SetMachines()
    {
        Machines.Clear();
        foreach (var item in _dictNodes)
        {
            if (item.Key.GetState() == CheckedState)
            {
                Machines.Add(item.Value);
            }
        }
    }

    public override void dialogShown_cb()
    {
        // The tree is built here rather than in initialize_cb, which has already looked up
        // tree_control0 and attached the state handler.
        InitTreeControl();
    }

    void InitTreeControl()
    {
        List<ColumnInfo> columns = new List<ColumnInfo>();
        // Column ids 0, 1 and 2 line up with the Name, PostName and Extension properties set on
        // every row's data object.
        columns.Add(new ColumnInfo("Name", "Name", 200, 0));
        columns.Add(new ColumnInfo("PostName", PostProcessRes.Post_name, 150, 1));
        columns.Add(new ColumnInfo("Extension", PostProcessRes.Extension, 100, 2));
        treeManager = new TreeManager<object>(this.tree_control0, customizeKey, columns.ToArray());

        addDataToTreeControl();
    }

    void addDataToTreeControl()
    {
        _machines = GalnoZo.Config.ConfigData.Config.MachineTemplates;
        // Cleared first because Dictionary.Add throws when the same row is added twice.
        _dictNodes.Clear();

        var rootData = ValvaNia.Utils.ReflectionTool.GetDynamic("ParentNodeData", new List<string>() { "Name", "PostName", "Extension" });
        ValvaNia.Utils.ReflectionTool.SetDynamicProperty(rootData, "Name", PostProcessRes.Machine);
        ValvaNia.Utils.ReflectionTool.SetDynamicProperty(rootData, "PostName", "");
        ValvaNia.Utils.ReflectionTool.SetDynamicProperty(rootData, "Extension", "");
        // If no root row comes back, no machine rows are created, _dictNodes stays empty and apply
        // leaves Machines empty.
        var rootNode = treeManager?.CreateNode(null, null, rootData, "machine_library", 0, true);
        if (rootNode != null)
        {
            rootNode.SetState(UncheckedState);
            rootNode.Expand(NXOpen.BlockStyler.Node.ExpandOption.Expand);

            foreach (GalnoZo.Config.MachineTemplate machineTemplate in _machines)
            {
                var machineData = ValvaNia.Utils.ReflectionTool.GetDynamic("MachineNodeData", new List<string>() { "Name", "PostName", "Extension" });
                ValvaNia.Utils.ReflectionTool.SetDynamicProperty(machineData, "Name", machineTemplate.Name);
                ValvaNia.Utils.ReflectionTool.SetDynamicProperty(machineData, "PostName", machineTemplate.PostName);
                ValvaNia.Utils.ReflectionTool.SetDynamicProperty(machineData, "Extension", machineTemplate.Extension);
                var machinenode = treeManager?.CreateNode(rootNode, null, machineData, "machine_control", 0, true);
                if (machinenode != null)
                {
                    // Pre-checks templates the caller placed in Machines, using the list's
                    // Contains to match them.
                    if (Machines.Contains(machineTemplate))
                    {
                        machinenode.SetState(CheckedState);
                    }
                    else
                    {
                        machinenode.SetState(UncheckedState);
                    }

                    _dictNodes.Add(machinenode, machineTemplate);
                }
            }
        }
    }

    public override int update_cb(NXOpen.BlockStyler.UIBlock block)
    {
        try
        {
        }
        catch (Exception ex)
        {
            theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
        }
        return 0;
    }
    private void Tree_control0_OnStateChangeCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node CurrentTreeNode, int reason)
    {
        // If other rows are selected but the clicked row is not one of them, the clicked row is
        // selected and the change is handled as a single-row change; otherwise every selected row
        // takes the new state.
        var selectedNodes = tree.GetSelectedNodes();
        if (selectedNodes.Length != 0 && !selectedNodes.Contains(CurrentTreeNode))
        {
            tree.SelectNode(CurrentTreeNode, true, true);
            selectedNodes = new NXOpen.BlockStyler.Node[0];
        }
        // The state read while the callback runs decides the direction: an unchecked row is being
        // checked, and any other state means it is being unchecked.
        bool becomesChecked = CurrentTreeNode.GetState() == UncheckedState;
        if (selectedNodes.Length == 0)
        {

            if (becomesChecked)
            {
                UpdateTreeControlNodes(CurrentTreeNode, CheckedState, tree.RootNode);
            }
            else
            {
                UpdateTreeControlNodes(CurrentTreeNode, UncheckedState, tree.RootNode);
            }
        }
        else
        {
            foreach (var item in selectedNodes)
            {
                if (becomesChecked)
                {
                    item.SetState(CheckedState);
                }
                else
                {
                    item.SetState(UncheckedState);
                }
                if (becomesChecked)
                {
                    UpdateTreeControlNodes(item, CheckedState, tree.RootNode);
                }
                else
                {
                    UpdateTreeControlNodes(item, UncheckedState, tree.RootNode);
                }
            }
        }
    }

    /// <summary>
    /// Sets the row's state, then recurses only into children whose parent is rootNode, which are
    /// the root's direct children. Checking the root therefore checks every machine row, while a
    /// machine row changes only itself.
    /// </summary>
    void UpdateTreeControlNodes(NXOpen.BlockStyler.Node node, int state, NXOpen.BlockStyler.Node rootNode)
    {
        node.SetState(state);
        NXOpen.BlockStyler.Node currentNode = node.FirstChildNode;
        while (currentNode != null)
        {
            if (currentNode.ParentNode == rootNode)
            {
                UpdateTreeControlNodes(currentNode, state, rootNode);
            }
            currentNode = currentNode.NextSiblingNode;
        }
    }
}
