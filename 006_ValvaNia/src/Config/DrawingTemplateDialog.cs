/*
 * A dialog lists each public property of ProgramBillAttribute as a tree node and lets the user add
 * or delete drawing notes for the selected properties. initialize_cb binds the blocks by name and
 * registers the select handler. dialogShown_cb then fills the tree through InitDialog, which needs
 * tree_controlLabels to be bound already. update_cb sends the add and delete buttons to OkButton
 * and DeleteButton. Both buttons map the selected nodes to property names through
 * nodeToPropertyNameData, and delete finds notes by a "<W@" + name + ">" marker in their text.
 * Session, UI and UFSession are held in static fields that the static constructor sets once.
 */
using PelvaLio;
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.CAM;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Drawings;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Reflection;
using tag_t = System.Int32;

namespace ValvaNia.Config
{
    /// <summary>
    /// Represents the drawing template dialog form
    /// </summary>
    public partial class DrawingTemplateDialog : DialogBase
    {
        #region Private members

        //定义对话框控件变量
        private ScrolledWindow instrumentScrolledWindow;
        /// <summary>
        /// Each top-level node stands for one ProgramBillAttribute property and is a key of
        /// nodeToPropertyNameData.
        /// </summary>
        private Tree tree_controlLabels;//树形节点
        private ScrolledWindow scrolledWindow1;
        //static变量
        private static Session theSession = null;
        private static UI theUI = null;
        private static UFSession theUfSession = null;
        //添加控件
        private Button btn_add;
        private Button btn_delect;
        //图纸
        private DrawingSheet currDrawingSheet;
        //扩展属性
        private Dictionary<Node, PropertyNameData> nodeToPropertyNameData;
        #endregion

        /// <summary>
        /// 对话框资源
        /// </summary>
        protected override byte[] DlxResource
        {
            // Dialog layout read from an embedded resource. The block names passed to FindBlock in
            // initialize_cb come from this layout.
            get { return PelvaLio.Properties.Resources.DrawingTemplateDialog; }
        }

        protected override System.Resources.ResourceManager DlxLableResource
        {
            get { return null; }
        }

        public override int apply_cb()
        {
            // Apply does no work. All changes happen in the button handlers reached through
            // update_cb.
            return 0;
        }

        public override void dialogShown_cb()
        {
            // The tree is built each time the dialog is shown, not when it is constructed.
            InitDialog();
        }

