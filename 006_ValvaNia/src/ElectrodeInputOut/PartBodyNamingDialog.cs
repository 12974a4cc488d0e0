/*
 * Runs an NX Block Styler dialog that lists the bodies in Data in a tree, grouped by layer, and
 * lets the user add bodies, rename them, move them to another layer, clear their names, and switch
 * layers on or off through each row's check state. RebuildTree is the one place the tree is built:
 * it clears the node maps and creates one row per layer, with child rows only when that layer
 * holds more than one body. The select callback fills the name and layer fields from the selection
 * and highlights the selected bodies. update_cb writes edits to the NX objects and layer
 * categories, then rebuilds the tree and restores the selection. Two flags stop the tree callbacks
 * from acting while the code itself rebuilds the tree or sets row states.
 */
using static GalnoZo.Config.ConfigData;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.ElectrodeBase;
using ValvaNia.Utils;
using static ValvaNia.Utils.SelectObjtctTools;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Utilities;
using NXOpen.UF;
using System;
using System.Linq;

namespace ValvaNia.ElectrodeInputOut
{
    public class PartBodyNamingDialog : DialogBase
    {
        /// <summary>
        /// Passed to TreeManager with the column list so the column layout is kept under this key;
        /// apply_cb and Cancel_cb save it.
        /// </summary>
        public const string customizeKey = "PartBodyNamingDialog-TreeControl-v2";

        public TreeManager<object> treeManager;

        /// <summary>
        /// Set while SyncLayerState calls SetState on nodes, so OnStateChangecallback ignores the
        /// state changes the code makes itself and only handles user clicks.
        /// </summary>
        private bool updatingLayerStates;
        /// <summary>
        /// Set during RebuildTree so the select and state-change callbacks ignore nodes being
        /// deleted and created.
        /// </summary>
        private bool rebuildingTree;
        private ScrolledWindow scrolledWindow;
        private Tree tree_control0;
        private StringBlock stringPartBodyName;
        private IntegerBlock integerLayer;
        private Button buttonAdd;
        private Button buttonDelete;
        private Button buttonApply;
        /// <summary>
        /// Maps each top-level layer row to every body in that layer group. A child row's body is
        /// also listed here under its parent row, so a selected layer row covers the whole group.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<Node, System.Collections.Generic.List<Body>> layerNodes =
            new System.Collections.Generic.Dictionary<Node, System.Collections.Generic.List<Body>>();
        /// <summary>
        /// Tags this dialog has highlighted. Only these are unhighlighted later, so highlights the
        /// dialog did not set are left alone.
        /// </summary>
        private readonly System.Collections.Generic.HashSet<Tag> highlightedTags =
            new System.Collections.Generic.HashSet<Tag>();

        private UFSession ufs = UFSession.GetUFSession();

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.PartBodyNamingDialog;

        protected override System.Resources.ResourceManager DlxLableResource => PartBodyNamingRes.ResourceManager;

        /// <summary>
        /// Maps each child row to its single body. Child rows exist only for layers with two or
        /// more bodies.
        /// </summary>
        private System.Collections.Generic.Dictionary<Node, Body> keyValues = new System.Collections.Generic.Dictionary<Node, Body>();


        /// <summary>
        /// Nodes selected at the last select callback; AddPartBodies and DeleteSelectedPartBodies
        /// empty it when they clear the tree selection.
        /// </summary>
        private System.Collections.Generic.List<Node> CurrentNodes = new System.Collections.Generic.List<Node>();

        public PartBodyNamingData Data { get; set; }

        /// <summary>
        /// Called from dialogShown_cb, after initialize_cb has found tree_control0, because
        /// TreeManager needs the tree block. The column names match the two properties CreateRow
        /// puts on each row.
        /// </summary>
        private void LoadData()
        {
            System.Collections.Generic.List<ColumnInfo> columns = new System.Collections.Generic.List<ColumnInfo>();
            columns.Add(new ColumnInfo("Layer", "Layer", 80, 0));
            columns.Add(new ColumnInfo("Name", "Name", 300, 1));
            treeManager = new TreeManager<object>(tree_control0, customizeKey, columns.ToArray());
            RebuildTree();
        }

