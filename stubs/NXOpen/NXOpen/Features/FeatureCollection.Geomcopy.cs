// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    public partial class FeatureCollection
    {
        public GeomcopyBuilder CreateGeomcopyBuilder(Feature geomcopy) { return new GeomcopyBuilder(owner); }
    }
}
