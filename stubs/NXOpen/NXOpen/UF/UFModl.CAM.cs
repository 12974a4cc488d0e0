// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    public partial class UFModl
    {
        /// <summary>The end points of an edge (geometry is not computed: both at the origin) and how many vertices it has.</summary>
        public void AskEdgeVerts(Tag edge, double[] point1, double[] point2, out int vertexCount)
        {
            for (int i = 0; i < 3; i++) { point1[i] = 0; point2[i] = 0; }
            vertexCount = 2;
        }

        /// <summary>The box of an object as min x, y, z then max x, y, z (geometry is not computed: all zero).</summary>
        public void AskBoundingBox(Tag obj, double[] box)
        {
            for (int i = 0; i < box.Length; i++) box[i] = 0;
        }
    }
}
