// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class DoubleBlock : UIBlock
    {
        public double Value { get { return properties.GetDouble("Value"); } set { properties.SetDouble("Value", value); } }

        public double MinimumValue { get { return properties.GetDouble("MinimumValue"); } set { properties.SetDouble("MinimumValue", value); } }

        public double MaximumValue { get { return properties.GetDouble("MaximumValue"); } set { properties.SetDouble("MaximumValue", value); } }

        internal override void TakeAnswer(string answer) { Value = ParseDouble(answer); }
    }
}
