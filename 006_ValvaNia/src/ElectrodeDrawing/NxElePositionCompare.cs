using System;
using System.Collections.Generic;
using NXOpen;
using NXOpen.Assemblies;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// Orders points by their place in a sheet frame: left to right along the frame's X axis,
    /// then front to back along its Y axis (values within 0.001 count as equal).
    /// </summary>
    public abstract class NxElePositionCompareBase
    {
        private readonly Matrix3x3 _matrix;

        protected NxElePositionCompareBase(Matrix3x3 matrix)
        {
            _matrix = matrix;
        }

        protected int ComparePoints(Point3d a, Point3d b)
        {
            double ax = a.X * _matrix.Xx + a.Y * _matrix.Xy + a.Z * _matrix.Xz;
            double bx = b.X * _matrix.Xx + b.Y * _matrix.Xy + b.Z * _matrix.Xz;
            if (Math.Abs(ax - bx) > 0.001) return ax.CompareTo(bx);
            double ay = a.X * _matrix.Yx + a.Y * _matrix.Yy + a.Z * _matrix.Yz;
            double by = b.X * _matrix.Yx + b.Y * _matrix.Yy + b.Z * _matrix.Yz;
            if (Math.Abs(ay - by) > 0.001) return ay.CompareTo(by);
            return 0;
        }
    }

    /// <summary>
    /// Sorts electrode components of a sheet by their position in the sheet's part frame.
    /// </summary>
    public class NxEleComponentPositionCompare : NxElePositionCompareBase, IComparer<Component>
    {
        public NxEleComponentPositionCompare(Matrix3x3 matrix) : base(matrix) { }

        public int Compare(Component x, Component y)
        {
            if (ReferenceEquals(x, y)) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
            x.GetPosition(out Point3d px, out Matrix3x3 _);
            y.GetPosition(out Point3d py, out Matrix3x3 _);
            return ComparePoints(px, py);
        }
    }

    /// <summary>
    /// Sorts electrode bodies of a sheet by their reference point (Pt3) in the sheet's part frame.
    /// </summary>
    public class NxEleBodyPositionCompare : NxElePositionCompareBase, IComparer<ElectrodeBodyData>
    {
        public NxEleBodyPositionCompare(Matrix3x3 matrix) : base(matrix) { }

        public int Compare(ElectrodeBodyData x, ElectrodeBodyData y)
        {
            if (ReferenceEquals(x, y)) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
            return ComparePoints(x.Pt3, y.Pt3);
        }
    }
}
