// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>The part's annotation preferences, kept by value.</summary>
    public partial class AnnotationPreferences
    {
        private DimensionPreferences dimension = new DimensionPreferences();
        private LineAndArrowPreferences lineAndArrow = new LineAndArrowPreferences();
        private LetteringPreferences lettering = new LetteringPreferences();

        public double StandardFontCharacterSpaceFactor { get; private set; } = 1.0;

        public double NxFontCharacterSpaceFactor { get; private set; } = 1.0;

        public DimensionPreferences GetDimensionPreferences() { return dimension.Copy(); }

        public void SetDimensionPreferences(DimensionPreferences preferences) { dimension = preferences.Copy(); }

        public LineAndArrowPreferences GetLineAndArrowPreferences() { return lineAndArrow; }

        public void SetLineAndArrowPreferences(LineAndArrowPreferences preferences) { lineAndArrow = preferences; }

        public LetteringPreferences GetLetteringPreferences() { return lettering; }

        public void SetLetteringPreferences(LetteringPreferences preferences) { lettering = preferences; }

        public void SetStandardFontCharacterSpaceFactor(double factor) { StandardFontCharacterSpaceFactor = factor; }

        public void SetNxFontCharacterSpaceFactor(double factor) { NxFontCharacterSpaceFactor = factor; }
    }
}
