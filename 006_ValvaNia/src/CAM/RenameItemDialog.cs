/*
 * Collects a new name from a single text field. apply_cb reads the field into Name, and
 * initialize_cb finds the block. The class declares its own Show, hiding the base version: it
 * shows the underlying dialog and returns the default DialogResponse whatever happens, reporting
 * errors in a message box. Callers therefore read Name after Show rather than checking a response.
 */
using System;
using NXOpen;
using BlockStyler = NXOpen.BlockStyler;
using NXOpen.BlockStyler;
using NXOpen.Utilities;
using System.Security.Cryptography;
using NXOpen.UF;
using ValvaNia.Base;

namespace ValvaNia.CAM
{
    public class RenameItemDialog : DialogBase
    {
        #region Data Items

        private StringBlock stringNewName;

        #endregion
        public string Name { get; private set; }

        #region Deriving Properties

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.RenameItemDialog;

        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeProgramRes.ResourceManager;

        #endregion

        #region Deriving Methods

        public override int apply_cb()
        {

            int errorCode = 0;

            try
            {
                // Read through the block's "Value" property. On an exception Name keeps its
                // earlier value and 1 is returned after the error box.
                this.Name = this.stringNewName.GetProperties().GetString("Value");
            }
            catch (Exception ex)
            {
                errorCode = 1;
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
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
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public NXOpen.UIStyler.DialogResponse Show()
        {
            try
            {
                this.theDialog.Show();
                // The default response comes back however the dialog was closed, so the result
                // does not tell OK from cancel.
                return default(NXOpen.UIStyler.DialogResponse);
            }
            catch (Exception ex)
            {

                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
                return default(NXOpen.UIStyler.DialogResponse);
            }
        }


        public override void initialize_cb()
        {
            try
            {
                // If the lookup fails, stringNewName stays null, and apply_cb would then fail and
                // return 1.
                stringNewName = (BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringNewName");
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
                if (block == stringNewName)
                {
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        #endregion
    }
}
