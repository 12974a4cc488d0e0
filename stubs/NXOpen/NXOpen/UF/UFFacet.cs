// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    /// <summary>
    /// Facet (mesh) models of solids. Geometry is not computed, so a facet model holds no facets:
    /// CycleFacets ends at once.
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

        /// <summary>A facet model of a solid (a plain object of the work part, without facets).</summary>
        private sealed class FacetModel : NXObject { }

        public void AskDefaultParameters(out Parameters parameters)
        {
            parameters = new Parameters { max_facet_edges = 3, number_storage_type = 1, surface_dist_tolerance = 0.05, surface_angular_tolerance = 0.4, curve_dist_tolerance = 0.05, curve_angular_tolerance = 0.4 };
        }

        public void FacetSolid(Tag solid, ref Parameters parameters, out Tag facetModel)
        {
            facetModel = new FacetModel { OwningPart = Session.GetSession().Parts.Work }.Tag;
        }

        /// <summary>Steps to the next facet; -1 starts and ends the walk.</summary>
        public void CycleFacets(Tag model, ref int facetId) { facetId = -1; }

        public void AskNumVertsInFacet(Tag model, int facetId, out int numVertices) { numVertices = 0; }

        public void AskVerticesOfFacet(Tag model, int facetId, out int numVertices, double[,] vertices) { numVertices = 0; }

        public void AskNormalsOfFacet(Tag model, int facetId, out int numVertices, double[,] normals) { numVertices = 0; }

        public void AskSolidFaceOfFacet(Tag model, int facetId, out Tag face) { face = Tag.Null; }
    }
}
