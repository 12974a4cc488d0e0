// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Edge
    {
        /// <summary>Length between the edge's vertices (the stand-in holds no curve shape).</summary>
        public double GetLength()
        {
            double dx = EndPoint.X - StartPoint.X, dy = EndPoint.Y - StartPoint.Y, dz = EndPoint.Z - StartPoint.Z;
            return System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
    }
}
