// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>The part's annotation preferences, kept by value.</summary>
    public partial class AnnotationPreferences
    {
        private DimensionPreferences dimension = new DimensionPreferences();
        private LineAndArrowPreferences lineAndArrow = new LineAndArrowPreferences();
        private LetteringPreferences lettering = new LetteringPreferences();

        public CharacterSpaceFactor StandardFontCharacterSpaceFactor { get; private set; } = new CharacterSpaceFactor { General = 1, Dimension = 1, Tolerance = 1, Appended = 1 };

        public CharacterSpaceFactor NxFontCharacterSpaceFactor { get; private set; } = new CharacterSpaceFactor { General = 1, Dimension = 1, Tolerance = 1, Appended = 1 };

        public DimensionPreferences GetDimensionPreferences() { return dimension.Copy(); }

        public void SetDimensionPreferences(DimensionPreferences preferences) { dimension = preferences.Copy(); }

        public LineAndArrowPreferences GetLineAndArrowPreferences() { return lineAndArrow; }

        public void SetLineAndArrowPreferences(LineAndArrowPreferences preferences) { lineAndArrow = preferences; }

        public LetteringPreferences GetLetteringPreferences() { return lettering; }

        public void SetLetteringPreferences(LetteringPreferences preferences) { lettering = preferences; }

        public void SetStandardFontCharacterSpaceFactor(CharacterSpaceFactor factor) { StandardFontCharacterSpaceFactor = factor; }

        public void SetNxFontCharacterSpaceFactor(CharacterSpaceFactor factor) { NxFontCharacterSpaceFactor = factor; }
    }
}
