// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;
using System.Linq;
using NXOpen.Utilities;

namespace NXOpen.UF
{
    /// <summary>Solid modelling calls: each primitive makes a feature with a new body in the work
    /// part (a block and a cylinder store their box and faces); interference is told from stored boxes.</summary>
    public partial class UFModl
    {
        public void CreateBlock1(FeatureSigns sign, double[] cornerPoint, string[] edgeLengths, out Tag block)
        {
            Features.BodyFeature feature = NewBodyFeature("BLOCK");
            StoredGeometry.MakeBlock(feature.bodies[0], cornerPoint, new double[] { 1, 0, 0 }, new double[] { 0, 1, 0 }, edgeLengths.Select(l => StoredGeometry.Value(feature.OwningPart, l)).ToArray());
            block = feature.Tag;
        }

        public void CreateCylinder(FeatureSigns sign, Tag targetBody, double[] origin, string height, string diameter, double[] direction, out Tag cylinder)
        {
            Features.BodyFeature feature = NewBodyFeature("CYLINDER");
            StoredGeometry.MakeCylinder(feature.bodies[0], origin, direction, StoredGeometry.Value(feature.OwningPart, height), StoredGeometry.Value(feature.OwningPart, diameter));
            cylinder = feature.Tag;
        }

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

        /// <summary>results[i]: 1 interferes, 2 does not, 3 touches, told from the stored boxes.</summary>
        public void CheckInterference(Tag targetBody, int numBodies, Tag[] toolBodies, int[] results)
        {
            double[] target = StoredGeometry.BoxOf(NXObjectManager.Get(targetBody));
            for (int i = 0; i < numBodies && i < results.Length; i++)
            {
                double[] common = StoredGeometry.Overlap(target, StoredGeometry.BoxOf(NXObjectManager.Get(toolBodies[i])));
                results[i] = common == null ? 2 : StoredGeometry.HasVolume(common) ? 1 : 3;
            }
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
