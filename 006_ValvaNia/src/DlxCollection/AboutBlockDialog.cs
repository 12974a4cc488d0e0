/*
 * A BlockStyler dialog built on DialogBase that takes its layout from the embedded About resource
 * and its label texts from AboutRes. initialize_cb looks up the drawing area, labels and buttons
 * by name. apply_cb and update_cb perform no action and return 0.
 */
using System;
using System.Resources;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Utilities;
using ValvaNia.Base;

namespace ValvaNia.DlxCollection
{
    internal class AboutBlockDialog : DialogBase
    {
        private DrawingArea drawingArea0;

        private Label label0;

        private Label label01;

        private Label label02;

        private Label label03;

        private Label label04;

        private Label label05;

        private Button button01;

        private Button button02;

        private Button button03;

        private Button button04;

        /// <summary>
        /// Dialog layout bytes that DialogBase loads.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.About;

        /// <summary>
        /// Localized label texts come from the AboutRes resource manager.
        /// </summary>
        protected override ResourceManager DlxLableResource => ValvaNia.About.AboutRes.ResourceManager;

        public override void initialize_cb()
        {
            // Block fields are filled here, before any update_cb call compares against them.
            FindBlocks();
        }

        public override void dialogShown_cb()
        {
        }

        public override int apply_cb()
        {
            return 0;
        }

        public void FindBlocks(
          )
        {
            try
            {
                // Each name must match a block in the dialog layout; a failed lookup or cast is
                // reported in an NX message box, and the fields from that point on stay null.
                drawingArea0 = (DrawingArea)(this.theDialog.TopBlock.FindBlock("drawingArea0"));
                label0 = (Label)(this.theDialog.TopBlock.FindBlock("label0"));
                label01 = (Label)(this.theDialog.TopBlock.FindBlock("label01"));
                label02 = (Label)(this.theDialog.TopBlock.FindBlock("label02"));
                label03 = (Label)(this.theDialog.TopBlock.FindBlock("label03"));
                label04 = (Label)(this.theDialog.TopBlock.FindBlock("label04"));
                label05 = (Label)(this.theDialog.TopBlock.FindBlock("label05"));
                button01 = (Button)(this.theDialog.TopBlock.FindBlock("button01"));
                button02 = (Button)(this.theDialog.TopBlock.FindBlock("button02"));
                button03 = (Button)(this.theDialog.TopBlock.FindBlock("button03"));
                button04 = (Button)(this.theDialog.TopBlock.FindBlock("button04"));

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

        }

        public override int update_cb(
          NXOpen.BlockStyler.UIBlock
            block
        )
        {
            try
            {
                // Every known block falls into an empty branch, so no control changes the dialog's
                // state.
                if (block == drawingArea0)
                {
                }
                else if (block == label0 || block == label01 || block == label02 || block == label03 ||
                    block == label04 || block == label05 || block == button01 || block == button02 ||
                    block == button03 || block == button04)
                {
                }

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            // 0 is returned for every block, whether or not an exception was caught.
            return 0;
        }
    }
}
