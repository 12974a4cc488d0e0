// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>A dimension: what it is attached to, its preferences, tolerance and appended text.</summary>
    public partial class Dimension : Annotation
    {
        private DimensionPreferences preferences = new DimensionPreferences();
        private LinearTolerance tolerance = new LinearTolerance();

        public Associativity[] FirstAssociativity { get; internal set; } = new Associativity[0];

        public Associativity[] SecondAssociativity { get; internal set; } = new Associativity[0];

        public bool IsOriginCentered { get; set; }

        public LeaderOrientation LeaderOrientation { get; set; }

        public int NominalDecimalPlaces { get; set; } = 2;

        public AppendedText AppendedText { get; private set; }

        public DimensionPreferences GetDimensionPreferences() { return preferences.Copy(); }

        public void SetDimensionPreferences(DimensionPreferences dimensionPreferences) { preferences = dimensionPreferences.Copy(); }

        public LinearTolerance GetTolerance() { return tolerance.Copy(); }

        public void SetTolerance(LinearTolerance linearTolerance) { tolerance = linearTolerance.Copy(); }

        public void SetAppendedText(AppendedText appendedText) { AppendedText = appendedText; }

        public LineAndArrowPreferences GetLineAndArrowPreferences() { return new LineAndArrowPreferences(); }

        /// <summary>
        /// Ignored in this stub; in NX it sets the dimension's line and arrow settings.
        /// </summary>
        public void SetLineAndArrowPreferences(LineAndArrowPreferences lineAndArrowPreferences) { }
    }
}
