// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>The annotation style settings of a preferences or edit-settings builder.</summary>
    public partial class AnnotationStyleBuilder : TaggedObject
    {
        public DimensionStyleBuilder DimensionStyle { get; } = new DimensionStyleBuilder();
        public LetteringStyleBuilder LetteringStyle { get; } = new LetteringStyleBuilder();
        public LineArrowStyleBuilder LineArrowStyle { get; } = new LineArrowStyleBuilder();
        public OrdinateStyleBuilder OrdinateStyle { get; } = new OrdinateStyleBuilder();
        public UnitsStyleBuilder UnitsStyle { get; } = new UnitsStyleBuilder();
    }
}
