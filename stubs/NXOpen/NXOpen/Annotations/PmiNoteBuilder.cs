// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>Makes a note in the model (PMI); Commit puts it in the part.</summary>
    public partial class PmiNoteBuilder : Builder
    {
        private readonly BasePart owner;

        internal PmiNoteBuilder(BasePart owner) { this.owner = owner; }

        public StyleBuilder Style { get; } = new StyleBuilder();
        public OriginBuilder Origin { get; } = new OriginBuilder();
        public TextWithSymbolsBuilder Text { get; } = new TextWithSymbolsBuilder();
        public LeaderBuilder Leader { get; } = new LeaderBuilder();
        public DraftingNoteBuilder.TextAlign TextAlignment { get; set; }

        public override NXObject Commit()
        {
            committedObject = AnnotationManager.Place(new PmiNote(), owner, Origin, Text.TextBlock.GetText());
            return committedObject;
        }
    }
}