        /// <summary>
        /// Builds the row object TreeManager shows, with one string property per column. Child rows
        /// pass " " as the layer so only the parent row shows the number.
        /// </summary>
        private object CreateRow(string layer, string name)
        {
            object row = ReflectionTool.GetDynamic("BodyNodeData", new System.Collections.Generic.List<string> { "Layer", "Name" });
            ReflectionTool.SetDynamicProperty(row, "Layer", layer);
            ReflectionTool.SetDynamicProperty(row, "Name", name);
            return row;
        }

        /// <summary>
        /// selectTags lists the bodies to select again after the rebuild. If selectChild is true,
        /// the first child row holding one of them is chosen. Otherwise, or if no child row
        /// matches, the first layer row whose group contains one of them is chosen. Example: bodies
        /// 1 and 2 are on layer 5, and body 1 was selected. With selectChild true, body 1's child
        /// row is selected; with false, the layer 5 row is selected.
        /// </summary>
        private void RebuildTree(System.Collections.Generic.IEnumerable<Tag> selectTags = null,
                                 bool selectChild = false)
        {
            System.Collections.Generic.HashSet<Tag> selectedTags = new System.Collections.Generic.HashSet<Tag>(
                selectTags ?? System.Linq.Enumerable.Empty<Tag>());
            Node selectedNode = null;
            // Clears highlights first, because the rows that drove them are about to be deleted.
            this.SetBodyHighlight(false);
            this.rebuildingTree = true;
            try
            {
                // ToList copies the keys before the loop so the dictionary is not read while nodes
                // are removed. Only top-level nodes are deleted, and their child rows go with
                // them.
                foreach (Node node in layerNodes.Keys.ToList())
                {
                    tree_control0.DeleteNode(node);
                }
                this.layerNodes.Clear();
                this.keyValues.Clear();
                this.CurrentNodes.Clear();
                this.treeManager.NodeObjects.Clear();
                // With no Data the tree is left empty, after the maps have been cleared.
                if (Data == null) return;
                System.Collections.Generic.IEnumerable<System.Linq.IGrouping<int, Body>> groups =
                    Data.Bodys
                        .Where(body => body != null)
                        .GroupBy(body => body.Layer);

                foreach (System.Linq.IGrouping<int, Body> group in groups)
                {
                    System.Collections.Generic.List<Body> bodies = group.ToList();
                    // The layer row shows the first body's name. For a one-body layer that row is
                    // the only row, so GetNodeBodies returns just that body.
                    Node layerNode = this.treeManager.CreateNode(
                            null,
                            null,
                            this.CreateRow(group.Key.ToString(), bodies[0].Name),
                            GetLayerNodeState(group.Key),
                            true);
                    // A row that TreeManager failed to create is skipped, and its bodies cannot
                    // then be selected.
                    if (layerNode == null) continue;
                    this.layerNodes.Add(layerNode, bodies);
                    if (bodies.Count > 1)
                    {
                        foreach (Body body in bodies)
                        {
                            Node itemNode = this.treeManager.CreateNode(
                                    layerNode,
                                    null,
                                    this.CreateRow(" ", body.Name),
                                    GetLayerNodeState(body.Layer),
                                    true);
                            if (itemNode == null)
                            {
                                continue;
                            }
                            this.keyValues.Add(itemNode, body);
                            if (selectChild && selectedNode == null &&
                                selectedTags.Contains(body.Tag))
                            {
                                selectedNode = itemNode;
                            }
                        }
                    }

                    // Falls back to the layer row only if no row has been chosen yet, so a match
                    // in an earlier group wins over later groups.
                    if (selectedNode == null && bodies.Any(body => selectedTags.Contains(body.Tag)))
                    {
                        selectedNode = layerNode;
                    }
                }
            }
            finally
            {
                this.rebuildingTree = false;
            }
            if (selectedNode != null)
            {
                // Selection is made after the finally block has reset rebuildingTree.
                tree_control0.SelectNode(selectedNode, true, true);
            }
        }

