// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    /// <summary>Modelling calls: geometry is not computed; the asks answer from the stored boxes and faces (StoredGeometry), zero where nothing is stored.</summary>
    public partial class UFModl
    {
        /// <summary>
        /// The stored box seen along the axes of csys (the absolute axes when it is not a
        /// coordinate system): its corners are taken along those axes; minCorner is absolute.
        /// </summary>
        public void AskBoundingBoxExact(Tag obj, Tag csys, double[] minCorner, double[,] directions, double[] distances)
        {
            CoordinateSystem c = Utilities.NXObjectManager.Get(csys) as CoordinateSystem;
            Matrix3x3 r = c != null ? c.Orientation.Element : new Matrix3x3 { Xx = 1, Yy = 1, Zz = 1 };
            double[][] axes = { StoredGeometry.Axes(r, 0), StoredGeometry.Axes(r, 1), StoredGeometry.Axes(r, 2) };
            double[] box = StoredGeometry.BoxOf(Utilities.NXObjectManager.Get(obj)) ?? new double[6];
            double[] low = { double.MaxValue, double.MaxValue, double.MaxValue }, high = { double.MinValue, double.MinValue, double.MinValue };
            for (int n = 0; n < 8; n++)
            {
                double[] p = { box[(n & 1) * 3], box[((n >> 1) & 1) * 3 + 1], box[((n >> 2) & 1) * 3 + 2] };
                for (int i = 0; i < 3; i++)
                {
                    double along = axes[i][0] * p[0] + axes[i][1] * p[1] + axes[i][2] * p[2];
                    low[i] = System.Math.Min(low[i], along);
                    high[i] = System.Math.Max(high[i], along);
                }
            }
            for (int i = 0; i < 3; i++)
            {
                minCorner[i] = axes[0][i] * low[0] + axes[1][i] * low[1] + axes[2][i] * low[2];
                distances[i] = high[i] - low[i];
                for (int j = 0; j < 3; j++) directions[i, j] = axes[i][j];
            }
        }

        /// <summary>The faces of an edge (as the stand-in's model holds them).</summary>
        public void AskEdgeFaces(Tag edge, out Tag[] faces)
        {
            Edge e = NXOpen.Utilities.NXObjectManager.Get(edge) as Edge;
            faces = e == null ? new Tag[0] : System.Array.ConvertAll(e.GetFaces(), f => f.Tag);
        }

        /// <summary>The edges of a face.</summary>
        public void AskFaceEdges(Tag face, out Tag[] edges)
        {
            Face f = NXOpen.Utilities.NXObjectManager.Get(face) as Face;
            edges = f == null ? new Tag[0] : System.Array.ConvertAll(f.GetEdges(), e => e.Tag);
        }

        /// <summary>The distance between the stored boxes of the two objects and their nearest points (0 where they overlap or nothing is stored).</summary>
        public void AskMinimumDist(Tag object1, Tag object2, int guess1Given, double[] guess1, int guess2Given, double[] guess2, out double minDist, double[] point1, double[] point2)
        {
            double[] a = StoredGeometry.BoxOf(Utilities.NXObjectManager.Get(object1)) ?? new double[6];
            double[] b = StoredGeometry.BoxOf(Utilities.NXObjectManager.Get(object2)) ?? new double[6];
            minDist = StoredGeometry.Distance(a, b, point1, point2);
        }

        /// <summary>
        /// The stored face: type (16 cylindrical, 17 conical, 18 spherical, 19 revolved, 20
        /// parametric, 22 planar, 23 blending, 65 offset), point (the box centre when none is
        /// stored), normal or axis direction (0 0 1 when none), box and radius.
        /// </summary>
        public void AskFaceData(Tag face, out int type, double[] point, double[] dir, double[] box, out double radius, out double radData, out int normDir)
        {
            Face f = Utilities.NXObjectManager.Get(face) as Face;
            Face.FaceType kind = f != null ? f.SolidFaceType : Face.FaceType.Planar;
            type = kind == Face.FaceType.Cylindrical ? 16 : kind == Face.FaceType.Conical ? 17 : kind == Face.FaceType.Spherical ? 18
                : kind == Face.FaceType.SurfaceOfRevolution ? 19 : kind == Face.FaceType.Blending ? 23 : kind == Face.FaceType.Offset ? 65
                : kind == Face.FaceType.Planar ? 22 : 20;
            double[] b = f == null ? null : StoredGeometry.BoxOf(f);
            for (int i = 0; i < 3; i++)
            {
                point[i] = f != null && f.Point != null ? f.Point[i] : b != null ? (b[i] + b[i + 3]) / 2 : 0;
                dir[i] = f != null && f.Normal != null ? f.Normal[i] : i == 2 ? 1 : 0;
            }
            for (int i = 0; i < 6 && i < box.Length; i++) box[i] = b != null ? b[i] : 0;
            radius = f != null ? f.Radius : 0;
            radData = radius;
            normDir = f != null && f.Reversed ? -1 : 1;
        }

        public void AskBodyFaces(Tag body, out Tag[] faces)
        {
            Body b = Utilities.NXObjectManager.Get(body) as Body;
            faces = b == null ? new Tag[0] : System.Array.ConvertAll(b.GetFaces(), f => f.Tag);
        }

        public void AskFaceBody(Tag face, out Tag body)
        {
            Face f = Utilities.NXObjectManager.Get(face) as Face;
            body = f != null && f.GetBody() != null ? f.GetBody().Tag : Tag.Null;
        }

        /// <summary>The faces that share an edge with the face.</summary>
        public void AskAdjacFaces(Tag face, out Tag[] adjacentFaces)
        {
            var result = new System.Collections.Generic.List<Tag>();
            if (Utilities.NXObjectManager.Get(face) is Face f)
            {
                foreach (Edge e in f.GetEdges())
                    foreach (Face other in e.GetFaces())
                        if (other != f && !result.Contains(other.Tag)) result.Add(other.Tag);
            }
            adjacentFaces = result.ToArray();
        }

        /// <summary>The first body the feature made, or Tag.Null.</summary>
        public void AskFeatBody(Tag feature, out Tag body)
        {
            Features.Feature f = Utilities.NXObjectManager.Get(feature) as Features.Feature;
            Body[] bodies = f != null ? f.GetBodies() : new Body[0];
            body = bodies.Length > 0 ? bodies[0].Tag : Tag.Null;
        }

        /// <summary>Deletes the features with the bodies they made.</summary>
        public void DeleteFeature(Tag[] features)
        {
            foreach (Tag tag in features)
            {
                if (Utilities.NXObjectManager.Get(tag) is Features.Feature f)
                {
                    foreach (Body b in f.GetBodies())
                    {
                        if (b.OwningPart is Part part) part.Bodies.Remove(b);
                        Utilities.NXObjectManager.Unregister(b.Tag);
                    }
                }
                Utilities.NXObjectManager.Unregister(tag);
            }
        }

        /// <summary>The bodies lose their parameters: the features that made them no longer follow
        /// their expressions on update.</summary>
        public void DeleteBodyParms(Tag[] bodies) { DeleteObjectParms(bodies); }

        public void DeleteObjectParms(Tag[] objects)
        {
            foreach (Features.Feature feature in System.Linq.Enumerable.OfType<Features.Feature>(NXOpen.Utilities.NXObjectManager.All()))
                if (feature.bodies.Exists(b => System.Array.IndexOf(objects, b.Tag) >= 0)) feature.Remake = null;
        }

        /// <summary>The tool body is consumed by the target body (whose stored box grows to hold both).</summary>
        public void UniteBodies(Tag target, Tag tool)
        {
            if (Utilities.NXObjectManager.Get(target) is Body t && Utilities.NXObjectManager.Get(tool) is Body u) t.Box = StoredGeometry.Union(t.Box, StoredGeometry.BoxOf(u));
            if (Utilities.NXObjectManager.Get(tool) is Body b && b.OwningPart is Part part) part.Bodies.Remove(b);
            Utilities.NXObjectManager.Unregister(tool);
        }

        /// <summary>Updates the work part's model: blocks and cylinders made from expressions take
        /// the expressions' present values.</summary>
        public void Update()
        {
            Part work = Session.GetSession().Parts.Work;
            if (work == null) return;
            foreach (Features.Feature feature in work.Features.ToArray())
                if (feature.Remake != null && feature.bodies.Count > 0 && NXOpen.Utilities.NXObjectManager.Get(feature.bodies[0].Tag) != null) feature.Remake();
        }

        public void CreatePlane(double[] origin, double[] normal, out Tag plane)
        {
            Plane p = new Plane { OwningPart = Session.GetSession().Parts.Work, Origin = new Point3d(origin[0], origin[1], origin[2]), Normal = new Vector3d(normal[0], normal[1], normal[2]) };
            plane = p.Tag;
        }

        public void EditPlane(Tag plane, double[] origin, double[] normal)
        {
            if (Utilities.NXObjectManager.Get(plane) is Plane p)
            {
                p.Origin = new Point3d(origin[0], origin[1], origin[2]);
                p.Normal = new Vector3d(normal[0], normal[1], normal[2]);
            }
        }

        /// <summary>Makes an extrude feature with a new body in the work part; its tag is the only user returned.</summary>
        public void CreateExtruded(Tag[] objects, string taperAngle, string[] limits, double[] point, double[] direction, FeatureSigns sign, out Tag[] features)
        {
            features = new[] { NewBodyFeature("EXTRUDE").Tag };
        }

        public void CreateChamfer(int subtype, string offset1, string offset2, string theta, Tag[] edges, out Tag feature)
        {
            feature = new Features.Feature { OwningPart = Session.GetSession().Parts.Work, FeatureType = "CHAMFER" }.Tag;
        }

        public void CreateBlend(string radius, Tag[] edges, int smoothOverflow, int cliffOverflow, int notchOverflow, double vrbTol, out Tag feature)
        {
            feature = new Features.Feature { OwningPart = Session.GetSession().Parts.Work, FeatureType = "BLEND" }.Tag;
        }

        public void CreateFaceOffset(string distance, Tag[] faces, out Tag feature)
        {
            feature = new Features.Feature { OwningPart = Session.GetSession().Parts.Work, FeatureType = "OFFSET" }.Tag;
        }

        /// <summary>A body feature of the work part with one new body.</summary>
        private static Features.BodyFeature NewBodyFeature(string type)
        {
            Part part = Session.GetSession().Parts.Work;
            Features.BodyFeature feature = new Features.BodyFeature { OwningPart = part, FeatureType = type };
            Body body = part.Bodies.Add();
            feature.bodies.Add(body);
            return feature;
        }
    }
}
