/*
 * Shows an NX BlockStyler dialog for picking a tool from one tool library and returns the pick.
 * SelectTool builds the dialog, which creates a ToolSelectData. initialize_cb finds the blocks and
 * hooks tree selection, dialogShown_cb loads the library and binds the filtered list to a
 * TreeManager, update_cb reruns the keyword search, and the select handler tracks the chosen tool.
 * Apply and Cancel both save the tree's column layout under customizeKey.
 */
using System;
using System.Diagnostics;

using PelvaLio.Properties;

using GalnoZo.CAM;


using ValvaNia.Base;
using ValvaNia.CAM;

using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Utilities;

namespace ValvaNia.CAM
{
    public class ToolSelectDialog: DialogBase
    {
        private bool isPreview;

        private string toolLibraryGuid;

        /// <summary>
        /// Key passed to TreeManager for this tree's column layout.
        /// </summary>
        public const string customizeKey = "a7a76996-0a9d-472e-a536-3170bd4f7d6c";

        public TreeManager<Tool> treeManagerTools;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ToolSelectData data;

        private StringBlock stringToolName;

        private Button buttonSearch;

        private Tree treeTools;

        private Toggle togglePreview;

        /// <summary>
        /// Returns the last tool selected in the tree when the dialog ends with OK, and null
        /// otherwise or when nothing is selected.
        /// </summary>
        public static Tool SelectTool(string toolLibraryGUID, bool IsPreview = false)
        {
            ToolSelectDialog theDialog = new ToolSelectDialog(toolLibraryGUID, IsPreview);

            if (theDialog.Show() == Selection.Response.Ok)
            {
                return theDialog.Data.CurrentItem;
            }

            return null;
        }

        protected override byte[] DlxResource
        {
            get
            {
                return  PelvaLio.Properties.Resources.ToolSelectDialog;
            }
        }

        protected override System.Resources.ResourceManager DlxLableResource
        {
            get
            {
                return ManufacturingRes.ResourceManager;
            }
        }

        public ToolSelectData Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }

        /// <summary>
        /// 建構函式
        /// </summary>
        /// <param name="toolLibraryGUID">刀庫GUID</param>
        public ToolSelectDialog(string toolLibraryGUID, bool IsPreview = false)
        {
            isPreview = false;

            toolLibraryGuid = string.Empty;

            this.toolLibraryGuid = toolLibraryGUID;
            this.isPreview = IsPreview;
            // Data exists from construction on, so SelectTool can read CurrentItem whichever
            // callbacks ran.
            this.Data = new ToolSelectData();
        }

        public override int apply_cb()
        {
            // The null check covers callbacks that arrive before dialogShown_cb has created the
            // manager.
            treeManagerTools?.SaveColumnLayout(true);

            return 0;
        }

        public override int Cancel_cb()
        {
            treeManagerTools?.SaveColumnLayout(true);

            return base.Cancel_cb();
        }

        public override void dialogShown_cb()
        {
            // Loading comes first so DataItems is filled before the TreeManager is bound to it;
            // treeTools must already be set by initialize_cb.
            this.Data.LoadData(toolLibraryGuid);

            treeManagerTools = new TreeManager<Tool>(treeTools, customizeKey);

            // The tree is bound to the same DataItems list that later searches refill in place.
            treeManagerTools.DataSource = this.Data.DataItems;
            treeManagerTools.ImageField = "IconName";
            treeManagerTools.RefreshNode(true);

            // Shows the preview flag passed to SelectTool in the toggle.
            togglePreview.Value = this.isPreview;
        }

        public override void initialize_cb()
        {
            try
            {
                // A block of another kind makes its cast throw, and the error is shown in a box
                // instead of stopping the dialog.
                stringToolName = (StringBlock)theDialog.TopBlock.FindBlock("stringToolName");
                buttonSearch = (Button)theDialog.TopBlock.FindBlock("buttonSearch");
                treeTools = (Tree)theDialog.TopBlock.FindBlock("treeTools");
                togglePreview = (Toggle)theDialog.TopBlock.FindBlock("togglePreview");

                treeTools.SetOnSelectHandler(OnSelectHandler);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == buttonSearch)
                {
                    // Clicking Search and editing the name field run the same keyword search; the
                    // tree is then rebound to DataItems and redrawn.
                    string keyword = stringToolName.Value;
                    Data.Search(keyword);

                    treeManagerTools.DataSource = this.Data.DataItems;
                    treeManagerTools.RefreshNode(true);
                }
                else if (block == stringToolName)
                {
                    string keyword = stringToolName.Value;
                    Data.Search(keyword);

                    treeManagerTools.DataSource = this.Data.DataItems;
                    treeManagerTools.RefreshNode(true);
                }
                else if (block == togglePreview)
                {
                    // Keeps isPreview in step with the toggle.
                    isPreview = togglePreview.Value;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }

        private void OnSelectHandler(Tree source, Node node, int columnID, bool selected)
        {
            try
            {
                // Deselecting clears the pick, so OK after a deselect returns null.
                if (!selected)
                {
                    this.Data.CurrentItem = null;

                    return;
                }
                // Maps the tree node back to its Tool; a null result keeps the previous pick.
                Tool tool = treeManagerTools.GetValue(node);

                if (tool != null)
                {
                    this.Data.CurrentItem = tool;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Tool Select", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }
}