        /// <summary>
        /// Apply only saves the column layout and returns 0; edits are written through update_cb as
        /// each field or button changes.
        /// </summary>
        public override int apply_cb()
        {
            this.treeManager?.SaveColumnLayout(true);
            return 0;
        }

        public override int Cancel_cb()
        {
            this.treeManager?.SaveColumnLayout(true);
            return base.Cancel_cb();
        }

        /// <summary>
        /// Always removes this dialog's earlier highlights first. With highlight true it then
        /// highlights the bodies of the current tree selection and records their tags for the next
        /// call.
        /// </summary>
        public void SetBodyHighlight(bool highlight)
        {
            foreach (Tag bodyTag in highlightedTags)
            {
                ufs.Disp.SetHighlight(bodyTag, 0);
            }
            highlightedTags.Clear();

            if (!highlight) return;
            foreach (Body vBody in GetSelectedBodies())
            {
                this.ufs.Disp.SetHighlight(vBody.Tag, 1);
                this.highlightedTags.Add(vBody.Tag);
            }
        }

        /// <summary>
        /// Selecting both a layer row and one of its child rows yields the same body twice;
        /// grouping by Tag keeps one copy of each body, in first-seen order.
        /// </summary>
        private System.Collections.Generic.List<Body> GetSelectedBodies()
        {
            return tree_control0.GetSelectedNodes()
                .SelectMany(GetNodeBodies)
                .GroupBy(body => body.Tag)
                .Select(group => group.First())
                .ToList();
        }

        private System.Collections.Generic.IEnumerable<Body> GetNodeBodies(Node node)
        {
            if (this.layerNodes.TryGetValue(node, out System.Collections.Generic.List<Body> layerBodies))
            {
                return layerBodies;
            }

            if (this.keyValues.TryGetValue(node, out Body body))
            {
                return new[] { body };
            }

            return System.Linq.Enumerable.Empty<Body>();
        }

        /// <summary>
        /// The tree is filled when the dialog is shown, not in initialize_cb, so the blocks are
        /// already bound.
        /// </summary>
        public override void dialogShown_cb()
        {
            LoadData();
        }

