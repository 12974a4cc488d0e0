/*
 * Holds the exact bounding box of an NX object measured along a chosen coordinate system, with its
 * extents re-expressed in the work part's WCS. The tag constructor picks the CSYS and calls
 * InitData. InitData asks NX for the box's corner, axes and edge lengths, maps the min and max
 * corners into WCS and derives the per-axis minimum and maximum from them. The parameterless
 * constructor leaves every value unset for callers that fill the properties themselves.
 */
using NXOpen.UF;
using ValvaNia.Utils.Utility;
using System;
using NXOpen;

namespace ValvaNia.Utils.Data
{
    public class DetailedBox
    {
        public  double[] MinCorner { get; set; }
        public  double[,] Directions { get; set; }
        public  double[] Distances { get; set; }
        public  double[] WcsPoint1 { get; set; }
        public  double[] WcsPoint2 { get; set; }
        public  object UserData { get; set; }
        public Tag Csys { get; set; }
        public Tag Tag { get; set; }
        public  double WcsMinX { get; set; }
        public  double WcsMaxX { get; set; }
        public  double WcsMinY { get; set; }
        public  double WcsMaxY { get; set; }
        public  double WcsMinZ { get; set; }
        public  double WcsMaxZ { get; set; }
        public  double WcsLength { get; set; }
        public  double WcsWidth { get; set; }
        public  double WcsHeight { get; set; }
        /// <summary>
        /// Three-decimal views of the WCS extents; BoxDataLocationComparer rounds the raw values to
        /// two decimals instead.
        /// </summary>
        public double MinX { get { return Math.Round(WcsMinX, 3); } }
        public double MaxX { get { return Math.Round(WcsMaxX, 3); } }
        public double MinY { get { return Math.Round(WcsMinY, 3); } }
        public double MaxY { get { return Math.Round(WcsMaxY, 3); } }
        public double MinZ { get { return Math.Round(WcsMinZ, 3); } }
        public double MaxZ { get { return Math.Round(WcsMaxZ, 3); } }
        public DetailedBox()
        {

        }
        public DetailedBox(Tag tag, Tag csys)
        {
            Tag = tag;
            // A null tag (0) means the box is measured along the current WCS of the work part.
            if (csys==0)
             {
            Csys = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Tag;

            }
            else
            {
                Csys = csys;
            }
            InitData();
        }
        public void InitData()
        {
            try
            {
                MinCorner = new double[3];
                Directions = new double[3, 3];
                Distances = new double[3];

                WcsPoint1 = new double[3];
                WcsPoint2 = new double[3];

                UFSession ufSession = UFSession.GetUFSession();
                // Directions receives the three box axes as rows and Distances their lengths.
                // MinCorner is in absolute coordinates, hence the mapping to WCS below.
                ufSession.Modl.AskBoundingBoxExact(Tag, Csys, MinCorner, Directions, Distances);

                double[] absCorner = new double[3];

                ufSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, MinCorner,
                    UFConstants.UF_CSYS_ROOT_WCS_COORDS, absCorner);

                // 数据存储
                this.WcsPoint1 = absCorner;
                // The max corner is the min corner plus the three edge lengths along the box axes,
                // mapped to WCS like the min corner. With Csys equal to the WCS, min (10, 0, 5)
                // with lengths (20, 4, 3) gives (30, 4, 8).
                double[] maxCorner = new double[3];
                for (int i = 0; i < 3; i++)
                    maxCorner[i] = MinCorner[i] + Directions[0, i] * Distances[0] + Directions[1, i] * Distances[1] + Directions[2, i] * Distances[2];
                this.WcsPoint2 = new double[3];
                ufSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, maxCorner,
                    UFConstants.UF_CSYS_ROOT_WCS_COORDS, this.WcsPoint2);
                // Per-axis min and max are taken because, when Csys differs from the WCS, the
                // mapped corners need not be lowest and highest on each WCS axis. For a Csys
                // rotated 180 degrees about Z, the mapped max corner has the smaller WCS X and Y.
                this.WcsMinX = Math.Min(this.WcsPoint1[0], this.WcsPoint2[0]);
                this.WcsMinY = Math.Min(this.WcsPoint1[1], this.WcsPoint2[1]);
                this.WcsMinZ = Math.Min(this.WcsPoint1[2], this.WcsPoint2[2]);
                this.WcsMaxX = Math.Max(this.WcsPoint1[0], this.WcsPoint2[0]);
                this.WcsMaxY = Math.Max(this.WcsPoint1[1], this.WcsPoint2[1]);
                this.WcsMaxZ = Math.Max(this.WcsPoint1[2], this.WcsPoint2[2]);
                // These are the edge lengths along the Csys axes, not the WCS extents. They equal
                // WcsMaxX - WcsMinX and the like when Csys has the WCS orientation.
                this.WcsLength = Distances[0];
                this.WcsWidth = Distances[1];
                this.WcsHeight = Distances[2];
            }
            catch (System.Exception)
            {
            }

        }
    }

}
