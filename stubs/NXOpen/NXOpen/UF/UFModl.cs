// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    /// <summary>Modelling calls: geometry is not computed, so they answer zero values.</summary>
    public partial class UFModl
    {
        public void AskBoundingBoxExact(Tag obj, Tag csys, double[] minCorner, double[,] directions, double[] distances)
        {
            for (int i = 0; i < 3; i++) directions[i, i] = 1.0;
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

        /// <summary>Geometry is not computed: the distance is 0 at the origin.</summary>
        public void AskMinimumDist(Tag object1, Tag object2, int guess1Given, double[] guess1, int guess2Given, double[] guess2, out double minDist, double[] point1, double[] point2)
        {
            minDist = 0;
        }

        /// <summary>Face type 22 (planar) with zero point, direction and box.</summary>
        public void AskFaceData(Tag face, out int type, double[] point, double[] dir, double[] box, out double radius, out double radData, out int normDir)
        {
            type = 22;
            radius = 0;
            radData = 0;
            normDir = 1;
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

        /// <summary>Drops the bodies' parameters; the bodies stay (no feature history is kept).</summary>
        public void DeleteBodyParms(Tag[] bodies) { }

        public void DeleteObjectParms(Tag[] objects) { }

        /// <summary>The tool body is consumed by the target body.</summary>
        public void UniteBodies(Tag target, Tag tool)
        {
            if (Utilities.NXObjectManager.Get(tool) is Body b && b.OwningPart is Part part) part.Bodies.Remove(b);
            Utilities.NXObjectManager.Unregister(tool);
        }

        public void Update() { }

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
