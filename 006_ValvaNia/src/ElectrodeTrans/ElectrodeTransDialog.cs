/*
 * Shows an NX Block Styler dialog whose layout comes from an embedded resource, and copies its
 * five inputs into public properties: an integer layer value and four toggles. initialize_cb binds
 * the blocks by name, and ok_cb then reads their values. Callers should read the properties only
 * after the dialog closes with OK, since no other callback copies them. Errors in the callbacks
 * are shown in an NX message box rather than thrown.
 */
using NXOpen.BlockStyler;
using NXOpen.Assemblies;
using NXOpen;
using NXOpen.Drawings;
using System;
using System.Windows.Forms;
using ValvaNia.Entity;
using NXOpen.UF;
using ValvaNia.Base;
using DormeTia;
using DormeTia.Server;

namespace ValvaNia.ElectrodeTrans
{
    /// <summary>
    /// 电极图层转换对话框
    /// </summary>
    public class ElectrodeTransDialog : DialogBase
    {
        /// <summary>
        /// 层值
        /// </summary>
        public int Layer { get; set; }

        /// <summary>
        /// 置顶
        /// </summary>
        public bool ToTop { get; set; }

        /// <summary>
        /// 正方向旋转
        /// </summary>
        public bool RotateLongToX { get; set; }

        /// <summary>
        /// 设置为工作图层
        /// </summary>
        public bool SetWorkLayer { get; set; }

        /// <summary>
        /// 关闭其他图层
        /// </summary>
        public bool CloseOtherLayer { get; set; }

        #region Class Data Members

        /// <summary>
        /// Each block handle stays null until initialize_cb finds it, and the name used there must
        /// match the block ID in the layout resource.
        /// </summary>
        private NXOpen.BlockStyler.IntegerBlock integer0;// Block type: Integer
        private NXOpen.BlockStyler.Toggle toggleWorkLayer;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleCloseOtherLayer;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleToTop;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleRotateLongToX;// Block type: Toggle
        #endregion

        #region Overrides

        /// <summary>
        /// The serialized dialog layout is handed to the base class, and its block IDs are the
        /// names that initialize_cb looks up.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ElectrodeTransDialog;

        /// <summary>
        /// Label texts are looked up through the resource manager of the CreateGroup resources.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource => ValvaNia.CreateGroup.CreateGroupRes.ResourceManager;

        /// <summary>
        /// Runs when the user presses OK and is the only place the properties get their values, so
        /// after Cancel or Apply they keep whatever they held before.
        /// </summary>
        public override int ok_cb()
        {
            // The layer value is copied as entered, with no range check in this method.
            Layer = integer0.GetProperties().GetInteger("Value");
            SetWorkLayer = toggleWorkLayer.GetProperties().GetLogical("Value");
            CloseOtherLayer = toggleCloseOtherLayer.GetProperties().GetLogical("Value");
            ToTop = toggleToTop.GetProperties().GetLogical("Value");
            RotateLongToX = toggleRotateLongToX.GetProperties().GetLogical("Value");
            // Returning 0 tells Block Styler that the callback succeeded.
            return 0;
        }
        //------------------------------------------------------------------------------
        //Callback Name: apply_cb
        //------------------------------------------------------------------------------
        public override int apply_cb()
        {
            // Apply leaves the properties untouched and reports success.
            return 0;
        }
        //------------------------------------------------------------------------------
        //Callback Name: dialogShown_cb
        //This callback is executed just before the dialog launch. Thus any value set 
        //here will take precedence and dialog will be launched showing that value. 
        //------------------------------------------------------------------------------
        public override void dialogShown_cb()
        {
            // No block value is set before display, so the dialog opens with the values defined in
            // its layout.
            try
            {
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

        }
        //------------------------------------------------------------------------------
        //Callback Name: initialize_cb
        //------------------------------------------------------------------------------

        public override void initialize_cb()
        {
            try
            {
                // Each cast assumes the named block has the matching type; if a lookup or cast
                // throws, the remaining blocks stay unassigned and the error is only shown, not
                // rethrown.
                integer0 = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integer0");
                toggleWorkLayer = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleWorkLayer");
                toggleCloseOtherLayer = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleCloseOtherLayer");
                toggleToTop = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleToTop");
                toggleRotateLongToX = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleRotateLongToX");

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        //------------------------------------------------------------------------------
        //Callback Name: update_cb
        //This callback is invoked when any value is changed on the dialog 
        //------------------------------------------------------------------------------
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // The changed block is identified by reference comparison, but every branch is
                // empty, so changing a value triggers no reaction and the method always returns 0.
                if (block == integer0)
                {
                }
                else if (block == toggleWorkLayer)
                {
                }
                else if (block == toggleCloseOtherLayer)
                {
                }
                else if (block == toggleToTop)
                {
                }
                else if (block == toggleRotateLongToX)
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
