// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricUtilities
{
    public partial class BooleanRegionSelect : TaggedObject
    {
        public TaggedObject[] Targets { get; private set; } = new TaggedObject[0];

        public void AssignTargets(TaggedObject[] targets) { Targets = targets; }
    }
}
