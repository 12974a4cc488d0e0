// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricUtilities
{
    /// <summary>One end limit of a curve: by value, a distance measured along the curve from its start.</summary>
    public partial class CurveExtendData : TaggedObject
    {
        public enum LimitOptions { Value, AtPoint, UntilSelected }

        public LimitOptions LimitOption { get; set; }

        public Expression Distance { get; } = new Expression();
    }
}
