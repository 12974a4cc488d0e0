/*
 * Shows the electrode assembly's components in a Block Styler tree and lets the user create,
 * import, delete and extend them. initialize_cb looks up the blocks first, and BuildTree runs when
 * the dialog is shown, filling the tree from AssemblyComponent, so that property must be set
 * before display. Each inserted node is mapped to its MtComponent in nodeComponents. The select
 * callback records the chosen node and component, highlights it and enables buttons by component
 * type. update_cb dispatches on the pressed button, picks components or bodies through
 * SelectObjects (whose filter depends on selectComponentMode), then makes the display part
 * captured at entry the work part again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using ValvaNia.Base;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;

namespace ValvaNia.ElectrodeAssembly
{

    internal class ComponentManagerDialog : DialogBase
    {


        protected override byte[] DlxResource
        {
            get
            {
                return PelvaLio.Properties.Resources.ComponentManagerDialog;
            }
        }

        protected override System.Resources.ResourceManager DlxLableResource
        {
            get
            {
                return ComponentManagerRes.ResourceManager;
            }
        }


        ScrolledWindow scrolledWindow;
        Tree treeControlList;

        NXOpen.BlockStyler.Button buttonNew;
        NXOpen.BlockStyler.Button buttonAdd;
        NXOpen.BlockStyler.Button buttonDelete;
        NXOpen.BlockStyler.Button buttonLoad;
        NXOpen.BlockStyler.Button buttonAddProduct;

        /// <summary>
        /// Every node created by AddRootNode or AddChildNode is added here; OnSelectCallback
        /// ignores any node not found in this map.
        /// </summary>
        Dictionary<Node, MtComponent> nodeComponents = new Dictionary<Node, MtComponent>();
        /// <summary>
        /// Updated on both select and deselect events of a mapped node, so it can still point at a
        /// component after deselection.
        /// </summary>
        MtComponent selectedComponent;

        /// <summary>
        /// Set only when a node becomes selected; buttonDelete resets it to null after a successful
        /// removal.
        /// </summary>
        Node selectedNode;
        /// <summary>
        /// Remembers the tag highlighted on selection so deselection can switch that highlight off;
        /// Tag.Null means none is recorded.
        /// </summary>
        Tag highlightedTag = Tag.Null;

        /// <summary>
        /// True while picking components for buttonAdd and false while picking bodies for
        /// buttonAddProduct; it must be set before SelectObjects, because both SelectObjects and
        /// SelectionFilter read it.
        /// </summary>
        bool selectComponentMode = false;
        UFSession ufSession = UFSession.GetUFSession();

        /// <summary>
        /// ElectrodeAssemblyData对象
        /// </summary>
        public ElectrodeAssemblyData AssemblyComponent { get; set; }

        /// <summary>
        /// 窗口初始化时构建Tree
        /// </summary>
        void BuildTree()
        {
            // Column 0 shows the node text given to CreateNode; SetNodeColumns fills columns 1 to
            // 7 in the same order as these headers.
            treeControlList.InsertColumn(0, ComponentManagerRes.Component_Name, 200);
            treeControlList.InsertColumn(1, ComponentManagerRes.Mould_ID, 120);
            treeControlList.InsertColumn(2, ComponentManagerRes.Part_ID, 120);
            treeControlList.InsertColumn(3, ComponentManagerRes.Designer, 120);
            treeControlList.InsertColumn(4, ComponentManagerRes.Customer, 120);
            treeControlList.InsertColumn(5, ComponentManagerRes.Creator, 120);
            treeControlList.InsertColumn(6, ComponentManagerRes.CreateAt, 120);
            treeControlList.InsertColumn(7, ComponentManagerRes.Object_type, 120);
            foreach (MtComponent item in AssemblyComponent.mtComponents)
            {
                AddRootNode(item);
            }
        }
        /// <summary>
        /// Adds a top-level node plus one level of children from ele.subassemblys; children of
        /// those children are not added.
        /// </summary>
        void AddRootNode(MtComponent ele)
        {
            Node root = treeControlList.CreateNode(ele.ComponentName);
            root.DisplayIcon = "Mt_Component_g";
            root.SelectedIcon = "Mt_Component_g";
            treeControlList.InsertNode(root, null, null, Tree.NodeInsertOption.Last);
            SetNodeColumns(root, ele);
            nodeComponents.Add(root, ele);
            foreach (MtComponent item in ele.subassemblys)
            {
                AddChildNode(root, item, "Mt_Part_Q");
            }
        }
        /// <summary>
        /// A null parentNode inserts the node at top level, which the import branch of update_cb
        /// relies on. Returns the node so callers can hang further children under it.
        /// </summary>
        Node AddChildNode(Node parentNode, MtComponent item, string icon)
        {
            Node root = treeControlList.CreateNode(item.ComponentName);
            root.DisplayIcon = icon;
            root.SelectedIcon = icon;
            treeControlList.InsertNode(root, parentNode, null, Tree.NodeInsertOption.Last);
            nodeComponents.Add(root, item);
            SetNodeColumns(root, item);
            return root;
        }

        void SetNodeColumns(Node root, MtComponent item)
        {
            // Mould_ID, Customer, Creator and CreateAt need ObjectProerty cast to
            // DormeTia.ElectrodeAssemblyComponents; any other type throws InvalidCastException
            // here. Part_ID and Designer are read without the cast.
            root.SetColumnDisplayText(1, ((DormeTia.ElectrodeAssemblyComponents)item.ObjectProerty).Mould_ID);
            root.SetColumnDisplayText(2, item.ObjectProerty.Part_ID);
            root.SetColumnDisplayText(3, item.ObjectProerty.Designer);
            root.SetColumnDisplayText(4, ((DormeTia.ElectrodeAssemblyComponents)item.ObjectProerty).Customer);
            root.SetColumnDisplayText(5, ((DormeTia.ElectrodeAssemblyComponents)item.ObjectProerty).Creator);
            root.SetColumnDisplayText(6, ((DormeTia.ElectrodeAssemblyComponents)item.ObjectProerty).CreateAt.ToString());
            // Column 7 shows the enum member name of the component type.
            root.SetColumnDisplayText(7, item.ComponentType.ToString());
        }
        /// <summary>
        /// 窗口构建时执行
        /// </summary>
        public override void dialogShown_cb()
        {
            // Building here rather than in initialize_cb means treeControlList has already been
            // looked up when the nodes are inserted.
            BuildTree();
        }

        //------------------------------------------------------------------------------
        //Callback Name: initialize_cb
        //------------------------------------------------------------------------------
        public override void initialize_cb()
        {
            try
            {
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                treeControlList = (Tree)theDialog.TopBlock.FindBlock("tree_controlList");
                buttonNew = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonNew");
                buttonAdd = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonAdd");
                buttonDelete = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDelete");
                buttonLoad = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonLoad");
                buttonAddProduct = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonAddProduct");

                // Add, Delete and Add Product stay disabled until a node is selected; New and Load
                // are always available.
                buttonAdd.GetProperties().SetLogical("Enable", false);
                buttonDelete.GetProperties().SetLogical("Enable", false);
                buttonAddProduct.GetProperties().SetLogical("Enable", false);

                treeControlList.SetOnSelectHandler(new Tree.OnSelectCallback(OnSelectCallback));
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        //------------------------------------------------------------------------------
        //节点选中状态改变回调
        //------------------------------------------------------------------------------
        public void OnSelectCallback(Tree tree, Node Node, int ClmnIdx, bool state)
        {
            // Nodes not registered in nodeComponents are ignored entirely, so their selection
            // changes neither buttons nor highlight.
            if (nodeComponents.ContainsKey(Node))
            {
                selectedComponent = nodeComponents[Node];
                if (state)
                {
                    selectedNode = Node;
                    // A highlight value of 1 turns the highlight on and 0 turns it off.
                    ufSession.Disp.SetHighlight(selectedComponent.NxComponent.Tag, 1);                    
                    highlightedTag = selectedComponent.NxComponent.Tag;
                    buttonDelete.GetProperties().SetLogical("Enable", true);
                    // Only an ElectrodeComponent node can receive sub-electrodes or products, so
                    // both buttons follow the component type; Delete is enabled for any type.
                    if (selectedComponent.ComponentType == MtComponentTypeEnum.ElectrodeComponent)
                    {
                        buttonAddProduct.GetProperties().SetLogical("Enable", true);
                        buttonAdd.GetProperties().SetLogical("Enable", true);
                    }
                    else
                    {
                        buttonAddProduct.GetProperties().SetLogical("Enable", false);
                        buttonAdd.GetProperties().SetLogical("Enable", false);
                    }
                }
                else
                {
                    // On deselection the recorded highlight is removed and all three
                    // selection-dependent buttons are disabled again.
                    if (highlightedTag != Tag.Null)
                    {
                        ufSession.Disp.SetHighlight(highlightedTag, 0);
                    }

                    buttonAdd.GetProperties().SetLogical("Enable", false);
                    buttonDelete.GetProperties().SetLogical("Enable", false);
                    buttonAddProduct.GetProperties().SetLogical("Enable", false);
                }
            }
        }
        //------------------------------------------------------------------------------
        //Callback Name: update_cb
        //------------------------------------------------------------------------------
        public override int update_cb(UIBlock block)
        {
            try
            {
                // Captured before any branch runs; the SetWork call near the end makes this part
                // the work part again. Branches that return early skip that call.
                Part currentWork = Session.GetSession().Parts.Display;
                if (block == buttonNew)//新建元件
                {
                    // A null result adds nothing to the tree.
                    MtComponent mtComponent = CreateComponent.CreateComponentMain(true);
                    if (mtComponent != null)
                    {
                        AddRootNode(mtComponent);
                    }
                }
                else if (block == buttonAdd)//添加新级电极
                {
                    // Switches the selection filter to components before prompting.
                    selectComponentMode = true;
                    Tag[] tags = SelectObjects();
                    // A null result means nothing was picked; the method returns at once.
                    if (tags == null)
                    {
                        return 0;
                    }
                    // AddPart returns the new sub components, which are appended under the
                    // currently selected node.
                    List<MtComponent> subassemblys = AssemblyComponent.AddPart(selectedComponent, tags);
                    foreach (MtComponent item in subassemblys)
                    {
                        AddChildNode(selectedNode, item, "Mt_Part_Component2");
                    }
                }
                else if (block == buttonDelete)
                {
                    // Guards against pressing Delete when no node is recorded, for example right
                    // after a previous deletion.
                    if (selectedNode == null)
                    {
                        return 0;
                    }
                    // The tree node and the selection state are cleared only when RemoveComponent
                    // reports success; on false the tree is left unchanged.
                    if (AssemblyComponent.RemoveComponent(selectedComponent))
                    {
                        treeControlList.DeleteNode(selectedNode);
                        buttonDelete.GetProperties().SetLogical("Enable", false);
                        selectedNode = null;
                        highlightedTag = Tag.Null;

                    }
                }
                else if (block == buttonLoad)//导入
                {
                    // Lets the user pick several .prt files, starting in the folder of the current
                    // display part.
                    var dialog = new OpenFileDialog();
                    dialog.Filter = "Part|*.prt";
                    dialog.Multiselect = true;
                    FileInfo fileInfo = new FileInfo(Session.GetSession().Parts.Display.FullPath);
                    dialog.InitialDirectory = fileInfo.DirectoryName;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        List<MtComponent> mtComponents = CreateComponent.AddComponent(dialog.FileNames);
                        foreach (MtComponent item in mtComponents)
                        {
                            // Imported components go in at top level with one level of children,
                            // both using the child icon rather than the root icon.
                            Node root = AddChildNode(null, item, "Mt_Part_Component2");
                            foreach (MtComponent subassemblys in item.subassemblys)
                            {
                                AddChildNode(root, subassemblys, "Mt_Part_Component2");
                            }
                        }
                    }
                }
                else if (block == buttonAddProduct)
                {
                    // Switches the selection filter to bodies before prompting.
                    selectComponentMode = false;
                    Tag[] tags = SelectObjects();
                    if (tags == null)
                    {
                        return 0;
                    }
                    // The part file behind the selected component's occurrence; the WAVE link
                    // lookup below searches inside it.
                    Part part = (Part)selectedComponent.NxComponent.Prototype;
                    try
                    {
                        foreach (Tag tag in tags)
                        {
                            TaggedObject taggedObject = NXObjectManager.Get(tag);
                            // Exact type comparison, so objects of a type derived from Body are
                            // skipped.
                            if (taggedObject.GetType() == typeof(Body))
                            {
                                Body body = taggedObject as Body;
                                // Only occurrence bodies have a prototype; for those, the link
                                // from the prototype body into the selected part is looked up and
                                // its parameters are removed. Errors in this loop are shown in
                                // their own message box, so the outer SetWork still runs.
                                if (body.Prototype != null)
                                {
                                    Body prototypeBody = (Body)body.Prototype;
                                    //先把旧相关性删除
                                    BodyTools.RemoveBodyParameter(BodyTools.GetWaveLinkBodyTag(prototypeBody.Tag, part.Tag));
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        theUI.NXMessageBox.Show("Add Product", NXMessageBox.DialogType.Error, ex.ToString());
                    }
                }
                Session.GetSession().Parts.SetWork(currentWork);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        /// <summary>
        /// 创建关联体
        /// </summary>
        /// <param name="body"></param>
        /// <param name="part"></param>
        /// <returns></returns>
        static Tag CreateLinkedBody(Tag body, Part part)
        {
            try
            {
                UFSession theUFSession = UFSession.GetUFSession();
                Tag tag = Tag.Null;
                bool associative = true;
                Tag linkedBodyTag = Tag.Null;
                theUFSession.Wave.CreateLinkedBody(body, tag, part.Tag, associative, out linkedBodyTag);
                return linkedBodyTag;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create Linked Body", NXMessageBox.DialogType.Error, ex.ToString());
                return Tag.Null;
            }
        }

        //------------------------------------------------------------------------------
        //Callback Name: apply_cb
        //------------------------------------------------------------------------------
        public override int apply_cb()
        {
            // Apply does nothing and returns 0.
            return 0;
        }

        /// <summary>
        /// Chooses the selection type from selectComponentMode and passes SelectionFilter as the
        /// per-object callback, with an empty prompt and message.
        /// </summary>
        private Tag[] SelectObjects()
        {
            String prompt = "";
            string msg = "";
            SelectObjtctTools.SelectTypeEnum select;
            if (selectComponentMode)
            {
                select = SelectObjtctTools.SelectTypeEnum.Component;
            }
            else
            {
                select = SelectObjtctTools.SelectTypeEnum.Body;
            }
            SelectObjtctTools.SelectNxObjectClass selector
              = new SelectObjtctTools.SelectNxObjectClass(SelectionFilter, select);
            return selector.SelectNxObjects(prompt, msg, false);
        }
        /// <summary>
        /// Called once per candidate object during selection; it returns UF_UI_SEL_ACCEPT or
        /// UF_UI_SEL_REJECT.
        /// </summary>
        private int SelectionFilter(Tag objectTag, int[] type, IntPtr userData, IntPtr select)
        {
            if (selectComponentMode)
            {
                TaggedObject taggedObject = NXObjectManager.Get(objectTag);
                if (taggedObject.GetType() == typeof(Component))
                {
                    Component component = taggedObject as Component;
                    // A component is rejected if its lower-cased display name is already in
                    // AssemblyComponent.namelist.
                    if (AssemblyComponent.namelist.Contains(component.DisplayName.ToLower()))
                    {
                        return UFConstants.UF_UI_SEL_REJECT;
                    }
                    //检测是否存在重复名称
                    if (ContainsChildName(component.DisplayName))
                    {
                        return UFConstants.UF_UI_SEL_REJECT;
                    }

                    return UFConstants.UF_UI_SEL_ACCEPT;
                }
                // In component mode, any object that is not exactly a Component is rejected.
                return UFConstants.UF_UI_SEL_REJECT;
            }
            else
            {
                TaggedObject taggedObject = NXObjectManager.Get(objectTag);
                // In body mode only one case is rejected: a body whose prototype is owned by the
                // selected component's part. Every other object, including non-bodies, is
                // accepted.
                if (taggedObject.GetType() == typeof(Body))
                {
                    Body body = taggedObject as Body;
                    if (selectedComponent != null)
                    {
                        Part part = (Part)selectedComponent.NxComponent.Prototype;
                        if (body.Prototype != null)
                        {
                            Body prototypeBody = (Body)body.Prototype;
                            if (prototypeBody.OwningPart == part)
                            {
                              return UFConstants.UF_UI_SEL_REJECT;
                            }
                        }
                    }
                }
                return UFConstants.UF_UI_SEL_ACCEPT;
            }
        }
        /// <summary>
        /// 检测子部件的节点下面是否存在相同名称
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        bool ContainsChildName(string name)
        {
            // Walks only the direct children of selectedNode through NextNode, comparing text
            // exactly and case-sensitively. selectedNode must be non-null, which holds while
            // buttonAdd is enabled.
            for (Node item = selectedNode.FirstChildNode; item != null; item = item.NextNode)
            {
                if (item.DisplayText == name)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ComponentManagerDialog()
        {
        }
    }
}
