// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen.GeometricUtilities
{
    public partial class BooleanOperation : TaggedObject
    {
        public enum BooleanType { Create, Unite, Subtract, Intersect }

        public BooleanType Type { get; set; }

        public Body[] TargetBodies { get; private set; } = new Body[0];

        public void SetTargetBodies(Body[] targetBodies) { TargetBodies = targetBodies ?? new Body[0]; }
    }
}
