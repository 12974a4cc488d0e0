/*
 * Edits the operation step, floor stock, side stock and tolerance shared by a list of scheme items
 * through a Block Styler dialog. ItemEdit fills Data from the first item and shows the dialog. On
 * Ok it copies Data back onto every item. initialize_cb binds the blocks and tree handlers,
 * dialogShown_cb builds the tool tree and fills the widgets from Data, and update_cb writes each
 * widget change back into Data. The tool tree, search and library blocks are hidden, but their
 * handlers still rebuild the tree from Data.DataItems, grouped by tool type.
 */
using GalnoZo;
using GalnoZo.CAM;
using DormeTia;
using ValvaNia.Base;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using static GalnoZo.CAM.ManufacturingSchemeItem;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Widget fields stay null until initialize_cb finds them, and treeToolManager stays null until
    /// dialogShown_cb, so code that runs earlier must not rely on them.
    /// </summary>
    public class ManufacturingSchemeItemEditDialog : DialogBase
    {
        private Enumeration enumOperationStep = null!;
        private DoubleBlock doublePartSideStock = null!;
        private DoubleBlock doublePartFloorStock = null!;
        private DoubleBlock doubleTolerance = null!;
        private StringBlock stringCurrentTool = null!;
        private StringBlock stringSearchTool = null!;
        private StringBlock stringToolLibrary = null!;
        private Tree treeTools = null!;
        private List<ColumnInfo> displayColumns;
        private string currentToolLibraryName;
        public const string customizeKey = "a7a76996-0a9d-472e-a536-3170bd4f7d6c";
        public TreeManager<Tool> treeToolManager = null!;

        private ManufacturingSchemeItemEditData Data { get; set; }

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ManufacturingSchemeItemEditDialog;

        protected override System.Resources.ResourceManager DlxLableResource => ManufacturingRes.ResourceManager;

        public ManufacturingSchemeItemEditDialog() : base()
        {
            Data = new ManufacturingSchemeItemEditData();
        }

        /// <summary>
        /// The list must be non-empty and every element must be an OperationApplication, or the
        /// index or a cast throws. Returns true only when the user confirms with Ok.
        /// </summary>
        public static bool ItemEdit(List<ManufacturingSchemeItem> _editItems)
        {
            ManufacturingSchemeItemEditDialog dialog = new ManufacturingSchemeItemEditDialog();
            // Only the first item's values seed the dialog, even when the other items differ.
            dialog.Data.OperationStep = ((OperationApplication)_editItems[0]).OperationStep;
            dialog.Data.FloorStock = ((OperationApplication)_editItems[0]).PartFloorStock;
            dialog.Data.SideStock = ((OperationApplication)_editItems[0]).PartSideStock;
            dialog.Data.Tolerance = ((OperationApplication)_editItems[0]).Tolerance;

            var response = dialog.Show();
            if (response == NXOpen.Selection.Response.Ok)
            {
                // Every item gets the same four values, which overwrites any differences between
                // them.
                foreach (var item in _editItems)
                {
                    ((OperationApplication)item).Tolerance = dialog.Data.Tolerance;
                    ((OperationApplication)item).OperationStep = dialog.Data.OperationStep;
                    ((OperationApplication)item).PartSideStock = dialog.Data.SideStock;
                    ((OperationApplication)item).PartFloorStock = dialog.Data.FloorStock;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Data is already kept current by update_cb, so apply only saves the tree column layout.
        /// The null check covers an apply before dialogShown_cb has built the manager.
        /// </summary>
        public override int apply_cb()
        {
            treeToolManager?.SaveColumnLayout(true);
            return 0;
        }

        public override int Cancel_cb()
        {
            treeToolManager?.SaveColumnLayout(true);
            return base.Cancel_cb();
        }

        public override void dialogShown_cb()
        {
            // Columns must exist before the TreeManager is built, and CreateToolTypeNode reads
            // their count to blank the group rows.
            displayColumns = this.GetDisplayColumns();
            treeToolManager = new TreeManager<Tool>(treeTools, customizeKey, displayColumns.ToArray());
            treeToolManager.ImageField = "IconName";
            // Must run after treeToolManager is assigned, because CreateToolTypeNode uses it
            // without a null check.
            RefreshNodeDisplay();

            doublePartFloorStock.Value = Data.FloorStock;
            doublePartSideStock.Value = Data.SideStock;
            doubleTolerance.Value = Data.Tolerance;
            stringCurrentTool.Show = false;
            stringSearchTool.Show = false;
            stringToolLibrary.Show = false;
            treeTools.Show =false;
            string[] items = GetEnumDisplayOptions();
            // Display name comes from the enum field's metadata via PubClass, the same way
            // GetEnumDisplayOptions builds the option list.
            string currentStep = PubClass.GetItemDispName(Data.OperationStep.GetType().GetField(Data.OperationStep.ToString()));
            // If the item's step is SemiFinishing, it is not among the options, so it is appended
            // at the end and can still be selected.
            if (!items.Contains(currentStep))
            {
                items = items.Concat(new[] { currentStep }).ToArray();
            }
            // The members must be set before ValueAsString. Steps at or after 接刀_半精 are not among
            // the members, except the item's current step.
            enumOperationStep.SetEnumMembers(items);
            enumOperationStep.ValueAsString = currentStep;
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                // Blocks are matched by reference against the fields bound in initialize_cb.
                if (block == doublePartSideStock)
                {
                    //侧壁余量
                    double value = doublePartSideStock.Value;
                    Data.SideStock = value;
                }
                else if (block == enumOperationStep)
                {
                    //工序步骤
                    string valueText = enumOperationStep.ValueAsString;
                    // Reverses the display-name mapping, so the text must exactly match a name
                    // produced by GetItemDispName.
                    OperationStepEnum value = PubClass.GetEnumValueByDisplayText<OperationStepEnum>(valueText);
                    Data.OperationStep = value;
                }
                else if (block == doublePartFloorStock)
                {
                    //底部余量
                    double value = doublePartFloorStock.Value;
                    Data.FloorStock = value;
                }
                else if (block == doubleTolerance)
                {
                    //误差
                    double value = doubleTolerance.Value;
                    Data.Tolerance = value;
                }
                else if (block == stringCurrentTool)
                {
                }
                else if (block == stringSearchTool)
                {
                }
                else if (block == stringToolLibrary)
                {
                    //刀库
                }
            }
            catch (Exception ex)
            {
                // Errors are shown and the callback still returns 0, so the dialog stays open with
                // Data as it was before the failing change.
                ValvaNia.Base.DialogBase.theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Only leaf nodes update the current tool. Group nodes hold a placeholder Tool whose
        /// ToolName is the type's display name, and every group has at least one child, so the leaf
        /// check skips them.
        /// </summary>
        private void OnSelectCallback(Tree tree, Node node, int columnID, bool selected)
        {
            try
            {
                if (selected)
                {
                    if (node.FirstChildNode == null)
                    {
                        var toolItem = treeToolManager.GetValue(node);
                        if (toolItem != null)
                        {
                            stringCurrentTool.Value = toolItem.ToolName;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ValvaNia.Base.DialogBase.theUI.NXMessageBox.Show("Tool Select", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Every keystroke filters Data with the uncommitted text and then rebuilds the whole tree.
        /// </summary>
        private int KeystrokeCallback(StringBlock stringBlock, string uncommittedValue)
        {
            Data.Search(uncommittedValue);
            RefreshNodeDisplay();
            return 0;
        }

        private void RefreshNodeDisplay()
        {
            //刀具
            List<ToolTypeEnum> parentNodes = Data.DataItems.Select(tool => tool.ToolType).Distinct().OrderBy(t => t).ToList();

            treeToolManager?.ClearNode();
            foreach (var item in parentNodes)
            {
                CreateToolTypeNode(item);
            }
        }

        private void CreateToolTypeNode(ToolTypeEnum toolType)
        {
            Node rootNode;
            string toolTypeStr = PubClass.GetItemDispName(toolType.GetType().GetField(toolType.ToString()));
            var data = new Tool()
            {
                ToolName = toolTypeStr,
            };
            // The group node stores a placeholder Tool carrying only the type display name, so the
            // manager can show it like a tool row.
            rootNode = treeToolManager.CreateNode(null, null, data, 0, true);
            rootNode.DisplayIcon = "group";
            rootNode.SelectedIcon = "group";
            // Columns from index 1 onward are blanked, so a group row shows text only in column 0.
            for (int i = 1; i < displayColumns.Count; i++)
            {
                rootNode.SetColumnDisplayText(i, String.Empty);
            }
            // Scans all items once per type, in DataItems order.
            foreach (var item in Data.DataItems)
            {
                if (item.ToolType == toolType)
                {
                    treeToolManager.CreateNode(rootNode, null, item, 0, true);
                }
            }
            rootNode.Expand(Node.ExpandOption.Expand);
        }

        /// <summary>
        /// Builds one column for each public instance property of Tool that has
        /// ShowOnColumnAttribute. The width and index come from the attribute, and the label comes
        /// from PubClass.
        /// </summary>
        public List<ColumnInfo> GetDisplayColumns()
        {
            List<ColumnInfo> columns = new List<ColumnInfo>();
            Type type = typeof(Tool);
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (var property in properties)
            {
                ShowOnColumnAttribute showOnColumnAttribute = property.GetCustomAttribute<ShowOnColumnAttribute>();
                if (showOnColumnAttribute == null) continue;
                string label = PubClass.GetItemDispName(property);
                ColumnInfo column = new ColumnInfo(property.Name, label, showOnColumnAttribute.ColumnWidth, showOnColumnAttribute.ColumnIndex);
                columns.Add(column);
            }
            // Returns a new list. Callers such as dialogShown_cb keep their own copy.
            return columns.ToList();
        }
        public static string[] GetEnumDisplayOptions()
        {
            List<string> items = new List<string>();
            foreach (OperationStepEnum item in Enum.GetValues(typeof(OperationStepEnum)))
            {
                // OperationStepEnum.SemiFinishing 及之后的工序步骤不需要
                if (item < OperationStepEnum.SemiFinishing)
                {
                    string itemText = PubClass.GetItemDispName(item.GetType().GetField(item.ToString()));
                    items.Add(itemText);
                }
            }
            return items.ToArray();
        }
        /// <summary>
        /// Runs before dialogShown_cb. A missing block name or a wrong block type is caught and
        /// shown, and the later fields stay null.
        /// </summary>
        public override void initialize_cb()
        {
            // 获取指定控件
            try
            {
                enumOperationStep = (Enumeration)theDialog.TopBlock.FindBlock("enumOperationStep");
                doublePartSideStock = (DoubleBlock)theDialog.TopBlock.FindBlock("doublePartSideStock");
                doublePartFloorStock = (DoubleBlock)theDialog.TopBlock.FindBlock("doublePartFloorStock");
                doubleTolerance = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleTolerance");
                stringCurrentTool = (StringBlock)theDialog.TopBlock.FindBlock("stringCurrentTool");
                stringSearchTool = (StringBlock)theDialog.TopBlock.FindBlock("stringSearchTool");
                stringToolLibrary = (StringBlock)theDialog.TopBlock.FindBlock("stringToolLibrary");
                treeTools = (Tree)theDialog.TopBlock.FindBlock("treeTools");
                // Tree selection and search keystrokes are wired here, even though those blocks
                // are hidden later.
                treeTools.SetOnSelectHandler(OnSelectCallback);
                stringSearchTool.SetKeystrokeCallback(KeystrokeCallback);
            }
            catch (Exception ex)
            {
                ValvaNia.Base.DialogBase.theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }
}
