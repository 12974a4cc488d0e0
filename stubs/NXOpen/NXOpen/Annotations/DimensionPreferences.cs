// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>Dimension preferences: kept by value, the sub-preferences handed out as copies.</summary>
    public partial class DimensionPreferences : TaggedObject
    {
        private OrdinateDimensionPreferences ordinate = new OrdinateDimensionPreferences();
        private UnitsFormatPreferences unitsFormat = new UnitsFormatPreferences();
        private NarrowDimensionPreferences narrow = new NarrowDimensionPreferences();
        private DiameterRadiusPreferences diameterRadius = new DiameterRadiusPreferences();

        public TextPosition TextPosition { get; set; }

        public TextOrientation TextOrientation { get; set; }

        public OrdinateDimensionPreferences GetOrdinateDimensionPreferences() { return ordinate.Clone(); }

        public void SetOrdinateDimensionPreferences(OrdinateDimensionPreferences preferences) { ordinate = preferences.Clone(); }

        public UnitsFormatPreferences GetUnitsFormatPreferences() { return unitsFormat.Clone(); }

        public void SetUnitsFormatPreferences(UnitsFormatPreferences preferences) { unitsFormat = preferences.Clone(); }

        public NarrowDimensionPreferences GetNarrowDimensionPreferences() { return narrow.Clone(); }

        public void SetNarrowDimensionPreferences(NarrowDimensionPreferences preferences) { narrow = preferences.Clone(); }

        public DiameterRadiusPreferences GetDiameterRadiusPreferences() { return diameterRadius.Clone(); }

        public void SetDiameterRadiusPreferences(DiameterRadiusPreferences preferences) { diameterRadius = preferences.Clone(); }

        internal DimensionPreferences Copy()
        {
            DimensionPreferences copy = (DimensionPreferences)MemberwiseClone();
            copy.ordinate = GetOrdinateDimensionPreferences();
            copy.unitsFormat = GetUnitsFormatPreferences();
            copy.narrow = GetNarrowDimensionPreferences();
            copy.diameterRadius = GetDiameterRadiusPreferences();
            return copy;
        }

        public void Dispose() { }
    }
}
