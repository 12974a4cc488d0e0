// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class BasePart
    {
        private CurveCollection curves;

        public CurveCollection Curves { get { return curves ?? (curves = new CurveCollection(this)); } }
    }
}
