// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricUtilities
{
    public partial class ModlMotion : TaggedObject
    {
        public enum Options { Dynamic, Distance, Angle, CsysToCsys, PointToPoint, RotateByThreePoints, AlignAxisVector, DeltaXyz }

        public Options Option { get; set; }

        public CoordinateSystem FromCsys { get; set; }

        public CoordinateSystem ToCsys { get; set; }
    }
}
