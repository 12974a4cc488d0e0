// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class BasePart
    {
        private ColorCollection colors;
        private FontCollection fonts;

        public ColorCollection Colors { get { return colors ?? (colors = new ColorCollection()); } }

        public FontCollection Fonts { get { return fonts ?? (fonts = new FontCollection()); } }
    }
}
