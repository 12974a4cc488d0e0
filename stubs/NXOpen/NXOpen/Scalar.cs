// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Scalar : SmartObject
    {
        public enum DimensionalityType { None, NotSet, Length, Area, Volume, Angle }

        public double Value { get; set; }

        public DimensionalityType Dimensionality { get; set; }
    }
}
