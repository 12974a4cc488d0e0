/*
 * Test dialog whose button creates a milling tool in the work part's CAM setup and displays it.
 * Main builds the dialog and shows it. initialize_cb binds the string and button blocks. update_cb
 * ignores string edits and acts only on button presses, catching any error from the CAM calls and
 * showing it in a message box.
 */
using PelvaLio.Properties;
using ValvaNia.Base;
using ValvaNia.FaceColors;
using ValvaNia.Utils;
using NXOpen;
using System;
using BlockDialog = NXOpen.BlockStyler.BlockDialog;
using Selection = NXOpen.Selection;
using UI = NXOpen.UI;



namespace ValvaNia.Test
{
    public class TestDialog : Base.DialogBase
    {
        /// <summary>
        /// Set once in the static constructor, before any instance exists, so update_cb can use it.
        /// </summary>
        private static NXOpen.UF.UFSession theUfSession;
        private NXOpen.BlockStyler.StringBlock string0;

        private NXOpen.BlockStyler.Button button0;
        
        public static void Main()
        {
            TestDialog testDialog = new TestDialog();
            testDialog.Show();
        }
        
        protected override byte[] DlxResource
        {
            get
            {
                return PelvaLio.Properties.Resources.TestDialog;
            }
        }
        
        protected override System.Resources.ResourceManager DlxLableResource
        {
            get
            {
                return null;
            }
        }

        
        public override int apply_cb()
        {
            return 0;
        }



        public override void dialogShown_cb()
        {
        }

        public override void initialize_cb()
        {
            this.string0 = (NXOpen.BlockStyler.StringBlock)this.theDialog.TopBlock.FindBlock("string0");
            this.button0 = (NXOpen.BlockStyler.Button)this.theDialog.TopBlock.FindBlock("button0");
        }

        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // Edits to the string block fall through with no action.
                if (block != this.string0)
                {
                    if (block == this.button0)
                    {
                        Session theSession = Session.GetSession();
                        Part workPart = theSession.Parts.Work;
                        Part displayPart = theSession.Parts.Display;

                        // 创建刀具
                        NXOpen.CAM.NCGroupCollection mCGroupCol = workPart.CAMSetup.CAMGroupCollection;
                        // The machine group named GENERIC_MACHINE is looked up and used as the
                        // parent of the new tool.
                        NXOpen.CAM.NCGroup mCGroup_Genric = mCGroupCol.FindObject("GENERIC_MACHINE");
                        // Creates the tool from template type mill_planar with subtype MILL,
                        // passing UseDefaultName.True along with the name MILL.
                        NXOpen.CAM.NCGroup mCGroup = mCGroupCol.CreateTool(mCGroup_Genric, "mill_planar", "MILL", NXOpen.CAM.NCGroupCollection.UseDefaultName.True, "MILL");
                        NXOpen.CAM.Tool toolGeom = (NXOpen.CAM.Tool)mCGroup;
                        //显示刀具路径  
                        theSession.CAMSession.PathDisplay.ShowToolPath((NXOpen.CAM.CAMObject)toolGeom);
                        //这个位置显示刀具  
                        theUfSession.Disp.AddItemToDisplay(toolGeom.Tag);

                    }
                }
            }
            catch (Exception ex)
            {
                DialogBase.theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        static TestDialog()
        {
            theUfSession = NXOpen.UF.UFSession.GetUFSession();
        }
    }
}
