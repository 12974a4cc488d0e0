// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>The part's work coordinate system (absolute unless moved).</summary>
    public partial class WCS : DisplayableObject
    {
        public enum Axis { XAxis = 1, YAxis, ZAxis, XPositive = XAxis, YPositive = YAxis, ZPositive = ZAxis }

        /// <summary>Turns the WCS about one of its axes by angle degrees.</summary>
        public void Rotate(Axis axis, double angle)
        {
            double a = angle * System.Math.PI / 180, c = System.Math.Cos(a), s = System.Math.Sin(a);
            Matrix3x3 m = CoordinateSystem.Orientation.Element;
            double[][] r = { new[] { m.Xx, m.Xy, m.Xz }, new[] { m.Yx, m.Yy, m.Yz }, new[] { m.Zx, m.Zy, m.Zz } };
            int i = axis == Axis.XAxis ? 1 : axis == Axis.YAxis ? 2 : 0, j = axis == Axis.XAxis ? 2 : axis == Axis.YAxis ? 0 : 1;
            double[] u = r[i], v = r[j];
            r[i] = new[] { c * u[0] + s * v[0], c * u[1] + s * v[1], c * u[2] + s * v[2] };
            r[j] = new[] { -s * u[0] + c * v[0], -s * u[1] + c * v[1], -s * u[2] + c * v[2] };
            CoordinateSystem.Orientation.Element = new Matrix3x3 { Xx = r[0][0], Xy = r[0][1], Xz = r[0][2], Yx = r[1][0], Yy = r[1][1], Yz = r[1][2], Zx = r[2][0], Zy = r[2][1], Zz = r[2][2] };
        }
        public CartesianCoordinateSystem CoordinateSystem { get; } = new CartesianCoordinateSystem();

        public Point3d Origin { get { return CoordinateSystem.Origin; } set { CoordinateSystem.Origin = value; } }

        /// <summary>Whether the WCS is shown.</summary>
        public bool Visibility { get; set; } = true;

        /// <summary>Saves the WCS as a coordinate system of its part, listed in CoordinateSystems.</summary>
        public CartesianCoordinateSystem Save()
        {
            CartesianCoordinateSystem csys = new CartesianCoordinateSystem { Origin = CoordinateSystem.Origin, OwningPart = OwningPart };
            csys.Orientation.Element = CoordinateSystem.Orientation.Element;
            OwningPart?.CoordinateSystems.Keep(csys);
            return csys;
        }

        /// <summary>Puts the WCS on an object: a coordinate system's origin and axes, or an arc's centre.</summary>
        public void SetCoordinateSystem(NXObject obj)
        {
            if (obj is CoordinateSystem c) SetOriginAndMatrix(c.Origin, c.Orientation.Element);
            else if (obj is Arc a) Origin = a.CenterPoint;
        }

        public void SetOriginAndMatrix(Point3d origin, Matrix3x3 matrix)
        {
            CoordinateSystem.Origin = origin;
            CoordinateSystem.Orientation.Element = matrix;
        }
    }
}
