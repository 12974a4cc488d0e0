/*
 * Block Styler dialog that lists the electrodes and collects the export options. initialize_cb
 * binds the UI blocks by name. dialogShown_cb fills the electrode tree and sets the toggle
 * defaults from Data and the config. apply_cb copies the toggles back into Data, which the caller
 * reads after Show returns. Cancel_cb saves the tree's column layout before the base cancel
 * handling. update_cb reacts to none of the toggles.
 */
using GalnoZo.Config;
using ValvaNia.Base;
using System;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeDrawing
{
    public class ExportDialog : DialogBase
    {
        private TreeManager<object> _treeManager;
        private NXOpen.BlockStyler.Tree tree_controlElectrodes;
        private NXOpen.BlockStyler.Table table;
        private NXOpen.BlockStyler.Toggle togglePDF;
        private NXOpen.BlockStyler.Toggle toggleSingleCAMStp;
        private NXOpen.BlockStyler.Toggle toggle3D;
        private NXOpen.BlockStyler.Toggle toggleOverwrite;
        private NXOpen.BlockStyler.Toggle toggleUpload;

        /// <summary>
        /// Must be assigned before Show, because dialogShown_cb reads Electrodes, IsPDF and
        /// SingleCAMStp from it.
        /// </summary>
        public ExportDialogData Data { get; set; }

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ExportPDFDialog;

        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeDrawingRes.ResourceManager;

        public override int apply_cb()
        {
            // Each toggle's Value is copied into Data. Upload is read even when dialogShown_cb has
            // disabled that toggle, so a forced upload still reaches Data.
            Data.Upload = toggleUpload.GetProperties().GetLogical("Value");
            Data.Export3D = toggle3D.GetProperties().GetLogical("Value");
            Data.SingleCAMStp = toggleSingleCAMStp.GetProperties().GetLogical("Value");
            Data.ExportPDF = togglePDF.GetProperties().GetLogical("Value");
            Data.OverwriteOldFile = toggleOverwrite.GetProperties().GetLogical("Value");
            return 0;
        }

        public override void dialogShown_cb()
        {
            List<ColumnInfo> columnInfos = new List<ColumnInfo>();
            ColumnInfo eleName = new ColumnInfo("ElectrodeId", "Electrode", 200, 0);
            columnInfos.Add(eleName);

            // A new tree manager is built on every show, with a single Electrode column 200 wide.
            // Cancel_cb later saves the column layout through this same manager.
            _treeManager = new TreeManager<object>(tree_controlElectrodes, "5802eb6e-994d-4b09-9c62-592cd6ab8204", columnInfos.ToArray());
            _treeManager.DisplayIcon = "Mt_Electrode_Create";
            // One tree node is created per entry in Data.Electrodes. An empty list leaves the tree
            // empty.
            foreach (var item in Data.Electrodes)
            {
                var node = _treeManager.CreateNode(null, null, item, 0, true);
            }
            toggleOverwrite.GetProperties().SetLogical("Value", false);
            // When the config requires electrode data upload, the upload toggle is switched on and
            // disabled, so the user cannot turn it off.
            if (ConfigData.Config.UploadElectrodeData == true)
            {
                toggleUpload.GetProperties().SetLogical("Value", true);
                toggleUpload.GetProperties().SetLogical("Enable", false);
            }
            // In PDF mode only PDF is preselected. Otherwise 3D is on, PDF follows the config's
            // ExportPdf, and SingleCAMStp keeps what Data already holds, which is the user's last
            // choice after an earlier confirmed round.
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

        public override void initialize_cb()
        {
            // Each field is looked up by its block name in the layout given by DlxResource, so
            // these names must match that layout.
            tree_controlElectrodes = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_controlElectrodes");
            table = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table");
            togglePDF = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("togglePDF");
            toggleSingleCAMStp = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleSingleCAMStp");
            toggle3D = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggle3D");
            toggleOverwrite = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleOverwrite");
            toggleUpload = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleUpload");
        }

        public override int Cancel_cb()
        {
            // _treeManager is only set in dialogShown_cb, so this relies on the dialog having been
            // shown.
            _treeManager.SaveColumnLayout(true);
            return base.Cancel_cb();
        }

        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // Every branch is empty, so toggle changes take effect only when apply_cb reads
                // them.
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
            }
            catch (Exception ex)
            {
                // The full exception text is shown and 0 is still returned, so the dialog stays
                // open.
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
    }
}
