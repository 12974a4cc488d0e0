// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>Makes an ID symbol (balloon) with its upper text; Commit puts it in the part.</summary>
    public partial class IdSymbolBuilder : Builder
    {
        public enum SymbolTypes { Circle, Leader }

        private readonly BasePart owner;

        internal IdSymbolBuilder(BasePart owner) { this.owner = owner; }

        public StyleBuilder Style { get; } = new StyleBuilder();
        public OriginBuilder Origin { get; } = new OriginBuilder();
        public LeaderBuilder Leader { get; } = new LeaderBuilder();
        public SymbolTypes Type { get; set; }
        public string UpperText { get; set; } = string.Empty;
        public double Size { get; set; }

        public override NXObject Commit()
        {
            committedObject = AnnotationManager.Place(new IdSymbol(), owner, Origin, new[] { UpperText });
            return committedObject;
        }
    }
}
