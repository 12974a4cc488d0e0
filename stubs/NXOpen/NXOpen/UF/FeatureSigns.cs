// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    public enum FeatureSigns { Nullsign, Positive, Negative, Unsigned, NoBoolean, TrueNullsign, TruePositive, TrueNegative, TrueUnsigned, TrueNoBoolean, NullFeatureSign = Nullsign }
}
