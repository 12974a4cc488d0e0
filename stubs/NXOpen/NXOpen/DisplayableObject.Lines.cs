// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class DisplayableObject
    {
        public enum ObjectFont { Solid = 1, Dashed, Phantom, Centerline, Dotted, LongDashed, DottedDashed }

        public enum ObjectWidth { Thin = 0, Normal, Thick, One = 5, Two, Three, Four, Five, Six, Seven, Eight, Nine }

        public ObjectFont LineFont { get; set; } = ObjectFont.Solid;

        public ObjectWidth LineWidth { get; set; } = ObjectWidth.Normal;
    }
}
