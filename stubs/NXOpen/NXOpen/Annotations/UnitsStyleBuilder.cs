// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    public partial class UnitsStyleBuilder : TaggedObject
    {
        public DecimalPointCharacter DecimalPointCharacter { get; set; }
        public bool DisplayTrailingZeros { get; set; }
    }
}
