/*
 * Block Styler dialog that drives a MirrorElectrode model and shows its entries in a tree. The
 * constructor creates the model, which reads the part's electrodes. dialogShown_cb then fills the
 * start name and layer fields from the model, sets the selection filter and binds a TreeManager to
 * the model's list. update_cb sends each control change to the model: selecting electrodes,
 * choosing a plane, editing the start name or layer, and switching preview. It refreshes the tree
 * afterwards. Apply writes the field values back, recomputes names and runs the mirror. Cancel and
 * the tree's column-setting menu record dialogResult for the caller and save the column layout.
 * treeManager is created only in dialogShown_cb, so the callbacks that use it assume the dialog
 * has been shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValvaNia.Base;
using ValvaNia.ElectrodeBatch;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Entity;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using BlockStyler = NXOpen.BlockStyler;

namespace ValvaNia.ElectrodeBatch
{
    internal class MirrorElectrodeDialog : DialogBase
    {
        /// <summary>
        /// Result the caller reads after the dialog closes; the tree menu can set ColumnSetting in
        /// place of Ok or Cancel.
        /// </summary>
        public DialogResultEnum dialogResult { get; set; }

        public MirrorElectrode mirrorElectrode { get; set; }
        public TreeManager<ElectrodeleBodyData> treeManager { get; set; }

        BlockStyler.ScrolledWindow scrolledWindow1;
        BlockStyler.Tree tree_control0;
        BlockStyler.ScrolledWindow scrolledWindow;
        BlockStyler.SelectObject selection0;
        BlockStyler.SpecifyPlane plane0;
        BlockStyler.Group group0;
        BlockStyler.StringBlock stringStartName;
        BlockStyler.IntegerBlock integerStartLayer;
        BlockStyler.Toggle togglePreview;
        public MirrorElectrodeDialog()
        {
            mirrorElectrode = new MirrorElectrode();
        }
        /// <summary>
        /// 对话框资源
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                // Dialog layout comes from an embedded resource, and labels come from the BatchRes
                // resource manager.
                return PelvaLio.Properties.Resources.MirrorElectrodeDialog;
            }
        }

        protected override global::System.Resources.ResourceManager DlxLableResource
        {
            get
            {
                return BatchRes.ResourceManager;
            }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        public override int Cancel_cb()
        {
            // The bitwise OR adds Cancel to any value already set, such as ColumnSetting from the
            // tree menu, instead of replacing it.
            dialogResult |= DialogResultEnum.Cancel;
            treeManager.SaveColumnLayout(true);
            return base.Cancel_cb();
        }

        /// <summary>
        /// 应用按钮
        /// </summary>
        public override int apply_cb()
        {
            // Reads the fields again before committing, then recomputes names and layers so the
            // mirror uses the latest values.
            dialogResult = DialogResultEnum.Ok;
            mirrorElectrode.ElectrodeNumber = stringStartName.Value;
            mirrorElectrode.StartLayer = integerStartLayer.Value;

            mirrorElectrode.SetElectrodeName();
            mirrorElectrode.ToDo();
            treeManager.SaveColumnLayout(true);
            return 0;
        }

        /// <summary>
        /// 初始界面
        /// </summary>
        public override void dialogShown_cb()
        {
            var action = NXOpen.Selection.SelectionAction.ClearAndEnableSpecific;
            NXOpen.Selection.MaskTriple[] masks = new NXOpen.Selection.MaskTriple[1];
            // The selection filter is limited to solid objects of one body subtype; filter_cb then
            // narrows it further to electrodes.
            masks[0].Type = NXOpen.UF.UFConstants.UF_solid_type;
            masks[0].Subtype = 0;
            masks[0].SolidBodySubtype = 36;

            integerStartLayer.Value = mirrorElectrode.StartLayer;
            stringStartName.Value = mirrorElectrode.ElectrodeNumber;
            // Preview state is copied from the toggle's initial value so that the model agrees
            // with the dialog before any update.
            mirrorElectrode.UsePreview = togglePreview.Value;

            selection0.SetSelectionFilter(action, masks);

            dialogResult = DialogResultEnum.none;
            treeManager = new TreeManager<ElectrodeleBodyData>(tree_control0, "1580ad79-0a16-475d-9daf-ec8be963b263");
            treeManager.DisplayIcon = "Mt_Electrode_Create";
            // The tree is bound to the model's list instance; update_cb rebinds it whenever
            // initData replaces that list.
            treeManager.DataSource = mirrorElectrode.Electrodeles;
        }

        /// <summary>
        /// 用于在构建控件时，删除控件下挂载的节点
        /// </summary>
        private void DeleteNode()
        {
            // Removes every existing node, then adds one node per electrode with layer, count, new
            // name and new layer in columns 1 to 4. Because each node is inserted AlwaysFirst, the
            // tree shows the list in reverse order.
            while (tree_control0.RootNode != null)
            {
                BlockStyler.Node node = tree_control0.RootNode;
                tree_control0.DeleteNode(node);
            }
            foreach (var item in mirrorElectrode.Electrodeles)
            {
                BlockStyler.Node node2 = tree_control0.CreateNode(item.Name);
                node2.DisplayIcon = "Mt_Electrode_Create";
                node2.SelectedIcon = "Mt_Electrode_Create";
                tree_control0.InsertNode(node2, null, null, BlockStyler.Tree.NodeInsertOption.AlwaysFirst);
                node2.SetColumnDisplayText(1, item.Layer.ToString());
                node2.SetColumnDisplayText(2, item.Count.ToString());
                node2.SetColumnDisplayText(3, item.NewName);
                node2.SetColumnDisplayText(4, item.NewLayer.ToString());
            }
        }

        /// <summary>
        /// 用于处理块属性或块本身视图中的值修改时发生的事件
        /// </summary>
        /// <param name="block">发生回调的块控件</param>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == selection0)
                {
                    // The whole selection replaces the model's list each time, rather than adding
                    // to it.
                    var objs = selection0.GetSelectedObjects().ToList();
                    mirrorElectrode.SelectElectrodes.Clear();
                    mirrorElectrode.SelectElectrodes.AddRange(objs);
                    mirrorElectrode.initData();

                    // initData may have produced a new list instance, so the data source must be
                    // reassigned before the refresh.
                    treeManager.DataSource= mirrorElectrode.Electrodeles;

                    // false keeps existing copies; only newly selected electrodes are mirrored.
                    mirrorElectrode.ToPreview(false);

                    treeManager.RefreshNode(true, 0);
                }
                else if (block == plane0)
                {
                    // The first selected object is taken as the plane; an empty selection clears
                    // it, and ToPreview then removes all copies.
                    var selectPlane = plane0.GetSelectedObjects();
                    if (selectPlane != null && selectPlane.Length > 0)
                    {
                        mirrorElectrode.plane = (NXOpen.Plane)selectPlane[0];
                    }
                    else
                    {
                        mirrorElectrode.plane = null;
                    }
                    mirrorElectrode.ToPreview(true);
                }
                else if (block == stringStartName)
                {
                    // Name and layer edits only reassign NewName and NewLayer; no geometry is
                    // rebuilt.
                    mirrorElectrode.ElectrodeNumber = stringStartName.Value;
                    mirrorElectrode.SetElectrodeName();
                    treeManager.RefreshNode(false, 0);
                }
                else if (block == integerStartLayer)
                {
                    mirrorElectrode.StartLayer = integerStartLayer.Value;
                    mirrorElectrode.SetElectrodeName();
                    treeManager.RefreshNode(false, 0);
                }
                else if (block == togglePreview)
                {
                    mirrorElectrode.UsePreview = togglePreview.Value;
                    mirrorElectrode.ToPreview(false);
                    treeManager.RefreshNode(false, 0);
                }
            }
            catch (Exception ex)
            {
                // Every update error appears in a message box, and the callback still returns 0.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// 用于在对话框显示之前，过滤对话框上选择框选择的对象
        /// </summary>
        /// <param name="block">发生过滤操作的块控件</param>
        /// <param name="obj">处理的选定对象</param>
        public override int filter_cb(NXOpen.BlockStyler.UIBlock block, NXOpen.TaggedObject obj)
        {
            if (block == selection0)
            {
                // Only objects that PropertyTool recognises as electrodes can be picked; other
                // blocks accept everything.
                if (PropertyTool.IsElectrode((NXObject)obj))
                {
                    return NXOpen.UF.UFConstants.UF_UI_SEL_ACCEPT;
                }
                else
                {
                    return NXOpen.UF.UFConstants.UF_UI_SEL_REJECT;
                }
            }
            return NXOpen.UF.UFConstants.UF_UI_SEL_ACCEPT;
        }

        public override void initialize_cb()
        {
            // Each field is looked up by its block ID in the dialog layout; a missing ID would
            // leave the field null.
            scrolledWindow1 = (BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
            tree_control0 = (BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control0");
            scrolledWindow = (BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
            selection0 = (BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection0");
            plane0 = (BlockStyler.SpecifyPlane)theDialog.TopBlock.FindBlock("plane0");
            group0 = (BlockStyler.Group)theDialog.TopBlock.FindBlock("group0");
            stringStartName = (BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringStartName");
            integerStartLayer = (BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerStartLayer");
            togglePreview = (BlockStyler.Toggle)theDialog.TopBlock.FindBlock("togglePreview");
            // Registers the right-click menu on the tree, handled by showMenu and selectMenu.
            tree_control0.SetOnMenuHandler(showMenu);
            tree_control0.SetOnMenuSelectionHandler(selectMenu);
        }

        /// <summary>
        /// 显示菜单
        /// </summary>
        public void showMenu(BlockStyler.Tree tree, BlockStyler.Node node, int column)
        {
            BlockStyler.TreeListMenu menu = tree.CreateMenu();
            menu.AddMenuItem(Convert.ToInt32(MenuID.ColumnSetting), BaseRes.ColumnSetting);
            menu.SetItemIcon(0, "Mt_Parameter");
            tree.SetMenu(menu);
        }

        /// <summary>
        /// 菜单分发
        /// </summary>
        public void selectMenu(BlockStyler.Tree tree, BlockStyler.Node node, int column)
        {
            // The handler's third argument is treated as the chosen menu item ID and matched
            // against MenuID.
            MenuID menuID = (MenuID)column;
            switch (menuID)
            {
                case MenuID.ColumnSetting: //列设置
                    // Choosing column setting records that result and closes the dialog through
                    // its cancel path, which leaves the caller to open the column settings.
                    this.dialogResult = DialogResultEnum.ColumnSetting;
                    this.theDialog.PerformCancel();
                    break;
            }
        }
    }
}
