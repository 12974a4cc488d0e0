// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;
using NXOpen.Utilities;

namespace NXOpen.UF
{
    public partial class UFModl
    {
        /// <summary>The tool body is consumed; the target keeps its tag and is the one result.</summary>
        public void SubtractBodies(Tag target, Tag tool, out int numResult, out Tag[] resultingBodies)
        {
            if (NXObjectManager.Get(tool) is Body b && b.OwningPart is Part part) part.Bodies.Remove(b);
            NXObjectManager.Unregister(tool);
            resultingBodies = new[] { target };
            numResult = 1;
        }

        /// <summary>Each body the plane passes through is cut in two by it: the body keeps its tag
        /// and the part of its box behind the plane, a new body in the same part the part on the
        /// normal's side (StoredGeometry.Split).</summary>
        public void SplitBody(int numBodies, Tag[] bodies, Tag plane, out int numResult, out Tag[] resultingBodies)
        {
            List<Tag> result = new List<Tag>();
            Plane p = NXObjectManager.Get(plane) as Plane;
            for (int i = 0; i < numBodies && i < bodies.Length; i++)
            {
                result.Add(bodies[i]);
                if (p != null && NXObjectManager.Get(bodies[i]) is Body body && body.OwningPart is Part
                    && StoredGeometry.Split(body, new[] { p.Origin.X, p.Origin.Y, p.Origin.Z }, new[] { p.Normal.X, p.Normal.Y, p.Normal.Z }) is Body piece)
                    result.Add(piece.Tag);
            }
            resultingBodies = result.ToArray();
            numResult = resultingBodies.Length;
        }
    }
}
