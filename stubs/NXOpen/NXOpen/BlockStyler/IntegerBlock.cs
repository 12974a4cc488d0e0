// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class IntegerBlock : UIBlock
    {
        public int Value { get { return properties.GetInteger("Value"); } set { properties.SetInteger("Value", value); } }

        public int MinimumValue { get { return properties.GetInteger("MinimumValue"); } set { properties.SetInteger("MinimumValue", value); } }

        public int MaximumValue { get { return properties.GetInteger("MaximumValue"); } set { properties.SetInteger("MaximumValue", value); } }

        internal override void TakeAnswer(string answer) { Value = (int)ParseDouble(answer); }
    }
}
