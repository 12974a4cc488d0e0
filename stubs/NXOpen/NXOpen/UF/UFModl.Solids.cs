// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;
using System.Linq;
using NXOpen.Utilities;

namespace NXOpen.UF
{
    /// <summary>Solid modelling calls: each primitive makes a feature with a new body in the work
    /// part (no geometry is computed); interference is never found.</summary>
    public partial class UFModl
    {
        public void CreateBlock1(FeatureSigns sign, double[] cornerPoint, string[] edgeLengths, out Tag block) { block = NewBodyFeature("BLOCK").Tag; }

        public void CreateCylinder(FeatureSigns sign, Tag targetBody, double[] origin, string height, string diameter, double[] direction, out Tag cylinder) { cylinder = NewBodyFeature("CYLINDER").Tag; }

        public void CreateCone1(FeatureSigns sign, double[] origin, string height, string[] diameters, double[] direction, out Tag cone) { cone = NewBodyFeature("CONE").Tag; }

        public void CreateSphere1(FeatureSigns sign, double[] center, string diameter, out Tag sphere) { sphere = NewBodyFeature("SPHERE").Tag; }

        /// <summary>The edges of a body.</summary>
        public void AskBodyEdges(Tag body, out Tag[] edges)
        {
            Body b = NXObjectManager.Get(body) as Body;
            edges = b == null ? new Tag[0] : b.GetEdges().Select(e => e.Tag).ToArray();
        }

        /// <summary>The features that made or changed a body.</summary>
        public void AskBodyFeats(Tag body, out Tag[] features)
        {
            Body b = NXObjectManager.Get(body) as Body;
            features = NXObjectManager.All().OfType<Features.Feature>().Where(f => b != null && f.GetBodies().Contains(b)).Select(f => f.Tag).ToArray();
        }

        /// <summary>results[i]: 1 interferes, 2 does not, 3 touches; geometry is not computed, so 2.</summary>
        public void CheckInterference(Tag targetBody, int numBodies, Tag[] toolBodies, int[] results)
        {
            for (int i = 0; i < numBodies && i < results.Length; i++) results[i] = 2;
        }

        /// <summary>The target keeps its tag; the tool stays when retained.</summary>
        public void SubtractBodiesWithRetainedOptions(Tag target, Tag tool, bool retainTarget, bool retainTool, out Tag resultBody)
        {
            resultBody = target;
            if (!retainTool)
            {
                if (NXObjectManager.Get(tool) is Body b && b.OwningPart is Part part) part.Bodies.Remove(b);
                NXObjectManager.Unregister(tool);
            }
        }

        public void CreateList(out Tag[] list) { list = new Tag[0]; }

        public void PutListItem(ref Tag[] list, Tag item)
        {
            List<Tag> items = new List<Tag>(list ?? new Tag[0]) { item };
            list = items.ToArray();
        }
    }
}
