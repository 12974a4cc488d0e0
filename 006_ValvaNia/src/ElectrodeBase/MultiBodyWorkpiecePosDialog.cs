/*
 * Lets the user split faces into numbered workpiece positions. Each position shows in the tree as
 * W1, W2 and so on, and the dialog also edits a discharge area and colors faces. When the dialog
 * is shown, LoadData fills the blocks from Data, and LoadTreeData turns each Data.FaceObjs entry
 * into a node. Each node's faces go into keyValues and its number into keyIds. Selecting exactly
 * one node binds the selectionFace block to that node's face list, and update_cb writes any edit
 * back to the list. apply_cb copies every node into Data.SaveFaceObjs by its number. initialize_cb
 * must run first, because every later method uses the blocks it looks up.
 */
using GalnoZo;
using ValvaNia.Base;
using ValvaNia.ElectrodeTools;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using static ValvaNia.Utils.SelectObjtctTools;
using NXOpen;
using NXOpen.BlockStyler;
using static NXOpen.Selection;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeBase
{
    public class MultiBodyWorkpiecePosDialog : DialogBase
    {
        DoubleBlock doubleFontSize;
        FaceCollector ElectrodeArea;
        Button buttonElectrodeArea;
        DoubleBlock doubleDimension;
        NXOpen.BlockStyler.SelectObject selectionFace;
        Tree tree_control0;
        Group group;
        ObjectColorPicker colorPickerRough;
        Button buttonRough;
        ObjectColorPicker colorPickerSemiFinish;
        Button buttonSemiFinish;
        ObjectColorPicker colorPickerFine;
        Button buttonFine;
        Button buttonAdd;
        Button buttonDelete;
        Button buttonCarveCharacters;
        /// <summary>
        /// Set only while DeleteNode removes nodes, so that OnSelectcallback ignores any selection
        /// event raised during the removal.
        /// </summary>
        bool deletingNodes;
        /// <summary>
        /// Set only while OnSelectcallback empties selectionFace for the carve column, so that
        /// update_cb does not store that empty list as the node's faces.
        /// </summary>
        bool clearingFaceSelection;

        /// <summary>
        /// Fallback text height, used when the dialog's own value is below 0.1.
        /// </summary>
        double fontSize = 3.2;

        /// <summary>
        /// Both dictionaries use the same tree nodes as keys and are always added to and removed
        /// from together. keyValues holds a node's faces; keyIds holds its position number.
        /// </summary>
        Dictionary<Node, List<TaggedObject>> keyValues = new Dictionary<Node, List<TaggedObject>>();
        Dictionary<Node, int> keyIds = new Dictionary<Node, int>();

        /// <summary>
        /// Not null only while exactly one tracked node is selected; update_cb and filter_cb edit
        /// and exclude that node's faces.
        /// </summary>
        Node CurNode = null;

        public const string customizeKey = "1a326735-e2d7-9fd4-331a-71d6f7706ad1";
        TreeManager<object> treeManager;
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.MultiBodyWorkpiecePosDialog;
        protected override System.Resources.ResourceManager DlxLableResource => CreateElectrodeBaseRes.ResourceManager;
        public override void initialize_cb()
        {
            try
            {
                doubleFontSize = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleFontSize");
                ElectrodeArea = (FaceCollector)theDialog.TopBlock.FindBlock("ElectrodeArea");
                buttonElectrodeArea = (Button)theDialog.TopBlock.FindBlock("buttonElectrodeArea");
                doubleDimension = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleDimension");
                selectionFace = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selectionFace");
                tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                // Turning off sorting keeps nodes in the order they were created, which
                // LoadTreeData makes ascending by id.
                tree_control0.SortRootNodes = false;
                group = (Group)theDialog.TopBlock.FindBlock("group");
                colorPickerRough = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPickerRough");
                buttonRough = (Button)theDialog.TopBlock.FindBlock("buttonRough");
                colorPickerSemiFinish = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPickerSemiFinish");
                buttonSemiFinish = (Button)theDialog.TopBlock.FindBlock("buttonSemiFinish");
                colorPickerFine = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPickerFine");
                buttonFine = (Button)theDialog.TopBlock.FindBlock("buttonFine");
                buttonAdd = (Button)theDialog.TopBlock.FindBlock("buttonAdd");
                buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
                buttonCarveCharacters = (Button)theDialog.TopBlock.FindBlock("buttonCarveCharacters");
                tree_control0.SetOnSelectHandler(OnSelectcallback);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public MultiBodyWorkPositionData Data { get; set; }

        public override int apply_cb()
        {
            // Pushes the discharge area and the node faces into Data before the column layout is
            // saved.
            ReadData();
            treeManager?.SaveColumnLayout(true);
            return 0;
        }

        public override int Cancel_cb()
        {
            treeManager?.SaveColumnLayout(true);
            return base.Cancel_cb();
        }

        void ReadData()
        {
            ReadDischargeArea();
            // Clearing first means deleted nodes do not carry over; each remaining node is then
            // written under its position number.
            Data.SaveFaceObjs.Clear();
            foreach (var item in keyValues)
            {
                var faceObjects = new List<NXObject>();
                foreach (var face in item.Value)
                {
                    // A TaggedObject that is not an NXObject is stored as null by the as cast.
                    faceObjects.Add(face as NXObject);
                }
                Data.SaveFaceObjs.Add(keyIds[item.Key], faceObjects);
            }
        }

        public override void dialogShown_cb()
        {
            LoadData();
        }

        void LoadData()
        {
            // A stored height below 0.1 counts as unset. For example, 0 is replaced by 3.2, while
            // 5 becomes the working fontSize.
            var height = doubleFontSize.GetProperties().GetDouble("Value");
            if (height < 0.1)
            {
                doubleFontSize.GetProperties().SetDouble("Value", fontSize);
            }
            else
            {
                fontSize = height;
            }

            // Buttons and face selection that depend on a current node start disabled until
            // OnSelectcallback finds exactly one selected node.
            buttonDelete.Enable = false;
            selectionFace.Enable = false;
            buttonCarveCharacters.Enable = false;
            this.ElectrodeArea.SetSelectedObjects(new TaggedObject[0]);
            this.buttonElectrodeArea.Enable = false;
            this.doubleDimension.MinimumValue = 0;
            using (var proSet = doubleDimension.GetProperties())
            {
                proSet.SetDouble("Value", Data.DischargeArea);
            }

            this.colorPickerRough.GetProperties().SetIntegerVector("Value", new int[] { Data.RoughColor });
            this.colorPickerSemiFinish.GetProperties().SetIntegerVector("Value", new int[] { Data.SemiFinishColor });
            this.colorPickerFine.GetProperties().SetIntegerVector("Value", new int[] { Data.FineColor });

            // Limits selectionFace to the mask below; filter_cb then narrows it further.
            var action = SelectionAction.ClearAndEnableSpecific;
            var selectionMask_array = new MaskTriple[]{ new MaskTriple
                {
                    Type = 70,
                    Subtype = 2,
                    SolidBodySubtype = 20,
                }
            };
            this.selectionFace.SetSelectionFilter(action, selectionMask_array);
            this.selectionFace.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);

            // Column 1 shows the face count, which update_cb keeps current. Column 2 is the carve
            // column, whose click OnSelectcallback handles on its own.
            List<ColumnInfo> columnInfos = new List<ColumnInfo>();
            columnInfos.Add(new ColumnInfo("WorkpiecePos", CreateElectrodeBaseRes.Workstation, 150, 0));
            columnInfos.Add(new ColumnInfo("NumberOfFaces","Face", 50,1));
            //刻字
            columnInfos.Add(new ColumnInfo("CarveCharacters", "刻字", 50, 2));
            treeManager = new TreeManager<object>(tree_control0, customizeKey, columnInfos.ToArray());
            // Sorting is switched off on every column, so clicking a header cannot reorder the
            // positions.
            for (int i = 0; i < columnInfos.Count; i++)
            {
                tree_control0.SetColumnSortOption(i, Tree.ColumnSortOption.Alphabetical);
                tree_control0.SetColumnSortable(i, false);
            }

            // attributeNames holds Carve plus every DatumFaceEnum name. Both filter_cb and
            // FilterProc reject faces that carry any of these attributes.
            attributeNames.Add("Carve");
            foreach (DatumFaceEnum flagEnum in Enum.GetValues(typeof(DatumFaceEnum)))
            {               
                attributeNames.Add(flagEnum.ToString());
            }
            LoadTreeData();
        }

        void LoadTreeData()
        {
            // Ordered by key, so ids 3, 1, 2 are shown as W1, W2, W3.
            foreach (var item in Data.FaceObjs.OrderBy(o => o.Key))
            {
                CreateNodeLoadData(item.Key, item.Value);
            }
        }

        Node CreateNodeLoadData(int id, List<NXObject> faceList)
        {
            // The dynamic object feeds the first two columns: id 4 with five faces shows as W4 and
            // 5.
            var nodeData = ReflectionTool.GetDynamic("MultiBodyWorkpiecePosNodeData", new List<string> { "WorkpiecePos", "NumberOfFaces" });
            ReflectionTool.SetDynamicProperty(nodeData, "WorkpiecePos", "W" + id);
            ReflectionTool.SetDynamicProperty(nodeData, "NumberOfFaces", faceList.Count);
            var node = treeManager.CreateNode(null, null, nodeData, "Select_Face", 0, true);
            // The faces are copied into a new list, so later edits to the node do not touch the
            // Data list that was passed in.
            var taggedFaces = new List<TaggedObject>();
            foreach (var face in faceList)
            {
                taggedFaces.Add(face);
            }            
            keyValues.Add(node, taggedFaces);
            keyIds.Add(node, id);
            return node;
        }

        void AddNode()
        {
            // Takes the smallest unused number from 1 to 99. For example, with ids 1, 2 and 4 in
            // use the new node gets 3.
            int newId = 1;
            for (int i = 1; i < 100; i++)
            {
                if (!keyIds.ContainsValue(i))
                {
                    newId = i;
                    break;
                }
            }
            var newNode = CreateNodeLoadData(newId, new List<NXObject>());
            tree_control0.SelectNode(newNode, true, true);
        }

        void DeleteNode()
        {
            // Only selected nodes that are tracked in keyIds are deleted; if the tree returns
            // null, nothing happens.
            var allNodes = tree_control0.GetSelectedNodes()?.Where(node => node != null && keyIds.ContainsKey(node)).ToArray() ?? new Node[0];
            if (allNodes.Length == 0) { return; }
            // The flag is reset in finally, so an exception inside the loop cannot leave selection
            // handling switched off.
            deletingNodes = true;
            try
            {
                foreach (Node item in allNodes)
                {
                    keyValues.Remove(item);
                    keyIds.Remove(item);
                    tree_control0.DeleteNode(item);
                }
            }
            finally
            {
                deletingNodes = false;
            }
            // After deletion no node is current, so the controls are reset just as they are after
            // an empty selection.
            CurNode = null;
            buttonDelete.Enable = false;
            buttonCarveCharacters.Enable = false;
            selectionFace.Enable = false;
            selectionFace.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
        }

        void SetFaceColor(int colorID)
        {
            // Asks the user to pick faces, screened by FilterProc, and colors them. Nothing
            // changes if the selection is cancelled or empty.
            var selCls = new SelectNxObjectClass(FilterProc, SelectTypeEnum.Face);
            Tag[] select_tags = new Tag[0];
            select_tags = selCls.SelectNxObjects(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes, false);
            if (select_tags == null || select_tags.Length == 0) { return; }
            SolidColorTool.SetObjColor(select_tags, colorID, 0);
        }

        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == ElectrodeArea)
                {
                    // The area button is enabled only while at least one Face is among the
                    // selected objects.
                    this.buttonElectrodeArea.Enable = this.ElectrodeArea.GetSelectedObjects().OfType<Face>().Any();
                }
                else if (block == buttonElectrodeArea)
                {
                    UpdateProjectedDischargeArea();
                }
                else if (block == doubleDimension)
                {
                    ReadDischargeArea();
                }
                else if (block == selectionFace)
                {
                    // Ignores the update when the clear is its own, when there is no current node,
                    // or when the node has already been removed.
                    if (clearingFaceSelection || CurNode == null || !keyValues.ContainsKey(CurNode)) { return 0; }
                    var facList = selectionFace.GetProperties().GetTaggedObjectVector("SelectedObjects").ToList();
                    // Replaces the node's whole face list and refreshes its count column.
                    keyValues[CurNode] = facList;
                    CurNode.SetColumnDisplayText(1, facList.Count.ToString());
                }
                else if (block == doubleFontSize)
                {
                    fontSize = doubleFontSize.GetProperties().GetDouble("Value");
                }
                else if (block == buttonAdd)
                {
                    AddNode();
                }
                else if (block == buttonDelete)
                {
                    DeleteNode();
                }
                else if (block == buttonCarveCharacters)
                {
                    // The node's W text, such as W3, is the text that gets carved. The button is
                    // enabled only while CurNode is set.
                    var miName = CurNode.GetColumnDisplayText(0);
                    CarveCharacters.CreateCarveCharacters(new string[] { miName }, fontSize, true);
                }
                else if (block == colorPickerRough)
                {
                    // Writes the stored Data color back, so the picker keeps showing
                    // Data.RoughColor whatever the user picks; the same holds for the other two
                    // pickers.
                    this.colorPickerRough.GetProperties().SetIntegerVector("Value", new int[] { Data.RoughColor });
                }
                else if (block == buttonRough)
                {
                    // Colors user-picked faces with the stored color for this stage.
                    SetFaceColor(Data.RoughColor);
                }
                else if (block == colorPickerSemiFinish)
                {
                    this.colorPickerSemiFinish.GetProperties().SetIntegerVector("Value", new int[] { Data.SemiFinishColor });
                }
                else if (block == buttonSemiFinish)
                {
                    SetFaceColor(Data.SemiFinishColor);
                }
                else if (block == colorPickerFine)
                {
                    this.colorPickerFine.GetProperties().SetIntegerVector("Value", new int[] { Data.FineColor });
                }
                else if (block == buttonFine)
                {
                    SetFaceColor(Data.FineColor);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        void UpdateProjectedDischargeArea()
        {
            // Adds up the areas of the selected faces and rounds to two places. For example,
            // 10.004 and 5.003 give 15.007, which is shown as 15.01.
            var faceArr = ElectrodeArea.GetSelectedObjects().OfType<Face>().ToArray();
            if (faceArr.Length == 0) { return; }
            double totalArea = 0;
            foreach (var item in faceArr)
            {
                totalArea += CalcTools.GetFaceArea(item.Tag);                
            }
            using (var proSet = doubleDimension.GetProperties())
            {
                proSet.SetDouble("Value", Math.Round(totalArea, 2));
            }
            // Sends the new value straight to Data, just as a manual edit of the field would.
            ReadDischargeArea();
        }

        void ReadDischargeArea()
        {
            using (var proSet = doubleDimension.GetProperties())
            {
                Data.UpdateDischargeArea(proSet.GetDouble("Value"));
            }
        }

        public void OnSelectcallback(Tree tree, Node node, int columnID, bool Selected)
        {
            // Events raised while nodes are being deleted are skipped, because those nodes may
            // already be gone from the dictionaries.
            if (deletingNodes) { return; }
            var allNodes = tree.GetSelectedNodes()?.Where(selectedNode => selectedNode != null && keyIds.ContainsKey(selectedNode)).ToArray() ?? new Node[0];
            buttonDelete.Enable = allNodes.Length > 0;            
            // With several nodes selected only Delete works; carving and face editing need exactly
            // one node.
            CurNode = allNodes.Length == 1 ? allNodes[0] : null;
            this.buttonCarveCharacters.Enable = CurNode != null;
            this.selectionFace.Enable = CurNode != null;
            if (CurNode == null)
            {
                this.selectionFace.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
            }
            else if (columnID == 2)
            {
                this.selectionFace.Enable = false;
                clearingFaceSelection = true;
                try
                {
                    this.selectionFace.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
                }
                finally
                {
                    clearingFaceSelection = false;
                }
            }
            else
            {
                // Otherwise the node's faces are loaded into the selection block and it gets
                // focus, so further picks edit this node.
                this.selectionFace.GetProperties().SetTaggedObjectVector("SelectedObjects", keyValues[CurNode].ToArray());
                selectionFace.Focus();
            }
        }

        List<string> attributeNames { get; set;} = new List<string>();

        /// <summary>
        /// For selectionFace, a face is rejected (return 0) in three cases. The first is when it
        /// carries any name in attributeNames. The second is when another node already owns it; the
        /// current node's own faces stay selectable. The third is when its WCS z direction, rounded
        /// to 5 places, is below -0.1. For example, z = -0.5 is rejected and z = -0.05 is accepted.
        /// Everything else goes to the base filter.
        /// </summary>
        public override int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            if (block == this.selectionFace)
            {
                if (selectedObject is Face)
                {
                    foreach (var name in attributeNames)
                    {
                        if (PropertyTool.CheckPropertyExist(selectedObject.Tag, name))
                        {
                            return 0;
                        }
                    }
                    foreach (var item in keyValues)
                    {
                        if (item.Key == CurNode) { continue; }
                        if (item.Value.Contains(selectedObject))
                        {
                            return 0;
                        }
                    }
                    var faceData = new FaceData(selectedObject.Tag);
                    // Bounded planes use the direction that FaceData gives; other face types get
                    // their vector from CalcTools instead.
                    var z = Math.Round(faceData.WcsDirection[2], 5);
                    if (faceData.FaceType != FaceTypeEnum.BoundedPlane)
                    {
                        var direction = CalcTools.GetFaceWcsVector(faceData.NxTag);
                        z = Math.Round(direction[2], 5);
                    }
                    if (z < -0.1)
                    {
                        return 0;
                    }
                }
            }
            return base.filter_cb(block, selectedObject);
        }

        /// <summary>
        /// Screens faces for SetFaceColor using the same attribute and z rules as filter_cb, but
        /// faces already owned by a node stay allowed. Objects that are not faces are always
        /// accepted.
        /// </summary>
        int FilterProc(Tag _object, int[] type, IntPtr user_data, IntPtr select_)
        {
            UFSession theUfSession = UFSession.GetUFSession();
            TaggedObject candidate = theUfSession.GetObjectManager().GetTaggedObject(_object);//这是具体的实体
            if (candidate is Face)
            {
                foreach (var name in attributeNames)
                {
                    if (PropertyTool.CheckPropertyExist(_object, name)) return UFConstants.UF_UI_SEL_REJECT;
                }
                var faceData = new FaceData(_object);
                var z = Math.Round(faceData.WcsDirection[2], 5);
                if (faceData.FaceType != FaceTypeEnum.BoundedPlane)
                {
                    var direction = CalcTools.GetFaceWcsVector(faceData.NxTag);
                    z = Math.Round(direction[2], 5);
                }
                if (z < -0.1)
                {
                    return UFConstants.UF_UI_SEL_REJECT;
                }
            }
            return UFConstants.UF_UI_SEL_ACCEPT;
        }

    }
}
