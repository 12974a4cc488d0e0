using System;
using NXOpen;
using NXOpen.BlockStyler;
using ValvaNia.Base;

namespace ValvaNia.PublicDialog
{
    /// <summary>
    /// Asks the user for one line of text (a new name for a library, tool, holder or operation):
    /// the prompt is shown as the label of the text box, which starts with the current value.
    /// </summary>
    public class InputStringDialog : DialogBase
    {
        private StringBlock stringValue;

        private readonly string prompt;

        private readonly string initialValue;

        /// <summary>The text entered; set when the dialog is closed with OK.</summary>
        public string Value { get; private set; }

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.InputStringDialog;

        protected override System.Resources.ResourceManager DlxLableResource => BaseRes.ResourceManager;

        public InputStringDialog(string prompt, string initialValue)
        {
            this.prompt = prompt;
            this.initialValue = initialValue;
        }

        /// <summary>
        /// Shows the dialog and returns the text entered, or null when it is cancelled.
        /// </summary>
        public static string GetString(string prompt, string initialValue)
        {
            var dialog = new InputStringDialog(prompt, initialValue);
            return dialog.Show() == NXOpen.Selection.Response.Ok ? dialog.Value : null;
        }

        public override void initialize_cb()
        {
            stringValue = (StringBlock)theDialog.TopBlock.FindBlock("stringValue");
        }

        public override void dialogShown_cb()
        {
            if (!string.IsNullOrEmpty(prompt)) stringValue.Label = prompt;
            stringValue.Value = initialValue ?? string.Empty;
        }

        public override int apply_cb()
        {
            Value = stringValue.Value;
            return 0;
        }

        public override int update_cb(UIBlock block)
        {
            return 0;
        }
    }
}
