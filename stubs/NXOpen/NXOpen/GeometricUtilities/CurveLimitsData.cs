// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricUtilities
{
    /// <summary>The start and end limits of a curve.</summary>
    public partial class CurveLimitsData : TaggedObject
    {
        public CurveExtendData StartLimit { get; } = new CurveExtendData();

        public CurveExtendData EndLimit { get; } = new CurveExtendData();
    }
}
