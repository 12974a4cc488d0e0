// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Section
    {
        /// <summary>Which entities the section takes.</summary>
        public enum AllowTypes { OnlyCurves, OnlyPoints, CurvesAndPoints, WiresAndCurves }

        public AllowTypes AllowedEntityTypes { get; private set; }

        public double AngleTolerance { get; set; }

        public bool SelfIntersectionAllowed { get; private set; }

        public void SetAllowedEntityTypes(AllowTypes allowTypes) { AllowedEntityTypes = allowTypes; }

        public void AllowSelfIntersection(bool allowSelfIntersection) { SelfIntersectionAllowed = allowSelfIntersection; }

        public void PrepareMappingData() { }

        public void CleanMappingData() { }
    }
}
