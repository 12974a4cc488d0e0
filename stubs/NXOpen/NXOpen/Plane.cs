// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Plane : SmartObject
    {
        public Point3d Origin { get; set; }

        public Vector3d Normal { get; set; }

        public PlaneTypes.MethodType Method { get; private set; }

        public void SetMethod(PlaneTypes.MethodType method) { Method = method; }

        public void SetReverseSide(bool reverse) { }

        /// <summary>The plane's orientation; its Z row is the normal.</summary>
        public Matrix3x3 Matrix
        {
            get
            {
                Vector3d z = Normal;
                double len = System.Math.Sqrt(z.X * z.X + z.Y * z.Y + z.Z * z.Z);
                if (len == 0) { z = new Vector3d(0, 0, 1); len = 1; }
                double zx = z.X / len, zy = z.Y / len, zz = z.Z / len;
                // X is any unit vector square to Z, Y completes the right-handed set.
                double xx, xy, xz;
                if (System.Math.Abs(zx) < 0.9) { xx = 0; xy = zz; xz = -zy; } else { xx = -zz; xy = 0; xz = zx; }
                double xl = System.Math.Sqrt(xx * xx + xy * xy + xz * xz);
                xx /= xl; xy /= xl; xz /= xl;
                return new Matrix3x3
                {
                    Xx = xx, Xy = xy, Xz = xz,
                    Yx = zy * xz - zz * xy, Yy = zz * xx - zx * xz, Yz = zx * xy - zy * xx,
                    Zx = zx, Zy = zy, Zz = zz
                };
            }
            // Setting the orientation sets the normal (the Z row).
            set { Normal = new Vector3d(value.Zx, value.Zy, value.Zz); }
        }

        private NXObject[] geometry = new NXObject[0];

        private bool flip;

        public void SetGeometry(NXObject[] geom) { geometry = geom ?? new NXObject[0]; }

        public PlaneTypes.AlternateType Alternate { get; private set; }

        public void SetAlternate(PlaneTypes.AlternateType alternate) { Alternate = alternate; }

        public void SetFlip(bool flip) { this.flip = flip; }

        /// <summary>
        /// Places the plane from its geometry: a point and a direction give origin and normal, three
        /// points the plane through them; a plane, datum plane or planar face is copied
        /// (coincident). A flip turns the normal round.
        /// </summary>
        public void Evaluate()
        {
            Point point = System.Array.Find(geometry, g => g is Point) as Point;
            Direction direction = System.Array.Find(geometry, g => g is Direction) as Direction;
            Point[] points = System.Array.ConvertAll(System.Array.FindAll(geometry, g => g is Point), g => (Point)g);
            if (point != null) Origin = point.Coordinates;
            if (direction != null) Normal = direction.Vector;
            if (points.Length == 3)
            {
                double[] n = StoredGeometry.Unit(StoredGeometry.Cross(Difference(points[1], points[0]), Difference(points[2], points[0])));
                Normal = new Vector3d(n[0], n[1], n[2]);
            }
            foreach (NXObject g in geometry)
            {
                if (g is Plane p) { Origin = p.Origin; Normal = p.Normal; }
                else if (g is DatumPlane d) { Origin = d.Origin; Normal = d.Normal; }
                else if (g is Face f && f.SolidFaceType == Face.FaceType.Planar && f.Point != null && f.Normal != null) { Origin = StoredGeometry.ToPoint(f.Point); Normal = new Vector3d(f.Normal[0], f.Normal[1], f.Normal[2]); }
            }
            if (flip) Normal = new Vector3d(-Normal.X, -Normal.Y, -Normal.Z);
        }

        private static double[] Difference(Point a, Point b)
        {
            return new[] { a.Coordinates.X - b.Coordinates.X, a.Coordinates.Y - b.Coordinates.Y, a.Coordinates.Z - b.Coordinates.Z };
        }
    }
}
