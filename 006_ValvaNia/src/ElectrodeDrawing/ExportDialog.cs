/*
 * Runs an NX BlockStyler dialog where the user reviews the electrodes to export, picks export
 * options and a target folder, and has the choices written back into the ExportDialogData object.
 * initialize_cb binds the block fields by name and must run before any other callback uses them.
 * dialogShown_cb builds the tree from Data.Electrodes, records each node in nodeDataMap and sets
 * the toggles from Data and ConfigData.Config. update_cb keeps the toggles consistent and adds or
 * removes electrodes, changing the tree, nodeDataMap and Data.Electrodes together. apply_cb copies
 * the final toggle states and path into Data, while Cancel_cb saves the tree layout and cancels
 * the function chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValvaNia.Base;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using GalnoZo.Config;

namespace ValvaNia.ElectrodeDrawing
{
    public class ExportDialog : DialogBase
    {
        /// <summary>
        /// Handed to the TreeManager together with the default columns; Cancel_cb later saves the
        /// column layout through that same manager.
        /// </summary>
        private const string CustomizeGuiKey = "5802eb6e-994d-4b09-9c62-592cd6ab8204";

        // 动态生成控件管理类
        private TreeManager<object> treeManager;

        #region block
        /// <summary>
        /// The custom styler dialog's BlockStyler UI block that was read from a file
        /// </summary>
        private Tree tree_controlElectrodes;
        private Table table;
        private Toggle togglePDF;
        private Toggle toggleSingleCAMStp;
        private Toggle toggle3D;
        private Toggle toggleOverwrite;
        private Toggle toggleUpload;
        private Toggle togglePart;

        private FolderSelection nativeFolderBrowser0;
        private Button buttonAdd;
        private Button buttonDelete;
        #endregion

        /// <summary>
        /// Links each tree node to the electrode it shows, so a deletion removes the matching entry
        /// from Data.Electrodes; a node is recorded only when CreateNode returned a non-null node.
        /// </summary>
        private Dictionary<Node, ElectrodeInfoData> nodeDataMap = new Dictionary<Node, ElectrodeInfoData>();
        
        /// <summary>
        /// Must be set before the dialog is shown, because dialogShown_cb reads Electrodes, IsPDF,
        /// SingleCAMStp, ExportPartOnly and ExportFolderPath from it.
        /// </summary>
        public ExportDialogData Data { get; set; }

        #region Dialog
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ExportPDFDialog;
        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeDrawingRes.ResourceManager;
        /// <summary>
        /// Reads each toggle's Value even when the toggle is disabled; with the part toggle on,
        /// PDF, 3D and CAM were forced to false, so those three flags come back false.
        /// </summary>
        public override int apply_cb()
        {
            Data.Upload = toggleUpload.GetProperties().GetLogical("Value");
            Data.Export3D = toggle3D.GetProperties().GetLogical("Value");
            Data.SingleCAMStp = toggleSingleCAMStp.GetProperties().GetLogical("Value");
            Data.ExportPDF = togglePDF.GetProperties().GetLogical("Value");
            Data.OverwriteOldFile = toggleOverwrite.GetProperties().GetLogical("Value");
            Data.ExportPartOnly = togglePart.GetProperties().GetLogical("Value");
            Data.ExportFolderPath = nativeFolderBrowser0.GetProperties().GetString("Path");

            // ExportPartOnly is the only choice stored in the shared config here, so the next
            // dialog opened from that config can start from it.
            ConfigData.Config.ExportPartOnly = Data.ExportPartOnly;

            return 0;
        }

        public override void dialogShown_cb()
        {
            // The tree is rebuilt on every show, so entries for nodes from an earlier showing are
            // dropped first.
            nodeDataMap.Clear();
            List<ColumnInfo> defaultColumns = new List<ColumnInfo>();
            ColumnInfo nameColumn = new ColumnInfo(nameof(ElectrodeInfoData.ElectrodeId), "Electrode", 200, 0);
            defaultColumns.Add(nameColumn);

            // A single column, bound to the ElectrodeId property name, 200 wide, serves as the
            // default layout.
            treeManager = new TreeManager<object>(tree_controlElectrodes, CustomizeGuiKey, defaultColumns.ToArray());

            treeManager.DisplayIcon = "Mt_Electrode_Create";

            foreach (var electrode in Data.Electrodes)
            {
                // Null parent arguments make each electrode a top-level node.
                var node = treeManager.CreateNode(null, null, electrode, enumExpState.NONE, true);
                if (node != null)
                {
                    nodeDataMap[node] = electrode;
                }
            }

            // Overwrite always starts unchecked, whatever Data.OverwriteOldFile holds.
            toggleOverwrite.GetProperties().SetLogical("Value", false);
            // When the config requires uploading, the toggle is checked and locked; otherwise its
            // state is left as the block defines it.
            if (ConfigData.Config.UploadElectrodeData)
            {
                toggleUpload.GetProperties().SetLogical("Value", true);
                toggleUpload.GetProperties().SetLogical("Enable", false);
            }
            // PDF mode starts with only PDF checked; otherwise 3D is checked, PDF follows the
            // config and the CAM STEP option follows Data.
            if (Data.IsPDF)
            {
                togglePDF.GetProperties().SetLogical("Value", true);
                toggle3D.GetProperties().SetLogical("Value", false);
                toggleSingleCAMStp.GetProperties().SetLogical("Value", false);
            }
            else
            {
                togglePDF.GetProperties().SetLogical("Value", ConfigData.Config.ExportPdf);
                toggle3D.GetProperties().SetLogical("Value", true);
                toggleSingleCAMStp.GetProperties().SetLogical("Value", Data.SingleCAMStp);
            }
            togglePart.GetProperties().SetLogical("Value", Data.ExportPartOnly);

            // An empty or null path leaves the folder block's own default in place.
            if (!string.IsNullOrEmpty(Data.ExportFolderPath))
                nativeFolderBrowser0.GetProperties().SetString("Path", Data.ExportFolderPath);

            // Runs after the settings above so that part-only export wins: PDF, 3D and CAM are
            // cleared and locked, matching the togglePart branch of update_cb.
            if (Data.ExportPartOnly)
            {
                togglePDF.GetProperties().SetLogical("Value", false);
                togglePDF.GetProperties().SetLogical("Enable", false);
                toggle3D.GetProperties().SetLogical("Value", false);
                toggle3D.GetProperties().SetLogical("Enable", false);
                toggleSingleCAMStp.GetProperties().SetLogical("Value", false);
                toggleSingleCAMStp.GetProperties().SetLogical("Enable", false);
            }
        }

        public override void initialize_cb()
        {
            // Each name must match a block ID in the DLX resource, and the cast fails if the block
            // found there is of a different type.
            tree_controlElectrodes = (Tree)theDialog.TopBlock.FindBlock("tree_controlElectrodes");
            table = (Table)theDialog.TopBlock.FindBlock("table");
            togglePDF = (Toggle)theDialog.TopBlock.FindBlock("togglePDF");
            toggleSingleCAMStp = (Toggle)theDialog.TopBlock.FindBlock("toggleSingleCAMStp");
            toggle3D = (Toggle)theDialog.TopBlock.FindBlock("toggle3D");
            toggleOverwrite = (Toggle)theDialog.TopBlock.FindBlock("toggleOverwrite");
            toggleUpload = (Toggle)theDialog.TopBlock.FindBlock("toggleUpload");
            togglePart = (Toggle)theDialog.TopBlock.FindBlock("togglePart");
            nativeFolderBrowser0 = (FolderSelection)theDialog.TopBlock.FindBlock("nativeFolderBrowser0");
            buttonAdd = (Button)theDialog.TopBlock.FindBlock("buttonAdd");
            buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
        }
        public override int Cancel_cb()
        {
            // The column layout is saved before the function chain is cancelled and the base
            // cancel runs.
            treeManager.SaveColumnLayout(true);
            FunctionChainBridge.CancelFunctionChain();
            return base.Cancel_cb();
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                // Only the part toggle and the two buttons have handlers; the other blocks fall
                // into empty branches and change nothing.
                if (block == toggle3D)
                {
                }
                else if (block == toggleSingleCAMStp)
                {
                }
                else if (block == togglePDF)
                {
                }
                else if (block == toggleOverwrite)
                {
                }
                else if (block == toggleUpload)
                {
                }
                else if (block == togglePart)
                {
                    // Checking part-only clears and disables PDF, 3D and CAM; unchecking it
                    // enables them and upload again and restores the same defaults dialogShown_cb
                    // uses, for example PDF on and 3D off when Data.IsPDF is true.
                    bool v = togglePart.GetProperties().GetLogical("Value");
                    if (v)
                    {
                        togglePDF.GetProperties().SetLogical("Value", false);
                        togglePDF.GetProperties().SetLogical("Enable", false);
                        toggle3D.GetProperties().SetLogical("Value", false);
                        toggle3D.GetProperties().SetLogical("Enable", false);
                        toggleSingleCAMStp.GetProperties().SetLogical("Value", false);
                        toggleSingleCAMStp.GetProperties().SetLogical("Enable", false);
                    }
                    else
                    {
                        togglePDF.GetProperties().SetLogical("Enable", true);
                        toggle3D.GetProperties().SetLogical("Enable", true);
                        toggleSingleCAMStp.GetProperties().SetLogical("Enable", true);
                        toggleUpload.GetProperties().SetLogical("Enable", true);
                        if (Data.IsPDF)
                        {
                            togglePDF.GetProperties().SetLogical("Value", true);
                            toggle3D.GetProperties().SetLogical("Value", false);
                            toggleSingleCAMStp.GetProperties().SetLogical("Value", false);
                        }
                        else
                        {
                            togglePDF.GetProperties().SetLogical("Value", ConfigData.Config.ExportPdf);
                            toggle3D.GetProperties().SetLogical("Value", true);
                            toggleSingleCAMStp.GetProperties().SetLogical("Value", Data.SingleCAMStp);
                        }
                    }
                }
                else if (block == nativeFolderBrowser0)
                {
                }
                else if (block == buttonAdd)
                {
                    AddElectrodeNodes();
                }
                else if (block == buttonDelete)
                {
                    DeleteElectrodeNodes();
                }
            }
            catch (Exception ex)
            {
                // Any exception from a handler is shown as an error box, and the callback still
                // returns 0.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        #endregion

        private void AddElectrodeNodes()
        {
            try
            {
                // 获取所有可用电极
                var allElectrodes = ElectrodeInfoEntrance.GetElectrodeGraphicDatas();
                // A null or empty result stops the method with an information message and leaves
                // the tree untouched.
                if (allElectrodes == null || allElectrodes.Count == 0)
                {
                    UI.GetUI().NXMessageBox.Show("提示", NXMessageBox.DialogType.Information, "未找到可用电极。");
                    return;
                }
                // 已存在的电极
                var existingIds = new HashSet<string>(Data.Electrodes.Select(e => e.ElectrodeId));
                // 过滤出未添加的电极
                var toAdd = allElectrodes.Where(e => !existingIds.Contains(e.ElectrodeId)).ToList();
                // Only IDs already in Data.Electrodes are filtered out. For example, with E1 and
                // E2 listed and E1, E2 and E3 available, only E3 is added. existingIds is not
                // updated in the loop, so an ID that appears twice in the available list is added
                // twice.
                if (toAdd.Count == 0)
                {
                    UI.GetUI().NXMessageBox.Show("提示", NXMessageBox.DialogType.Information, "没有可添加的新电极。");
                    return;
                }
                // 添加到Data.Electrodes和树控件
                foreach (var electrode in toAdd)
                {
                    // The electrode joins Data.Electrodes even if no tree node could be created
                    // for it, in which case it is not in nodeDataMap and cannot be deleted through
                    // the tree.
                    Data.Electrodes.Add(electrode);
                    var node = treeManager.CreateNode(null, null, electrode, enumExpState.NONE, true);
                    if (node != null)
                    {
                        nodeDataMap[node] = electrode;
                    }
                }
            }
            catch (Exception ex)
            {
                // The message carries both the exception text and its stack trace.
                UI.GetUI().NXMessageBox.Show("添加电极", NXMessageBox.DialogType.Error, "添加电极失败：" + ex.Message + ex.StackTrace);
            }
        }

        private void DeleteElectrodeNodes()
        {
            try
            {
                // Deletion acts only on the nodes currently selected in the tree; with none
                // selected the user gets a warning and nothing changes.
                var selectedNodes = tree_controlElectrodes.GetSelectedNodes();
                if (selectedNodes == null || selectedNodes.Length == 0)
                {
                    UI.GetUI().NXMessageBox.Show("提示", NXMessageBox.DialogType.Warning, "请先选择要删除的电极。");
                    return;
                }

                foreach (var node in selectedNodes)
                {
                    // A selected node that has no entry in nodeDataMap leaves Data.Electrodes
                    // unchanged but is still removed from the tree below.
                    if (nodeDataMap.ContainsKey(node))
                    {
                        Data.Electrodes.Remove(nodeDataMap[node]);
                        nodeDataMap.Remove(node);
                    }
                    tree_controlElectrodes.DeleteNode(node);
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("删除电极", NXMessageBox.DialogType.Error, "删除电极失败：" + ex.Message + ex.StackTrace);
            }
        }
    }
}
