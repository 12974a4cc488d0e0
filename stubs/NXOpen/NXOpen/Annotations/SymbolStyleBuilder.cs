// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>Symbol style settings of an annotation builder.</summary>
    public partial class SymbolStyleBuilder : TaggedObject
    {
        public NXColor IdSymbolColor { get; set; }
        public LineWidth IdSymbolWidth { get; set; }
    }
}