        /// <summary>
        /// 初始化对话框
        /// </summary>
        private void InitDialog()
        {
            try
            {
                // The map is emptied before it is rebuilt, so it holds only the nodes created in
                // this pass.
                nodeToPropertyNameData.Clear();

                // A single column, index 0 and 220 wide, holds each node's display text.
                tree_controlLabels.InsertColumn(0, "DisplayText", 220);

                // Each public property yields one node. Its ID is always 0, and its shown text
                // comes from PubClass.GetItemDispName.
                PropertyInfo[] propertyInfos = typeof(ProgramBillAttribute).GetProperties();
                foreach (PropertyInfo propertyInfo in propertyInfos)
                {
                    PropertyNameData propertyNameData = new PropertyNameData
                    {
                        ID = 0,
                        Name = propertyInfo.Name,
                        DisplayText = PubClass.GetItemDispName(propertyInfo),
                    };

                    Node node = tree_controlLabels.CreateNode(propertyNameData.DisplayText);

                    // With a null parent and a null sibling, and AlwaysLast, each node is added at
                    // the top level after the nodes already there.
                    tree_controlLabels.InsertNode(node, null, null, Tree.NodeInsertOption.NodeInsertOptionAlwaysLast);

                    node.SetColumnDisplayText(0, propertyNameData.DisplayText);
                    node.DisplayIcon = "Mt_Component_g";
                    node.SelectedIcon = "Mt_Component_g";
                    // Registering the node is what lets the add and delete buttons recover its
                    // property name.
                    nodeToPropertyNameData.Add(node, propertyNameData);
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown as an error box, and the tree may be left only partly
                // filled.
                theUI.NXMessageBox.Show("Init Dialog", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override void initialize_cb()
        {
            try
            {
                // Each string must match a block name in the DlxResource layout.
                instrumentScrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
                tree_controlLabels = (Tree)theDialog.TopBlock.FindBlock("tree_controlLabels");
                scrolledWindow1 = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                btn_add = (Button)theDialog.TopBlock.FindBlock("buttonadd");
                btn_delect = (Button)theDialog.TopBlock.FindBlock("buttondelect");
                
             

              
              
                tree_controlLabels.SetOnSelectHandler(
                    new Tree.OnSelectCallback(onselect_cb));
             
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        private void onselect_cb(Tree psourceTree, Node pnode, int column_id, bool select)
        {
            try
            {
                if (select && pnode != null)
                {
                   
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Library_Select, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override int update_cb(UIBlock block)
        {
            // The block reference is compared to choose a handler. Any other block falls through
            // and returns 0.
            if (block == btn_add)
            {
                OkButton();
            }
            else if (block == btn_delect)
            {
                Node[] NodeData = tree_controlLabels.GetSelectedNodes();
                // With no selection the user gets an information message, and nothing is deleted.
                if (NodeData == null || NodeData.Length == 0)
                {
                    theUI.NXMessageBox.Show("提示", NXMessageBox.DialogType.Information, "请选择要删除的节点");
                    return 0;
                }
                DeleteButton(NodeData);
            }
          
    
            return 0;
        }

        #region Control Event Handlers
        /// <summary>
        /// The add button: each selected property of the program bill is placed on the current
        /// drawing sheet as a note showing the work part's attribute of that name.
        /// </summary>
        private void OkButton()
        {
            // The work part is read at click time, so notes go to whichever part is the work part
            // then.
            Part workPart = theSession.Parts.Work;
            currDrawingSheet = workPart.DrawingSheets.CurrentDrawingSheet;
            if (currDrawingSheet == null)
            {
                theUI.NXMessageBox.Show("提示", NXMessageBox.DialogType.Information, "请先打开图纸");
                return;
            }
            foreach (Node node in tree_controlLabels.GetSelectedNodes())
            {
                PropertyNameData propertyNameData;
                // Only the property name is passed, through a ViewLable, to
                // DimensionHelper.AddNoteByObject, which places the note.
                if (nodeToPropertyNameData.TryGetValue(node, out propertyNameData))
                    ElectrodeDrawing.DimensionHelper.AddNoteByObject(new ViewLable { Name = propertyNameData.Name }, workPart);
            }
        }

        /// <summary>
        /// The delete button: the notes of the work part that show a selected property of the
        /// program bill (placed by the add button) are deleted.
        /// </summary>
        private void DeleteButton(Node[] nodes)
        {
            Part workPart = theSession.Parts.Work;
            // Matching notes are gathered first and then deleted together in one update.
            List<TaggedObject> notes = new List<TaggedObject>();
            foreach (Node node in nodes)
            {
                PropertyNameData propertyNameData;
                if (!nodeToPropertyNameData.TryGetValue(node, out propertyNameData))
                    continue;
                foreach (NXOpen.Annotations.Note note in workPart.Notes)
                {
                    // The note's lines are joined with no separator before the search. For a
                    // property X, text holding "<W@X>" matches, but "<W@XY>" does not, because of
                    // the closing ">".
                    if (string.Join(string.Empty, note.GetText()).Contains("<W@" + propertyNameData.Name + ">"))
                        notes.Add(note);
                }
            }
            theSession.UpdateManager.AddObjectsToDeleteList(notes.ToArray());
            // The visible "Delete" undo mark lets the user undo the whole deletion. DoUpdate
            // carries out the objects queued for deletion.
            theSession.UpdateManager.DoUpdate(theSession.SetUndoMark(Session.MarkVisibility.Visible, "Delete"));
        }
        #endregion
        public DrawingTemplateDialog()
        {
            // Created here so the map exists before any callback clears it or adds to it.
            nodeToPropertyNameData = new Dictionary<Node, PropertyNameData>();
           
        }
        static DrawingTemplateDialog()
        {
            // Runs once, before the first dialog is created or any static member is used.
            theSession = Session.GetSession();
            theUI = UI.GetUI();
            theUfSession = UFSession.GetUFSession();
        }
    }
}
