// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class StringBlock : UIBlock
    {
        public string Value { get { return properties.GetString("Value") ?? string.Empty; } set { properties.SetString("Value", value); } }

        /// <summary>The typed text: Value and WideValue (the same property).</summary>
        internal override void TakeAnswer(string answer) { Value = answer; }

        /// <summary>Whether the dialog keeps the value for its next opening.</summary>
        public bool RetainValue { get { return properties.GetLogical("RetainValue"); } set { properties.SetLogical("RetainValue", value); } }
    }
}
