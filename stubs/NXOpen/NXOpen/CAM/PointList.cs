// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>The points of a boundary set.</summary>
    public partial class PointList : TaggedObject
    {
        private readonly List<Point> points = new List<Point>();
        public void SetArray(Point[] newPoints) { points.Clear(); if (newPoints != null) points.AddRange(newPoints); }
        public Point[] GetArray() { return points.ToArray(); }
    }
}
