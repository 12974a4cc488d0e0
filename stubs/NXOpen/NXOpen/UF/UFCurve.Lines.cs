// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    public partial class UFCurve
    {
        public struct Line
        {
            public double[] start_point;
            public double[] end_point;
        }

        /// <summary>A line of the work part between the two points given.</summary>
        public void CreateLine(ref Line lineCoords, out Tag line)
        {
            Part work = Session.GetSession().Parts.Work;
            var created = new NXOpen.Line
            {
                StartPoint = new Point3d(lineCoords.start_point[0], lineCoords.start_point[1], lineCoords.start_point[2]),
                EndPoint = new Point3d(lineCoords.end_point[0], lineCoords.end_point[1], lineCoords.end_point[2]),
            };
            created.OwningPart = work;
            line = created.Tag;
        }
    }
}
