/*
 * Runs an NX Block Styler dialog that groups faces into numbered workpiece positions, shown as
 * tree rows, and colors picked faces with the rough, semi-finish or fine color from Data. When the
 * dialog is shown it turns Data.FaceObjs into tree nodes. Each node maps through nodeFaces to its
 * face list and through nodePositions to its position number. Selecting a node loads its faces
 * into the face selector, and each change to that selection is written back to the node. Apply
 * rebuilds Data.SaveFaceObjs keyed by position, and both apply and cancel save the tree's column
 * layout.
 */
using ValvaNia.Base;
using ValvaNia.ElectrodeTools;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using static ValvaNia.Utils.Data;

namespace ValvaNia.ElectrodeBase
{
    public class MultiBodyWorkpiecePosDialog : DialogBase
    {
        private DoubleBlock doubleFontSize;
        private SelectObject selectionFace;
        private Tree treeControl;
        private Group group;
        private ObjectColorPicker colorPickerRough;
        private Button buttonRough;
        private ObjectColorPicker colorPickerSemiFinish;
        private Button buttonSemiFinish;
        private ObjectColorPicker colorPickerFine;
        private Button buttonFine;
        private Button buttonAdd;
        private Button buttonDelete;
        private Button buttonCarveCharacters;
        /// <summary>
        /// Faces owned by each tree node. CreateWorkpieceNode and DeleteSelectedWorkpiece add and
        /// remove keys here and in nodePositions together, so SaveFaceObjects can look up every
        /// key's position.
        /// </summary>
        private Dictionary<Node, List<TaggedObject>> nodeFaces;
        /// <summary>
        /// Position number of each node, shown in the tree as "W" plus the number.
        /// </summary>
        private Dictionary<Node, int> nodePositions;
        /// <summary>
        /// Null while no tree node is selected. The face-selection and carve branches of update_cb
        /// read it.
        /// </summary>
        private Node selectedNode;
        /// <summary>
        /// InitializeDialog passes the same string literal to TreeManager as its key.
        /// </summary>
        public const string customizeKey = "1a326735-e2d7-9fd4-331a-71d6f7706ad1";
        /// <summary>
        /// Created in InitializeDialog, so it is null until the dialog has been shown; apply_cb and
        /// Cancel_cb use ?. for that reason.
        /// </summary>
        private TreeManager<object> treeManager;

        protected override byte[] DlxResource
        {
            get
            {
                return global::PelvaLio.Properties.Resources.MultiBodyWorkpiecePosDialog;
            }
        }

        protected override ResourceManager DlxLableResource
        {
            get
            {
                return CreateElectrodeBaseRes.ResourceManager;
            }
        }

