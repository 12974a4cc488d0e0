/*
 * Lets the user pick one operation step in a Block Styler dialog and returns it as a nullable
 * OperationStepEnum. Main builds an AddGroupDialog and shows it. When the user applies, apply_cb
 * turns the selected enumeration text into a value through textToEnum and stores it in StepEnum,
 * while Cancel_cb resets StepEnum to null. Main returns whatever StepEnum holds once Show comes
 * back. initialize_cb has to bind enum0 before apply_cb can read it.
 */
using GalnoZo.CAM;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;

namespace ValvaNia.CAM
{
    public class AddGroup
    {
        /// <summary>
        /// Returns null after a cancel or when no apply succeeded, so callers must read null as "no
        /// step chosen".
        /// </summary>
        public static OperationStepEnum? Main()
        {
            AddGroupDialog dialog = new AddGroupDialog();
            dialog.Show();
            return dialog.StepEnum;
        }
    }

    public class AddGroupDialog : Base.DialogBase
    {
        private Enumeration enum0;// Block type: Enumeration

        /// <summary>
        /// The keys are resource strings, so a lookup succeeds only when the dialog's enumeration
        /// shows exactly these texts. Two resources with the same text would make this initializer
        /// throw when the dialog is constructed.
        /// </summary>
        Dictionary<string, OperationStepEnum> textToEnum = new Dictionary<string, OperationStepEnum>() {
            { AddGroupRes.Roughing, OperationStepEnum.Roughing },
            { AddGroupRes.RestRoughing, OperationStepEnum.RestRoughing },
            { AddGroupRes.Datum, OperationStepEnum.Datum },
            { AddGroupRes.SemiFinishing, OperationStepEnum.SemiFinishing },
            { AddGroupRes.Finishing, OperationStepEnum.Finishing },
            { AddGroupRes.TextEngraving,OperationStepEnum.TextEngraving},
             { AddGroupRes.Unclassified,OperationStepEnum.Unclassified}
        };

        protected override byte[] DlxResource { get { return PelvaLio.Properties.Resources.AddGroupDialog; } }
        protected override System.Resources.ResourceManager DlxLableResource { get { return AddGroupRes.ResourceManager; } }

        public OperationStepEnum? StepEnum;

        public override int apply_cb()
        {
            int errorCode = 0;
            try
            {
                // An unknown text raises KeyNotFoundException and a null enum0 raises
                // NullReferenceException. Both are reported, return 1 and leave StepEnum as it
                // was.
                StepEnum = textToEnum[enum0.ValueAsString];
            }
            catch (Exception ex)
            {
                errorCode = 1;
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return errorCode;
        }

        public override int Cancel_cb()
        {
            StepEnum = null;
            return base.Cancel_cb();
        }
        public NXOpen.UIStyler.DialogResponse Show()
        {
            try
            {
                theDialog.Show();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        public override void dialogShown_cb()
        {
            try
            {
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override void initialize_cb()
        {
            try
            {
                // If the cast throws, enum0 stays null and every later apply reports an error.
                enum0 = (Enumeration)theDialog.TopBlock.FindBlock("enum0");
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
                if (block == enum0)
                {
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
