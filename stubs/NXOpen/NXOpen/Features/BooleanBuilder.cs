// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Linq;

namespace NXOpen.Features
{
    /// <summary>A boolean of target and tool bodies: the targets keep their tags; the tools are
    /// used up unless CopyTools is set.</summary>
    public partial class BooleanBuilder : FeatureBuilder
    {
        internal BooleanBuilder(BasePart owner) : base(owner) { }

        public ScCollector ToolBodyCollector { get; set; } = new ScCollector();

        public GeometricUtilities.BooleanRegionSelect BooleanRegionSelect { get; } = new GeometricUtilities.BooleanRegionSelect();

        public double Tolerance { get; set; }

        public bool CopyTools { get; set; }

        public Feature.BooleanType Operation { get; set; }

        public SelectBodyList Targets { get; } = new SelectBodyList();

        protected override Feature MakeFeature()
        {
            BooleanFeature feature = new BooleanFeature { OwningPart = owner, FeatureType = "BOOLEAN" };
            feature.bodies.AddRange(Targets.GetArray());
            if (!CopyTools)
            {
                SelectionIntentRule[] rules;
                ToolBodyCollector.GetRules(out rules);
                foreach (Body tool in rules.SelectMany(r => r.Objects).OfType<Body>())
                {
                    // A subtracted tool leaves its faces (the cut's walls and floor) in the first target.
                    Body target = Targets.GetArray().OfType<Body>().FirstOrDefault();
                    if (Operation == Feature.BooleanType.Subtract && target != null)
                        foreach (Face f in tool.GetFaces()) target.AdoptFace(f);
                    if (tool.OwningPart is Part part) part.Bodies.Remove(tool);
                    Utilities.NXObjectManager.Unregister(tool.Tag);
                }
            }
            return feature;
        }
    }
}
