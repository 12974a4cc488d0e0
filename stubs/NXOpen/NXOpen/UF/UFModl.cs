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
    }
}
