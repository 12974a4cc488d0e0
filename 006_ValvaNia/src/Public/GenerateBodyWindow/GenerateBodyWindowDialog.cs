/*
 * A Block Styler dialog whose initialize_cb finds the "enumCutType" enumeration and "toggleCutEle"
 * toggle by block name and keeps them in fields. A failed lookup or cast is shown in an NX error
 * box.
 */
using System;
using System.Resources;
using ValvaNia.Base;
using ValvaNia.Properties;
using NXOpen;
using NXOpen.BlockStyler;

using ValvaNia.Public.GenerateBodyWindow.Bll;

namespace ValvaNia.Public.GenerateBodyWindow
{
    public class GenerateBodyWindowDialog : DialogBase
    {
        private Enumeration cutTypeEnum;

        private Toggle cutEleToggle;

        public override void initialize_cb()
        {
            try
            {
                cutTypeEnum = (Enumeration)theDialog.TopBlock.FindBlock("enumCutType");
                cutEleToggle = (Toggle)theDialog.TopBlock.FindBlock("toggleCutEle");
            }
            catch (Exception ex)
            {
                DialogBase.theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }
}
