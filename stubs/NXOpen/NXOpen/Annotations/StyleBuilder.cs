// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>Style settings of an annotation builder.</summary>
    public partial class StyleBuilder : TaggedObject
    {
        public LetteringStyleBuilder LetteringStyle { get; } = new LetteringStyleBuilder();
        public LineArrowStyleBuilder LineArrowStyle { get; } = new LineArrowStyleBuilder();
        public SymbolStyleBuilder SymbolStyle { get; } = new SymbolStyleBuilder();
    }
}
