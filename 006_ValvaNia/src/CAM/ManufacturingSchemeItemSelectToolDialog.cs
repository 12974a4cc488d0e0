/*
 * Lets the user pick one tool from a configured library for a set of manufacturing scheme items,
 * as either their default tool or their reference tool. SelectTool seeds the choice from the first
 * item, loads the library's tools into a ManufacturingSchemeItemSelectToolData, shows the dialog,
 * and on OK writes the chosen tool name back to the items. Inside the dialog the tools sit in a
 * tree under one group node per tool type. Every keystroke in the search box refilters the data
 * and rebuilds the tree. Selecting a leaf updates both the current-tool field and Data.editTool,
 * and the tree's column layout is saved on apply and on cancel.
 */
using GalnoZo;
using GalnoZo.CAM;
using GalnoZo.Utils;
using DormeTia;
using ValvaNia.Base;
using NXOpen;
using BlockStyler = NXOpen.BlockStyler;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;


namespace ValvaNia.CAM
{
    public class ManufacturingSchemeItemSelectToolDialog : DialogBase
    {
        #region Data
        private StringBlock stringCurrentTool;
        private StringBlock stringSearchTool;
        private StringBlock stringToolLibrary;

        private Tree treeTool;
        /// <summary>
        /// Built in dialogShown_cb from the Tool properties marked ShowOnColumn. Its count decides
        /// how many columns are blanked on group nodes.
        /// </summary>
        private List<ValvaNia.Base.ColumnInfo> displayColumns;


        ManufacturingSchemeItemSelectToolData Data;
        public const string customizeKey = "0ea76524-4663-444a-a471-d4c73a9ef157";
        public TreeManager<Tool> treeToolManager;
        private string currentToolLibraryName;
        /// <summary>
        /// Decides whether SelectTool reads and writes DefaultTool or ReferenceTool, and which
        /// title the dialog shows.
        /// </summary>
        private bool isDefaultTool;
        #endregion
        private List<string> options = new List<string>();
        #region Deriving Properties

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ManufacturingSchemeItemSelectToolDialog;

        protected override System.Resources.ResourceManager DlxLableResource => ManufacturingSchemeItemSelectToolRes.ResourceManager;

        public ManufacturingSchemeItemSelectToolDialog()
        {
            Data = new ManufacturingSchemeItemSelectToolData();
        }
        #endregion


        #region Deriving Methods

        /// <summary>
        /// Requires items to hold at least one element, because items[0] seeds the current
        /// selection. The library is found by Name, and if none matches, LoadData gets a null GUID
        /// and only temporary tools are listed. Returns true only when the dialog closes with OK.
        /// </summary>
        public static bool SelectTool(string _toolLibraryName, List<ManufacturingSchemeItem> items, bool _isDefaultTool, List<Tool> tempTools = null)
        {
            var dialog = new ManufacturingSchemeItemSelectToolDialog();
            if (_isDefaultTool)
            {
                dialog.Data.editTool = items[0].DefaultTool;
            }
            else
            {
                dialog.Data.editTool = items[0].ReferenceTool;
            }
            dialog.isDefaultTool = _isDefaultTool;
            dialog.currentToolLibraryName = _toolLibraryName;
            var library = CamConfigData.Config.ToolLibrarys.Where(d => d.Name == _toolLibraryName).FirstOrDefault();

            // An empty tempTools list is ignored, and the data keeps its own empty list.
            if (tempTools != null && tempTools.Count > 0)
            {
                dialog.Data.TempTools = tempTools;
            }

            dialog.Data.LoadData(library?.Guid);

            if (dialog.Show() == NXOpen.Selection.Response.Ok)
            {
                if (_isDefaultTool)
                {
                    foreach (var item in items)
                    {
                        // Every item gets the same chosen tool name, including null if nothing was
                        // ever seeded or picked.
                        item.DefaultTool = dialog.Data.editTool;
                    }
                }
                else
                {
                    foreach (var item in items)
                    {
                        // Only items flagged isSetReferenceTool are changed, and the others keep
                        // their reference tool. A null choice is stored as an empty string.
                        if (item.isSetReferenceTool)
                        {
                            if (dialog.Data.editTool == null)
                            {
                                item.ReferenceTool = string.Empty;
                            }
                            else
                            {
                                item.ReferenceTool = dialog.Data.editTool;
                            }
                        }
                    }
                }
                return true;
            }
            return false;
        }

        #endregion

