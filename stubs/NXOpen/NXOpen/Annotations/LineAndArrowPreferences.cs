// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    public partial class LineAndArrowPreferences : TaggedObject
    {
        public double ArrowheadLength { get; set; }

        public double DatumLengthPastArrow { get; set; }

        public LineCfw FirstArrowheadCfw { get; private set; }
        public LineCfw SecondArrowheadCfw { get; private set; }
        public LineCfw FirstArrowLineCfw { get; private set; }
        public LineCfw SecondArrowLineCfw { get; private set; }
        public LineCfw FirstExtensionLineCfw { get; private set; }
        public LineCfw SecondExtensionLineCfw { get; private set; }

        public void SetFirstArrowheadCfw(LineCfw cfw) { FirstArrowheadCfw = cfw; }
        public void SetSecondArrowheadCfw(LineCfw cfw) { SecondArrowheadCfw = cfw; }
        public void SetFirstArrowLineCfw(LineCfw cfw) { FirstArrowLineCfw = cfw; }
        public void SetSecondArrowLineCfw(LineCfw cfw) { SecondArrowLineCfw = cfw; }
        public void SetFirstExtensionLineCfw(LineCfw cfw) { FirstExtensionLineCfw = cfw; }
        public void SetSecondExtensionLineCfw(LineCfw cfw) { SecondExtensionLineCfw = cfw; }

        public void Dispose() { }
    }
}
