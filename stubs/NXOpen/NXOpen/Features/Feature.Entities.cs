// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    public partial class Feature
    {
        /// <summary>The objects the feature made (its bodies in the stand-in).</summary>
        public NXObject[] GetEntities() { return GetBodies(); }
    }
}