        #region Dialog functions
        public override int apply_cb()
        {
            // The layout is saved on the apply path here and on the cancel path below, so column
            // changes persist however the dialog closes.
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
            // The columns and the tree manager are built on each show, after initialize_cb has
            // found treeTool. RefreshNodeDisplay and CreateToolTypeNode depend on both.
            displayColumns = GetDisplayColumns();
            treeToolManager = new TreeManager<GalnoZo.CAM.Tool>(this.treeTool, customizeKey, displayColumns.ToArray());
            treeToolManager.ImageField = "IconName";
            // The empty search string means group nodes are not forced open on first display.
            RefreshNodeDisplay(string.Empty);
            this.stringToolLibrary.Value = this.currentToolLibraryName;
            this.stringCurrentTool.Value = this.Data.editTool;
            this.stringSearchTool.Value = string.Empty;
            if (this.isDefaultTool)
            {
                this.theDialog.TopBlock.GetProperties().SetString("Label", ManufacturingSchemeItemSelectToolRes.Select_Default_Tool);
            }
            else
            {
                this.theDialog.TopBlock.GetProperties().SetString("Label", ManufacturingSchemeItemSelectToolRes.Select_Reference_Tool);
            }
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                // Each branch is empty, so edits to these blocks do nothing here. Search and
                // selection are handled by the keystroke and select callbacks instead.
                if (block == stringCurrentTool)
                {
                }
                else if (block == stringSearchTool)
                {
                }
                else if (block == stringToolLibrary)
                {

                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        #endregion

        #region Tree相关
        private void OnSelectcallback(BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, bool selected)
        {
            try
            {
                if (selected)
                {
                    // A node without children is a tool and becomes the selection. A node with
                    // children is a type group, and a click toggles it between expanded and
                    // collapsed instead.
                    if (node.FirstChildNode == null)
                    {
                        // Maps the tree node back to the Tool object it was created from.
                        var tool = this.treeToolManager.GetValue(node);
                        if (tool != null)
                        {
                            this.stringCurrentTool.Value = tool.ToolName;
                            this.Data.editTool = tool.ToolName;
                        }
                    }
                    else
                    {
                        if (node.IsExpanded)
                        {
                            node.Expand(NXOpen.BlockStyler.Node.ExpandOption.Collapse);
                        }
                        else
                        {
                            node.Expand(NXOpen.BlockStyler.Node.ExpandOption.Expand);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Tool Select", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the whole tree from Data.DataItems, with one group per distinct tool type in
        /// enum order. An empty DataItems leaves the tree empty.
        /// </summary>
        private void RefreshNodeDisplay(string searchString)
        {
            List<ToolTypeEnum> toolTypes = Data.DataItems
                .Select(tool => tool.ToolType)
                .Distinct()
                .OrderBy(t => t)
                .ToList();

            treeToolManager?.ClearNode();

            foreach (ToolTypeEnum toolType in toolTypes)
            {
                CreateToolTypeNode(toolType, searchString);
            }
        }

        private void CreateToolTypeNode(ToolTypeEnum toolType, string _searchString)
        {

            Node toolTypeNode;

            // The group label is the display name of the enum field. A placeholder Tool carries it
            // as ToolName so it shows through the same column binding as real tools.
            string toolName = toolType.GetType().GetField(toolType.ToString()).GetItemDispName();
            Tool typeRow = new Tool() { ToolName = toolName };
            toolTypeNode = treeToolManager.CreateNode(null, null, typeRow, 0, true);
            toolTypeNode.DisplayIcon = "group";
            toolTypeNode.SelectedIcon = "group";
            // Starts at 1 so column 0 keeps the type name, while the placeholder's other column
            // values are blanked.
            for (int i = 1; i < displayColumns.Count; i++)
            {
                toolTypeNode.SetColumnDisplayText(i, string.Empty);
            }
            // Tools within a type are listed by diameter, largest first, for example 12, 10, 6.
            var toolsOfCurrentType = Data.DataItems
                .Where(t => t.ToolType == toolType)
                .OrderByDescending(t => t.Diameter)
                .ToList();

            foreach (var tool in toolsOfCurrentType)
            {
                treeToolManager.CreateNode(toolTypeNode, null, tool, 0, true);
            }

            // Groups are expanded only while a search is active, so matching tools are visible
            // without clicks.
            if (!string.IsNullOrWhiteSpace(_searchString))
            {
                toolTypeNode.Expand(Node.ExpandOption.Expand);
            }
        }

        /// <summary>
        /// Uses reflection over Tool's public instance properties, keeping only those marked
        /// ShowOnColumn. Each column's width and index come from the attribute, and its label from
        /// the property's display name.
        /// </summary>
        public List<ColumnInfo> GetDisplayColumns()
        {
            List<ColumnInfo> columns = new List<ColumnInfo>();
            Type classType = typeof(Tool);

            PropertyInfo[] properties = classType.GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (PropertyInfo prop in properties)
            {
                ShowOnColumnAttribute attr = prop.GetCustomAttribute<ShowOnColumnAttribute>();

                if (attr == null)
                {
                    continue;
                }
                string displayName = prop.GetItemDispName();

                ColumnInfo column = new ColumnInfo(
                    propertyName: prop.Name,
                    displayText: displayName,
                    width: attr.ColumnWidth,
                    index: attr.ColumnIndex
                );

                columns.Add(column);
            }
            return columns.ToList();
        }
        #endregion
        #region UI Callback Methods

        private int KeystrokeCallback(NXOpen.BlockStyler.StringBlock stringBlock, string uncommittedValue)
        {
            // Order matters: the data must be filtered before the tree is rebuilt from DataItems.
            // The same trimmed text also decides whether groups open.
            this.Data.Search(uncommittedValue.Trim());
            this.RefreshNodeDisplay(uncommittedValue.Trim());
            return 0;
        }

        public override void initialize_cb()
        {
            #region UI Definitions
            try
            {


                stringCurrentTool = (BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringCurrentTool");
                stringSearchTool = (BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringSearchTool");
                stringToolLibrary = (BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringToolLibrary");
                treeTool = (BlockStyler.Tree)theDialog.TopBlock.FindBlock("treeTool");
                // Registers the select and keystroke handlers, which drive all the interaction in
                // this dialog.
                treeTool.SetOnSelectHandler(OnSelectcallback);

                stringSearchTool.SetKeystrokeCallback(KeystrokeCallback);

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            #endregion
        }
        #endregion
    }
}
