// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class BasePart
    {
        private UnitCollection unitCollection;
        private XformCollection xforms;
        private CoordinateSystemCollection coordinateSystems;
        private MeasureManager measureManager;

        public UnitCollection UnitCollection { get { return unitCollection ?? (unitCollection = new UnitCollection()); } }

        public XformCollection Xforms { get { return xforms ?? (xforms = new XformCollection(this)); } }

        public CoordinateSystemCollection CoordinateSystems { get { return coordinateSystems ?? (coordinateSystems = new CoordinateSystemCollection(this)); } }

        public MeasureManager MeasureManager { get { return measureManager ?? (measureManager = new MeasureManager()); } }
    }
}
