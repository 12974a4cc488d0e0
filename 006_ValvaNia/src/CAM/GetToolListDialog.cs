/*
 * Binds a small Block Styler dialog holding a tree and two move buttons, and on apply asks
 * treeManager to save the tree's column layout. initialize_cb fills the three block fields by ID,
 * update_cb matches the changed block against the buttons by reference, and every callback reports
 * exceptions in an NX error message box.
 */
using System;
using NXOpen.BlockStyler;
using ValvaNia.Base;
using PelvaLio.Properties;
using System.Resources;

namespace ValvaNia.CAM
{
    public class GetToolListDialog : DialogBase
    {
    // Fields

        private Tree treeControlColumns;
        private Button buttonMoveUp;
        private Button buttonMoveDown;
        /// <summary>
        /// A TreeManager over NXOpen.CAM.Tool items; apply_cb is the only member here that reads
        /// it.
        /// </summary>
        private TreeManager<NXOpen.CAM.Tool> treeManager;

        protected override byte[] DlxResource
        {
            get
            {
                return Resources.GetListDialog;
            }
        }

        protected override ResourceManager DlxLableResource => null;

        public override int apply_cb()
        {
            int errorCode = 0;
            try
            {
                // The null-conditional call skips saving when treeManager is null, and apply then
                // still returns 0.
                treeManager?.SaveColumnLayout(true);

            }
            catch (Exception ex)
            {
                // A failed save returns 1 instead of 0, after the error message is shown.
                errorCode = 1;
                ValvaNia.Base.DialogBase.theUI.NXMessageBox.Show("Block Styler",
                    NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return errorCode;
        }

        public override void dialogShown_cb()
        {
            try
            {
            }
            catch (Exception ex)
            {
                ValvaNia.Base.DialogBase.theUI.NXMessageBox.Show("Block Styler",
                    NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        //------------------------------------------------------------
        // Constructor for NX Styler class
        //------------------------------------------------------------
        public GetToolListDialog()
        {
        }

        // This method is called when the dialog is created. 
        public override void initialize_cb()
        {
            try
            {
                // The tree's layout ID, tree_controlColumns, differs from the field name and must
                // be kept in step with the layout.
                treeControlColumns = (Tree)theDialog.TopBlock.FindBlock("tree_controlColumns");
                buttonMoveUp = (Button)theDialog.TopBlock.FindBlock("buttonMoveUp");
                buttonMoveDown = (Button)theDialog.TopBlock.FindBlock("buttonMoveDown");

            }
            catch (Exception ex)
            {
                ValvaNia.Base.DialogBase.theUI.NXMessageBox.Show("Block Styler",
                    NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        // This callback is called when the values of block is changed.
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // Only the two buttons are compared; a change from the tree falls through every
                // branch and the callback returns 0.
                if (block == buttonMoveUp)
                {
                }
                else if (block == buttonMoveDown)
                {
                }
            }
            catch (Exception ex)
            {
                ValvaNia.Base.DialogBase.theUI.NXMessageBox.Show("Block Styler",
                    NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
    }
}
