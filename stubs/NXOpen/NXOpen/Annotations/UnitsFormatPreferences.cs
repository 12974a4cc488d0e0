// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    public partial class UnitsFormatPreferences : TaggedObject
    {
        public bool DisplayTrailingZeros { get; set; }

        public DecimalPointCharacter DecimalPointCharacter { get; set; }

        internal UnitsFormatPreferences Clone() { return (UnitsFormatPreferences)MemberwiseClone(); }

        public void Dispose() { }
    }
}
