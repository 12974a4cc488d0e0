// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>A custom symbol placed from a symbol file.</summary>
    public partial class CustomSymbol : Annotation
    {
        public string SymbolFile { get; internal set; } = string.Empty;
    }
}
