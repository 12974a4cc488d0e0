// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class ReverseDirection : UIBlock
    {
        public Vector3d Direction { get { return properties.GetVector("Direction"); } set { properties.SetVector("Direction", value); } }

        public Point3d Origin { get { return properties.GetPoint("Origin"); } set { properties.SetPoint("Origin", value); } }
    }
}
