using System;
using NXOpen;
using NXOpen.Utilities;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using ValvaNia.Base;

namespace ValvaNia.Test
{
    /// <summary>
    /// Test dialog that creates a milling tool under the generic machine and displays it.
    /// </summary>
    public class TestDialog : DialogBase
    {
        private NXOpen.BlockStyler.StringBlock string0 = null; // block type: String
        private NXOpen.BlockStyler.Button button0 = null; // block type: Button
        /// <summary>
        /// One UF session is shared by every instance and is used here only to add the new tool to
        /// the display.
        /// </summary>
        private static NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();

        /// <summary>
        /// The entry point of the dialog
        /// </summary>
        public static void Main()
        {
            TestDialog theDialog = new TestDialog();
            theDialog.Show();
        }

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.TestDialog;

        protected override System.Resources.ResourceManager DlxLableResource => null;

        /// <summary>
        /// Apply does nothing; the tool is created only from the button.
        /// </summary>
        public override int apply_cb()
        {
            return 0;
        }

        /// <summary>
        /// Specifies a method that will be called after the dialog is shown
        /// </summary>
        public override void dialogShown_cb()
        {
        }

        /// <summary>
        ///  Finds each dialog widget
        /// </summary>
        public override void initialize_cb()
        {
            string0 = (NXOpen.BlockStyler.StringBlock)this.theDialog.TopBlock.FindBlock("string0");
            button0 = (NXOpen.BlockStyler.Button)this.theDialog.TopBlock.FindBlock("button0");
        }
        
        /// <summary>
        /// This callback method is called after an event order has been triggered
        /// by value changing or by selecting of a menu item for
        /// </summary>
        /// <param name="block">the UI block for the changed value</param>
        /// <returns>the integer whether the event should be propagated<br />
        /// 0 = The event should be propagated<br />
        /// 1 = The event should not be propagated<br />
        /// 2 = Revert the event to the last acknowledged state<br />
        /// 3 = Invoke an error dialog (used for filter events only)<br />
        /// 4 = Invoke an information dialog (used for filter events only)
        /// </returns>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == string0)
                {
                   
                }
                else if (block == button0)
                {
                    var session = Session.GetSession();
                    var work = session.Parts.Work;
                    var display = session.Parts.Display;

                    var camSetup = work.CAMSetup;
                    // The work part must already have a CAM setup with a group named
                    // GENERIC_MACHINE, because the new tool is created beneath it.
                    NCGroup gMachine = camSetup.CAMGroupCollection.FindObject("GENERIC_MACHINE");

                    // The tool comes from template type mill_planar with subtype MILL.
                    NCGroup gMillTop = camSetup.CAMGroupCollection.CreateTool(
                        gMachine,                              // parent
                        "mill_planar",
                        "MILL",
                        NCGroupCollection.UseDefaultName.True, // UseDefaultName=1
                        "MILL"                           // baseName（这里随便写成 MILL）
                    );
                    // The cast throws if the created group is not a Tool. That exception, like any
                    // other in this branch, is caught below and shown in an error box, and the
                    // callback still returns 0.
                    Tool tool = (Tool)gMillTop;
                    session.CAMSession.PathDisplay.ShowToolPath(tool);
                    // The tool is shown through the CAM path display and also added to the display
                    // by its tag.
                    ufs.Disp.AddItemToDisplay(tool.Tag);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }
    }
}
