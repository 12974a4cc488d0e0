// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;
using NXOpen.Utilities;

namespace NXOpen.UF
{
    /// <summary>
    /// Facet (mesh) models of solids. Geometry is not computed: a face with a stored box facets
    /// into that box's rectangle (two triangles, Face.Outline); other faces give no facets.
    /// </summary>
    public partial class UFFacet
    {
        public struct Parameters
        {
            public int max_facet_edges;
            public int number_storage_type;
            public bool store_face_tags;
            public bool specify_surface_tolerance;
            public double surface_dist_tolerance;
            public double surface_angular_tolerance;
            public bool specify_curve_tolerance;
            public double curve_dist_tolerance;
            public double curve_angular_tolerance;
        }

        /// <summary>A facet model of a solid (a plain object of the work part): its triangles and their faces.</summary>
        private sealed class FacetModel : NXObject
        {
            internal readonly List<Face> faces = new List<Face>();
            internal readonly List<Point3d[]> triangles = new List<Point3d[]>();
        }

        public void AskDefaultParameters(out Parameters parameters)
        {
            parameters = new Parameters { max_facet_edges = 3, number_storage_type = 1, surface_dist_tolerance = 0.05, surface_angular_tolerance = 0.4, curve_dist_tolerance = 0.05, curve_angular_tolerance = 0.4 };
        }

        /// <summary>Facets a body (all its faces) or one face.</summary>
        public void FacetSolid(Tag solid, ref Parameters parameters, out Tag facetModel)
        {
            var model = new FacetModel { OwningPart = Session.GetSession().Parts.Work };
            TaggedObject solidObject = NXObjectManager.Get(solid);
            Face[] faces = solidObject is Body body ? body.GetFaces() : solidObject is Face face ? new[] { face } : new Face[0];
            foreach (Face f in faces)
            {
                Point3d[] r = f.Outline();
                if (r == null) continue;
                model.faces.Add(f);
                model.triangles.Add(new[] { r[0], r[1], r[2] });
                model.faces.Add(f);
                model.triangles.Add(new[] { r[0], r[2], r[3] });
            }
            facetModel = model.Tag;
        }

        private static FacetModel Model(Tag model) { return (FacetModel)NXObjectManager.Get(model); }

        /// <summary>Steps to the next facet; -1 starts and ends the walk.</summary>
        public void CycleFacets(Tag model, ref int facetId) { facetId = facetId + 1 < Model(model).triangles.Count ? facetId + 1 : -1; }

        public void AskNumVertsInFacet(Tag model, int facetId, out int numVertices) { numVertices = 3; }

        public void AskVerticesOfFacet(Tag model, int facetId, out int numVertices, double[,] vertices)
        {
            Point3d[] t = Model(model).triangles[facetId];
            for (int v = 0; v < 3; v++)
            {
                vertices[v, 0] = t[v].X;
                vertices[v, 1] = t[v].Y;
                vertices[v, 2] = t[v].Z;
            }
            numVertices = 3;
        }

        /// <summary>The face's stored normal at each vertex; none (0) when the face has no normal stored.</summary>
        public void AskNormalsOfFacet(Tag model, int facetId, out int numVertices, double[,] normals)
        {
            double[] n = Model(model).faces[facetId].Normal;
            numVertices = n == null ? 0 : 3;
            for (int v = 0; v < numVertices; v++)
                for (int i = 0; i < 3; i++) normals[v, i] = n[i];
        }

        public void AskSolidFaceOfFacet(Tag model, int facetId, out Tag face) { face = Model(model).faces[facetId].Tag; }
    }
}
