// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class BasePart
    {
        private Features.FeatureCollection baseFeatures;

        public Features.FeatureCollection BaseFeatures { get { return baseFeatures ?? (baseFeatures = new Features.FeatureCollection(this)); } }
    }
}