        public override void initialize_cb()
        {
            try
            {
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                stringPartBodyName = (StringBlock)theDialog.TopBlock.FindBlock("stringPartBodyName");
                integerLayer = (IntegerBlock)theDialog.TopBlock.FindBlock("integerLayer");
                buttonAdd = (Button)theDialog.TopBlock.FindBlock("buttonAdd");
                buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
                buttonApply = (Button)theDialog.TopBlock.FindBlock("buttonApply");
                tree_control0.SetOnSelectHandler(this.OnSelectcallback);
                tree_control0.SetOnStateChangeHandler(this.OnStateChangecallback);
                // The name field, layer field and Delete button stay disabled until the select
                // callback finds at least one selected body.
                stringPartBodyName.GetProperties().SetLogical("Enable", false);
                integerLayer.GetProperties().SetLogical("Enable", false);
                buttonDelete.GetProperties().SetLogical("Enable", false);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public void OnSelectcallback(Tree tree, Node node, int columnID, bool Selected)
        {
            // Ignored during rebuilds so deleting and recreating nodes does not change the fields
            // or highlights.
            if (this.rebuildingTree) return;
            var selectedBodies = GetSelectedBodies();
            var hasSelection = selectedBodies.Count > 0;
            CurrentNodes = tree.GetSelectedNodes().ToList();
            stringPartBodyName.GetProperties().SetLogical("Enable", hasSelection);
            integerLayer.GetProperties().SetLogical("Enable", hasSelection);
            buttonDelete.GetProperties().SetLogical("Enable", hasSelection);
            // With nothing selected the fields are cleared and the highlights removed; layer 0 is
            // outside the 1 to 256 range the layer edit accepts.
            if (!hasSelection)
            {
                this.SetBodyHighlight(false);
                stringPartBodyName.GetProperties().SetString("Value", "");
                integerLayer.GetProperties().SetInteger("Value", 0);
                return;
            }

            // Chooses which body fills the fields. If the clicked node is being selected, a layer
            // row gives its first body and a child row gives its own body. Otherwise, for example
            // when a node is deselected while others stay selected, the first remaining selected
            // body is used.
            Body body = Selected && this.layerNodes.TryGetValue(node, out System.Collections.Generic.List<Body> layerBodies)
                ? layerBodies[0]
                : Selected && this.keyValues.TryGetValue(node, out Body childBody) ? childBody : selectedBodies[0];
            var bodayName = body.Name;
            // A body without a name gets a suggested name: the electrode number prefix from the
            // display part's properties, or else the work part's identifier passed through the
            // part-number pattern. GetRegexByValue is tried only when GetRegexByPro returns the
            // identifier unchanged. The suggestion only fills the field and is not written to the
            // body here.
            if (string.IsNullOrWhiteSpace(bodayName))
            {
                Part part = theSession.Parts.Display;
                var pro = (part == null ? null : PropertyTool.GetProperty<ElectrodeProjectInformaion>(part));
                bodayName = pro?.Electrode_Number_Prefix;
                if (string.IsNullOrWhiteSpace(bodayName))
                {
                    var name = theSession.Parts.Work.JournalIdentifier;
                    bodayName = PubTools.GetRegexByPro(name, GalnoZo.Config.ConfigData.Config.RegularExpressionForPartNumber);
                    if (bodayName == name)
                    {
                        bodayName = PubTools.GetRegexByValue(name, GalnoZo.Config.ConfigData.Config.RegularExpressionForPartNumber);
                    }
                }

            }
            stringPartBodyName.GetProperties().SetString("Value", bodayName);
            integerLayer.GetProperties().SetInteger("Value", body.Layer);
            SetBodyHighlight(true);
        }

        /// <summary>
        /// Turns an NX layer status into a tree check state: 1 for an inactive layer and 2 for any
        /// other status. SyncLayerState uses the same two values.
        /// </summary>
        private int GetLayerNodeState(int layer)
        {
            ufs.Layer.AskStatus(layer, out int state);
            return state == UFConstants.UF_LAYER_INACTIVE_LAYER ? 1 : 2;
        }

        private void OnStateChangecallback(Tree tree, Node node, int state)
        {
            if (this.updatingLayerStates || this.rebuildingTree)
            {
                return;
            }

            // A layer row stands for its first body's layer; every body in a group shares that
            // layer because the groups are built by Layer.
            Body body = this.layerNodes.TryGetValue(node, out System.Collections.Generic.List<Body> layerBodies)
                ? layerBodies[0]
                : this.keyValues.TryGetValue(node, out Body childBody) ? childBody : null;
            if (body == null) return;
            try
            {
                // The callback gets the row's state before the click, so 1 (unchecked) asks to
                // turn the layer on.
                var turnOn = state == 1;
                // The work layer cannot be turned off here. A click that tries it only puts the
                // row back to on.
                this.ufs.Layer.AskWorkLayer(out int workLayer);
                if (!turnOn && body.Layer == workLayer)
                {
                    this.SyncLayerState(body.Layer, true);
                    return;
                }
                this.ufs.Layer.SetStatus(body.Layer, turnOn ? UFConstants.UF_LAYER_ACTIVE_LAYER : UFConstants.UF_LAYER_INACTIVE_LAYER);
                // The row state is read back from NX after the change instead of assumed from
                // turnOn, so the tree shows what NX actually set.
                this.SyncLayerState(body.Layer, this.GetLayerNodeState(body.Layer) == 2);
            }
            catch (Exception vException)
            {
                // After a failure the rows are reset to the layer's real status before the error
                // is shown.
                this.SyncLayerState(body.Layer, this.GetLayerNodeState(body.Layer) == 2);
                theUI.NXMessageBox.Show("Layer State",NXOpen.NXMessageBox.DialogType.Error, vException.ToString());
            }
        }

        /// <summary>
        /// Sets every child row and layer row on the given layer to the same check state. The flag
        /// stops the SetState calls from running OnStateChangecallback again.
        /// </summary>
        private void SyncLayerState(int layer, bool turnOn)
        {
            this.updatingLayerStates = true;
            try
            {
                int nodeState = turnOn ? 2 : 1;
                foreach (System.Collections.Generic.KeyValuePair<Node, Body> item in this.keyValues)
                {
                    if (item.Value.Layer == layer)
                    {
                        item.Key.SetState(nodeState);
                    }
                }
                foreach (System.Collections.Generic.KeyValuePair<Node, System.Collections.Generic.List<Body>> item in this.layerNodes)
                {
                    if (item.Value.Count > 0 && item.Value[0].Layer == layer)
                    {
                        item.Key.SetState(nodeState);
                    }
                }
            }
            finally
            {
                this.updatingLayerStates = false;
            }
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                // Each branch handles one block. Any exception is shown in a message box and the
                // callback still returns 0.
                if (block == buttonAdd)
                {
                    this.AddPartBodies();
                }
                else if (block == buttonDelete)
                {
                    DeleteSelectedPartBodies();
                }
                else if (block == stringPartBodyName)
                {
                    var partBodyName = stringPartBodyName.GetProperties().GetString("Value");
                    // An empty name is ignored, so the field cannot be used to clear names; Delete
                    // does that.
                    if (!string.IsNullOrEmpty(partBodyName))
                    {
                        var bodies = GetSelectedBodies();
                        foreach (Body body in bodies)
                        {
                            var bodyName = body.Name;
                            var layer = body.Layer;
                            if (!string.IsNullOrEmpty(bodyName))
                            {
                                // The layer category for the old name is removed before one for
                                // the new name is created on the same layer. Example: body "A" on
                                // layer 10 renamed to "B" drops the category for (10, "A") and
                                // creates one for (10, "B").
                                CreateElectrodeBase.RemoveLayerCategories(layer, bodyName);
                            }
                            CreateElectrodeBase.CreateLayerCategories(layer, partBodyName);
                            ufs.Obj.SetName(body.Tag, partBodyName);
                        }
                        // The arguments are evaluated before RebuildTree runs, so GetSelectedNodes
                        // still returns the old selection. Child rows are selected again only if
                        // every selected row was a child row.
                        RebuildTree(bodies.Select(body => body.Tag),
                            tree_control0.GetSelectedNodes().All(node => keyValues.ContainsKey(node)));
                    }
                }
                else if (block == integerLayer)
                {
                    var layer = integerLayer.GetProperties().GetInteger("Value");
                    // Values outside 1 to 256 are ignored without a message.
                    if (layer > 0 && layer <= 256)
                    {
                        ufs.Layer.AskWorkLayer(out int workLayer);
                        var bodies = GetSelectedBodies();
                        foreach (Body body in bodies)
                        {
                            var bodyName = body.Name;
                            var oldLayer = body.Layer;
                            // Only named bodies that really change layer move their category;
                            // unnamed bodies are just moved.
                            if (!string.IsNullOrEmpty(bodyName) && oldLayer != layer)
                            {
                                CreateElectrodeBase.RemoveLayerCategories(oldLayer, bodyName);
                                CreateElectrodeBase.CreateLayerCategories(layer, bodyName);
                            }
                            ufs.Obj.SetLayer(body.Tag, layer);
                        }
                        // The target layer is made active unless it is the work layer, so moved
                        // bodies stay visible in the tree's check state.
                        if (layer != workLayer)
                        {
                            ufs.Layer.SetStatus(layer, UFConstants.UF_LAYER_ACTIVE_LAYER);
                        }
                        SyncLayerState(layer, true);
                        RebuildTree(bodies.Select(body => body.Tag),
                           tree_control0.GetSelectedNodes().All(node => keyValues.ContainsKey(node)));
                    }
                }
                else if (block == buttonApply)
                {
                    // Apply writes name and layer together. If the layer value is out of range,
                    // nothing is written at all, including the name.
                    var layer = integerLayer.GetProperties().GetInteger("Value");
                    var partBodyName = stringPartBodyName.GetProperties().GetString("Value");
                    if (layer > 0 && layer <= 256)
                    {
                        ufs.Layer.AskWorkLayer(out int workLayer);
                        var bodies = GetSelectedBodies();
                        foreach (Body body in bodies)
                        {
                            var bodyName = body.Name;
                            var oldLayer = body.Layer;
                            var newName = bodyName;
                            // Renaming removes the old name's category on the old layer. The new
                            // name's category is created below, on the new layer or the old one.
                            if (!string.IsNullOrEmpty(partBodyName) && partBodyName != bodyName)
                            {
                                if (!string.IsNullOrEmpty(bodyName))
                                {
                                    CreateElectrodeBase.RemoveLayerCategories(oldLayer, bodyName);
                                }
                                newName = partBodyName;
                                ufs.Obj.SetName(body.Tag, partBodyName);
                            }
                            // Example: body "A" on layer 10 with fields "A" and 20. There is no
                            // rename, so (10, "A") is removed here, (20, "A") is created and the
                            // body moves. With fields "B" and 20, the rename above already removed
                            // (10, "A"), so only (20, "B") is created.
                            if (layer != oldLayer)
                            {
                                if (newName == bodyName && !string.IsNullOrEmpty(newName))
                                {
                                    CreateElectrodeBase.RemoveLayerCategories(oldLayer, newName);
                                }
                                if (!string.IsNullOrEmpty(newName))
                                {
                                    CreateElectrodeBase.CreateLayerCategories(layer, newName);
                                }
                                ufs.Obj.SetLayer(body.Tag, layer);
                            }
                            else if (!string.IsNullOrEmpty(partBodyName) && partBodyName != bodyName)
                            {
                                CreateElectrodeBase.CreateLayerCategories(oldLayer, partBodyName);
                            }
                        }
                        if (layer != workLayer)
                        {
                            ufs.Layer.SetStatus(layer, UFConstants.UF_LAYER_ACTIVE_LAYER);
                        }
                        SyncLayerState(layer, true);
                        RebuildTree(bodies.Select(body => body.Tag),
                           tree_control0.GetSelectedNodes().All(node => keyValues.ContainsKey(node)));
                    }
                }
            }
            catch (Exception vException)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, vException.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Clears the names of the selected bodies; the bodies themselves stay in the part.
        /// </summary>
        private void DeleteSelectedPartBodies()
        {
            var selectedBodies = GetSelectedBodies();

            if (selectedBodies.Count == 0) return;
            this.SetBodyHighlight(false);

            var removedBodyTags = new System.Collections.Generic.HashSet<Tag>();
            var failedBodies = new System.Collections.Generic.List<string>();
            // The distinct (layer, name) pairs are taken before any name is deleted, because
            // body.Name no longer gives the old name afterwards. Tuple compares by value, so
            // Distinct joins bodies that share layer and name.
            var orphanNames = selectedBodies
                .Where(body => !string.IsNullOrEmpty(body.Name))
                .Select(body => new Tuple<int, string>(body.Layer, body.Name))
                .Distinct()
                .ToList();

            foreach (Body body in selectedBodies)
            {
                try
                {
                    var bodyName = GetBodyNameOrEmpty(body);
                    if (!string.IsNullOrEmpty(bodyName))
                    {
                        ufs.Obj.DeleteName(body.Tag);
                    }

                    // The name is read again after deleting it. A name that is still there counts
                    // as a failure, so that body stays in Data and in the tree.
                    var remainingName = GetBodyNameOrEmpty(body);
                    if (!string.IsNullOrEmpty(remainingName))
                    {
                        throw new InvalidOperationException("删除后实体名称仍然存在。");
                    }
                    removedBodyTags.Add(body.Tag);
                }
                catch (Exception vException)
                {
                    failedBodies.Add($"{body.JournalIdentifier}: {vException.Message}");
                }
            }

            var work = theSession.Parts.Work;
            // A pair's layer category is removed only if no body in the work part still has that
            // layer and name. Bodies that were not selected, or whose deletion failed, keep the
            // category alive.
            foreach (Tuple<int, string> orphan in orphanNames)
            {
                var sameNameRemains = work.Bodies.ToArray()
                    .Any(body => body.Layer == orphan.Item1 && body.Name == orphan.Item2);
                if (!sameNameRemains)
                    CreateElectrodeBase.RemoveLayerCategories(orphan.Item1, orphan.Item2);
            }

            if (Data != null)
            {
                // Only bodies whose names were cleared are dropped from Data. BodysName is rebuilt
                // from the bodies that remain.
                Data.Bodys.RemoveAll(body =>
                    body != null && removedBodyTags.Contains(body.Tag));
                Data.BodysName = Data.Bodys
                    .Where(body => body != null && !string.IsNullOrEmpty(body.Name))
                    .Select(body => body.Name)
                    .Distinct()
                    .ToList();
            }
            // Rebuilt with no selection, so no row is selected afterwards.
            RebuildTree();
            this.CurrentNodes.Clear();
            // 删除后树被清空并重建，之前选中的节点全部消失。把面板重置为未选中状态，
            // 避免仍处于可编辑状态而误导下一步操作。
            stringPartBodyName.GetProperties().SetString("Value", "");
            integerLayer.GetProperties().SetInteger("Value", 0);
            stringPartBodyName.GetProperties().SetLogical("Enable", false);
            integerLayer.GetProperties().SetLogical("Enable", false);
            buttonDelete.GetProperties().SetLogical("Enable", false);

            // Failures are reported together after the tree is rebuilt, one line per body with its
            // journal identifier.
            if (failedBodies.Count > 0)
            {
                theUI.NXMessageBox.Show("删除工件命名", NXMessageBox.DialogType.Error,
                    "以下工件命名未能清除，已保留在列表中：" +
                    Environment.NewLine + string.Join(Environment.NewLine, failedBodies));
            }
        }

        /// <summary>
        /// Reads the name through UF instead of Body.Name. An NX exception with error code 1155001
        /// counts as no name; any other exception reaches the caller, which records it as a
        /// failure.
        /// </summary>
        private string GetBodyNameOrEmpty(Body body)
        {
            try
            {
                ufs.Obj.AskName(body.Tag, out string bodyName);
                return bodyName ?? string.Empty;
            }
            catch (NXOpen.NXException vException) when (vException.ErrorCode == 1155001)
            {
                return string.Empty;
            }
        }

        private void AddPartBodies()
        {
            // Clears highlights and the tree selection before the selection prompt, so the fields
            // are not left tied to rows the rebuild will delete.
            SetBodyHighlight(false);
            foreach (Node node in tree_control0.GetSelectedNodes())
            {
                tree_control0.SelectNode(node,false,false);
            }
            this.CurrentNodes.Clear();
            SelectNxObjectClass selectObject = new SelectNxObjectClass(null, new System.Collections.Generic.List<SelectTypeEnum>
                                                                        {
                                                                            SelectTypeEnum.Body,
                                                                            SelectTypeEnum.SheetBody
                                                                        });
            // Solid and sheet bodies can be picked. A cancelled or empty pick leaves Data and the
            // tree unchanged.
            Tag[] ids = selectObject.SelectNxObjects(ToolsRes.Please_select_the_entity, ToolsRes.Please_select_the_entity, true);
            if (ids == null || ids.Length == 0) return;

            // Tags already listed, taken before Data is created, so a null Data starts with an
            // empty set.
            var existingTags = new System.Collections.Generic.HashSet<Tag>(
                Data == null ? System.Linq.Enumerable.Empty<Tag>()
                             : Data.Bodys.Select(body => body.Tag));
            var addedTags = new System.Collections.Generic.List<Tag>();
            if (Data == null)
            {
                Data = new PartBodyNamingData();
            }
            foreach (Tag tag in ids)
            {
                Body body = ufs.GetObjectManager().GetTaggedObject(tag) as Body;
                // Skips objects that are not bodies, bodies PropertyTool marks as electrodes, and
                // duplicates. HashSet.Add returns false both for bodies already listed and for a
                // body picked twice in the same selection.
                if (body == null || PropertyTool.IsElectrode(body) || !existingTags.Add(body.Tag))
                    continue;

                Data.Bodys.Add(body);
                if (!string.IsNullOrEmpty(body.Name) && !Data.BodysName.Contains(body.Name))
                {
                    Data.BodysName.Add(body.Name);
                }
                addedTags.Add(body.Tag);
            }

            // The tree is rebuilt only when something was added, and the layer rows of the new
            // bodies are selected because selectChild is false.
            if (addedTags.Count > 0) RebuildTree(addedTags);
        }
    }
}
