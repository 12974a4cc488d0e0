/*
 * Connects an NX Block Styler dialog for electrode export options to typed fields and reacts to
 * its callbacks. initialize_cb looks up each block by its string ID in theDialog's top block,
 * casts it to Toggle, Group, Enumeration or Table, and stores it in the matching field. update_cb
 * then compares the changed block by reference against those fields to pick a branch. The fields
 * are the state the callbacks share, so initialize_cb must run before update_cb can match any
 * block. dialogShown_cb, update_cb and initialize_cb catch exceptions and show them in an NX error
 * message box rather than letting them escape.
 */
using System;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;
using System.Resources;

namespace ValvaNia.ElectrodeInfo
{
    public class ElectrodeAutoExportDialog : Base.DialogBase
    {
        private Toggle toggleElectrodeMaterialBill;
        private Toggle toggleElectrodeContactSurface;
        private Toggle toggleElectrodeExport;
        private Toggle toggleElectrodeBatchCheckPoint;
        private Group group;
        private Toggle toggleMaterialBillPrint;
        private Toggle toggleExportExcel;
        private Group group2;
        private Toggle toggleElectrodeInterferenceCheck;
        private Enumeration enumAnalysisType;
        private Group group1;
        private Table table;
        private Toggle togglePDF;
        private Toggle toggleSingleCAMStp;
        private Toggle toggle3D;
        private Toggle toggleOverwrite;

        public override int apply_cb()
        {
            return 0;
        }

        public override void dialogShown_cb()
        {
            try
            {

            }
            catch (Exception ex)
            {
                // ex.ToString() puts the exception type, message and stack trace in the box, not
                // just the message.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        //------------------------------------------------------------------------------
        // Callback Name: update_cb
        // This callback is executed when a block's value changes.
        //
        // block:  A standard NX Block UI Styler block. For more information about individual
        //         events, refer to the NX Block Styler Help documentation.
        //------------------------------------------------------------------------------
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // Each field holds the object FindBlock returned, so reference equality identifies
                // which control raised the event. The chain is checked in order and the first
                // match wins.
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
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Returns 0 whether or not an exception was caught, so a failure shows up only through
            // the message box.
            return 0;
        }

        /// <summary>
        /// Returns the embedded ElectrodeAutoExportDialog resource from the PelvaLio project's
        /// resource class as the byte array this override asks for.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ElectrodeAutoExportDialog;

        /// <summary>
        /// Supplies the ResourceManager generated for ElectrodeAutoExportRes. Lookups through it
        /// follow the current UI culture, with the usual .NET fallback to neutral resources.
        /// </summary>
        protected override ResourceManager DlxLableResource { get => ElectrodeAutoExportRes.ResourceManager; }
        //------------------------------------------------------------------------------
        //This method is called when the dialog is created.  If you need to take
		//specific actions when the dialog is created, this is the place to put your code.
        //------------------------------------------------------------------------------
        public override void initialize_cb()
        {
            try
            {
                // Each ID must match a block name in the dialog definition. If a block has another
                // type, the cast throws InvalidCastException. The catch then reports it, and the
                // lookups after it are skipped, leaving those fields null.
                toggleElectrodeMaterialBill = (Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeMaterialBill");
                toggleElectrodeContactSurface = (Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeContactSurface");
                toggleElectrodeExport = (Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeExport");
                toggleElectrodeBatchCheckPoint = (Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeBatchCheckPoint");
                group = (Group)theDialog.TopBlock.FindBlock("group");
                toggleMaterialBillPrint = (Toggle)theDialog.TopBlock.FindBlock("toggleMaterialBillPrint");
                toggleExportExcel = (Toggle)theDialog.TopBlock.FindBlock("toggleExportExcel");
                group2 = (Group)theDialog.TopBlock.FindBlock("group2");
                toggleElectrodeInterferenceCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeInterferenceCheck");
                enumAnalysisType = (Enumeration)theDialog.TopBlock.FindBlock("enumAnalysisType");
                group1 = (Group)theDialog.TopBlock.FindBlock("group1");
                table = (Table)theDialog.TopBlock.FindBlock("table");
                togglePDF = (Toggle)theDialog.TopBlock.FindBlock("togglePDF");
                toggleSingleCAMStp = (Toggle)theDialog.TopBlock.FindBlock("toggleSingleCAMStp");
                toggle3D = (Toggle)theDialog.TopBlock.FindBlock("toggle3D");
                toggleOverwrite = (Toggle)theDialog.TopBlock.FindBlock("toggleOverwrite");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }
}
