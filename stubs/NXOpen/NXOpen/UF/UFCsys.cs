// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;

namespace NXOpen.UF
{
    public partial class UFCsys
    {
        /// <summary>WCS shown (1) or hidden (0).</summary>
        public int WcsDisplay { get; private set; } = 1;

        public void SetWcsDisplay(int display) { WcsDisplay = display; }

        /// <summary>Maps a point between coordinate systems; the stand-in's WCS is the absolute one, so the point is copied.</summary>
        public void MapPoint(int inputCsys, double[] inputPoint, int outputCsys, double[] outputPoint)
        {
            Array.Copy(inputPoint, outputPoint, 3);
        }
    }
}
