/*
 * Block Styler dialog that edits a CreateBoxData object in place. The caller assigns Data before
 * Show, and initialize_cb binds the four blocks by their layout names. dialogShown_cb copies the
 * three sizes into the double blocks, and update_cb writes each edited value straight back into
 * Data, so Data holds the result when the dialog closes.
 */
using PelvaLio;
using ValvaNia.Base;
using ValvaNia.Export.DataExportTools;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;

namespace ValvaNia.ET.CreateBox
{
    public class CreateBoxDialog : DialogBase
    {
        #region Class data
        private NXOpen.BlockStyler.SpecifyPoint specifyPoint1;// Block type: Specify Point
        private DoubleBlock doubleLength;// Block type: Double
        private DoubleBlock doubleWidth;// Block type: Double
        private DoubleBlock doubleHeight;// Block type: Double
        /// <summary>
        /// Set by the caller before Show; SetData and update_cb read and write it without a null
        /// check.
        /// </summary>
        private CreateBoxData _data;
        #endregion
        #region Properties
        public CreateBoxData Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }
        #endregion

        public override int apply_cb()
        {
            return 0;
        }
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.CreateBoxDialog;

        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeAssembly.CreateElectrodeAssemblyRes.ResourceManager;

        /// <summary>
        /// The point block is not seeded here, so Data.p3 changes only when the user picks a point.
        /// </summary>
        private void SetData()
        {
            doubleLength.GetProperties().SetDouble("Value", Data.Length);
            doubleWidth.GetProperties().SetDouble("Value", Data.Width);
            doubleHeight.GetProperties().SetDouble("Value", Data.Height);
        }
        public override void dialogShown_cb()
        {
            SetData();
        }
        public override void initialize_cb()
        {
            try
            {
                // These strings must match the block names in the dialog layout resource; a failed
                // lookup or cast lands in the catch and leaves the field null.
                specifyPoint1 = (SpecifyPoint)theDialog.TopBlock.FindBlock("pointDrop");
                doubleLength = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleLength");
                doubleWidth = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleWidth");
                doubleHeight = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleHeight");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // The block that fired is found by reference comparison; any other block leaves
                // Data unchanged, and 0 is returned either way.
                if (block == specifyPoint1)
                {
                    Data.p3 = specifyPoint1.Point;
                }
                else if(block == doubleLength)
                {
                    Data.Length = doubleLength.GetProperties().GetDouble("Value");
                }
                else if (block == doubleWidth)
                {
                    Data.Width = doubleWidth.GetProperties().GetDouble("Value");
                }
                else if (block == doubleHeight)
                {
                    Data.Height = doubleHeight.GetProperties().GetDouble("Value");
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
    }
}
