// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class LinearDimension : UIBlock
    {
        public double Value { get { return properties.GetDouble("Value"); } set { properties.SetDouble("Value", value); } }

        public bool ShowHandle { get { return properties.GetLogical("ShowHandle"); } set { properties.SetLogical("ShowHandle", value); } }

        public bool ShowFocusHandle { get { return properties.GetLogical("ShowFocusHandle"); } set { properties.SetLogical("ShowFocusHandle", value); } }

        public Point3d HandleOrigin { get { return properties.GetPoint("HandleOrigin"); } set { properties.SetPoint("HandleOrigin", value); } }

        public Vector3d HandleOrientation { get { return properties.Get<Vector3d>("HandleOrientation"); } set { properties.Set("HandleOrientation", value); } }

        internal override void TakeAnswer(string answer) { Value = ParseDouble(answer); }
    }
}
