/*
 * Lets the user split the bodies of the work part into a tree of named child components, starting
 * from Data.RootComponent, inside an NX Block Styler dialog. Selecting a tree node shows that
 * component's bodies. In Add mode the user picks some of those bodies and names them, by hand or
 * from a template naming rule, and AddComponent moves them from the parent into a new child. In
 * Modify mode the name boxes rewrite the selected component, and Delete folds a subtree's bodies
 * back into its parent. The nodeComponents map, selectedNode, selectedComponent and
 * CurrentComponent carry the editor state between callbacks, while BodyVisibilityManager blanks
 * and unblanks bodies as the user browses. Data must be set before the dialog is shown, because
 * dialogShown_cb reads its mould id and root component.
 */
using PelvaLio;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.CreateGroup;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using Group = NXOpen.BlockStyler.Group;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ValvaNia.ElectrodeAssembly
{
    /// <summary>
    /// 部件装配对话框
    /// </summary>
    internal sealed class PartAssemblyDialog : DialogBase
    {
        /// <summary>
        /// Links each tree node to the component it shows. AddTreeNode and AddComponent add entries
        /// and RemoveNodeMappings drops them, so OnSelect can resolve any clicked node.
        /// </summary>
        private readonly Dictionary<Node, PartComponent> nodeComponents = new Dictionary<Node, PartComponent>();
        private readonly BodyVisibilityManager visibilityManager = new BodyVisibilityManager();

        /// <summary>
        /// Last node resolved by OnSelect, paired with selectedComponent; Add, Modify and Delete
        /// all act on this pair.
        /// </summary>
        private Node selectedNode;
        private PartComponent selectedComponent;
        /// <summary>
        /// Backing field for CurrentComponent: the draft child in Add mode, or the selected
        /// component itself in Modify mode.
        /// </summary>
        private PartComponent currentComponent;
        /// <summary>
        /// Mirrors enumWorkMode and starts as Add.
        /// </summary>
        private WorkMode currentMode = WorkMode.Add;

        private ScrolledWindow scrolledWindow;
        private Label label02;
        private Tree treeAssembly;
        private Toggle toggleShowChildren;
        private ScrolledWindow scrolledWindow1;
        private Group groupMode;
        private Enumeration enumWorkMode;
        private Group groupComponent;
        private NXOpen.BlockStyler.SelectObject selectionObjects;
        private Label labelComponentName;
        private StringBlock stringComponentName;
        private Label labelEnglishName;
        private StringBlock stringEnglishName;
        private Label labelDescription;
        private StringBlock stringDescription;
        private Button buttonDelete;
        private Button buttonAdd;
        private Group groupTemplate;
        private Enumeration enumTemplate;
        private Enumeration enumComponentType;
        private ListBox listTemplate;
        private Toggle toggleIncreaseDigital;
        private Toggle toggleIncreaseAlphabet;
        private StringBlock stringMouldId;
        private Toggle toggleAutoAssembly;

        public PartAssemblyData Data { get; set; }

        /// <summary>
        /// Dialog layout, read as bytes from the resource named "PartAssemblyDialog".
        /// </summary>
        protected override byte[] DlxResource
        {
            get { return (byte[])PelvaLio.Properties.Resources.ResourceManager.GetObject("PartAssemblyDialog"); }
        }

        protected override System.Resources.ResourceManager DlxLableResource
        {
            get { return PartAssemblyRes.ResourceManager; }
        }

        /// <summary>
        /// Built on first read with fresh default properties, so callers never get null. Setting it
        /// to null makes the next read start a new draft. ok_cb reads it too, so passing through
        /// ok_cb can create a draft.
        /// </summary>
        private PartComponent CurrentComponent
        {
            get
            {
                if (currentComponent == null)
                {
                    currentComponent = new PartComponent { ObjectProperty = CreateDefaultProperties() };
                }
                return currentComponent;
            }
            set { currentComponent = value; }
        }

        #region DialogBase

        /// <summary>
        /// The string ids must match the block ids in the layout resource. Templates are loaded
        /// here so the template enumeration has members before the dialog first shows.
        /// </summary>
        public override void initialize_cb()
        {
            scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
            label02 = (Label)theDialog.TopBlock.FindBlock("label02");
            treeAssembly = (Tree)theDialog.TopBlock.FindBlock("treeAss");
            toggleShowChildren = (Toggle)theDialog.TopBlock.FindBlock("toggleShowSub");
            scrolledWindow1 = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
            groupMode = (Group)theDialog.TopBlock.FindBlock("group3");
            enumWorkMode = (Enumeration)theDialog.TopBlock.FindBlock("enumWorkMode");
            groupComponent = (Group)theDialog.TopBlock.FindBlock("group");
            selectionObjects = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection0");
            labelComponentName = (Label)theDialog.TopBlock.FindBlock("labelComName");
            stringComponentName = (StringBlock)theDialog.TopBlock.FindBlock("stringComName");
            labelEnglishName = (Label)theDialog.TopBlock.FindBlock("labelDepictA");
            stringEnglishName = (StringBlock)theDialog.TopBlock.FindBlock("stringDepictA");
            labelDescription = (Label)theDialog.TopBlock.FindBlock("labelDepictB");
            stringDescription = (StringBlock)theDialog.TopBlock.FindBlock("stringDepictB");
            buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDel");
            buttonAdd = (Button)theDialog.TopBlock.FindBlock("buttonAdd");
            groupTemplate = (Group)theDialog.TopBlock.FindBlock("group1");
            enumTemplate = (Enumeration)theDialog.TopBlock.FindBlock("enumTemplate");
            enumComponentType = (Enumeration)theDialog.TopBlock.FindBlock("enumComType");
            listTemplate = (ListBox)theDialog.TopBlock.FindBlock("listTemplate");
            toggleIncreaseDigital = (Toggle)theDialog.TopBlock.FindBlock("toggleIncreaseDigital");
            toggleIncreaseAlphabet = (Toggle)theDialog.TopBlock.FindBlock("toggleIncreaseAlphabet");
            stringMouldId = (StringBlock)theDialog.TopBlock.FindBlock("stringMouldId");
            toggleAutoAssembly = (Toggle)theDialog.TopBlock.FindBlock("toggleAutoCom");

            // Tree selection reaches OnSelect through this handler rather than through update_cb.
            treeAssembly.SetOnSelectHandler(OnSelect);
            LoadTemplates();
        }

        /// <summary>
        /// Sets start values: digit increment on, letter increment and auto assembly off, and the
        /// mould id from Data. Columns 1 to 3 are inserted before BindTree writes column texts.
        /// </summary>
        public override void dialogShown_cb()
        {
            toggleIncreaseDigital.GetProperties().SetLogical("Value", true);
            toggleIncreaseAlphabet.GetProperties().SetLogical("Value", false);
            toggleAutoAssembly.GetProperties().SetLogical("Value", false);
            stringMouldId.GetProperties().SetString("Value", Data.MouldId ?? string.Empty);
            stringComponentName.GetProperties().SetString("WideValue", string.Empty);
            treeAssembly.InsertColumn(1, PartAssemblyRes.Get("ComponentName"), 180);
            treeAssembly.InsertColumn(2, PartAssemblyRes.Get("EnglishName"), 150);
            treeAssembly.InsertColumn(3, PartAssemblyRes.Get("ChineseName"), 150);
            // Builds the whole tree from Data.RootComponent and selects the root.
            BindTree(null, null);
            // Shows the root's own bodies only, without those of its children.
            visibilityManager.Show(Data.RootComponent, false);

            // Fills component types and rules for the template the enumeration currently holds.
            SelectTemplate();
        }

        /// <summary>
        /// Saves the auto-assembly flag and the trimmed mould id into Data and the work part. The
        /// rename flag is written as 1 or 0, and only when a template is chosen.
        /// </summary>
        public override int ok_cb()
        {
            Data.IsAutoAssembly = toggleAutoAssembly.GetProperties().GetLogical("Value");
            Data.MouldId = stringMouldId.GetProperties().GetString("Value").Trim();
            PropertyTool.SetMouldId(Session.GetSession().Parts.Work, Data.MouldId);
            if (Data.AutoAssemblyTemplate != null)
            {
                PropertyTool.SetAttribute(Session.GetSession().Parts.Work, "IsRenameAddCatlog", Data.AutoAssemblyTemplate.IsRenameAddCatalog ? 1 : 0);
            }

            // Unless auto assembly is on, bodies that are picked but not yet committed go through
            // the same Add or Modify path as the button. Pressing OK alone is therefore enough for
            // the last child.
            if (!Data.IsAutoAssembly && CurrentComponent.TaggedObjects != null && CurrentComponent.TaggedObjects.Length > 0)
            {
                if (currentMode == WorkMode.Add)
                {
                    AddComponent();
                }
                else
                {
                    ModifyComponent();
                }
            }

            // Every body of the tree is unblanked, whether or not a component was added.
            RestoreBodies();
            return 0;
        }

        public override int apply_cb()
        {
            return 0;
        }

        /// <summary>
        /// Cancel routes here as well, so bodies are restored however the dialog ends.
        /// </summary>
        public override int close_cb()
        {
            RestoreBodies();
            return 0;
        }

        public override int Cancel_cb()
        {
            return close_cb();
        }

        /// <summary>
        /// Dispatches on the block that changed. Any exception is shown with its full text in a
        /// message box, and the callback then returns 1 instead of 0.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == toggleShowChildren)
                {
                    // Shows the selected component again, with or without its descendants' bodies.
                    visibilityManager.Show(selectedComponent, toggleShowChildren.GetProperties().GetLogical("Value"));
                }
                else if (block == enumWorkMode)
                {
                    // The enumeration index is cast straight to WorkMode, so the layout's member
                    // order must be Add then Modify.
                    currentMode = (WorkMode)enumWorkMode.GetProperties().GetEnum("Value");
                    if (currentMode == WorkMode.Add)
                    {
                        // Clears the name box on entering Add mode, so a name shown in Modify mode
                        // is not reused for a new child.
                        stringComponentName.GetProperties().SetString("WideValue", string.Empty);
                    }
                    BindEditor();
                    // In Add mode the node is selected again through the tree, which clears the
                    // picked bodies and refocuses selection.
                    if (currentMode == WorkMode.Add && selectedNode != null)
                    {
                        treeAssembly.SelectNode(selectedNode, true, true);
                    }
                }
                else if (block == selectionObjects)
                {
                    // Picked bodies go into CurrentComponent, which is the draft in Add mode.
                    CurrentComponent.TaggedObjects = selectionObjects.GetProperties().GetTaggedObjectVector("SelectedObjects");
                }
                else if (block == stringComponentName || block == stringEnglishName || block == stringDescription)
                {
                    // In Modify mode every edit of the three boxes is applied at once. In Add mode
                    // the boxes are read only when the child is created.
                    if (currentMode == WorkMode.Modify)
                    {
                        UpdateSelectedComponentFromEditor();
                    }
                }
                else if (block == buttonDelete)
                {
                    DeleteComponent();
                }
                else if (block == buttonAdd)
                {
                    if (currentMode == WorkMode.Add)
                    {
                        AddComponent();
                    }
                    else
                    {
                        ModifyComponent();
                    }
                }
                else if (block == enumTemplate)
                {
                    SelectTemplate();
                }
                else if (block == enumComponentType)
                {
                    SelectComponentTemplate();
                }
                else if (block == listTemplate)
                {
                    // A chosen rule fills the id, English name and description boxes.
                    string rule = listTemplate.GetProperties().GetString("SelectedItemString");
                    if (!string.IsNullOrEmpty(rule))
                    {
                        LoadRule(rule);
                    }
                }
                else if (block == toggleAutoAssembly)
                {
                    // Auto assembly disables and collapses the component group, disables the mode
                    // group, and hides the component type and rule lists. Unchecking it restores
                    // them.
                    bool autoAssembly = toggleAutoAssembly.GetProperties().GetLogical("Value");
                    groupComponent.GetProperties().SetLogical("Enable", !autoAssembly);
                    groupComponent.GetProperties().SetLogical("Expanded", !autoAssembly);
                    groupMode.GetProperties().SetLogical("Enable", !autoAssembly);
                    enumComponentType.GetProperties().SetLogical("Show", !autoAssembly);
                    listTemplate.GetProperties().SetLogical("Show", !autoAssembly);
                }
            }
            catch (Exception exception)
            {
                theUI.NXMessageBox.Show(PartAssemblyRes.Get("AssemblyTitle"), NXMessageBox.DialogType.Error, exception.ToString());
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Limits picking to objects whose tag is among the selected component's bodies. It returns
        /// 1 for those and 0 otherwise, including when no component is selected, so a new child can
        /// only take bodies its parent still owns.
        /// </summary>
        public override int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            return selectedComponent != null && selectedComponent.TaggedObjects != null
                && selectedComponent.TaggedObjects.Any(item => item.Tag == selectedObject.Tag) ? 1 : 0;
        }

        #endregion

        private void OnSelect(Tree tree, Node node, int columnId, bool selected)
        {
            // The selection box is cleared on every selection change, so bodies picked under the
            // previous node are never carried over.
            selectionObjects.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
            // On deselect both groups are disabled, while selectedNode and selectedComponent keep
            // their previous values.
            if (!selected)
            {
                groupComponent.GetProperties().SetLogical("Enable", false);
                groupTemplate.GetProperties().SetLogical("Enable", false);
                return;
            }

            PartComponent component;
            // A node without a mapping is ignored and leaves all state unchanged.
            if (!nodeComponents.TryGetValue(node, out component))
            {
                return;
            }

            selectedNode = node;
            selectedComponent = component;
            // Blanks the previously shown bodies and shows this component's bodies, including its
            // children's when the toggle is on.
            visibilityManager.Show(component, toggleShowChildren.GetProperties().GetLogical("Value"));
            BindEditor();
            selectionObjects.Focus();
        }

        /// <summary>
        /// Sets up the editor for the current mode and the selected component. With no component
        /// selected, both groups are disabled.
        /// </summary>
        private void BindEditor()
        {
            if (selectedComponent == null)
            {
                groupComponent.GetProperties().SetLogical("Enable", false);
                groupTemplate.GetProperties().SetLogical("Enable", false);
                return;
            }

            if (currentMode == WorkMode.Modify)
            {
                selectionObjects.GetProperties().SetLogical("Enable", false);
                buttonAdd.GetProperties().SetString("Label", PartAssemblyRes.Get("ModifyComponent"));
                // The name box gets Part_ID, the bare id without English name or suffix.
                // ComponentName is the fallback when Part_ID is null.
                stringComponentName.GetProperties().SetString("WideValue", selectedComponent.ObjectProperty.Part_ID ?? selectedComponent.ComponentName);
                stringEnglishName.GetProperties().SetString("WideValue", selectedComponent.EnglishName ?? string.Empty);
                stringDescription.GetProperties().SetString("WideValue", selectedComponent.Description ?? string.Empty);
                // The root component can be viewed, but its name and template groups are disabled.
                bool rootEditable = !selectedComponent.IsRootComponent;
                groupComponent.GetProperties().SetLogical("Enable", rootEditable);
                groupTemplate.GetProperties().SetLogical("Enable", rootEditable);
                // CurrentComponent now refers to the selected component itself, so ok_cb and the
                // button act on it.
                CurrentComponent = selectedComponent;
            }
            else
            {
                // Drops any draft so the next read builds a fresh one.
                CurrentComponent = null;
                selectionObjects.GetProperties().SetLogical("Enable", true);
                buttonAdd.GetProperties().SetString("Label", PartAssemblyRes.Get("新建子组件"));
                selectionObjects.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
                groupComponent.GetProperties().SetLogical("Enable", true);
                groupTemplate.GetProperties().SetLogical("Enable", true);
            }
            // The root can never be deleted, in either mode.
            buttonDelete.GetProperties().SetLogical("Enable", !selectedComponent.IsRootComponent);
        }

        /// <summary>
        /// Creates a child of the selected component from the picked bodies and the name boxes. It
        /// needs a selected component, at least one picked body and a non-blank id. The full name
        /// must also be new both in the tree and as a part file or loaded part. Each failure shows
        /// a message and changes nothing.
        /// </summary>
        private void AddComponent()
        {
            if (selectedComponent == null || CurrentComponent.TaggedObjects == null || CurrentComponent.TaggedObjects.Length == 0)
            {
                theUI.NXMessageBox.Show(PartAssemblyRes.Get("AssemblyTitle"), NXMessageBox.DialogType.Error, PartAssemblyRes.Get("SelectEntityRequired"));
                return;
            }

            string id = stringComponentName.GetProperties().GetString("WideValue").Trim();
            // The full name can carry the English name and a suffix. For example, id "P1", English
            // "Core" and suffix "_A" give "P1-Core_A" when the template adds English names.
            string componentName = GetComponentName(id);
            if (string.IsNullOrWhiteSpace(id))
            {
                theUI.NXMessageBox.Show(PartAssemblyRes.Get("AssemblyTitle"), NXMessageBox.DialogType.Error, PartAssemblyRes.Get("ComponentNameRequired"));
                return;
            }

            if (PartAssemblyManage.ComponentTreeContainsName(Data.RootComponent, componentName, string.Empty)
                || PartAssemblyManage.PartFileOrLoadedPartExists(componentName))
            {
                theUI.NXMessageBox.Show(PartAssemblyRes.Get("AssemblyTitle"), NXMessageBox.DialogType.Error,
                    string.Format(PartAssemblyRes.Get("ComponentAlreadyExists"), componentName));
                return;
            }

            // ComponentName holds the full name while Part_ID keeps the bare id.
            CurrentComponent.ComponentName = componentName;
            CurrentComponent.EnglishName = stringEnglishName.GetProperties().GetString("WideValue");
            CurrentComponent.Description = stringDescription.GetProperties().GetString("WideValue");
            CurrentComponent.ObjectProperty.Part_ID = id;
            ((ElectrodeAssemblyComponents)CurrentComponent.ObjectProperty).Mould_ID = Data.MouldId;
            ((ElectrodeAssemblyComponents)CurrentComponent.ObjectProperty).Object_Name = CurrentComponent.Description;
            ((ElectrodeAssemblyComponents)CurrentComponent.ObjectProperty).Object_Type = ObjectTypeEnum.PartAssemblyComponents;
            // The child is linked both ways: to its parent, and into the parent's child list.
            CurrentComponent.ParentComponent = selectedComponent;
            selectedComponent.Childrens.Add(CurrentComponent);

            // The picked bodies leave the parent, matched by tag, so each body belongs to one
            // component at a time. A parent with three bodies that gives two to the child keeps
            // one.
            HashSet<Tag> selectedTags = new HashSet<Tag>(CurrentComponent.TaggedObjects.Select(item => item.Tag));
            selectedComponent.TaggedObjects = selectedComponent.TaggedObjects.Where(item => !selectedTags.Contains(item.Tag)).ToArray();

            // The new node goes under the selected node, with a map entry so it can be selected
            // later.
            Node child = treeAssembly.CreateNode(CurrentComponent.ComponentName);
            treeAssembly.InsertNode(child, selectedNode, null, Tree.NodeInsertOption.Last);
            child.SetColumnDisplayText(2, CurrentComponent.EnglishName);
            child.SetColumnDisplayText(3, CurrentComponent.Description);
            child.SelectedIcon = "body";
            child.DisplayIcon = "body";
            nodeComponents.Add(child, CurrentComponent);
            selectedNode.Expand(Node.ExpandOption.Expand);
            // Shows the parent again, so the moved bodies stay visible only when children are
            // shown.
            visibilityManager.Show(selectedComponent, toggleShowChildren.GetProperties().GetLogical("Value"));

            // If either increment toggle is on, the id passes through GetAutoIncrease with those
            // flags; otherwise the same id stays in the box. The draft and the picked bodies are
            // then reset for the next child.
            bool digital = toggleIncreaseDigital.GetProperties().GetLogical("Value");
            bool alphabet = toggleIncreaseAlphabet.GetProperties().GetLogical("Value");
            string nextId = digital || alphabet ? CreateGroup.CreateGroup.GetAutoIncrease(id, digital, alphabet) : id;
            CurrentComponent = null;
            selectionObjects.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
            stringComponentName.GetProperties().SetString("WideValue", nextId);
        }

        private void ModifyComponent()
        {
            // Takes the same path as live editing in Modify mode, so invalid input is silently not
            // applied.
            UpdateSelectedComponentFromEditor();
            if (selectedNode != null)
            {
                treeAssembly.SelectNode(selectedNode, false, true);
            }
        }

        /// <summary>
        /// Writes the boxes into the selected component and its node's columns; the root is never
        /// changed. It returns silently with nothing changed on a blank id or a name used by
        /// another component in the tree. It does the same when a rename clashes with an existing
        /// part file or loaded part. Because it runs on each box update, invalid text in mid-edit
        /// is simply not applied.
        /// </summary>
        private void UpdateSelectedComponentFromEditor()
        {
            if (selectedComponent == null || selectedComponent.IsRootComponent)
            {
                return;
            }

            string id = stringComponentName.GetProperties().GetString("WideValue").Trim();
            string componentName = GetComponentName(id);
            // The comparison ignores case, so changing "P1-core" to "P1-Core" is not treated as a
            // rename and skips the part-file check.
            bool renamed = !string.Equals(selectedComponent.ComponentName, componentName, StringComparison.OrdinalIgnoreCase);
            // The tree check passes the component's current name as its third argument, where
            // AddComponent passes an empty string.
            if (string.IsNullOrWhiteSpace(id)
                || PartAssemblyManage.ComponentTreeContainsName(Data.RootComponent, componentName, selectedComponent.ComponentName)
                || (renamed && PartAssemblyManage.PartFileOrLoadedPartExists(componentName)))
            {
                return;
            }

            selectedComponent.ComponentName = componentName;
            selectedComponent.EnglishName = stringEnglishName.GetProperties().GetString("WideValue");
            selectedComponent.Description = stringDescription.GetProperties().GetString("WideValue");
            selectedComponent.ObjectProperty.Part_ID = id;
            ((ElectrodeAssemblyComponents)selectedComponent.ObjectProperty).Object_Name = selectedComponent.Description;

            selectedNode.SetColumnDisplayText(1, selectedComponent.ComponentName);
            selectedNode.SetColumnDisplayText(2, selectedComponent.EnglishName);
            selectedNode.SetColumnDisplayText(3, selectedComponent.Description);
        }

        private void DeleteComponent()
        {
            if (selectedComponent == null || selectedComponent.IsRootComponent)
            {
                return;
            }

            // Gathers the bodies of the whole subtree being deleted.
            List<TaggedObject> bodies = new List<TaggedObject>();
            CollectBodies(selectedComponent, bodies);

            PartComponent parent = selectedComponent.ParentComponent;
            parent.Childrens.Remove(selectedComponent);
            // The parent's own bodies are appended after the subtree's bodies, and grouping by tag
            // keeps one entry per body. A subtree with {A, B} and a parent with {C} leave the
            // parent with {A, B, C}.
            bodies.AddRange(parent.TaggedObjects ?? new TaggedObject[0]);
            parent.TaggedObjects = bodies.GroupBy(item => item.Tag).Select(group => group.First()).ToArray();

            // The parent node is read before deletion, and mappings for the whole subtree are
            // removed first, so the map keeps no deleted node.
            Node parentNode = selectedNode.ParentNode;
            RemoveNodeMappings(selectedNode);
            treeAssembly.DeleteNode(selectedNode);
            selectedComponent = parent;
            selectedNode = parentNode;
            // Selection moves to the parent, which now owns the returned bodies.
            treeAssembly.SelectNode(parentNode, true, true);
        }

        /// <summary>
        /// Depth-first: the next sibling is read before recursing, then the node's own mapping is
        /// removed after its children's.
        /// </summary>
        private void RemoveNodeMappings(Node node)
        {
            Node child = node.FirstChildNode;
            while (child != null)
            {
                Node next = child.NextNode;
                RemoveNodeMappings(child);
                child = next;
            }
            nodeComponents.Remove(node);
        }

        /// <summary>
        /// Collects, in pre-order, every body of the component and its descendants into the
        /// caller's collection; null body arrays are skipped.
        /// </summary>
        private static void CollectBodies(PartComponent component, ICollection<TaggedObject> result)
        {
            if (component.TaggedObjects != null)
            {
                foreach (TaggedObject item in component.TaggedObjects)
                {
                    result.Add(item);
                }
            }

            foreach (PartComponent child in component.Childrens)
            {
                CollectBodies(child, result);
            }
        }

        /// <summary>
        /// With null children it starts at Data.RootComponent and selects it. Otherwise it adds
        /// each child under the given parent.
        /// </summary>
        private void BindTree(List<PartComponent> children, Node parent)
        {
            if (children == null)
            {
                AddTreeNode(Data.RootComponent, null, true);
                return;
            }

            foreach (PartComponent child in children)
            {
                AddTreeNode(child, parent, false);
            }
        }

        /// <summary>
        /// Creates the node and its map entry, then adds the children recursively. Selection
        /// happens only after the subtree exists. Null English names or descriptions are shown as
        /// empty text.
        /// </summary>
        private Node AddTreeNode(PartComponent component, Node parent, bool select)
        {
            Node node = treeAssembly.CreateNode(component.ComponentName);
            treeAssembly.InsertNode(node, parent, null, Tree.NodeInsertOption.Last);
            node.SetColumnDisplayText(2, component.EnglishName ?? string.Empty);
            node.SetColumnDisplayText(3, component.Description ?? string.Empty);
            node.SelectedIcon = "body";
            node.DisplayIcon = "body";
            nodeComponents.Add(node, component);

            foreach (PartComponent child in component.Childrens)
            {
                AddTreeNode(child, node, false);
            }
            if (select)
            {
                treeAssembly.SelectNode(node, true, true);
            }
            return node;
        }

        /// <summary>
        /// A blank template name becomes the unnamed label and "标准" becomes the default label;
        /// other names are shown as they are. The order follows GetAssemblyTemplates, which
        /// SelectTemplate indexes with the enumeration value.
        /// </summary>
        private void LoadTemplates()
        {
            string[] templates = PartAssemblyManage.GetAssemblyTemplates()
                .Select(item => string.IsNullOrWhiteSpace(item.Template)
                    ? PartAssemblyRes.Get("UnnamedTemplate")
                    : item.Template == "标准"
                        ? PartAssemblyRes.Get("DefaultTemplate")
                        : item.Template)
                .ToArray();
            enumTemplate.GetProperties().SetEnumMembers("Value", templates);
        }

        /// <summary>
        /// Chooses the template at the enumeration index; an index out of range leaves
        /// Data.AutoAssemblyTemplate unchanged. It then lists the component types, skipping null
        /// entries and showing "装配组" by its resource label, and refreshes the rule list.
        /// </summary>
        private void SelectTemplate()
        {
            List<PartAssemblyTemplate> templates = PartAssemblyManage.GetAssemblyTemplates();
            int index = enumTemplate.GetProperties().GetEnum("Value");
            if (index < 0 || index >= templates.Count)
            {
                return;
            }

            Data.AutoAssemblyTemplate = templates[index];
            string[] componentTypes = Data.AutoAssemblyTemplate.ComponentTemplates
                .Where(item => item != null)
                .Select(item => item.ComponentType == "装配组" ? PartAssemblyRes.Get("AssemblyGroup") : item.ComponentType ?? string.Empty)
                .ToArray();
            enumComponentType.GetProperties().SetEnumMembers("Value", componentTypes);
            SelectComponentTemplate();
        }

        /// <summary>
        /// Fills the rule list from the component template at the enumeration index. Nothing
        /// changes without a chosen template or with an index out of range. Null rules are skipped,
        /// and a null rule text becomes an empty item.
        /// </summary>
        private void SelectComponentTemplate()
        {
            if (Data.AutoAssemblyTemplate == null)
            {
                return;
            }

            int index = enumComponentType.GetProperties().GetEnum("Value");
            if (index < 0 || index >= Data.AutoAssemblyTemplate.ComponentTemplates.Count)
            {
                return;
            }

            string[] rules = Data.AutoAssemblyTemplate.ComponentTemplates[index].NamingRules
                .Where(item => item != null)
                .Select(item => item.Rule ?? string.Empty)
                .ToArray();
            listTemplate.GetProperties().SetStrings("ListItems", rules);
        }

        private void LoadRule(string rule)
        {
            // The fields are id, English name, description. With only two fields the second is the
            // description. For example, "P1,Core,Insert" gives English "Core" and description
            // "Insert". "P1,Insert" gives an empty English name and description "Insert".
            // The English name goes into its box first, because GetAvailableId derives the names
            // from it.
            string[] values = rule.Split(new[] { ',', ';', '|' }, StringSplitOptions.None);
            string english = values.Length > 2 ? values[1] : string.Empty;
            stringEnglishName.GetProperties().SetString("WideValue", english);
            // ExpandRule fills the placeholders first, then GetAvailableId bumps the id until the
            // full name is free.
            string id = values.Length > 0 ? GetAvailableId(ExpandRule(values[0])) : string.Empty;
            string description = values.Length > 2 ? values[2] : values.Length > 1 ? values[1] : string.Empty;
            stringComponentName.GetProperties().SetString("WideValue", id);
            stringDescription.GetProperties().SetString("WideValue", description);
        }

        /// <summary>
        /// Each "&lt;word&gt;" placeholder is replaced by the work part attribute of that name, and
        /// a null value becomes empty. For example, "&lt;MouldNo&gt;-E" with attribute MouldNo
        /// "M100" gives "M100-E". A null rule gives an empty string.
        /// </summary>
        private string ExpandRule(string rule)
        {
            return Regex.Replace(rule ?? string.Empty, "<(?<property>\\w+)>", match =>
            {
                object value = PropertyTool.GetAttribute(Session.GetSession().Parts.Work, match.Groups["property"].Value);
                return value == null ? string.Empty : value.ToString();
            });
        }

        /// <summary>
        /// Loops until the full name is free in the tree and on disk, each step passing the id
        /// through GetAutoIncrease with digit increment only. There is no step limit; the loop ends
        /// only when a free name is found.
        /// </summary>
        private string GetAvailableId(string baseId)
        {
            string result = baseId;
            while (PartAssemblyManage.ComponentTreeContainsName(Data.RootComponent, GetComponentName(result), string.Empty)
                || PartAssemblyManage.PartFileOrLoadedPartExists(GetComponentName(result)))
            {
                result = CreateGroup.CreateGroup.GetAutoIncrease(result, true, false);
            }
            return result;
        }

        /// <summary>
        /// The full name is the id, then "-" plus the English name when the template asks for it
        /// and the box is not blank, then the template suffix. The English box is read directly, so
        /// it must hold the intended value before the call. With no template the name equals the
        /// id.
        /// </summary>
        private string GetComponentName(string id)
        {
            string componentName = id;
            PartAssemblyTemplate template = Data.AutoAssemblyTemplate;
            string englishName = stringEnglishName.GetProperties().GetString("WideValue");
            if (template != null && template.IsComponentNameAddEnglishName && !string.IsNullOrWhiteSpace(englishName))
            {
                componentName += "-" + englishName;
            }
            if (template != null && !string.IsNullOrEmpty(template.ComponentNameSuffix))
            {
                componentName += template.ComponentNameSuffix;
            }
            return componentName;
        }

        /// <summary>
        /// The designer is the first non-empty entry of DesignerBaseInformation split on ';' or
        /// ','; for example "A;B" gives "A". Any exception while reading the config leaves it
        /// empty. Both timestamps are set to the moment of creation.
        /// </summary>
        private static PartAssemblyComponents CreateDefaultProperties()
        {
            string designer = string.Empty;
            try
            {
                designer = ConfigData.Config.DefaultDesignInterface.DesignerBaseInformation
                    .Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .FirstOrDefault() ?? string.Empty;
            }
            catch (Exception)
            {
            }

            return new PartAssemblyComponents
            {
                Designer = designer,
                CreateAt = DateTime.Now,
                DateModified = DateTime.Now,
                Object_Type = ObjectTypeEnum.PartAssemblyComponents
            };
        }

        /// <summary>
        /// Does nothing without Data or a root component.
        /// </summary>
        private void RestoreBodies()
        {
            if (Data == null || Data.RootComponent == null)
            {
                return;
            }

            List<TaggedObject> bodies = new List<TaggedObject>();
            CollectBodies(Data.RootComponent, bodies);
            // OfType skips tagged objects that are not displayable.
            visibilityManager.Unblank(bodies.OfType<DisplayableObject>());
        }

        /// <summary>
        /// The ordinal values must match the enumWorkMode members, because update_cb casts the
        /// index directly.
        /// </summary>
        private enum WorkMode
        {
            Add,
            Modify
        }

        /// <summary>
        /// Remembers the last set of bodies it showed, so the next Show can blank them through the
        /// UF blank status.
        /// </summary>
        private sealed class BodyVisibilityManager
        {
            private readonly UFSession ufSession = UFSession.GetUFSession();
            private DisplayableObject[] last;

            /// <summary>
            /// Blanks the previous set and then unblanks the new set, so a body in both sets ends
            /// up shown. A null component changes nothing. Bodies this manager never showed are not
            /// touched.
            /// </summary>
            public void Show(PartComponent component, bool includeChildren)
            {
                if (component == null)
                {
                    return;
                }

                List<DisplayableObject> bodies = new List<DisplayableObject>();
                AddBodies(component, bodies, includeChildren);
                if (last != null)
                {
                    foreach (DisplayableObject item in last)
                    {
                        ufSession.Obj.SetBlankStatus(item.Tag, UFConstants.UF_OBJ_BLANKED);
                    }
                }
                foreach (DisplayableObject item in bodies)
                {
                    ufSession.Obj.SetBlankStatus(item.Tag, UFConstants.UF_OBJ_NOT_BLANKED);
                }
                last = bodies.ToArray();
            }

            /// <summary>
            /// Clearing last means the next Show blanks nothing before showing its bodies.
            /// </summary>
            public void Unblank(IEnumerable<DisplayableObject> objects)
            {
                foreach (DisplayableObject item in objects)
                {
                    ufSession.Obj.SetBlankStatus(item.Tag, UFConstants.UF_OBJ_NOT_BLANKED);
                }
                last = null;
            }

            /// <summary>
            /// Adds the component's own displayable bodies, then, if includeChildren is set, those
            /// of all its descendants.
            /// </summary>
            private static void AddBodies(PartComponent component, ICollection<DisplayableObject> result, bool includeChildren)
            {
                if (component.TaggedObjects != null)
                {
                    foreach (DisplayableObject item in component.TaggedObjects.OfType<DisplayableObject>())
                    {
                        result.Add(item);
                    }
                }

                if (!includeChildren)
                {
                    return;
                }

                foreach (PartComponent child in component.Childrens)
                {
                    AddBodies(child, result, true);
                }
            }
        }
    }
}