        /// <summary>
        /// Looks up every block by its id, so it must run before any other callback touches these
        /// fields. If a lookup throws, the error is shown and the remaining fields stay null.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                doubleFontSize = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleFontSize");
                selectionFace = (SelectObject)theDialog.TopBlock.FindBlock("selectionFace");
                treeControl = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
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
                // Tree selection changes go to OnSelectcallback, which enables or disables the
                // controls that need a selected node.
                treeControl.SetOnSelectHandler(new Tree.OnSelectCallback(OnSelectcallback));
            }
            catch (Exception ex)
            {
                DialogBase.theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Must be set before the dialog is shown, because InitializeDialog and LoadNodes read its
        /// colors and FaceObjs.
        /// </summary>
        public MultiBodyWorkPositionData Data { get; set; }

        private double FontSize { get; set; }

        /// <summary>
        /// Property names that make a face unselectable. InitializeDialog fills this list and both
        /// filters read it.
        /// </summary>
        private List<string> ExcludedProperties { get; set; }

        public override int apply_cb()
        {
            SaveFaceObjects();
            treeManager?.SaveColumnLayout(true);
            return 0;
        }

        public override int Cancel_cb()
        {
            treeManager?.SaveColumnLayout(true);
            return base.Cancel_cb();
        }

        /// <summary>
        /// Clears the output and rebuilds it from the nodes that still exist, so positions of
        /// deleted nodes drop out. For example, node W1 with three faces and node W3 with none give
        /// keys 1 and 3. Any item that is not an NXObject becomes a null entry because of the as
        /// cast.
        /// </summary>
        private void SaveFaceObjects()
        {
            Data.SaveFaceObjs.Clear();
            foreach (KeyValuePair<Node, List<TaggedObject>> keyValuePair in nodeFaces)
            {
                List<NXObject> list = new List<NXObject>();
                foreach (TaggedObject item in keyValuePair.Value)
                {
                    list.Add(item as NXObject);
                }
                Data.SaveFaceObjs.Add(nodePositions[keyValuePair.Key], list);
            }
        }

        public override void dialogShown_cb()
        {
            InitializeDialog();
        }

        private void InitializeDialog()
        {
            // A value below 0.1, such as 0 from an unset block, counts as unset and is replaced
            // with FontSize (3.2 by default). Otherwise the block's value becomes FontSize.
            double @double = doubleFontSize.GetProperties().GetDouble("Value");
            if (@double < 0.1)
            {
                doubleFontSize.GetProperties().SetDouble("Value", FontSize);
            }
            else
            {
                FontSize = @double;
            }
            // No node is selected at start, so controls that need one stay off until
            // OnSelectcallback enables them.
            buttonDelete.Enable = false;
            selectionFace.Enable = false;
            buttonCarveCharacters.Enable = false;
            // Each picker takes its color as a one-element integer vector.
            colorPickerRough.GetProperties().SetIntegerVector("Value", new int[]
            {
                Data.RoughColor
            });
            colorPickerSemiFinish.GetProperties().SetIntegerVector("Value", new int[]
            {
                Data.SemiFinishColor
            });
            colorPickerFine.GetProperties().SetIntegerVector("Value", new int[]
            {
                Data.FineColor
            });
            // Replaces any existing filter with this single mask and empties the selector, so no
            // faces carry over before a node is chosen.
            SelectionAction selectionAction = SelectionAction.ClearAndEnableSpecific;
            MaskTriple[] actionMask = new MaskTriple[]
            {
                new MaskTriple(70, 2, 20)
            };
            selectionFace.SetSelectionFilter(selectionAction, actionMask);
            selectionFace.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
            // Column 0 holds the "W<n>" label and column 1 the face count. update_cb reads and
            // writes the columns by these indexes.
            List<ColumnInfo> list = new List<ColumnInfo>();
            list.Add(new ColumnInfo("WorkpiecePos", CreateElectrodeBaseRes.Workstation, 200, 0));
            list.Add(new ColumnInfo("NumberOfFaces", "Face", 70, 1));
            treeManager = new TreeManager<object>(treeControl, "1a326735-e2d7-9fd4-331a-71d6f7706ad1", list.ToArray());
            // Faces carrying a property named "Carve" or any DatumFaceEnum name are rejected by
            // both filters.
            ExcludedProperties.Add("Carve");
            foreach (object item in Enum.GetValues(typeof(GalnoZo.DatumFaceEnum)))
            {
                ExcludedProperties.Add(item.ToString());
            }
            // Must come after treeManager is created, because CreateWorkpieceNode builds nodes
            // through it.
            LoadNodes();
        }

        private void LoadNodes()
        {
            foreach (KeyValuePair<int, List<NXObject>> keyValuePair in Data.FaceObjs)
            {
                CreateWorkpieceNode(keyValuePair.Key, keyValuePair.Value);
            }
        }

        /// <summary>
        /// Builds a dynamic row object whose two properties match the column keys. For example,
        /// position 2 with five faces shows "W2" and "5". The faces are copied into a new list, so
        /// later edits do not change the list passed in. The node is then registered in both
        /// dictionaries.
        /// </summary>
        private Node CreateWorkpieceNode(int position, List<NXObject> faces)
        {
            object dynamic = ReflectionTool.GetDynamic("MultiBodyWorkpiecePosNodeData", new List<string>
            {
                "WorkpiecePos",
                "NumberOfFaces"
            });
            ReflectionTool.SetDynamicProperty(dynamic, "WorkpiecePos", "W" + position.ToString());
            ReflectionTool.SetDynamicProperty(dynamic, "NumberOfFaces", faces.Count);
            Node node = treeManager.CreateNode(null, null, dynamic, "Select_Face", 0, true);
            List<TaggedObject> list = new List<TaggedObject>();
            foreach (NXObject item in faces)
            {
                list.Add(item);
            }
            nodeFaces.Add(node, list);
            nodePositions.Add(node, position);
            return node;
        }

        /// <summary>
        /// Picks the lowest position from 1 to 99 that no node uses. For example, with positions 1,
        /// 2 and 4 the new node becomes W3. The new node is then selected in the tree.
        /// </summary>
        private void AddWorkpiece()
        {
            int num = 1;
            for (int i = 1; i < 100; i++)
            {
                if (!nodePositions.ContainsValue(i))
                {
                    num = i;
                    break;
                }
            }
            Node node = CreateWorkpieceNode(num, new List<NXObject>());
            treeControl.SelectNode(node, true, true);
        }

        /// <summary>
        /// Removes the node from both dictionaries and from the tree. The selector and carve button
        /// are then disabled because no node remains selected.
        /// </summary>
        private void DeleteSelectedWorkpiece()
        {
            if (selectedNode != null)
            {
                nodeFaces.Remove(selectedNode);
                nodePositions.Remove(selectedNode);
                treeControl.DeleteNode(selectedNode);
                selectedNode = null;
                selectionFace.Enable = false;
                buttonCarveCharacters.Enable = false;
            }
        }

        /// <summary>
        /// Asks the user for faces through FaceSelectionFilter, then applies the given color. An
        /// empty or null result leaves all colors unchanged.
        /// </summary>
        private void SelectAndColorFaces(int color)
        {
            SelectObjtctTools.SelectNxObjectClass selectNxObjectClass = new SelectObjtctTools.SelectNxObjectClass(FaceSelectionFilter, SelectObjtctTools.SelectTypeEnum.Face);
            Tag[] array = new Tag[0];
            array = selectNxObjectClass.SelectNxObjects(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes, false);
            if (array == null || array.Length == 0)
            {
                return;
            }
            SolidColorTool.SetObjColor(array, color, 0);
        }

        /// <summary>
        /// Dispatches on which block changed. Any exception is shown in a message box, and the
        /// method returns 0 in every case.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == selectionFace)
                {
                    List<TaggedObject> list = selectionFace.GetProperties().GetTaggedObjectVector("SelectedObjects").ToList<TaggedObject>();
                    // The node's whole face list is replaced by the current selection, and column
                    // 1 shows the new count; for example, picking four faces shows "4".
                    nodeFaces[selectedNode] = list;
                    selectedNode.SetColumnDisplayText(1, list.Count.ToString());
                }
                else if (block == doubleFontSize)
                {
                    FontSize = doubleFontSize.GetProperties().GetDouble("Value");
                }
                else if (block == buttonAdd)
                {
                    AddWorkpiece();
                }
                else if (block == buttonDelete)
                {
                    DeleteSelectedWorkpiece();
                }
                else if (block == buttonCarveCharacters)
                {
                    // Carves the selected node's label, such as "W3", at the current FontSize.
                    string columnDisplayText = selectedNode.GetColumnDisplayText(0);
                    CarveCharacters.CreateCarveCharacters(new string[]
                    {
                        columnDisplayText
                    }, FontSize);
                }
                else if (block == colorPickerRough)
                {
                    // Resets the picker to the stored rough color; Data itself is not changed
                    // here. The semi-finish and fine pickers work the same way.
                    colorPickerRough.GetProperties().SetIntegerVector("Value", new int[]
                    {
                        Data.RoughColor
                    });
                }
                else if (block == buttonRough)
                {
                    SelectAndColorFaces(Data.RoughColor);
                }
                else if (block == colorPickerSemiFinish)
                {
                    colorPickerSemiFinish.GetProperties().SetIntegerVector("Value", new int[]
                    {
                        Data.SemiFinishColor
                    });
                }
                else if (block == buttonSemiFinish)
                {
                    SelectAndColorFaces(Data.SemiFinishColor);
                }
                else if (block == colorPickerFine)
                {
                    colorPickerFine.GetProperties().SetIntegerVector("Value", new int[]
                    {
                        Data.FineColor
                    });
                }
                else if (block == buttonFine)
                {
                    SelectAndColorFaces(Data.FineColor);
                }
            }
            catch (Exception ex)
            {
                DialogBase.theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// When a node is selected, its faces are loaded into the selector and the node-dependent
        /// controls are enabled. When it is deselected, selectedNode is cleared and those controls
        /// are disabled again.
        /// </summary>
        public void OnSelectcallback(Tree tree, Node node, int columnID, bool Selected)
        {
            if (Selected)
            {
                selectedNode = node;
                buttonDelete.Enable = true;
                buttonCarveCharacters.Enable = true;
                selectionFace.Enable = true;
                // Loading the node's own faces means the next selectionFace update writes back to
                // this same node.
                selectionFace.GetProperties().SetTaggedObjectVector("SelectedObjects", nodeFaces[selectedNode].ToArray());
                selectionFace.Focus();
                return;
            }
            selectedNode = null;
            buttonDelete.Enable = false;
            buttonCarveCharacters.Enable = false;
            selectionFace.Enable = false;
        }

        /// <summary>
        /// Returning 0 rejects a face. For the face selector, faces are checked first for excluded
        /// properties, then for ownership by another node, then for direction. All other cases fall
        /// through to the base filter.
        /// </summary>
        public override int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            if (block == selectionFace && selectedObject as Face != null)
            {
                foreach (string propertyName in ExcludedProperties)
                {
                    if (PropertyTool.CheckPropertyExist(selectedObject.Tag, propertyName))
                    {
                        return 0;
                    }
                }
                // The selected node is skipped so its own faces stay selectable. A face already
                // held by any other node is rejected, so each face belongs to at most one
                // position.
                foreach (KeyValuePair<Node, List<TaggedObject>> keyValuePair in nodeFaces)
                {
                    Node key = keyValuePair.Key;
                    if (key == selectedNode)
                    {
                        continue;
                    }
                    List<TaggedObject> value = keyValuePair.Value;
                    if (value.Contains(selectedObject))
                    {
                        return 0;
                    }
                }
                FaceData faceData = new FaceData(selectedObject.Tag);
                // The direction test uses the Z component rounded to five places. Bounded planes
                // use FaceData's direction, and other face types use CalcTools.GetFaceWcsVector. A
                // value below -0.1 is rejected: -0.5 fails, while -0.05 passes.
                double num = Math.Round(faceData.WcsDirection[2], 5);
                if (faceData.FaceType != FaceTypeEnum.BoundedPlane)
                {
                    double[] faceWcsVector = CalcTools.GetFaceWcsVector(faceData.NxTag);
                    num = Math.Round(faceWcsVector[2], 5);
                }
                if (num < -0.1)
                {
                    return 0;
                }
            }
            return base.filter_cb(block, selectedObject);
        }

