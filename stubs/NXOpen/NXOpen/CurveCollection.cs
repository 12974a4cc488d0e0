// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections;
using System.Collections.Generic;

namespace NXOpen
{
    /// <summary>The curves of a part (lines and arcs made through it).</summary>
    public partial class CurveCollection : TaggedObjectCollection, IEnumerable<Curve>
    {
        private readonly List<Curve> curves = new List<Curve>();

        internal CurveCollection(BasePart owner) { Owner = owner; }

        public BasePart Owner { get; }

        public Line CreateLine(Point3d startPoint, Point3d endPoint)
        {
            Line line = new Line { OwningPart = Owner, StartPoint = startPoint, EndPoint = endPoint };
            curves.Add(line);
            return line;
        }

        /// <summary>An arc about center in the plane of xDirection and yDirection, from startAngle to endAngle (radians).</summary>
        public Arc CreateArc(Point3d center, Vector3d xDirection, Vector3d yDirection, double radius, double startAngle, double endAngle)
        {
            Arc arc = new Arc { OwningPart = Owner, CenterPoint = center, Radius = radius, StartAngle = startAngle, EndAngle = endAngle };
            curves.Add(arc);
            return arc;
        }

        public Curve[] ToArray() { return curves.ToArray(); }

        public IEnumerator<Curve> GetEnumerator() { return curves.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return curves.GetEnumerator(); }
    }
}
