// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Linq;

namespace NXOpen.UF
{
    public partial class UFCsys
    {
        /// <summary>WCS shown (1) or hidden (0).</summary>
        public int WcsDisplay { get; private set; } = 1;

        public void SetWcsDisplay(int display) { WcsDisplay = display; }

        /// <summary>Maps a point between the absolute (root and work) coordinates and the work part's WCS (UF_CSYS_ROOT_WCS_COORDS).</summary>
        public void MapPoint(int inputCsys, double[] inputPoint, int outputCsys, double[] outputPoint)
        {
            Part work = Session.GetSession().Parts.Work;
            CoordinateSystem wcs = work != null ? work.WCS.CoordinateSystem : null;
            double[] p = { inputPoint[0], inputPoint[1], inputPoint[2] };
            if (wcs != null && inputCsys == UFConstants.UF_CSYS_ROOT_WCS_COORDS)
                for (int i = 0; i < 3; i++)
                    p[i] = new[] { wcs.Origin.X, wcs.Origin.Y, wcs.Origin.Z }[i] + Enumerable.Range(0, 3).Sum(k => StoredGeometry.Axes(wcs.Orientation.Element, k)[i] * inputPoint[k]);
            if (wcs != null && outputCsys == UFConstants.UF_CSYS_ROOT_WCS_COORDS)
            {
                double[] d = { p[0] - wcs.Origin.X, p[1] - wcs.Origin.Y, p[2] - wcs.Origin.Z };
                for (int k = 0; k < 3; k++) p[k] = Enumerable.Range(0, 3).Sum(i => StoredGeometry.Axes(wcs.Orientation.Element, k)[i] * d[i]);
            }
            Array.Copy(p, outputPoint, 3);
        }
    }
}
