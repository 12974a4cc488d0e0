// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class ScRuleFactory
    {
        public FaceFeatureRule CreateRuleFaceFeature(Features.Feature[] features) { return new FaceFeatureRule { Objects = features }; }
    }
}
