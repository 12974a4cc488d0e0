// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    public partial class UFPart
    {
        /// <summary>What went wrong loading parts (nothing does in the stand-in).</summary>
        public struct LoadStatus
        {
        }
    }
}
