/*
 * Edits the list of manufacturing schemes and, for the selected scheme, its ordered list of
 * operations, then writes them into CamConfigData and saves the configuration. The left tree is
 * bound to Data.Schemes and the right tree to the selected scheme's own ManufacturingSchemeItems
 * list, so each button handler in update_cb changes those lists directly and then refreshes and
 * reselects nodes through the two TreeManager instances. initialize_cb finds the blocks and hooks
 * the tree callbacks, and dialogShown_cb then loads Data and binds the trees. CheckTool and
 * Data.SetCutting keep operation tools and cutting settings in line with the scheme's tool
 * library, and RefreshPreset copies the preset scheme's operation settings into ConfigPreset
 * before the configuration is written.
 */
using PelvaLio.Properties;
using GalnoZo;
using GalnoZo.CAM;
using GalnoZo.Utils;
using ValvaNia.Base;
using ValvaNia.Entity;
using ValvaNia.PublicDialog;
using ValvaNia.Utils;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Button = NXOpen.BlockStyler.Button;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Block Styler dialog with two trees, one for schemes and one for the operations of the
    /// selected scheme, plus a drawing area that shows the selected scheme's picture.
    /// </summary>
    public class ManufacturingSchemeDialog : DialogBase
    {
        /// <summary>
        /// Set to Ok each time the dialog is shown and changed to ColumnSetting only by the
        /// operation tree's column-setting menu, so whoever opened the dialog can tell that close
        /// apart from an OK.
        /// </summary>
        public DialogResultEnum DialogResult { get; set; }
        /// <summary>
        /// Working copy of the schemes, filled by LoadData in dialogShown_cb; apply_cb is the only
        /// place that assigns the whole list to CamConfigData.Config.ManufacturingSchemes.
        /// </summary>
        public ManufacturingSchemeData Data { get; set; }
        /// <summary>
        /// These overrides supply the dialog layout bytes and the label resource manager from the
        /// project resources.
        /// </summary>
        protected override byte[] DlxResource => Resources.ManufacturingSchemeDialog;
        protected override ResourceManager DlxLableResource => ManufacturingRes.ResourceManager;

        //方案
        private ScrolledWindow winSchemeLeft = null;
        /// <summary>
        /// Scheme tree; its rows come from Data.Schemes through treeManufacturingSchemeManager.
        /// </summary>
        private Tree treeScheme = null;
        private Button btNewScheme = null;
        private Button btDeleteScheme = null;
        private Button btCopyScheme = null;
        private Button btRenameScheme = null;
        private Button btSaveScheme = null;
        private Button btUpScheme = null;
        private Button btDownScheme = null;
        private Button btAddImage = null;
        private Button btScreenshot = null;
        private Button btImportScheme = null;
        private Button btExportScheme = null;
        private ScrolledWindow winSchemeCenter = null;
        /// <summary>
        /// Shows the current scheme's Picture, which UpdateDrawingAreaImage writes to a temporary
        /// PNG and passes on by path.
        /// </summary>
        private DrawingArea drawingArea0 = null;
        private ScrolledWindow winSchemeRight = null;
        /// <summary>
        /// Operation tree; its rows are the selected scheme's ManufacturingSchemeItems, and several
        /// handlers below index into that list by position.
        /// </summary>
        private Tree treeSchemeItems = null;
        private Button btAddItem = null;
        private Button btCopyItem = null;
        private Button btDeleteItem = null;
        private Button btEditItem = null;
        private Button btSelectDefaultTool = null;
        private Button btSelectReferenceTool = null;
        private Button btItemUp = null;
        private Button btItemDown = null;


        /// <summary>
        /// Prefix for the keys under which the two tree managers store their column layouts,
        /// extended with _scheme and _schemeItem in InitDialog.
        /// </summary>
        public const string customizeKey = "1dcc2a38-6c63-48f1-9140-586cd8e521b5";
        /// <summary>
        /// Maps scheme objects to tree nodes; NodeObjects is keyed by the data object, and
        /// CurrentDataRow is the scheme almost every handler acts on, so most operation handlers
        /// expect a scheme to be selected.
        /// </summary>
        public TreeManager<ManufacturingScheme> treeManufacturingSchemeManager;
        /// <summary>
        /// Maps operations to nodes; its DataSource is swapped to the selected scheme's item list
        /// whenever the scheme selection changes, and set to an empty list or null when no scheme
        /// is selected.
        /// </summary>
        public TreeManager<ManufacturingSchemeItem> treeManufacturingSchemeItemManager;

        /// <summary>
        /// Set once a scheme is saved with the Save button; Cancel_cb then still refreshes the
        /// preset and writes the configuration, so those per-scheme saves are kept after a cancel.
        /// </summary>
        bool isSave = false;
        public ManufacturingSchemeDialog()
        {
            // Starts empty; dialogShown_cb loads it before the trees are bound.
            Data = new ManufacturingSchemeData();
        }


        /// <summary>
        /// Validates every scheme before anything is written: a scheme with no operations, or an
        /// operation whose default tool is empty after trimming, shows a warning and returns 1 at
        /// the first failure, leaving the configuration untouched. The trim is written back into
        /// DefaultTool, so stored names lose surrounding spaces even when a later check fails.
        /// ok_cb passes the returned code on unchanged.
        /// </summary>
        public override int apply_cb()
        {
            //检查工序和默认刀具
            foreach (var scheme in Data.Schemes)
            {
                if (scheme.ManufacturingSchemeItems.Count() == 0)
                {
                    theUI.NXMessageBox.Show(ManufacturingRes.Warning, NXOpen.NXMessageBox.DialogType.Warning, string.Format(ManufacturingRes.No_operations_found_in_scheme_Name, scheme.Name));
                    return 1;
                }
                foreach (var item in scheme.ManufacturingSchemeItems)
                {
                    item.DefaultTool = item.DefaultTool.Trim();
                    if (string.IsNullOrEmpty(item.DefaultTool))
                    {
                        theUI.NXMessageBox.Show(ManufacturingRes.Warning, NXOpen.NXMessageBox.DialogType.Warning, ManufacturingRes.Default_tool_for_operation_cannot_be_empty);
                        return 1;
                    }
                }
            }
            // Column layouts of both trees are stored before the configuration itself, under the
            // keys built from customizeKey in InitDialog.
            treeManufacturingSchemeManager.SaveColumnLayout(true);
            treeManufacturingSchemeItemManager.SaveColumnLayout(true);

            // The list has to be in Config before RefreshPreset runs, because RefreshPreset looks
            // up the preset's scheme in CamConfigData.Config.ManufacturingSchemes; swapping these
            // lines would sync the preset from the schemes as they were before this apply.
            CamConfigData.Config.ManufacturingSchemes = Data.Schemes;
            RefreshPreset();
            // The configuration is written only after the preset has been brought in line with the
            // edited schemes.
            CamConfigData.SaveConfig();
            return 0;
        }

        public override void dialogShown_cb()
        {
            // Reset to Ok on every show; only the column-setting menu item changes it later.
            DialogResult = DialogResultEnum.Ok;
            // Loading has to come before InitDialog, which binds the scheme tree to Data.Schemes
            // and selects its root node.
            Data.LoadData();
            InitDialog();
        }

        private void InitDialog()
        {
            #region  方案列表
            // The scheme tree keeps the Description property out of its columns, and columns 0 and
            // 2 cannot be sorted.
            treeManufacturingSchemeManager = new TreeManager<ManufacturingScheme>(treeScheme, customizeKey + "_scheme");
            treeManufacturingSchemeManager.NotVisibleColumns.Add("Description");
            treeManufacturingSchemeManager.DataSource = Data.Schemes;
            treeScheme.SetColumnSortable(0, false);
            treeScheme.SetColumnSortable(2, false);
            treeManufacturingSchemeManager.RefreshNode(true);

            #endregion

            #region 方案项列表

            // The operation tree starts on an empty list and is given a scheme's items only when a
            // scheme node is selected.
            treeManufacturingSchemeItemManager = new TreeManager<ManufacturingSchemeItem>(treeSchemeItems, customizeKey + "_schemeItem");
            treeManufacturingSchemeItemManager.DataSource = new List<ManufacturingSchemeItem>();
            treeManufacturingSchemeItemManager.ImageField = "OperationTypeName";
            // All eleven operation columns, indexes 0 to 10, are made unsortable, so the row order
            // shown stays the list order that the move, copy, delete and drop handlers read
            // through indexes and through NextNode and PreviousNode.
            treeSchemeItems.SetColumnSortable(0, false);
            treeSchemeItems.SetColumnSortable(1, false);
            treeSchemeItems.SetColumnSortable(2, false);
            treeSchemeItems.SetColumnSortable(3, false);
            treeSchemeItems.SetColumnSortable(4, false);
            treeSchemeItems.SetColumnSortable(5, false);
            treeSchemeItems.SetColumnSortable(6, false);
            treeSchemeItems.SetColumnSortable(7, false);
            treeSchemeItems.SetColumnSortable(8, false);
            treeSchemeItems.SetColumnSortable(9, false);
            treeSchemeItems.SetColumnSortable(10, false);
            treeManufacturingSchemeItemManager.RefreshNode(true);
            // Initial button state: New and Import on, every other scheme button off, and only Add
            // on for operations until a scheme is selected.
            SetSchemeButton(false, true);
            SetSchemeItemButton(false, false);
            // Starts on the root node when at least one scheme exists; with none, the disabled
            // state set above stays.
            if (treeScheme.RootNode != null)
            {
                treeScheme.SelectNode(treeScheme.RootNode, true, true);
            }
            #endregion
        }

        /// <summary>
        /// Dispatches each button press by comparing the block reference against the stored fields.
        /// Any exception from a handler is shown in a message box with its full text, and the
        /// method returns 0 in every case, including the early returns inside the branches.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                // Clicks on the drawing area need no handling.
                if (block == drawingArea0)
                { }
                else if (block == btNewScheme)
                {
                    // nameAndLibrary[0] is the entered name and [1] is the tool library name for the new
                    // scheme. A name that is empty after trimming cancels creation without a
                    // message.
                    var newName = Data.GetManufacturingSchemeName(null, false);
                    var nameAndLibrary = NewManufacturingSchemeDialog.GetString(Data.Schemes, newName);
                    newName = nameAndLibrary[0];
                    newName = newName.Trim();
                    if (string.IsNullOrEmpty(newName))
                    {
                        return 0;
                    }
                    // A new scheme gets a fresh Guid, which the Save button later uses to find its
                    // entry in the configuration list, and an empty Description.
                    var node = new ManufacturingScheme()
                    {
                        Guid = Guid.NewGuid().ToString(),
                        Name = newName,
                        Description = "",
                        ToolLibraryName = nameAndLibrary[1]
                    };
                    Data.Schemes.Add(node);
                    // Rebinding and refreshing rebuild NodeObjects, so the node for the new object
                    // can be looked up and selected right after.
                    treeManufacturingSchemeManager.DataSource = Data.Schemes;
                    treeManufacturingSchemeManager.RefreshNode(true);

                    var newNode = treeManufacturingSchemeManager.NodeObjects[node];
                    treeScheme.SelectNode(newNode, true, true);
                }
                else if (block == btDeleteScheme)
                {
                    // afterData is the scheme just below the last node of the selection array,
                    // captured before anything is deleted so the selection can move there
                    // afterwards.
                    ManufacturingScheme afterData = null;
                    var selectNodes = treeScheme.GetSelectedNodes();
                    if (selectNodes.Length > 0)
                    {
                        for (int i = 0; i < selectNodes.Length; i++)
                        {
                            var deleteData = treeManufacturingSchemeManager.GetValue(selectNodes[i]);
                            // Only the last entry of the selection array is checked for a
                            // following node; earlier entries never set afterData.
                            if (i == selectNodes.Length - 1 && selectNodes[i].NextNode is not null)
                            {
                                afterData = treeManufacturingSchemeManager.GetValue(selectNodes[i].NextNode);
                            }
                            // Each selected scheme is removed from both the node mapping and
                            // Data.Schemes; the tree is rebuilt only once, after the final one.
                            treeManufacturingSchemeManager.DeleteNodeByData(deleteData);
                            Data.Schemes.Remove(deleteData);
                            if (i == selectNodes.Length - 1)
                            {
                                treeManufacturingSchemeManager.RefreshNode(true);
                                //选定下一方案
                                if (afterData is not null)
                                {
                                    var newNode = treeManufacturingSchemeManager.NodeObjects[afterData];
                                    treeScheme.SelectNode(newNode, true, true);
                                }
                                else
                                {
                                    // Without a following scheme the new last scheme is selected,
                                    // e.g. deleting C from [A, B, C] selects B.
                                    var schemes = Data.Schemes;
                                    if (schemes.Count > 0)
                                    {
                                        var lastNode = treeManufacturingSchemeManager.NodeObjects[schemes.Last()];
                                        treeScheme.SelectNode(lastNode, true, true);
                                    }
                                    else
                                    {
                                        // With no schemes left, the operation tree gets a null
                                        // source, the picture is cleared and only New, Import and
                                        // Add stay enabled.
                                        treeManufacturingSchemeManager.CurrentNode = null;
                                        treeManufacturingSchemeItemManager.DataSource = null;
                                        treeManufacturingSchemeItemManager.RefreshNode(true);
                                        UpdateDrawingAreaImage();
                                        SetSchemeButton(false, true);
                                        SetSchemeItemButton(false, false);
                                    }
                                }
                            }
                        }
                    }

                }
                else if (block == btCopyScheme)
                {
                    // Copy appends a clone of the current scheme with a new Guid and a name
                    // produced by GetManufacturingSchemeName from the original name, then selects
                    // the copy.
                    if (treeManufacturingSchemeManager.CurrentDataRow is not null)
                    {
                        var newName = treeManufacturingSchemeManager.CurrentDataRow.Name;
                        newName = Data.GetManufacturingSchemeName(newName, true);
                        ManufacturingScheme node = treeManufacturingSchemeManager.CurrentDataRow.ToClone();
                        node.Name = newName;
                        node.Guid = Guid.NewGuid().ToString();
                        Data.Schemes.Add(node);
                        treeManufacturingSchemeManager.DataSource = Data.Schemes;
                        treeManufacturingSchemeManager.RefreshNode(true);

                        var newNode = treeManufacturingSchemeManager.NodeObjects[node];
                        treeScheme.SelectNode(newNode, true, true);
                    }
                }
                else if (block == btRenameScheme)
                {
                    if (treeManufacturingSchemeManager.CurrentDataRow != null)
                    {
                        // Rename asks for a name in an input dialog; empty and whitespace-only
                        // input are both refused with the same warning, and any other input is
                        // stored as typed, without trimming.
                        string originalName = treeManufacturingSchemeManager.CurrentDataRow.Name;
                        string newName = InputStringDialog.GetString(ManufacturingRes.Input_ManufacturingScenario_Name, originalName);

                        if (string.IsNullOrEmpty(newName))
                        {
                            theUI.NXMessageBox.Show(ManufacturingRes.Input_ManufacturingScenario_Name, NXOpen.NXMessageBox.DialogType.Warning, ManufacturingRes.ManufacturingScenario_Name_Cannot_Be_Empty);
                            return 0;
                        }
                        if (string.IsNullOrWhiteSpace(newName))
                        {
                            theUI.NXMessageBox.Show(ManufacturingRes.Input_ManufacturingScenario_Name, NXOpen.NXMessageBox.DialogType.Warning, ManufacturingRes.ManufacturingScenario_Name_Cannot_Be_Empty);
                            return 0;
                        }


                        // Nothing changes when the name is identical. The duplicate check compares
                        // case-insensitively against every scheme, the one being renamed included,
                        // so a name that differs from the current one only in letter case is
                        // reported as already existing.
                        if (originalName != newName)
                        {
                            //判断是否已存在
                            bool exists = Data.Schemes.Any(d => d.Name.Equals(newName, StringComparison.OrdinalIgnoreCase));

                            //检查重复名称
                            if (!exists)
                            {
                                // The node's display text is set directly instead of rebuilding
                                // the tree, so the current selection is kept.
                                treeManufacturingSchemeManager.CurrentDataRow.Name = newName;
                                var nodeObjs = treeManufacturingSchemeManager.NodeObjects[treeManufacturingSchemeManager.CurrentDataRow];
                                nodeObjs.DisplayText = newName;
                            }
                            else
                            {
                                theUI.NXMessageBox.Show(ManufacturingRes.Input_ManufacturingScenario_Name, NXOpen.NXMessageBox.DialogType.Warning, string.Format(ManufacturingRes.ManufacturingScenario_Name_Already_Exists, newName));
                            }
                        }
                    }

                }
                else if (block == btSaveScheme)
                {
                    // Save acts on exactly one selected scheme; with none or several selected
                    // nothing happens.
                    var selectNodes = treeScheme.GetSelectedNodes();
                    if (selectNodes.Length == 1)
                    {
                        // Set before the tool check, so Cancel_cb writes the configuration even
                        // when this save reports failure.
                        isSave = true;
                        var saveScheme = treeManufacturingSchemeManager.GetValue(selectNodes[0]);
                        // CheckTool clears tool names that are missing from the scheme's library
                        // and returns false if it found any; the cleared names stay in the scheme
                        // either way.
                        var isSuccessful = CheckTool(saveScheme);
                        if (isSuccessful)
                        {
                            // The scheme is matched by Guid and the object itself is stored,
                            // replacing the existing entry or being appended; the file is written
                            // later by apply_cb or Cancel_cb, not here.
                            var index = CamConfigData.Config.ManufacturingSchemes.FindIndex(d => d.Guid == saveScheme.Guid);
                            if (index < 0)
                            {
                                CamConfigData.Config.ManufacturingSchemes.Add(saveScheme);
                            }
                            else
                            {
                                CamConfigData.Config.ManufacturingSchemes[index] = saveScheme;
                            }
                            theUI.NXMessageBox.Show("Tip", NXOpen.NXMessageBox.DialogType.Information, ManufacturingRes.Saved_Successfully);
                        }
                        else
                        {
                            theUI.NXMessageBox.Show("Tip", NXOpen.NXMessageBox.DialogType.Information, ManufacturingRes.Save_Failed);
                        }
                    }
                }
                else if (block == btUpScheme)
                {
                    if (treeManufacturingSchemeManager.CurrentDataRow is not null)
                    {
                        // Move up by removing and reinserting one slot earlier, e.g. B at index 1
                        // in [A, B, C] gives [B, A, C]; the first scheme, index 0, is left where
                        // it is.
                        int i = Data.Schemes.IndexOf(treeManufacturingSchemeManager.CurrentDataRow);
                        if (i > 0)
                        {
                            Data.Schemes.Remove(treeManufacturingSchemeManager.CurrentDataRow);
                            Data.Schemes.Insert(i - 1, treeManufacturingSchemeManager.CurrentDataRow);
                            treeManufacturingSchemeManager.RefreshNode(true);
                            var newNode = treeManufacturingSchemeManager.NodeObjects[treeManufacturingSchemeManager.CurrentDataRow];
                            treeScheme.SelectNode(newNode, true, true);
                        }
                    }
                }
                else if (block == btDownScheme)
                {
                    if (treeManufacturingSchemeManager.CurrentDataRow is not null)
                    {
                        // Move down mirrors this: B at index 1 in [A, B, C] is removed, leaving
                        // [A, C], and reinserted at 2, giving [A, C, B]; the last entry and an
                        // index of -1 are skipped.
                        int i = Data.Schemes.IndexOf(treeManufacturingSchemeManager.CurrentDataRow);
                        if (i >= 0 && i < Data.Schemes.Count - 1)
                        {
                            Data.Schemes.Remove(treeManufacturingSchemeManager.CurrentDataRow);
                            Data.Schemes.Insert(i + 1, treeManufacturingSchemeManager.CurrentDataRow);
                            treeManufacturingSchemeManager.RefreshNode(true);
                            var newNode = treeManufacturingSchemeManager.NodeObjects[treeManufacturingSchemeManager.CurrentDataRow];
                            treeScheme.SelectNode(newNode, true, true);
                        }
                    }

                }
                else if (block == btAddImage)
                {
                    if (treeManufacturingSchemeManager.CurrentDataRow != null)
                    {
                        // The chosen file is read into an Image, stored on the scheme as a Base64
                        // string in Picture, and redrawn from that string rather than from the
                        // Image object.
                        using (var openFileDialog = new OpenFileDialog())
                        {
                            openFileDialog.Filter = "Image files (*.jpg, *.jpeg, *.png, *.bmp)|*.jpg;*.jpeg;*.png;*.bmp";
                            openFileDialog.Title = ManufacturingRes.Select_Image_File;

                            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                try
                                {
                                    System.Drawing.Image image = System.Drawing.Image.FromFile(openFileDialog.FileName);
                                    treeManufacturingSchemeManager.CurrentDataRow.Picture = ImageHelper.ImageToBase64(image);
                                    UpdateDrawingAreaImage();
                                    // Disposed only after the Base64 string has been made, since
                                    // the conversion still reads the image.
                                    image.Dispose();
                                }
                                catch (Exception ex)
                                {
                                    // When reading or converting the file fails, the message and
                                    // stack trace are shown and Picture keeps its old value.
                                    theUI.NXMessageBox.Show(ManufacturingRes.Add_Image, NXOpen.NXMessageBox.DialogType.Error, string.Format(ManufacturingRes.Load_Image_Failed, ex.Message + ex.StackTrace));
                                }
                            }
                        }
                    }
                    else
                    {
                        theUI.NXMessageBox.Show(ManufacturingRes.Add_Image, NXOpen.NXMessageBox.DialogType.Warning, ManufacturingRes.Please_Select_Manufacturing_Scheme_First);
                        return 0;
                    }
                }
                else if (block == btScreenshot)
                {

                    // The part state is captured before the screenshot and restored in the finally
                    // block, so the view and work state come back even if the capture throws.
                    OriginalPartStaus part = new OriginalPartStaus();
                    try
                    {
                        // Captures an isometric view at 350 by 230, the same size
                        // UpdateDrawingAreaImage shrinks pictures to.
                        NxScreenImage nxScreen = new NxScreenImage(350, 230, NXOpen.View.Canned.Isometric);
                        nxScreen.ModelingScreen("Isometric");
                        treeManufacturingSchemeManager.CurrentDataRow.Picture = nxScreen.Image64Data;
                        UpdateDrawingAreaImage();
                    }
                    finally
                    {
                        part.ToOrigianlState();
                        part.ToOrigianWorkView();
                    }
                }
                else if (block == btImportScheme)
                {
                    // Imported schemes get new Guids, so they do not match existing configuration
                    // entries by Guid, and their names pass through GetManufacturingSchemeName the
                    // same way copies do.
                    var helper = new ManufacturingSchemeHelper();
                    List<ManufacturingScheme> list = helper.ImportXML();

                    if (list.Count > 0)
                    {
                        foreach (var item in list)
                        {
                            item.Guid = Guid.NewGuid().ToString();
                            item.Name = Data.GetManufacturingSchemeName(item.Name, true);
                            // Each imported scheme is checked against its own library; missing
                            // tools are cleared and a warning may appear for each scheme before
                            // cutting data is set for its operations.
                            CheckTool(item);
                            foreach (var op in item.ManufacturingSchemeItems)
                            {
                                Data.SetCutting(item.ToolLibraryName, op);
                            }
                            Data.Schemes.Add(item);
                        }
                        treeManufacturingSchemeManager.DataSource = Data.Schemes;
                        treeManufacturingSchemeManager.RefreshNode(true);
                        // All imported schemes end up selected together, their nodes found through
                        // GetNode.
                        List<Node> selectedNodes = new List<Node>();
                        foreach (var item in list)
                        {
                            var node = treeManufacturingSchemeManager.GetNode(item);
                            selectedNodes.Add(node);
                        }
                        treeScheme.SelectNodes(selectedNodes.ToArray(), true, true);
                    }
                }
                else if (block == btExportScheme)
                {
                    // Exports the selected schemes, or passes ExportXML an empty list when nothing
                    // is selected.
                    var helper = new ManufacturingSchemeHelper();
                    var exportList = new List<ManufacturingScheme>();
                    Node[] selectedNodes = treeScheme.GetSelectedNodes();
                    if (selectedNodes is null || selectedNodes.Length < 1)
                    {
                        helper.ExportXML(exportList);
                    }
                    else
                    {
                        foreach (var node in selectedNodes)
                        {
                            exportList.Add(treeManufacturingSchemeManager.GetValue(node));
                        }
                        helper.ExportXML(exportList);
                    }
                    // Reapplies the selection once the export has run.
                    treeScheme.SelectNodes(selectedNodes.ToArray(), true, true);
                }
                else if (block == btAddItem)
                {
                    // Adds the operations picked in OperationApplicationDialog to the current
                    // scheme; a null result or null entries add nothing.
                    var opers = OperationApplicationDialog.SelectOperationApplications(false);
                    if (opers != null)
                    {
                        foreach (var op in opers)
                        {
                            if (op is not null)
                            {
                                // StepIndex is counted before each add, so with three existing
                                // operations two picked ones get steps 4 and 5.
                                var i = treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.Count() + 1;
                                ManufacturingSchemeItem item = new ManufacturingSchemeItem()
                                {
                                    Name = op.Name,
                                    MachiningMethod = op.MachiningMethod,
                                    OperationTemplate = op.OperationTemplate,
                                    OperationStep = op.OperationStep,
                                    StepIndex = i,
                                    OperationName = op.OperationName,
                                    DefaultTool = op.DefaultTool,
                                    ReferenceTool = op.ReferenceTool,
                                    PartSideStock = op.PartSideStock,
                                    PartFloorStock = op.PartFloorStock,
                                    Tolerance = op.Tolerance,
                                    OperationTypeName = op.OperationTypeName,
                                    isSetReferenceTool = op.isSetReferenceTool,
                                    SelectionStrategy = op.SelectionStrategy,
                                    Cutting = op.Cutting
                                };
                                // The operation name is passed through GetNewOperationName with
                                // the current scheme before the item is added, and its cutting is
                                // set from the scheme's tool library.
                                item.OperationName = Data.GetNewOperationName(treeManufacturingSchemeManager.CurrentDataRow, item.OperationName);
                                Data.SetCutting(treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName, item);
                                treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.Add(item);
                                // The item tree is rebound and refreshed after every single add
                                // inside the loop.
                                treeManufacturingSchemeItemManager.DataSource = treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems;
                                treeManufacturingSchemeItemManager.RefreshNode(true);
                                var newNode = treeManufacturingSchemeItemManager.NodeObjects[item];
                            }
                        }

                        // After all adds, tools not found in the scheme's library are cleared with
                        // a warning, and then the first operation row is selected.
                        CheckTool(treeManufacturingSchemeManager.CurrentDataRow);
                        if (treeSchemeItems.RootNode != null)
                        {
                            treeSchemeItems.SelectNode(treeSchemeItems.RootNode, true, true);
                        }

                    }

                }
                else if (block == btDeleteItem)
                {
                    // Same pattern as deleting schemes: the operation after the last selected node
                    // is remembered first, each selected operation is removed from the mapping and
                    // the scheme's list, and after the last removal StepIndex is renumbered from
                    // 1, e.g. deleting step 2 of 4 leaves steps 1, 2 and 3.
                    ManufacturingSchemeItem afterData = null;
                    var selectNodes = treeSchemeItems.GetSelectedNodes();
                    if (selectNodes.Length > 0)
                    {
                        for (int i = 0; i < selectNodes.Length; i++)
                        {
                            if (i == selectNodes.Length - 1 && selectNodes[i].NextNode is not null)
                            {
                                afterData = treeManufacturingSchemeItemManager.GetValue(selectNodes[i].NextNode);
                            }
                            var deleteData = treeManufacturingSchemeItemManager.GetValue(selectNodes[i]);
                            treeManufacturingSchemeItemManager.DeleteNodeByData(deleteData);
                            treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.Remove(deleteData);
                            if (i == selectNodes.Length - 1)
                            {
                                //重新排序
                                for (int ix = 0; ix < treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.Count; ix++)
                                {
                                    treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems[ix].StepIndex = ix + 1;
                                }

                                treeManufacturingSchemeItemManager.RefreshNode(true);
                                if (afterData is not null)
                                {
                                    var newNode = treeManufacturingSchemeItemManager.NodeObjects[afterData];
                                    treeSchemeItems.SelectNode(newNode, true, true);
                                }
                                else
                                {
                                    var list = treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems;
                                    if (list.Count > 0)
                                    {
                                        var lastNode = treeManufacturingSchemeItemManager.NodeObjects[list.Last()];
                                        treeSchemeItems.SelectNode(lastNode, true, true);
                                    }
                                    else
                                    {
                                        // With no operations left, only the Add button stays
                                        // enabled.
                                        treeManufacturingSchemeItemManager.CurrentNode = null;
                                        SetSchemeItemButton(false, true);
                                    }
                                }
                            }
                        }
                    }

                }
                else if (block == btEditItem)
                {
                    // Edits all selected operations in one dialog; the tree is refreshed only when
                    // ItemEdit returns true, but the selection is reapplied either way.
                    var selectNodes = treeSchemeItems.GetSelectedNodes();
                    if (selectNodes.Length > 0)
                    {
                        List<ManufacturingSchemeItem> items = new List<ManufacturingSchemeItem>();
                        foreach (var node in selectNodes)
                        {
                            var item = treeManufacturingSchemeItemManager.GetValue(node);
                            items.Add(item);
                        }

                        var dialogResult = ManufacturingSchemeItemEditDialog.ItemEdit(items);
                        if (dialogResult)
                        {
                            treeManufacturingSchemeItemManager.RefreshNode(true);

                        }
                        treeSchemeItems.SelectNodes(selectNodes, true, true);

                    }

                }
                else if (block == btSelectDefaultTool)
                {
                    // The scheme's ToolLibraryName has to match a library in the configuration
                    // exactly before a tool can be picked; otherwise a warning names the missing
                    // library.
                    var selectNodes = treeSchemeItems.GetSelectedNodes();
                    if (selectNodes.Length > 0)
                    {
                        var libName = CamConfigData.Config.ToolLibrarys.Any(t => t.Name == treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName);
                        if (!libName)
                        {
                            theUI.NXMessageBox.Show(ManufacturingRes.Warning, NXOpen.NXMessageBox.DialogType.Warning, string.Format(ManufacturingRes.ToolLibrary_does_not_exist, treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName));
                            return 0;
                        }
                        List<ManufacturingSchemeItem> items = new List<ManufacturingSchemeItem>();
                        foreach (var node in selectNodes)
                        {
                            var item = treeManufacturingSchemeItemManager.GetValue(node);
                            items.Add(item);
                        }

                        // true picks the default tool; cutting is then set again for each item,
                        // since the cutting choices depend on the default tool, as
                        // GetCuttingOptions shows.
                        ManufacturingSchemeItemSelectToolDialog.SelectTool(treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName, items, true);
                        foreach (var op in items)
                        {
                            Data.SetCutting(treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName, op);
                        }

                        treeManufacturingSchemeItemManager.RefreshNode(true);
                        treeSchemeItems.SelectNodes(selectNodes, true, true);
                    }
                }
                else if (block == btSelectReferenceTool)
                {
                    var selectNodes = treeSchemeItems.GetSelectedNodes();
                    if (selectNodes.Length > 0)
                    {
                        var libName = CamConfigData.Config.ToolLibrarys.Any(t => t.Name == treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName);
                        if (!libName)
                        {
                            theUI.NXMessageBox.Show(ManufacturingRes.Warning, NXOpen.NXMessageBox.DialogType.Warning, string.Format(ManufacturingRes.ToolLibrary_does_not_exist, treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName));
                            return 0;
                        }
                        List<ManufacturingSchemeItem> items = new List<ManufacturingSchemeItem>();
                        foreach (var node in selectNodes)
                        {
                            var item = treeManufacturingSchemeItemManager.GetValue(node);
                            items.Add(item);
                        }

                        // false picks the reference tool; cutting is not reset here, as
                        // GetCuttingOptions does not take the reference tool into account.
                        ManufacturingSchemeItemSelectToolDialog.SelectTool(treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName, items, false);
                        treeManufacturingSchemeItemManager.RefreshNode(true);
                        treeSchemeItems.SelectNodes(selectNodes, true, true);
                    }
                }
                else if (block == btCopyItem)
                {
                    var selectNodes = treeSchemeItems.GetSelectedNodes();
                    if (selectNodes.Length > 0)
                    {
                        // Clones go right after the operation of the last node in the selection
                        // array, in selection order; e.g. with steps 1 to 4 and steps 2 and 3
                        // selected, two clones are inserted at index 3 and renumbering gives six
                        // steps, 1 to 6.
                        var index = treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.IndexOf(treeManufacturingSchemeItemManager.GetValue(selectNodes[selectNodes.Length - 1]));
                        List<ManufacturingSchemeItem> newItems = new List<ManufacturingSchemeItem>();

                        foreach (var node in selectNodes)
                        {
                            var item = treeManufacturingSchemeItemManager.GetValue(node);
                            var newItem = item.ToClone();
                            // Each clone's OperationName goes through GetNewOperationName with the
                            // current scheme, the same as for added operations.
                            newItem.OperationName = Data.GetNewOperationName(treeManufacturingSchemeManager.CurrentDataRow, newItem.OperationName);
                            newItems.Add(newItem);
                        }

                        treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.InsertRange(index + 1, newItems);
                        for (int i = 0; i < treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.Count; i++)
                        {
                            treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems[i].StepIndex = i + 1;
                        }

                        treeManufacturingSchemeItemManager.RefreshNode(true);
                        // The new clones become the selection, found through NodeObjects after the
                        // refresh.
                        List<Node> selectedNodes = new List<Node>();
                        foreach (var item in newItems)
                        {
                            var node = treeManufacturingSchemeItemManager.NodeObjects[item];
                            selectedNodes.Add(node);
                        }
                        treeSchemeItems.SelectNodes(selectedNodes.ToArray(), true, true);
                    }
                }
                else if (block == btItemUp)
                {
                    if (treeManufacturingSchemeItemManager.CurrentDataRow is not null)
                    {
                        // Same remove-and-reinsert move as the scheme buttons, followed by
                        // renumbering so each StepIndex equals its list position plus one.
                        int i = treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.IndexOf(treeManufacturingSchemeItemManager.CurrentDataRow);
                        if (i > 0)
                        {
                            treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.Remove(treeManufacturingSchemeItemManager.CurrentDataRow);
                            treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.Insert(i - 1, treeManufacturingSchemeItemManager.CurrentDataRow);
                            //重新排序
                            for (int ix = 0; ix < treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.Count; ix++)
                            {
                                treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems[ix].StepIndex = ix + 1;
                            }

                            treeManufacturingSchemeItemManager.RefreshNode(true);
                            var newNode = treeManufacturingSchemeItemManager.NodeObjects[treeManufacturingSchemeItemManager.CurrentDataRow];
                            treeSchemeItems.SelectNode(newNode, true, true);
                        }
                    }
                }
                else if (block == btItemDown)
                {
                    if (treeManufacturingSchemeItemManager.CurrentDataRow is not null)
                    {
                        // An index of -1 or the last position means there is nothing to move down.
                        int i = treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.IndexOf(treeManufacturingSchemeItemManager.CurrentDataRow);
                        if (i >= 0 && i < treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.Count - 1)
                        {
                            treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.Remove(treeManufacturingSchemeItemManager.CurrentDataRow);
                            treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.Insert(i + 1, treeManufacturingSchemeItemManager.CurrentDataRow);
                            //重新排序
                            for (int ix = 0; ix < treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.Count; ix++)
                            {
                                treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems[ix].StepIndex = ix + 1;
                            }

                            treeManufacturingSchemeItemManager.RefreshNode(true);
                            var newNode = treeManufacturingSchemeItemManager.NodeObjects[treeManufacturingSchemeItemManager.CurrentDataRow];
                            treeSchemeItems.SelectNode(newNode, true, true);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Runs apply_cb and returns its code; an exception thrown from it becomes code 1 after a
        /// message box.
        /// </summary>
        public override int ok_cb()
        {
            int errorCode = 0;
            try
            {
                errorCode = apply_cb();
            }
            catch (Exception ex)
            {
                errorCode = 1;
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }

            return errorCode;
        }

        /// <summary>
        /// Column layouts are stored on cancel too. The preset is refreshed and the configuration
        /// written only when the Save button was used while the dialog was open.
        /// </summary>
        public override int Cancel_cb()
        {
            treeManufacturingSchemeManager.SaveColumnLayout(true);
            treeManufacturingSchemeItemManager.SaveColumnLayout(true);
            if (isSave)
            {
                RefreshPreset();
                CamConfigData.SaveConfig();
            }

            return base.Cancel_cb();
        }
        #region 方案回调 
        /// <summary>
        /// 方案选择回调
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <param name="selected"></param>
        private void OnSelectSchemeCallback(Tree tree, Node node, int columnID, bool selected)
        {
            try
            {
                // Deselecting empties the operation tree, clears the picture and leaves only New,
                // Import and Add enabled.
                if (!selected)
                {
                    treeManufacturingSchemeManager.CurrentNode = null;
                    treeManufacturingSchemeItemManager.DataSource = new List<ManufacturingSchemeItem>();
                    treeManufacturingSchemeItemManager.RefreshNode(true);
                    SetSchemeButton(false, true);
                    SetSchemeItemButton(false, false);
                    UpdateDrawingAreaImage();
                    return;
                }
                // Scheme buttons come on, then Up and Down are set from whether the node has a
                // neighbour below or above.
                SetSchemeButton(true, true);
                SetSchemeItemButton(false, true);
                if (node.NextNode is null)
                {
                    btDownScheme.Enable = false;
                }
                else
                {
                    btDownScheme.Enable = true;
                }
                if (node.PreviousNode is null)
                {
                    btUpScheme.Enable = false;
                }
                else
                {
                    btUpScheme.Enable = true;
                }
                var curData = treeManufacturingSchemeManager.GetValue(node);
                if (curData is not null)
                {
                    var schemes = curData;
                    // CurrentNode is set before the picture refresh and the item binding, both of
                    // which read the current scheme.
                    treeManufacturingSchemeManager.CurrentNode = node;
                    UpdateDrawingAreaImage();
                    if (schemes is not null)
                    {
                        // The item tree is bound to the scheme's own list, so edits made there
                        // change the scheme directly; the first operation is selected when there
                        // is one.
                        treeManufacturingSchemeItemManager.DataSource = schemes.ManufacturingSchemeItems;
                        treeManufacturingSchemeItemManager.RefreshNode(true);
                        if (treeManufacturingSchemeItemManager.NodeObjects.Count > 0)
                        {
                            SetSchemeItemButton(true, true);
                            treeSchemeItems.SelectNode(treeManufacturingSchemeItemManager.NodeObjects.First().Value, true, true);
                        }
                        else
                        {
                            SetSchemeItemButton(false, true);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Scheme Select", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Every scheme cell may enter label editing; OnEndSchemeLabelEditCallback decides what is
        /// kept.
        /// </summary>
        private Tree.BeginLabelEditState OnBeginSchemeLabelEditCallback(Tree tree, Node node, int columnID)
        {
            return Tree.BeginLabelEditState.Allow;
        }

        private Tree.EndLabelEditState OnEndSchemeLabelEditCallback(Tree tree, Node node, int columnID, string editedText)
        {
            // Finds the scheme for the node by scanning NodeObjects; an unknown node rejects the
            // text.
            var curData = treeManufacturingSchemeManager.NodeObjects.FirstOrDefault(n => n.Value == node).Key;
            if (curData == null)
                return Tree.EndLabelEditState.RejectText;

            // The edited column is mapped to a property through its title; a title with no
            // matching property rejects the text.
            string columnTitle = tree.GetColumnTitle(columnID);
            PropertyInfo property = PubClass.GetPropertyByColumnTitle(curData.GetType(), columnTitle);

            if (property == null)
                return Tree.EndLabelEditState.RejectText;

            // Name edits are handled here rather than by HandlePropertyEdit: the text is trimmed,
            // empty names are refused, and so is a name another scheme already has, compared
            // case-sensitively; unlike the Rename button, a change of letter case only is
            // accepted.
            if (property.Name == "Name")
            {
                editedText = editedText.Trim();
                if (string.IsNullOrEmpty(editedText))
                {
                    theUI.NXMessageBox.Show(ManufacturingRes.Input_ManufacturingScenario_Name, NXOpen.NXMessageBox.DialogType.Warning, ManufacturingRes.ManufacturingScenario_Name_Cannot_Be_Empty);
                    return Tree.EndLabelEditState.RejectText;
                }
                else if (Data.Schemes.Count > 1 && curData.Name != editedText && Data.Schemes.Select(e => e.Name).Contains(editedText))
                {

                    theUI.NXMessageBox.Show(ManufacturingRes.Input_ManufacturingScenario_Name, NXOpen.NXMessageBox.DialogType.Warning, string.Format(ManufacturingRes.ManufacturingScenario_Name_Already_Exists, editedText));
                    return Tree.EndLabelEditState.RejectText;
                }
                else
                {
                    property.SetValue(curData, editedText);
                    return Tree.EndLabelEditState.AcceptText;
                }
            }
            else if (PubClass.HandlePropertyEdit(curData, columnTitle, editedText))
            {
                return Tree.EndLabelEditState.AcceptText;
            }
            else
            {
                return Tree.EndLabelEditState.RejectText;
            }
        }

        /// <summary>
        /// Only the ToolLibraryName column gets an editor: a combo box listing every library name
        /// in the configuration, in configuration order.
        /// </summary>
        private Tree.ControlType AskEditSchemeControlCallback(Tree tree, Node node, int columnID)
        {
            var curData = treeManufacturingSchemeManager.NodeObjects.FirstOrDefault(n => n.Value == node).Key;
            if (curData == null)
                return Tree.ControlType.None;

            string columnTitle = tree.GetColumnTitle(columnID);
            PropertyInfo? property = PubClass.GetPropertyByColumnTitle(curData.GetType(), columnTitle);

            // 如果没有找到属性，则返回默认控件类型
            if (property == null)
                return Tree.ControlType.None;

            if (property.Name== "ToolLibraryName")
            {
                // 获取所有刀具库名称
                string[] displayOptions = CamConfigData.Config.ToolLibrarys.Select(t => t.Name).ToArray();

                // 获取当前值的索引
                PropertyInfo? libProperty = curData.GetType().GetProperty("ToolLibraryName");
                var currentLibValue = libProperty?.GetValue(curData)?.ToString() ?? "";
                // Preselects the current library; a name not in the list, such as a library no
                // longer in the configuration, falls back to the first entry.
                int currentLibIndex = Array.IndexOf(displayOptions, currentLibValue);

                if (currentLibIndex < 0) currentLibIndex = 0; // 默认选第一个

                tree.SetEditOptions(displayOptions, currentLibIndex);
                return Tree.ControlType.ComboBox;
            }

            return Tree.ControlType.None;
        }

        /// <summary>
        /// Applies a library picked from the combo box, then runs CheckTool so tools missing from
        /// the new library are cleared with a warning, sets cutting for each operation of the
        /// current scheme and refreshes the operation tree.
        /// </summary>
        private Tree.EditControlOption OnEditSchemeControlCallback(Tree tree, Node node, int columnID, int selectedOptionID, string? selectedOptionText, Tree.ControlType type)
        {
            var curData = treeManufacturingSchemeManager.NodeObjects.FirstOrDefault(n => n.Value == node).Key;
            if (curData == null)
                return Tree.EditControlOption.Reject;

            string columnTitle = tree.GetColumnTitle(columnID);
            PropertyInfo? property = PubClass.GetPropertyByColumnTitle(curData.GetType(), columnTitle);
            if (property == null)
                return Tree.EditControlOption.Reject;

            if (property.Name == "ToolLibraryName")
            {
                // 设置当前刀具库
                PropertyInfo? propertyName = curData.GetType().GetProperty("ToolLibraryName");
                if (propertyName != null)
                {
                    propertyName.SetValue(curData, selectedOptionText);
                    CheckTool(curData);//检查刀具是否合法
                    foreach (var op in treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems)
                    {
                        Data.SetCutting(treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName, op);
                    }
                    treeManufacturingSchemeItemManager.RefreshNode(true);
                    return Tree.EditControlOption.Accept;
                }
            }

            return Tree.EditControlOption.Reject;
        }

        /// <summary>
        /// Builds the scheme context menu with a single Rename entry.
        /// </summary>
        private void OnSchemeMenuCallback(Tree tree, Node node, int columnID)
        {
            // Nothing is shown for a right click outside any node.
            if (node == null) return;

            // 双保险，不允许右击时切换选择
            if (!Equals(tree.FirstSelectedNode, node)) return;

            var createdMenu = tree.CreateMenu();
            createdMenu.AddMenuItem(Convert.ToInt32(MenuID.Rename), BaseRes.Rename);
            createdMenu.SetItemIcon(1, "Mt_Edit_A");
            tree.SetMenu(createdMenu);
        }

        /// <summary>
        /// Rename puts the node into label editing, handled by the begin and end label edit
        /// callbacks above.
        /// </summary>
        private void OnSchemeMenuSelectionCallback(Tree tree, Node node, int menuItemID)
        {
            MenuID selectedItem = (MenuID)menuItemID;
            switch (selectedItem)
            {
                case MenuID.Rename:
                    // 让树获取焦点，避免右键菜单关闭后还在编辑模式
                    tree.Focus();
                    // 模拟 F2 按键 按下和释放
                    WindowsAPI.SimulateF2KeyPress();
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region 方案项回调 
        /// <summary>
        /// 方案项选择回调
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <param name="selected"></param>
        private void OnSelectSchemeItemCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, bool selected)
        {
            try
            {
                // Deselection clears the current operation and disables every operation button
                // except Add; selection enables them and then sets Up and Down from the node's
                // neighbours.
                if (!selected)
                {
                    treeManufacturingSchemeItemManager.CurrentNode = null;
                    SetSchemeItemButton(false, true);
                    return;
                }
                SetSchemeItemButton(true, true);
                if (node.NextNode is null)
                {
                    btItemDown.Enable = false;
                }
                else
                {
                    btItemDown.Enable = true;
                }
                if (node.PreviousNode is null)
                {
                    btItemUp.Enable = false;
                }
                else
                {
                    btItemUp.Enable = true;
                }
                var curData = treeManufacturingSchemeItemManager.GetValue(node);
                if (curData is not null)
                {
                    treeManufacturingSchemeItemManager.CurrentNode = node;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Scheme Select", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Applies combo box choices in the operation tree: enum properties are converted back from
        /// their display text, Cutting is stored as the chosen text, and anything else, including
        /// an enum text that maps to no value, is rejected.
        /// </summary>
        private NXOpen.BlockStyler.Tree.EditControlOption OnEditSchemeItemSelectedCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, int selectedOptionID, string selectedOptionText, NXOpen.BlockStyler.Tree.ControlType type)
        {
            var curData = treeManufacturingSchemeItemManager.NodeObjects.FirstOrDefault(n => n.Value == node).Key;
            if (curData == null)
                return Tree.EditControlOption.Reject;

            string columnTitle = tree.GetColumnTitle(columnID);
            PropertyInfo? property = PubClass.GetPropertyByColumnTitle(curData.GetType(), columnTitle);
            if (property == null)
                return Tree.EditControlOption.Reject;

            // Properties PubClass reports as not editable are refused here as well.
            if (!PubClass.IsPropertyEditable(property))
                return Tree.EditControlOption.Reject;

            if (property.PropertyType.IsEnum)
            {
                object? newValue = PubClass.GetEnumValueByDisplayText(property.PropertyType, selectedOptionText);
                if (newValue != null)
                {
                    property.SetValue(curData, newValue);
                    return Tree.EditControlOption.Accept;
                }
            }

            // 如果是刀具切削策略
            if (property.Name == "Cutting")
            {
                property.SetValue(curData, selectedOptionText);
                return Tree.EditControlOption.Accept;
            }

            return Tree.EditControlOption.Reject;
        }

        /// <summary>
        /// Decides which editor an operation cell gets: a combo box for editable enum columns and
        /// for Cutting, no editor otherwise.
        /// </summary>
        private Tree.ControlType AskEditSchemeItemControlCallback(Tree tree, Node node, int columnID)
        {
            var curData = treeManufacturingSchemeItemManager.NodeObjects.FirstOrDefault(n => n.Value == node).Key;
            if (curData == null)
                return Tree.ControlType.None;

            string columnTitle = tree.GetColumnTitle(columnID);
            PropertyInfo? property = PubClass.GetPropertyByColumnTitle(curData.GetType(), columnTitle);

            // 如果没有找到属性，则返回默认控件类型
            if (property == null)
                return Tree.ControlType.None;

            if (!PubClass.IsPropertyEditable(property))
                return Tree.ControlType.None;

            if (property.PropertyType.IsEnum)
            {
                // 获取所有枚举显示选项
                string[] displayOptions = PubClass.GetEnumDisplayOptions(property.PropertyType);
                // OperationStep offers every display option except the last one.
                if (property.Name == "OperationStep")
                {
                    Array.Resize(ref displayOptions, displayOptions.Length - 1);
                }
                // 获取当前值的索引
                object? currentEnumValue = property.GetValue(curData);
                // The current option is found by mapping each display text back to an enum value
                // and comparing it with the stored value, falling back to the first option when
                // none matches.
                var currentValue = currentEnumValue.ToString();

                // 查找当前值在显示选项中的索引
                int currentIndex = Array.FindIndex(displayOptions, opt =>
                {
                    object value = PubClass.GetEnumValueByDisplayText(property.PropertyType, opt);
                    return value.Equals(currentEnumValue);
                });

                if (currentIndex < 0) currentIndex = 0; // 默认选第一个
                tree.SetEditOptions(displayOptions, currentIndex);
                return Tree.ControlType.ComboBox;
            }
            else if (property.Name == "Cutting")
            {
                // Cutting choices are the cutting parameter names of the current operation's
                // default tool in the scheme's library; with none, no editor is offered.
                var displayOptions = GetCuttingOptions(treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName, treeManufacturingSchemeItemManager.CurrentDataRow.DefaultTool);
                if (displayOptions.Length == 0)
                    return Tree.ControlType.None;
                // Preselects the operation's current Cutting value, or the first choice when it is
                // not among them.
                int currentIndex = Array.IndexOf(displayOptions, treeManufacturingSchemeItemManager.CurrentDataRow.Cutting);
                if (currentIndex < 0) currentIndex = 0; // 默认选第一个
                tree.SetEditOptions(displayOptions, currentIndex);
                return Tree.ControlType.ComboBox;
            }

            return Tree.ControlType.None;
        }

        /// <summary>
        /// DefaultTool and ReferenceTool cannot be typed in; they are set through the tool dialogs
        /// instead. Cutting is locked when its default tool has no cutting choices, and properties
        /// PubClass reports as not editable are locked too.
        /// </summary>
        private NXOpen.BlockStyler.Tree.BeginLabelEditState OnBeginSchemeItemLabelEditCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID)
        {
            var type = typeof(ManufacturingSchemeItem);
            string columnTitle = tree.GetColumnTitle(columnID);
            PropertyInfo? property = PubClass.GetPropertyByColumnTitle(type, columnTitle);
            if (property.Name == "DefaultTool" || property.Name == "ReferenceTool" || (property.Name == "Cutting" && GetCuttingOptions(treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName, treeManufacturingSchemeItemManager.CurrentDataRow.DefaultTool).Length == 0))
            {
                return Tree.BeginLabelEditState.Disallow;
            }
            else if (property == null || !PubClass.IsPropertyEditable(property))
            {
                return Tree.BeginLabelEditState.Disallow;
            }

            return Tree.BeginLabelEditState.Allow;
        }

        /// <summary>
        /// Typed edits of operation cells go through PubClass.HandlePropertyEdit once the node and
        /// column have been resolved; an unknown node or column rejects the text.
        /// </summary>
        private NXOpen.BlockStyler.Tree.EndLabelEditState OnEndSchemeItemLabelEditCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, string editedText)
        {
            var curData = treeManufacturingSchemeItemManager.NodeObjects.FirstOrDefault(n => n.Value == node).Key;
            if (curData == null)
                return Tree.EndLabelEditState.RejectText;

            string columnTitle = tree.GetColumnTitle(columnID);
            PropertyInfo? property = PubClass.GetPropertyByColumnTitle(curData.GetType(), columnTitle);
            if (property == null)
                return Tree.EndLabelEditState.RejectText;

            if (PubClass.HandlePropertyEdit(curData, columnTitle, editedText))
            {
                return Tree.EndLabelEditState.AcceptText;
            }
            else
            {
                return Tree.EndLabelEditState.RejectText;
            }
        }

        /// <summary>
        /// Operation context menu with only a column-setting entry.
        /// </summary>
        private void OnSchemeItemMenuCallback(Tree tree, Node node, int columnID)
        {
            var createdMenu = tree.CreateMenu();
            createdMenu.AddMenuItem(Convert.ToInt32(MenuID.ColumnSetting), BaseRes.ColumnSetting);
            createdMenu.SetItemIcon(0, "Mt_Parameter");
            tree.SetMenu(createdMenu);
        }

        public void OnSchemeItemMenuSelectionCallback(Tree tree, Node node, int menuItemID)
        {
            MenuID selectedItem = (MenuID)menuItemID;
            switch (selectedItem)
            {
                // Marks the result as ColumnSetting and closes the dialog through PerformCancel,
                // leaving DialogResult for the caller to read.
                case MenuID.ColumnSetting:
                    DialogResult = DialogResultEnum.ColumnSetting;
                    theDialog.PerformCancel();
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Any operation may be dragged and dropped before or after another; OnDropItemCallback
        /// does the actual move.
        /// </summary>
        private Node.DropType IsDropAllowedItemCallback(Tree tree, Node node, int columnID, Node targetNode, int targetColumnID)
        {
            return Node.DropType.BeforeAndAfter;
        }

        private Node.DragType IsDragAllowedItemCallback(Tree tree, Node node, int columnID)
        {
            return Node.DragType.All;
        }


        /// <summary>
        /// Moves the selected operations as a block to just before or after the target row. The
        /// moved set comes from the tree's current selection, in selection order, and the insertion
        /// index is lowered by the number of moved operations above it, since those leave the list
        /// before reinsertion.
        /// </summary>
        private bool OnDropItemCallback(Tree tree, Node[] node, int columnID, Node targetNode, int targetColumnID, Node.DropType dropType, int dropMenuItemId)
        {
            var selectedNodes = treeSchemeItems.GetSelectedNodes();
            if (selectedNodes == null || selectedNodes.Length == 0 || targetNode == null)
                return false;

            try
            {
                // 获取所有拖拽的节点数据
                var draggedData = new List<ManufacturingSchemeItem>();
                // If the first selected row is not in the current scheme's list, the drop is
                // refused.
                int firstSelectedIndex = treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.IndexOf(treeManufacturingSchemeItemManager.GetValue(selectedNodes[0]));
                if (firstSelectedIndex==-1)
                {
                    return false;
                }
                foreach (var selectedNode in selectedNodes)
                {
                    var data = treeManufacturingSchemeItemManager.GetValue(selectedNode);
                    if (data == null)
                    {
                        continue;
                    }
                    draggedData.Add(data);
                }

                if (draggedData.Count == 0)
                    return false;

                // 获取目标节点数据
                var targetData = treeManufacturingSchemeItemManager.GetValue(targetNode);
                if (targetData == null)
                    return false;

                // 获取目标索引
                int targetIndex = treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.IndexOf(targetData);
                if (targetIndex == -1)
                    return false;

                // 确定插入位置
                int insertIndex = -1;
                // Before inserts at the target's index and After one past it; any other drop type
                // is refused.
                if (dropType == NXOpen.BlockStyler.Node.DropType.Before)
                {
                    insertIndex = targetIndex;
                }
                else if (dropType == NXOpen.BlockStyler.Node.DropType.After)
                {
                    insertIndex = targetIndex + 1;
                }
                else
                {
                    return false; // 不允许的操作
                }

                // 调整插入索引（考虑拖拽节点在目标位置之前）
                int adjustedInsertIndex = 0;
                // Example: in [A, B, C, D, E], dragging B and D after E gives insertIndex 5; of
                // the first five entries A, C and E are not dragged, so adjustedInsertIndex is 3.
                // Removing B and D leaves [A, C, E], and inserting at 3 gives [A, C, E, B, D].
                for (int i = 0; i < insertIndex; i++)
                {
                    if (!draggedData.Contains(treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems[i]))
                    {
                        adjustedInsertIndex++;
                    }
                }

                // 移除拖拽项
                foreach (var item in draggedData)
                {
                    // The moved operations are removed only after the adjusted index is known,
                    // because that index is counted over the list as it was before removal.
                    treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.Remove(item);
                }

                // 插入到新位置（按拖拽时的顺序）

                treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.InsertRange(adjustedInsertIndex, draggedData);

                // 重新排序
                for (int i = 0; i < treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems.Count; i++)
                {
                    // Step numbers are rewritten to follow the new order, and the moved rows stay
                    // selected.
                    treeManufacturingSchemeManager.CurrentDataRow.ManufacturingSchemeItems[i].StepIndex = i + 1;
                }

                // 刷新并保持选择
                treeManufacturingSchemeItemManager.RefreshNode(true);
                List<Node> newNodes = new List<Node>();
                foreach (var item in draggedData)
                {
                    var newNode = treeManufacturingSchemeItemManager.NodeObjects[item];
                    newNodes.Add(newNode);
                }
                tree.SelectNodes(newNodes.ToArray(), true, true);

                return true;
            }
            catch (Exception)
            {
                // Any exception during the move rejects the drop.
                return false;
            }
        }

        /// <summary>
        /// 默认刀具事件
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        private void OnDefaultSchemeItemActionCallback(Tree tree, Node node, int columnID)
        {
            // The default action on a DefaultTool or ReferenceTool cell opens the same tool
            // selection as the two tool buttons, for all selected operations; other columns do
            // nothing.
            string columnTitle = tree.GetColumnTitle(columnID);
            PropertyInfo property = PubClass.GetPropertyByColumnTitle(typeof(ManufacturingSchemeItem), columnTitle);
            if (property.Name == "DefaultTool")
            {
                var selectNodes = treeSchemeItems.GetSelectedNodes();
                if (selectNodes.Length > 0)
                {
                    var libName = CamConfigData.Config.ToolLibrarys.Any(t => t.Name == treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName);
                    if (!libName)
                    {
                        theUI.NXMessageBox.Show(ManufacturingRes.Warning, NXOpen.NXMessageBox.DialogType.Warning, string.Format(ManufacturingRes.ToolLibrary_does_not_exist, treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName));
                        return;
                    }
                    List<ManufacturingSchemeItem> items = new List<ManufacturingSchemeItem>();
                    foreach (var selectNode in selectNodes)
                    {
                        var item = treeManufacturingSchemeItemManager.GetValue(selectNode);
                        items.Add(item);
                    }

                    ManufacturingSchemeItemSelectToolDialog.SelectTool(treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName, items, true);
                    foreach (var op in items)
                    {
                        // Cutting is set again to follow the newly picked default tool.
                        Data.SetCutting(treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName, op);
                    }
                    treeManufacturingSchemeItemManager.RefreshNode(true);
                    treeSchemeItems.SelectNodes(selectNodes, true, true);
                }
            }
            else if (property.Name == "ReferenceTool")
            {
                var selectNodes = treeSchemeItems.GetSelectedNodes();
                if (selectNodes.Length > 0)
                {
                    var libName = CamConfigData.Config.ToolLibrarys.Any(t => t.Name == treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName);
                    if (!libName)
                    {
                        theUI.NXMessageBox.Show(ManufacturingRes.Warning, NXOpen.NXMessageBox.DialogType.Warning, string.Format(ManufacturingRes.ToolLibrary_does_not_exist, treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName));
                        return;
                    }
                    List<ManufacturingSchemeItem> items = new List<ManufacturingSchemeItem>();
                    foreach (var selectNode in selectNodes)
                    {
                        var item = treeManufacturingSchemeItemManager.GetValue(selectNode);
                        items.Add(item);
                    }

                    ManufacturingSchemeItemSelectToolDialog.SelectTool(treeManufacturingSchemeManager.CurrentDataRow.ToolLibraryName, items, false);

                    treeManufacturingSchemeItemManager.RefreshNode(true);
                    treeSchemeItems.SelectNodes(selectNodes, true, true);
                }
            }

        }
        #endregion

        /// <summary>
        /// New and Import follow the second flag and every other scheme button the first; Up and
        /// Down are set again for each node by the selection callback.
        /// </summary>
        private void SetSchemeButton(bool isEnable, bool isEnableNewButton)
        {
            btNewScheme.Enable = isEnableNewButton;
            btDeleteScheme.Enable = isEnable;
            btCopyScheme.Enable = isEnable;
            btRenameScheme.Enable = isEnable;
            btSaveScheme.Enable = isEnable;
            btUpScheme.Enable = isEnable;
            btDownScheme.Enable = isEnable;
            btAddImage.Enable = isEnable;
            btScreenshot.Enable = isEnable;
            btImportScheme.Enable = isEnableNewButton;
            btExportScheme.Enable = isEnable;
        }

        /// <summary>
        /// Add follows the second flag and every other operation button the first.
        /// </summary>
        private void SetSchemeItemButton(bool isEnable, bool isEnableAddButton)
        {
            btAddItem.Enable = isEnableAddButton;
            btCopyItem.Enable = isEnable;
            btDeleteItem.Enable = isEnable;
            btEditItem.Enable = isEnable;
            btSelectDefaultTool.Enable = isEnable;
            btSelectReferenceTool.Enable = isEnable;
            btItemUp.Enable = isEnable;
            btItemDown.Enable = isEnable;
        }

        /// <summary>
        /// Looks up each block by its id in the dialog layout and registers the tree callbacks;
        /// dialogShown_cb and update_cb use these fields afterwards.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                winSchemeLeft = ((ScrolledWindow)(theDialog.TopBlock.FindBlock("winSchemeLeft")));
                treeScheme = ((Tree)(theDialog.TopBlock.FindBlock("treeScheme")));
                btNewScheme = ((Button)(theDialog.TopBlock.FindBlock("btNewScheme")));
                btDeleteScheme = ((Button)(theDialog.TopBlock.FindBlock("btDeleteScheme")));
                btCopyScheme = ((Button)(theDialog.TopBlock.FindBlock("btCopyScheme")));
                btRenameScheme = ((Button)(theDialog.TopBlock.FindBlock("btRenameScheme")));
                btSaveScheme = ((Button)(theDialog.TopBlock.FindBlock("btSaveScheme")));
                btUpScheme = ((Button)(theDialog.TopBlock.FindBlock("btUpScheme")));
                btDownScheme = ((Button)(theDialog.TopBlock.FindBlock("btDownScheme")));
                btAddImage = ((Button)(theDialog.TopBlock.FindBlock("btAddImage")));
                btScreenshot = ((Button)(theDialog.TopBlock.FindBlock("btScreenshot")));
                btImportScheme = ((Button)(theDialog.TopBlock.FindBlock("btImportScheme")));
                btExportScheme = ((Button)(theDialog.TopBlock.FindBlock("btExportScheme")));
                winSchemeCenter = ((ScrolledWindow)(theDialog.TopBlock.FindBlock("winSchemeCenter")));
                drawingArea0 = ((DrawingArea)(theDialog.TopBlock.FindBlock("drawingArea0")));
                winSchemeRight = ((ScrolledWindow)(theDialog.TopBlock.FindBlock("winSchemeRight")));
                treeSchemeItems = ((Tree)(theDialog.TopBlock.FindBlock("treeSchemeItems")));
                btAddItem = ((Button)(theDialog.TopBlock.FindBlock("btAddItem")));
                btCopyItem = ((Button)(theDialog.TopBlock.FindBlock("btCopyItem")));
                btDeleteItem = ((Button)(theDialog.TopBlock.FindBlock("btDeleteItem")));
                btEditItem = ((Button)(theDialog.TopBlock.FindBlock("btEditItem")));
                btSelectDefaultTool = ((Button)(theDialog.TopBlock.FindBlock("btSelectDefaultTool")));
                btSelectReferenceTool = ((Button)(theDialog.TopBlock.FindBlock("btSelectReferenceTool")));
                btItemUp = ((Button)(theDialog.TopBlock.FindBlock("btItemUp")));
                btItemDown = ((Button)(theDialog.TopBlock.FindBlock("btItemDown")));


                // Scheme tree handlers: selection, label editing, combo-box editing and the Rename
                // menu.
                treeScheme.SetOnSelectHandler(OnSelectSchemeCallback);
                treeScheme.SetOnBeginLabelEditHandler(OnBeginSchemeLabelEditCallback);
                treeScheme.SetOnEndLabelEditHandler(OnEndSchemeLabelEditCallback);
                treeScheme.SetOnEditOptionSelectedHandler(OnEditSchemeControlCallback);
                treeScheme.SetAskEditControlHandler(AskEditSchemeControlCallback);
                treeScheme.SetOnMenuHandler(OnSchemeMenuCallback);
                treeScheme.SetOnMenuSelectionHandler(OnSchemeMenuSelectionCallback);

                // Operation tree handlers add drag and drop and the default action on the tool
                // columns.
                treeSchemeItems.SetOnSelectHandler(OnSelectSchemeItemCallback);
                treeSchemeItems.SetOnBeginLabelEditHandler(OnBeginSchemeItemLabelEditCallback);
                treeSchemeItems.SetOnEndLabelEditHandler(OnEndSchemeItemLabelEditCallback);
                treeSchemeItems.SetOnEditOptionSelectedHandler(OnEditSchemeItemSelectedCallback);
                treeSchemeItems.SetAskEditControlHandler(AskEditSchemeItemControlCallback);
                treeSchemeItems.SetOnMenuHandler(OnSchemeItemMenuCallback);
                treeSchemeItems.SetOnMenuSelectionHandler(OnSchemeItemMenuSelectionCallback);
                treeSchemeItems.SetIsDropAllowedHandler(IsDropAllowedItemCallback);
                treeSchemeItems.SetIsDragAllowedHandler(IsDragAllowedItemCallback);
                treeSchemeItems.SetOnDropHandler(OnDropItemCallback);
                treeSchemeItems.SetOnDefaultActionHandler(OnDefaultSchemeItemActionCallback);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }


        /// <summary>
        /// 检查并更新工序中刀具是否有效，无效则将刀具置为空
        /// </summary>
        /// <param name="scheme">待检查的制造方案</param>
        /// <returns>检查是否成功：
        /// true = 所有工序状态有效或没有工序
        /// false = 发现无效刀具引用并已被清空</returns>
        private bool CheckTool(ManufacturingScheme scheme)
        {
            // Both counts are taken, each clearing missing tool names as it goes, before any
            // warning is shown. A missing library makes both counts -1, which is not above zero,
            // so no warning appears and true is returned.
            int defaultCount = GetNullTools(scheme, true);
            int referenceCount = GetNullTools(scheme, false);
            // Example: two operations with empty or unknown default tools and one with an unknown
            // reference tool give counts 2 and 1, one combined warning, and false.
            if (defaultCount > 0 && referenceCount > 0)
            {
                string msg = string.Format(ManufacturingRes.The_Manufacturing_Scheme_contains_nullTool_operations_with_no_default_tool_assigned, scheme.Name, defaultCount) + '\n' + ManufacturingRes.The_reference_tool_configured_in_the_operation_does_not_exist_in_the_tool_library;
                theUI.NXMessageBox.Show(ManufacturingRes.Warning, NXOpen.NXMessageBox.DialogType.Warning, msg);
                return false;
            }
            else if (defaultCount > 0)
            {
                theUI.NXMessageBox.Show(ManufacturingRes.Warning, NXOpen.NXMessageBox.DialogType.Warning, string.Format(ManufacturingRes.The_Manufacturing_Scheme_contains_nullTool_operations_with_no_default_tool_assigned, scheme.Name, defaultCount));
                return false;
            }
            else if (referenceCount > 0)
            {
                theUI.NXMessageBox.Show(ManufacturingRes.Warning, NXOpen.NXMessageBox.DialogType.Warning, ManufacturingRes.The_reference_tool_configured_in_the_operation_does_not_exist_in_the_tool_library);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取因刀具库中没有刀而导致的nullTool工序数量
        /// </summary>
        /// <param name="scheme">制造方案（包含待检查的工序列表）</param>
        /// <param name="isTool">true = 检查默认刀具，false = 检查参考刀具</param>
        /// <returns>值表示：
        /// 0 = 所有刀具状态有效
        /// 正整数 = 无效刀具数量
        /// -1 = 刀具库不存在</returns>
        private int GetNullTools(ManufacturingScheme scheme, bool isTool)
        {
            // Counts operations whose default tool, when isTool is true, or reference tool, when
            // false, does not name a tool in the scheme's library, comparing names
            // case-sensitively.
            int nullToolCount = 0;                                                             // 统计无效刀具数量
            var toolLibrary = CamConfigData.Config.ToolLibrarys.FirstOrDefault(d => d.Name == scheme.ToolLibraryName);
            if (toolLibrary is null)
                return -1;
            if (isTool)
            {
                //检查默认刀具是否存在
                foreach (var item in scheme.ManufacturingSchemeItems)
                {
                    // An empty or whitespace default tool counts as missing; an empty reference
                    // tool is skipped and does not count.
                    var currentToolName = item.DefaultTool;
                    // 空值或空白值检查
                    if (string.IsNullOrWhiteSpace(currentToolName))
                    {
                        nullToolCount++;
                        continue;
                    }

                    // 刀具存在性检查（区分大小写）
                    bool toolExists = toolLibrary.Tools.Any(t => t.ToolName == currentToolName);

                    // Unknown names are cleared to an empty string, so a second call sees them as
                    // empty: default tools then still count, reference tools no longer do.
                    if (!toolExists)
                    {
                        // 清除无效刀具引用
                        item.DefaultTool = "";

                        // 增加计数器
                        nullToolCount++;
                    }
                }
            }
            else
            {
                //检查参考刀具是否存在
                foreach (var item in scheme.ManufacturingSchemeItems)
                {
                    var currentToolName = item.ReferenceTool;
                    // 空值或空白值检查
                    if (string.IsNullOrWhiteSpace(currentToolName))
                    {
                        continue;
                    }

                    // 刀具存在性检查（区分大小写）
                    bool toolExists = toolLibrary.Tools.Any(t => t.ToolName == currentToolName);

                    if (!toolExists)
                    {
                        // 清除无效刀具引用
                        item.ReferenceTool = "";

                        // 增加计数器
                        nullToolCount++;
                    }
                }
            }
            // The operation tree is refreshed on each call so cleared names show at once;
            // CheckTool therefore refreshes it twice.
            treeManufacturingSchemeItemManager.RefreshNode(true);
            return nullToolCount;
        }

        /// <summary>
        /// 获取指定刀具的切削参数名称列表
        /// </summary>
        /// <param name="toolLibraryName">刀具库的名称</param>
        /// <param name="toolName">刀具名称</param>
        /// <returns>
        /// 该刀具下所有切削参数的名称数组；
        /// 刀具名称为空或未找到刀具时返回空数组
        /// </returns>
        public static string[] GetCuttingOptions(string toolLibraryName, string toolName)
        {
            // A blank tool name, or a tool not found in the named library, gives an empty array,
            // which the callers take to mean no Cutting editor.
            if (string.IsNullOrWhiteSpace(toolName))
            {
                return Array.Empty<string>();
            }
            // 获取刀具（根据名称精确匹配）
            var tool = GetTool(toolLibraryName, toolName);
            if (tool is null)
            {
                return Array.Empty<string>();
            }
            // 映射刀具参数Name
            return tool.CuttingParameters.Select(p => p.Name).ToArray() ?? new string[0];
        }

        /// <summary>
        /// 获取指定刀具库中的特定刀具
        /// </summary>
        /// <param name="toolLibraryName">刀具库的名称</param>
        /// <param name="toolName">刀具名称</param>
        /// <returns>
        /// 匹配的刀具对象：
        /// - 找到时返回对应Tool实例（区分大小写匹配）
        /// - 未找到刀具库或刀具时返回null
        /// </returns>
        public static Tool GetTool(string toolLibraryName, string toolName)
        {
            // Library and tool are each matched by exact, case-sensitive name, and the first match
            // wins if names repeat.
            if (toolName is null)
                return null;
            // 1. 获取刀具库（根据名称精确匹配）
            var toolLibrary = CamConfigData.Config.ToolLibrarys.FirstOrDefault(d => d.Name == toolLibraryName);
            if (toolLibrary is null)
            {
                return null;
            }

            // 2. 在刀具库中查找匹配名称（区分大小写）
            return toolLibrary.Tools.FirstOrDefault(d => d.ToolName == toolName);
        }

        #region Helper
        /// <summary>
        /// 更新图片显示
        /// </summary>
        private void UpdateDrawingAreaImage()
        {
            try
            {
                // Shows the current scheme's Picture, or clears the area when no scheme is
                // current, it has no picture, or the text does not decode to an image.
                if (!string.IsNullOrEmpty(treeManufacturingSchemeManager.CurrentDataRow?.Picture))
                {
                    var pic = ImageHelper.Base64ToImage(treeManufacturingSchemeManager.CurrentDataRow.Picture);
                    if (pic != null)
                    {
                        // 获取系统临时文件夹路径
                        string tempPath = Path.GetTempPath();
                        // 创建唯一的临时文件名
                        string tempFileName = Path.Combine(tempPath, $"ManufacturingScheme_{Guid.NewGuid()}.png");
                        // The area takes a file path, so the picture is shrunk to 350 by 230 and
                        // written as a PNG under a fresh Guid-based name in the temp folder.
                        var compressed = ImageHelper.CompressImage(pic, 350, 230);
                        // 保存图片到临时文件
                        compressed.Save(tempFileName, System.Drawing.Imaging.ImageFormat.Png);
                        // Both images are disposed once the file is written; only the file path is
                        // passed to the drawing area.
                        pic.Dispose();
                        compressed.Dispose();
                        // 设置DrawingArea控件显示临时文件
                        drawingArea0.GetProperties().SetFile("Image", tempFileName);
                        
                    }
                    else
                    {
                        drawingArea0.GetProperties().SetFile("Image", "");
                    }
                }
                else
                {
                    drawingArea0.GetProperties().SetFile("Image", "");
                }
            }
            catch (Exception ex)
            {
                // On any failure the area is cleared and a warning with the stack trace is shown.
                drawingArea0.GetProperties().SetFile("Image", "");
                theUI.NXMessageBox.Show("更新图片显示", NXOpen.NXMessageBox.DialogType.Warning, "更新图片显示失败: " + ex.Message + ex.StackTrace);
            }

        }


        /// <summary>
        /// 刷新预设
        /// </summary>
        public void RefreshPreset()
        {
            //1.获取当前工艺方案
            var scheme = CamConfigData.Config.ManufacturingSchemes.FirstOrDefault(d => d.Guid == CamConfigData.Config.ConfigPreset.SchemeGuid);
            // The preset follows the configured scheme whose Guid equals ConfigPreset.SchemeGuid;
            // when none matches, the preset is left unchanged.
            if (scheme is null)
                return;
            // The preset takes the scheme's library, then each preset item is matched to the first
            // scheme operation with the same OperationName and copies its name, tools, cutting,
            // stocks, tolerance and selection strategy.
            CamConfigData.Config.ConfigPreset.ToolLibraryName = scheme.ToolLibraryName;
            List<ManufacturingSchemeItem> removeOpers = new List<ManufacturingSchemeItem>();
            foreach (var preset in CamConfigData.Config.ConfigPreset.ConfigurationPreset)
            {

                foreach (var item in preset.Items)
                {
                    var finds = scheme.ManufacturingSchemeItems.FirstOrDefault(d => d.OperationName == item.OperationName);
                    if (finds != null)
                    {
                        item.Name = finds.Name;
                        item.DefaultTool = finds.DefaultTool;
                        item.Cutting = finds.Cutting;
                        item.ReferenceTool = finds.ReferenceTool;
                        item.PartSideStock = finds.PartSideStock;
                        item.PartFloorStock = finds.PartFloorStock;
                        item.Tolerance = finds.Tolerance;
                        item.SelectionStrategy = finds.SelectionStrategy;
                    }
                    else
                    {
                        // Preset items with no matching operation are collected and removed after
                        // walking preset.Items, so that collection is not changed while it is
                        // being enumerated; the list is cleared for each preset group.
                        removeOpers.Add(item);
                    }
                }
                foreach (var remove in removeOpers)
                {
                    preset.Items.Remove(remove);
                }
                removeOpers.Clear();
            }
        }
        #endregion
    }
}
