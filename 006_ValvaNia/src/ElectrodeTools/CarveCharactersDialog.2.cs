/*
 * Defines a Block Styler dialog for engraving options: part numbering toggles, electrode text
 * toggles, font size, depth, font, a table, placement toggles and a delete button. initialize_cb
 * binds each field to a block from the dialog definition by its ID. update_cb then tells which
 * block changed by comparing it against those fields and always returns 0. Errors in either
 * callback are shown in an NX message box rather than rethrown.
 */
using ValvaNia.Base;
using NXOpen.BlockStyler;
using System;

namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// theDialog and theUI come from DialogBase.
    /// </summary>
    public class CarveCharactersDialog : DialogBase
    {
        /// <summary>
        /// These fields stay null until initialize_cb has run, and update_cb compares against them
        /// by reference.
        /// </summary>
        private Group groupPart;
        private StringBlock stringTextNumbering;
        private Toggle toggleSerialNumberIncrement;
        private Toggle toggleSetTheNumberingToThePartProperties;
        private Group groupElectrode;
        private Toggle toggleElectrodeNumber;
        private Toggle toggleGapQuantity;
        private Group group01;
        private DoubleBlock doubleFontSize;
        private DoubleBlock doubleTextDepth;
        private Label label0;
        private Enumeration enumFont;
        private Table table;
        private Toggle toggleTheCenterOfThePlane;
        private Toggle toggleReverse;
        private Button buttonDeleteText;

        public override void initialize_cb()
        {
            try
            {
                // Each ID must exactly match a block name in the dialog definition, including
                // case, as in "StringTextNumbering". A block of the wrong type makes its cast
                // throw, which jumps to the catch.
                groupPart = (Group)theDialog.TopBlock.FindBlock("groupPart");
                stringTextNumbering = (StringBlock)theDialog.TopBlock.FindBlock("StringTextNumbering");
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
                // After a failure, fields bound before the failing lookup keep their blocks and
                // the rest stay null.
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// The block that raised the event is matched by reference against the bound fields.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == stringTextNumbering)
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
                // The error is shown, and the method still returns normally.
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());

            }
            // Returns 0 whether or not an exception was caught.
            return 0;
        }

        /// <summary>
        /// All setup happens in initialize_cb; the constructor only creates the object.
        /// </summary>
        public CarveCharactersDialog()
        {
        }
    }
}
