/*
 * Backs an NX Block Styler dialog of electrode export options: toggles, groups, an enumeration and
 * a table. The base class gets the dialog layout from DlxResource and the label strings from
 * DlxLableResource. initialize_cb binds each field to its block by name, and update_cb then
 * identifies the changed block by comparing it against those fields. Any exception in a callback
 * is shown in an NX error box instead of being passed on.
 */
namespace ValvaNia.ElectrodeInfo
{
    using System;

    using NXOpen.UF;
    using NXOpen;
    using NXOpen.Assemblies;
    using NXOpen.Utilities;
    using Microsoft.Win32;
    using DocumentFormat.OpenXml.Packaging;
    using ValvaNia.Base;
    using NXOpen.BlockStyler;


    // 自動出圖 Dialog class
    public class ElectrodeAutoExportDialog : DialogBase
    {
        /// <summary>
        /// These block fields stay null until initialize_cb assigns them, so update_cb can only
        /// match a block after initialization has succeeded.
        /// </summary>
        private NXOpen.BlockStyler.Toggle toggleElectrodeMaterialBill; // Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleElectrodeContactSurface; // Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleElectrodeExport; // Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleElectrodeBatchCheckPoint; // Block type: Toggle
        private NXOpen.BlockStyler.Group group;// Block type: Group
        private NXOpen.BlockStyler.Toggle toggleMaterialBillPrint;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleExportExcel;// Block type: Toggle
        private NXOpen.BlockStyler.Group group2;// Block type: Group
        private NXOpen.BlockStyler.Toggle toggleElectrodeInterferenceCheck;// Block type: Toggle
        /// <summary>
        /// The one Enumeration block among the fields; initialize_cb casts to this type, so the
        /// layout block must really be an Enumeration.
        /// </summary>
        private NXOpen.BlockStyler.Enumeration enumAnalysisType;// Block type: Enumeration
        private NXOpen.BlockStyler.Group group1;// Block type: Group
        /// <summary>
        /// Held as a Table block; no callback below reads it after initialize_cb assigns it.
        /// </summary>
        private NXOpen.BlockStyler.Table table; // Block type: Table
        private NXOpen.BlockStyler.Toggle togglePDF;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleSingleCAMStp;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggle3D;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleOverwrite; // Block type: Toggle

        // Dialog OK
        public override int apply_cb()
        {
            // The returned 0 is the value the dialog framework receives from this OK callback.
            return 0;
        }
        public override void dialogShown_cb()
        {
            try
            {
          
            }
            catch (Exception ex)
            {
                // ex.ToString() puts the exception type, message and stack trace in the error box.
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());

            }
        }

        // Dialog update
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // The test uses reference equality against the stored block objects, so a block
                // found again under another name or not yet bound will not match any branch.
                if (block == toggleElectrodeMaterialBill)
                {
                }

                else if (block == toggleElectrodeContactSurface)
                {

                }

                else if (block == toggleElectrodeExport)
                {

                }
                else if (block == toggleElectrodeBatchCheckPoint)
                {
                }

                else if (block == toggleMaterialBillPrint)
                {
                }
                else if (block == toggleExportExcel)
                {
                }

                else if (block == toggleElectrodeInterferenceCheck)
                {
                }
                else if (block == enumAnalysisType)
                {
                   
                }

                else if (block == togglePDF)
                {
                   
                }
                else if (block == toggleSingleCAMStp)
                {
                   
                }

                else if (block == toggle3D)
                {
                    
                }
                else if (block == toggleOverwrite)
                {
                   
                }
            }
            catch (Exception ex)
            {
                // An exception in a branch is reported here, and the method still goes on to
                // return 0.
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }


        // 因為 base 是 protected，這部分要放在 ElectrodeAutoExportDialog 內
        // Block type: resource files
        protected override byte[] DlxResource
        {
            // Passes the embedded layout bytes for this dialog to the base class; this resource
            // must describe blocks with the names looked up in initialize_cb.
            get { return PelvaLio.Properties.Resources.ElectrodeAutoExportDialog; }
        }

        // Block type: resource files
        protected override global::System.Resources.ResourceManager DlxLableResource
        {
            // Passes the ElectrodeAutoExportRes resource manager to the base class as the source
            // of the dialog's label strings.
            get { return ElectrodeAutoExportRes.ResourceManager; }
        }

        /// <summary>
        /// Runs before update_cb can match any block, since it is what fills the block fields.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                // Each name string must match a block name in the layout, and each explicit cast
                // must match that block's type. A failed cast throws here and skips every
                // assignment after it, so later fields stay null.
                toggleElectrodeMaterialBill = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeMaterialBill");
                toggleElectrodeContactSurface = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeContactSurface");
                toggleElectrodeExport = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeExport");
                toggleElectrodeBatchCheckPoint = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeBatchCheckPoint");
                group = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
                toggleMaterialBillPrint = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleMaterialBillPrint");
                toggleExportExcel = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleExportExcel");
                group2 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group2");
                toggleElectrodeInterferenceCheck = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeInterferenceCheck");
                enumAnalysisType = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumAnalysisType");
                group1 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group1");
                // Lookups run in the order the fields are declared, so a failure above leaves this
                // field and the four toggles after it unassigned.
                table = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table");
                togglePDF = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("togglePDF");
                toggleSingleCAMStp = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleSingleCAMStp");
                toggle3D = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggle3D");
                toggleOverwrite = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleOverwrite");
            }
            catch (Exception ex)
            {
                // Reports the lookup failure but does not close the dialog, which then opens with
                // some fields null.
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

    }
}
