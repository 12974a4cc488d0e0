/*
 * Block Styler dialog that lists the bodies in Data in a tree with Feature, Name and Layer columns
 * and lets the user rename them and move them to another layer. initialize_cb binds the blocks and
 * keeps the name and layer fields disabled. dialogShown_cb then builds the tree, mapping each node
 * to its body in nodeBodyPairs. Selecting a node stores the whole selection in nodeList, fills and
 * enables the fields and highlights the bodies; deselecting undoes this. A name edit, a layer edit
 * or the Apply button acts on every body in nodeList, updating layer categories, the NX object and
 * the tree text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using GalnoZo.Config;
using ValvaNia.Base;
using ValvaNia.ElectrodeBase;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;

namespace ValvaNia.ElectrodeInputOut
{
    public class PartBodyNamingDialog : DialogBase
    {
        public const string customizeKey = "PartBodyNamingDialog-TreeControl";
        public TreeManager<object> treeManager;
        protected override byte[] DlxResource { get { return PelvaLio.Properties.Resources.PartBodyNamingDialog; } }
        protected override ResourceManager DlxLableResource => PartBodyNamingRes.ResourceManager;

        public PartBodyNamingData Data { get ; set; }

        private ScrolledWindow scrolledWindow0;
        private Tree treeBody;
        private StringBlock stringPartBodyName;
        private IntegerBlock integerLayer;
        private Button buttonApply;

        /// <summary>
        /// Filled only by CreateAssemblyAttributeNode, so every node lookup assumes the node was
        /// created there.
        /// </summary>
        private Dictionary<Node, Body> nodeBodyPairs;

        /// <summary>
        /// Holds the nodes selected at the last select event; highlighting and all edits iterate
        /// this list, and it is emptied on deselect.
        /// </summary>
        private List<Node> nodeList;

        UFSession theUFSession;

        public PartBodyNamingDialog()
        {
            theUFSession = UFSession.GetUFSession();
            nodeBodyPairs = new Dictionary<Node, Body>();
            nodeList = new List<Node>();

        }

        /// <summary>
        /// Column ids 0, 1 and 2 are the ids that later SetColumnDisplayText calls use for the name
        /// (1) and layer (2). A null Data gives an empty tree, and null bodies are skipped.
        /// </summary>
        private void InitTree()
        {
            List<ColumnInfo> columnInfos = new List<ColumnInfo>();

            ColumnInfo info = new ColumnInfo("Feature", "Feature", 200, 0);
            columnInfos.Add(info);
            info = new ColumnInfo("Name", "Name", 150, 1);
            columnInfos.Add(info);
            info = new ColumnInfo("Layer", "Layer", 80, 2);
            columnInfos.Add(info);

            // treeBody is assigned only in initialize_cb, so the tree can be built only after that
            // callback has run.
            treeManager = new TreeManager<object>(treeBody, customizeKey, columnInfos.ToArray());

            if(Data!=null)
            {
                foreach (var item in Data.Bodys)
                {
                    var body = item;
                    if (body != null)
                        CreateAssemblyAttributeNode(body);
                }
            }

        }

        private void CreateAssemblyAttributeNode(Body body)
        {
            // The dynamic object gets one property per column name, filled from the body below;
            // the layer is stored as text.
            object electrodeData = ReflectionTool.GetDynamic("BodyNodeData", new List<string>()
            {
                "Feature", "Name", "Layer",
            });

            ReflectionTool.SetDynamicProperty(electrodeData, "Feature", body.JournalIdentifier);
            ReflectionTool.SetDynamicProperty(electrodeData, "Name", body.Name);
            ReflectionTool.SetDynamicProperty(electrodeData, "Layer", body.Layer.ToString());

            // If treeManager is null, no node is made and the body is not registered, so it cannot
            // be selected or edited.
            Node node = treeManager?.CreateNode(null, null,electrodeData, "Mt_Electrode_Create", 0, true);
            if (node != null)
            {
                nodeBodyPairs.Add(node, body);
            }
        }

        /// <summary>
        /// Only saves the column layout; body changes have already been made in update_cb as each
        /// field changed.
        /// </summary>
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

        /// <summary>
        /// A highlight value of 1 turns highlighting on and 0 turns it off. This runs over
        /// nodeList, so it must be called before that list is cleared.
        /// </summary>
        public void SetBodyHighlight(bool highlight)
        {
            foreach (Node temp in nodeList)
            {
                Body body = nodeBodyPairs[temp];

                if (highlight == true)
                {
                    theUFSession.Disp.SetHighlight(body.Tag, 1);
                }
                else
                    theUFSession.Disp.SetHighlight(body.Tag, 0);
            }
        }

        public override void dialogShown_cb()
        {
            InitTree();
        }

        public override void initialize_cb()
        {
            try
            {
                scrolledWindow0 = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                treeBody = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                stringPartBodyName = (StringBlock)theDialog.TopBlock.FindBlock("stringPartBodyName");
                integerLayer = (IntegerBlock)theDialog.TopBlock.FindBlock("integerLayer");
                buttonApply = (Button)theDialog.TopBlock.FindBlock("buttonApply");

                treeBody.SetOnSelectHandler(OnSelectcallback);

                // Both fields stay disabled until a body node is selected.
                stringPartBodyName.GetProperties().SetLogical("Enable", false);
                integerLayer.GetProperties().SetLogical("Enable", false);

            }
            catch (Exception ex)
            {
                DialogBase.theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public void OnSelectcallback(Tree tree, Node node, int columnID, bool Selected)
        {
            // Nodes without a body in nodeBodyPairs are ignored.
            if (nodeBodyPairs.ContainsKey(node))
            {
                Body body = nodeBodyPairs[node];


                if (Selected == true)
                {
                    // The whole current selection replaces nodeList, so later edits apply to every
                    // selected body, not only the clicked one.
                    nodeList = tree.GetSelectedNodes().ToList();

                    stringPartBodyName.GetProperties().SetLogical("Enable", true);
                    integerLayer.GetProperties().SetLogical("Enable", true);


                    string name = body.Name;

                    string partNumber = NXOpen.Session.GetSession().Parts.Work.JournalIdentifier;
                    // A default name is taken from the work part's identifier with the configured
                    // part-number expression. If that gives back the whole identifier,
                    // GetRegexByValue is tried instead.
                    string match = PubTools.GetRegexByPro(partNumber, GalnoZo.Config.ConfigData.Config.RegularExpressionForPartNumber);
                    if (match == partNumber)
                    {
                        match = PubTools.GetRegexByValue(partNumber, GalnoZo.Config.ConfigData.Config.RegularExpressionForPartNumber);
                    }

                    // The body's own name wins; the part-number value is used only when the body
                    // has no name.
                    if (string.IsNullOrEmpty(name))
                        stringPartBodyName.GetProperties().SetString("Value", match);
                    else
                        stringPartBodyName.GetProperties().SetString("Value", name);

                    // The layer field shows the first selected body's layer even if the other
                    // selected bodies are on different layers.
                    integerLayer.GetProperties().SetInteger("Value", nodeBodyPairs[nodeList[0]].Layer);



                    SetBodyHighlight(true);
                }
                else
                {
                    // Highlighting is removed before the list is cleared; otherwise the bodies
                    // would stay highlighted.
                    SetBodyHighlight(false);
                    nodeList.Clear();

                    stringPartBodyName.GetProperties().SetLogical("Enable", false);
                    integerLayer.GetProperties().SetLogical("Enable", false);

                    stringPartBodyName.GetProperties().SetString("Value", "");
                    integerLayer.GetProperties().SetInteger("Value", 0);
                }

            }
        }

        private void SetLayerSelectable(int layer)
        {
            theUFSession.Layer.AskStatus(layer, out int layernow);

            if (layernow == 0)
            {
                theUFSession.Layer.SetStatus(layer, 1);
            }
        }

        public override int update_cb(UIBlock block)
        {
            try
            {

                if (block == stringPartBodyName)
                {
                    string name = string.Empty;
                    name = stringPartBodyName.GetProperties().GetString("Value");
                    // An empty name is ignored. For each body, the category for the old layer and
                    // old name is removed before the new name is applied, since body.Name is read
                    // before SetName changes it.
                    if (!string.IsNullOrEmpty(name))
                    {
                        foreach (Node node in nodeList)
                        {
                            Body body = nodeBodyPairs[node];

                            CreateElectrodeBase.RemoveLayerCategories(body.Layer, body.Name);

                            CreateElectrodeBase.CreateLayerCategories(body.Layer, name);


                            theUFSession.Obj.SetName(body.Tag, name);

                           

                            node.SetColumnDisplayText(1, name);



                        }
                    }
                }
                else if (block == integerLayer)
                {

                    int layer = integerLayer.GetProperties().GetInteger("Value");
                    // Only layers 1 to 256 are accepted; other values are ignored without a
                    // message.
                    if (layer >= 1 && layer <= 256)
                    {
                        theUFSession.Layer.AskWorkLayer(out int worklayer);
                        foreach (Node node in nodeList)
                        {

                            Body body = nodeBodyPairs[node];


                            // Categories on the target layer are deleted first. The old category
                            // is then removed using body.Layer, which is read before SetLayer
                            // moves the body.
                            CreateElectrodeBase.DeletelayerCategories(layer);

                            string bodyname = body.Name;
                            if (!string.IsNullOrEmpty(bodyname))
                            {
                                CreateElectrodeBase.RemoveLayerCategories(body.Layer, bodyname);
                                CreateElectrodeBase.CreateLayerCategories(layer, bodyname);

                            }


                            theUFSession.Obj.SetLayer(body.Tag, layer);




                            node.SetColumnDisplayText(2, layer.ToString());

                        }
                        // The new layer's status is set to 2 unless it is the work layer, whose
                        // status is left unchanged.
                        if (layer != worklayer)
                        {
                            theUFSession.Layer.SetStatus(layer, 2);
                        }
                    }

                }
                else if (block == buttonApply)
                {
                    int layer = integerLayer.GetProperties().GetInteger("Value");
                    string name = stringPartBodyName.GetProperties().GetString("Value");

                    // Apply performs both edits in one pass and needs a non-empty name and a layer
                    // from 1 to 256; otherwise it does nothing.
                    if (!string.IsNullOrEmpty(name) && layer >= 1 && layer <= 256)
                    {
                        theUFSession.Layer.AskWorkLayer(out int worklayer);
                        foreach (Node node in nodeList)
                        {
                            Body body = nodeBodyPairs[node];

                            
                            CreateElectrodeBase.RemoveLayerCategories(body.Layer, name);
                            CreateElectrodeBase.DeletelayerCategories(layer);



                            CreateElectrodeBase.CreateLayerCategories(layer, name);


                            theUFSession.Obj.SetName(body.Tag, name);


                            theUFSession.Obj.SetLayer(body.Tag, layer);



                            // Column 1 shows the name and column 2 the layer, as set up in
                            // InitTree.
                            node.SetColumnDisplayText(1, name);
                            node.SetColumnDisplayText(2, layer.ToString());

                        }
                        if (layer != worklayer)
                        {
                            theUFSession.Layer.SetStatus(layer, 2);
                        }
                    }


                }



            }
            catch (Exception ex)
            {
                // Any failure is shown in a message box, and the callback still returns 0.
                DialogBase.theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
    }
}
