// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class MultilineString : UIBlock
    {
        public string[] GetValue() { return properties.GetStrings("Value"); }

        public void SetValue(string[] value) { properties.SetStrings("Value", value); }

        internal override void TakeAnswer(string answer) { SetValue(answer.Split(new[] { "\\n" }, StringSplitOptions.None)); }
    }
}