        /// <summary>
        /// Filter for the coloring selection. It applies the same property and direction tests as
        /// filter_cb but no ownership test, so faces of any node can be colored. It returns 1 to
        /// accept and 0 to reject, and objects that are not faces are accepted.
        /// </summary>
        private int FaceSelectionFilter(NXOpen.Tag tag, int[] type, IntPtr userData, IntPtr select)
        {
            NXOpen.UF.UFSession ufsession = NXOpen.UF.UFSession.GetUFSession();
            TaggedObject taggedObject = ufsession.GetObjectManager().GetTaggedObject(tag);
            if (taggedObject as Face != null)
            {
                foreach (string propertyName in ExcludedProperties)
                {
                    if (PropertyTool.CheckPropertyExist(tag, propertyName))
                    {
                        return 0;
                    }
                }
                FaceData faceData = new FaceData(tag);
                double num = Math.Round(faceData.WcsDirection[2], 5);
                if (faceData.FaceType != FaceTypeEnum.BoundedPlane)
                {
                    double[] faceWcsVector = CalcTools.GetFaceWcsVector(faceData.NxTag);
                    num = Math.Round(faceWcsVector[2], 5);
                }
                if (num < -0.1)
                {
                    return 0;
                }
            }
            return 1;
        }

        /// <summary>
        /// Sets the default font size of 3.2 and creates the empty collections that
        /// InitializeDialog and the node methods fill.
        /// </summary>
        public MultiBodyWorkpiecePosDialog()
        {
            FontSize = 3.2;
            nodeFaces = new Dictionary<Node, List<TaggedObject>>();
            nodePositions = new Dictionary<Node, int>();
            selectedNode = null;
            ExcludedProperties = new List<string>();
        }
    }
}
