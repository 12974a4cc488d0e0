// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricUtilities
{
    public partial class Limits : TaggedObject
    {
        internal Limits(BasePart owner)
        {
            StartExtend = new Extend(owner);
            EndExtend = new Extend(owner);
        }

        public Extend StartExtend { get; }

        public Extend EndExtend { get; }
    }
}
