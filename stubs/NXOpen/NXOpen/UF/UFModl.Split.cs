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

        /// <summary>Each body is cut in two by the plane: the body keeps its tag and a new body
        /// in the same part is the other piece (no geometry is computed).</summary>
        public void SplitBody(int numBodies, Tag[] bodies, Tag plane, out int numResult, out Tag[] resultingBodies)
        {
            List<Tag> result = new List<Tag>();
            for (int i = 0; i < numBodies && i < bodies.Length; i++)
            {
                result.Add(bodies[i]);
                if (NXObjectManager.Get(bodies[i]) is Body body && body.OwningPart is Part part)
                {
                    Body piece = part.Bodies.Add();
                    piece.IsSolidBody = body.IsSolidBody;
                    result.Add(piece.Tag);
                }
            }
            resultingBodies = result.ToArray();
            numResult = resultingBodies.Length;
        }
    }
}
