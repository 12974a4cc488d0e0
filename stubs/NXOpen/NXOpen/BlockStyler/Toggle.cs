// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class Toggle : UIBlock
    {
        public bool Value { get { return properties.GetLogical("Value"); } set { properties.SetLogical("Value", value); } }

        internal override void TakeAnswer(string answer) { Value = ParseBool(answer); }
    }
}
