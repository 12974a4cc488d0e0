// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    /// <summary>Curve queries: geometry is not computed, so an arc reads as a zero arc.</summary>
    public partial class UFCurve
    {
        public struct Arc
        {
            public Tag matrix_tag;
            public double start_angle;
            public double end_angle;
            public double[] arc_center;
            public double radius;
        }

        public void AskArcData(Tag arc, out Arc arcData)
        {
            arcData = new Arc { arc_center = new double[3] };
        }

        /// <summary>A point of the work part at the coordinates given.</summary>
        public void CreatePoint(double[] coordinates, out Tag point)
        {
            point = Session.GetSession().Parts.Work.Points.CreatePoint(new Point3d(coordinates[0], coordinates[1], coordinates[2])).Tag;
        }
    }
}
