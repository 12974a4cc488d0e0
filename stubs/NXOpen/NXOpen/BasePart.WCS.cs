// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class BasePart
    {
        private WCS wcs;

        public WCS WCS { get { return wcs ?? (wcs = new WCS { OwningPart = this }); } }
    }
}
