// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class CartesianCoordinateSystem : CoordinateSystem
    {

        /// <summary>A temporary coordinate system (the stand-in's are all kept).</summary>
        public bool IsTemporary { get; set; }
    }
}
