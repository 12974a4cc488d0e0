// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricUtilities
{
    public partial class Extend : TaggedObject
    {
        internal Extend(BasePart owner) { Value = new Expression { OwningPart = owner }; }

        public Expression Value { get; }
    }
}
