// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class LayerBlock : UIBlock
    {
        public int LayerValue { get { return properties.GetInteger("LayerValue"); } set { properties.SetInteger("LayerValue", value); } }

        internal override void TakeAnswer(string answer) { LayerValue = int.Parse(answer); }
    }
}
