// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;

namespace NXOpen
{
    public partial class XformCollection : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal XformCollection(BasePart owner) { this.owner = owner; }

        /// <summary>An xform from an origin and an orientation matrix (its X and Y rows are the axes).</summary>
        public Xform CreateXform(Point3d origin, Matrix3x3 orientation, SmartObject.UpdateOption option, double scale)
        {
            return CreateXform(origin, new Vector3d(orientation.Xx, orientation.Xy, orientation.Xz), new Vector3d(orientation.Yx, orientation.Yy, orientation.Yz), option, scale);
        }

        /// <summary>An xform from an origin and X and Y axes (normalised; Z = X x Y).</summary>
        public Xform CreateXform(Point3d origin, Vector3d xDirection, Vector3d yDirection, SmartObject.UpdateOption option, double scale)
        {
            double lx = Math.Sqrt(xDirection.X * xDirection.X + xDirection.Y * xDirection.Y + xDirection.Z * xDirection.Z);
            double ly = Math.Sqrt(yDirection.X * yDirection.X + yDirection.Y * yDirection.Y + yDirection.Z * yDirection.Z);
            Vector3d x = new Vector3d(xDirection.X / lx, xDirection.Y / lx, xDirection.Z / lx);
            Vector3d y = new Vector3d(yDirection.X / ly, yDirection.Y / ly, yDirection.Z / ly);
            Matrix3x3 m = new Matrix3x3
            {
                Xx = x.X, Xy = x.Y, Xz = x.Z,
                Yx = y.X, Yy = y.Y, Yz = y.Z,
                Zx = x.Y * y.Z - x.Z * y.Y, Zy = x.Z * y.X - x.X * y.Z, Zz = x.X * y.Y - x.Y * y.X
            };
            return new Xform { Origin = origin, Orientation = m, OwningPart = owner };
        }

        /// <summary>An xform at a point whose X axis is the axis' direction (Y completes it square to X).</summary>
        public Xform CreateXform(Point point, Axis xAxis, SmartObject.UpdateOption option)
        {
            Point3d origin = point != null ? point.Coordinates : new Point3d();
            Vector3d x = xAxis != null && xAxis.Direction != null ? xAxis.Direction.Vector : new Vector3d(1, 0, 0);
            Vector3d y = System.Math.Abs(x.Z) < 0.9 ? new Vector3d(-x.Y, x.X, 0) : new Vector3d(0, x.Z, -x.Y);
            return CreateXform(origin, x, y, option, 1.0);
        }

        /// <summary>An xform on a face (geometry is not computed: the absolute one).</summary>
        public Xform CreateXform(Face face, SmartObject.UpdateOption option)
        {
            return new Xform { OwningPart = owner };
        }
    }
}
