// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>Makes or edits a drafting note: Commit puts the note (its text, style and
    /// origin) in the part.</summary>
    public partial class DraftingNoteBuilder : Builder
    {
        public enum TextAlign { Left, Center, Right }

        private readonly BasePart owner;
        private readonly Annotation edited;

        /// <summary>A builder for an existing note starts from that note: its origin and style.</summary>
        internal DraftingNoteBuilder(BasePart owner, Annotation edited)
        {
            this.owner = owner;
            this.edited = edited;
            if (edited == null) return;
            Origin.OriginPoint = edited.AnnotationOrigin;
            edited.style?.CopyTo(Style);
        }

        public StyleBuilder Style { get; } = new StyleBuilder();
        public OriginBuilder Origin { get; } = new OriginBuilder();
        public TextWithSymbolsBuilder Text { get; } = new TextWithSymbolsBuilder();
        public LeaderBuilder Leader { get; } = new LeaderBuilder();
        public TextAlign TextAlignment { get; set; }

        public override NXObject Commit()
        {
            Annotation note = AnnotationManager.Place(edited ?? new Note(), owner, Origin, Text.TextBlock.GetText());
            note.style = note.style ?? new StyleBuilder();
            Style.CopyTo(note.style);
            committedObject = note;
            return committedObject;
        }
    }
}
