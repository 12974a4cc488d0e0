// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>A part's annotations: builders of notes and symbols, dimension data, margins
    /// and the annotation preferences.</summary>
    public partial class AnnotationManager : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal AnnotationManager(BasePart owner)
        {
            this.owner = owner;
            IdSymbols = new IdSymbolCollection(owner);
            CustomSymbols = new CustomSymbolCollection(owner);
            OrdinateMargins = new OrdinateMarginCollection(owner);
        }

        public IdSymbolCollection IdSymbols { get; }

        public CustomSymbolCollection CustomSymbols { get; }

        public OrdinateMarginCollection OrdinateMargins { get; }

        public AnnotationPreferences Preferences { get; } = new AnnotationPreferences();

        public DraftingNoteBuilder CreateDraftingNoteBuilder(Annotation note) { return new DraftingNoteBuilder(owner, note); }

        public PmiNoteBuilder CreatePmiNoteBuilder(SimpleDraftingAid note) { return new PmiNoteBuilder(owner); }

        public LeaderData CreateLeaderData() { return new LeaderData(); }

        public Associativity NewAssociativity() { return new Associativity(); }

        public DimensionData NewDimensionData() { return new DimensionData(); }

        public AppendedText NewAppendedText() { return new AppendedText(); }

        /// <summary>A note with the text lines at the origin.</summary>
        public Note CreateNote(string[] textLines, Point3d origin, AxisOrientation orientation, LetteringPreferences letteringPreferences, UserSymbolPreferences userSymbolPreferences)
        {
            Note note = new Note { OwningPart = owner, AnnotationOrigin = origin };
            note.SetText(textLines);
            return note;
        }

        /// <summary>Puts a committed annotation in the part at the builder's origin.</summary>
        internal static Annotation Place(Annotation annotation, BasePart owner, OriginBuilder origin, string[] text)
        {
            annotation.OwningPart = owner;
            annotation.AnnotationOrigin = origin.OriginPoint;
            if (origin.Origin.View != null) annotation.View = origin.Origin.View;
            annotation.AssociativeOrigin = origin.AssociativeOrigin;
            if (text != null && text.Length > 0) annotation.SetText(text);
            return annotation;
        }
    }
}
