// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>The style of one drafting view.</summary>
    public partial class ViewStyle : TaggedObject
    {
        public ViewStyleHiddenLinesBuilder HiddenLines { get; } = new ViewStyleHiddenLinesBuilder();
        public ViewStyleShadingBuilder Shading { get; } = new ViewStyleShadingBuilder();
    }
}
