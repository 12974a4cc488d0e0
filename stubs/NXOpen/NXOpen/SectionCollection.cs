// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class SectionCollection : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal SectionCollection(BasePart owner) { this.owner = owner; }

        public Section CreateSection(double chainingTolerance, double distanceTolerance, double angleTolerance)
        {
            return new Section { ChainingTolerance = chainingTolerance, DistanceTolerance = distanceTolerance, OwningPart = owner };
        }
    }
}
