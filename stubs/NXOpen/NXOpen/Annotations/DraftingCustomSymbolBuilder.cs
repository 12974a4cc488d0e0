// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>Places a custom symbol read from a symbol file.</summary>
    public partial class DraftingCustomSymbolBuilder : Builder
    {
        private readonly BasePart owner;

        internal DraftingCustomSymbolBuilder(BasePart owner) { this.owner = owner; }

        public OriginBuilder Origin { get; } = new OriginBuilder();
        public string SymbolFile { get; private set; } = string.Empty;
        public Expression Scale { get; } = new Expression();
        public Expression Angle { get; } = new Expression();
        public bool HorizontalFlip { get; set; }
        public bool VerticalFlip { get; set; }

        public void SelectSymbol(string symbolFile) { SymbolFile = symbolFile ?? string.Empty; }

        public override NXObject Commit()
        {
            committedObject = AnnotationManager.Place(new CustomSymbol { SymbolFile = SymbolFile }, owner, Origin, new string[0]);
            return committedObject;
        }
    }
}
