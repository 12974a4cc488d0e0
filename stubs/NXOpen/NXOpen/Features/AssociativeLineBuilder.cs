// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>Edits a line's limits: by value, each limit is a distance from the line's start
    /// point along the line; Commit moves the line's ends there.</summary>
    public partial class AssociativeLineBuilder : Builder
    {
        private readonly Line line;

        internal AssociativeLineBuilder(Line line) { this.line = line; }

        public GeometricUtilities.CurveLimitsData Limits { get; } = new GeometricUtilities.CurveLimitsData();

        public override NXObject Commit()
        {
            if (line != null)
            {
                Point3d s = line.StartPoint, e = line.EndPoint;
                double dx = e.X - s.X, dy = e.Y - s.Y, dz = e.Z - s.Z;
                double len = System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
                if (len > 0)
                {
                    dx /= len; dy /= len; dz /= len;
                    double start = Limits.StartLimit.LimitOption == GeometricUtilities.CurveExtendData.LimitOptions.Value ? Limits.StartLimit.Distance.Value : 0;
                    double end = Limits.EndLimit.LimitOption == GeometricUtilities.CurveExtendData.LimitOptions.Value ? Limits.EndLimit.Distance.Value : len;
                    line.StartPoint = new Point3d(s.X + dx * start, s.Y + dy * start, s.Z + dz * start);
                    line.EndPoint = new Point3d(s.X + dx * end, s.Y + dy * end, s.Z + dz * end);
                }
            }
            committedObject = line;
            return line;
        }
    }
}
