/*
 * Engraving-settings dialog whose layout and captions come from embedded resources handed to
 * DialogBase. initialize_cb binds each field to the layout block of the same name. update_cb then
 * tells which block changed by comparing it with those fields, so it depends on initialize_cb
 * having run first. An exception in either callback is shown in an error box titled "Block Styler"
 * instead of propagating.
 */
using ValvaNia.Base;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Resources;
using Group = NXOpen.BlockStyler.Group;
using Label = NXOpen.BlockStyler.Label;

namespace ValvaNia.ElectrodeTools
{
    public class CarveCharactersDialog : DialogBase
    {
        public CarveCharactersDialog() { }

        // The layout and labels this dialog is built from.
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.CarveCharactersDialog;
        protected override ResourceManager DlxLableResource => CarveCharactersRes.ResourceManager;

        public override int apply_cb()
        {
            return 0;
        }

        public override void dialogShown_cb()
        {
        }

        /// <summary>
        /// Block handles stay null until initialize_cb assigns them; the trailing comments name the
        /// block type each cast expects.
        /// </summary>
        private Group groupPart;// Block type: Group
        private StringBlock StringTextNumbering;// Block type: String
        private Toggle toggleSerialNumberIncrement;// Block type: Toggle
        private Toggle toggleSetTheNumberingToThePartProperties;// Block type: Toggle
        private Group groupElectrode;// Block type: Group
        private Toggle toggleElectrodeNumber;// Block type: Toggle
        private Toggle toggleGapQuantity;// Block type: Toggle
        private Group group01;// Block type: Group
        private DoubleBlock doubleFontSize;// Block type: Double
        private DoubleBlock doubleTextDepth;// Block type: Double
        private Label label0;// Block type: Label
        private Enumeration enumFont; // Block type: Enumeration
        private Table table;// Block type: Table
        private Toggle toggleTheCenterOfThePlane;// Block type: Toggle
        private Toggle toggleReverse;// Block type: Toggle
        private Button buttonDeleteText;// Block type: Button

        /// <summary>
        /// Each lookup finds the block by its layout name and casts it to the expected class. A
        /// block of another class makes its cast throw, and the catch reports the error. Fields
        /// assigned before the failing line keep their blocks; later ones stay null.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                groupPart = (Group)theDialog.TopBlock.FindBlock("groupPart");
                StringTextNumbering = (StringBlock)theDialog.TopBlock.FindBlock("StringTextNumbering");
                toggleSerialNumberIncrement = (Toggle)theDialog.TopBlock.FindBlock("toggleSerialNumberIncrement");
                toggleSetTheNumberingToThePartProperties = (Toggle)theDialog.TopBlock.FindBlock("toggleSetTheNumberingToThePartProperties");
                groupElectrode = (Group)theDialog.TopBlock.FindBlock("groupElectrode");
                toggleElectrodeNumber = (Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeNumber");
                toggleGapQuantity = (Toggle)theDialog.TopBlock.FindBlock("toggleGapQuantity");
                group01 = (Group)theDialog.TopBlock.FindBlock("group01");
                doubleFontSize = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleFontSize");
                doubleTextDepth = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleTextDepth");
                label0 = (Label)theDialog.TopBlock.FindBlock("label0");
                enumFont = (Enumeration)theDialog.TopBlock.FindBlock("enumFont");
                table = (Table)theDialog.TopBlock.FindBlock("table");
                toggleTheCenterOfThePlane = (Toggle)theDialog.TopBlock.FindBlock("toggleTheCenterOfThePlane");
                toggleReverse = (Toggle)theDialog.TopBlock.FindBlock("toggleReverse");
                buttonDeleteText = (Button)theDialog.TopBlock.FindBlock("buttonDeleteText");
            }
            catch (Exception ex)
            {
                // ToString shows the exception type, message and stack trace rather than only the
                // message.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Blocks are compared by reference with the bound fields, so a field left null by a failed
        /// initialize_cb never matches. Groups and the table are not among the compared blocks, and
        /// 0 is returned whichever block changed.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == StringTextNumbering)
                {
                }
                else if (block == toggleSerialNumberIncrement)
                {
                }
                else if (block == toggleSetTheNumberingToThePartProperties)
                {
                }
                else if (block == toggleElectrodeNumber)
                {
                }
                else if (block == toggleGapQuantity)
                {
                }
                else if (block == doubleFontSize)
                {
                }
                else if (block == doubleTextDepth)
                {
                }
                else if (block == label0)
                {
                }
                else if (block == enumFont)
                {
                }
                else if (block == toggleTheCenterOfThePlane)
                {
                }
                else if (block == toggleReverse)
                {
                }
                else if (block == buttonDeleteText)
                {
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
