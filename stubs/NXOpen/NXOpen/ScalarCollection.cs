// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class ScalarCollection : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal ScalarCollection(BasePart owner) { this.owner = owner; }

        public Scalar CreateScalar(double value, Scalar.DimensionalityType dimensionality, SmartObject.UpdateOption option)
        {
            return new Scalar { Value = value, Dimensionality = dimensionality, OwningPart = owner };
        }
    }
}
