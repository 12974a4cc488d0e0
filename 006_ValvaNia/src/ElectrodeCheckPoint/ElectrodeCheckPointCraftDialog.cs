/*
 * Shows a Block Styler dialog for choosing the check-point craft type. The caller sets
 * CheckPointCraftType before showing the dialog, and dialogShown_cb puts that value into the
 * enumCheckCraft block. Each time that block changes, update_cb copies its value back into the
 * property, so the caller reads the result from the property after the dialog closes.
 */
using System;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;

namespace ValvaNia.ElectrodeCheckPoint
{
    public class ElectrodeCheckPointCraftDialog : DialogBase
    {
        /// <summary>
        /// The dialog layout bytes and, on the next line, the label resources are handed to the
        /// base class, which builds theDialog from them.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ElectrodeCheckPointCraftDialog;

        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeCheckPointRes.ResourceManager;

        /// <summary>
        /// Looked up in initialize_cb; if the lookup throws, the field stays null and the error is
        /// only shown in a message box.
        /// </summary>
        private Enumeration enumCheckCraft;
        public override void initialize_cb()
        {
            try
            {
                enumCheckCraft = (Enumeration)theDialog.TopBlock.FindBlock("enumCheckCraft");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public CheckPointCraftTypeEnum CheckPointCraftType { get; set; } = default(CheckPointCraftTypeEnum);

        public override int apply_cb()
        {
            // Applies nothing and returns 0, because update_cb has already kept
            // CheckPointCraftType in step with the block.
            return 0;
        }

        public override void dialogShown_cb()
        {
            // The block's enum index is set from the integer value of CheckPointCraftTypeEnum, so
            // the enum's member order has to match the block's option order.
            enumCheckCraft.GetProperties().SetEnum("Value", (int)CheckPointCraftType);
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == enumCheckCraft)
                {
                    // Converts the index back the other way, so index 0 gives the enum member
                    // whose value is 0.
                    CheckPointCraftType = (CheckPointCraftTypeEnum)enumCheckCraft.GetProperties().GetEnum("Value");
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }


        public ElectrodeCheckPointCraftDialog() : base()
        {
        }
    }
}
