// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>One boundary set: type, side, plane and the geometry it was made from.</summary>
    public partial class BoundarySet : TaggedObject
    {
        public enum BoundaryTypes { Closed, Open }
        public enum ToolSideTypes { Inside, Outside, InsideOrLeft, OutsideOrRight }
        public enum PlaneTypes { Automatic, UserDefined }
        public BoundaryTypes BoundaryType { get; set; } = BoundaryTypes.Closed;
        public ToolSideTypes ToolSide { get; set; } = ToolSideTypes.Inside;
        public PlaneTypes PlaneType { get; set; } = PlaneTypes.Automatic;
        public Plane Plane { get; set; }
        public SelectNXObject SelectObject { get; } = new SelectNXObject();
        public PointList PointList { get; } = new PointList();
        public BoundaryMemberSet[] BoundaryMemberList { get; internal set; } = new BoundaryMemberSet[0];
        /// <summary>Makes the set's members from a chain of curves.</summary>
        public void AppendCurves(NXObject[] curves, Point3d pickPoint, Matrix3x3 viewMatrix) { var members = new List<BoundaryMemberSet>(BoundaryMemberList); foreach (NXObject curve in curves) members.Add(new BoundaryMemberSet { Curve = curve }); BoundaryMemberList = members.ToArray(); }
    }
}
