/*
 * Holds one dimension point in both absolute and WCS coordinates, computing whichever form the
 * constructor was not given through CalcTools, so both arrays are filled once built.
 */
using NXOpen;

namespace ValvaNia.ElectrodeDrawing
{
    public class DimensionPoint
    {
        /// <summary>
        /// 尺寸点Tag
        /// </summary>
        public Tag PointTag { get; set; }
        /// <summary>
        /// WCS坐标系点
        /// </summary>
        public double[] WcsPoint { get; set; }
        /// <summary>
        /// 绝对坐标点
        /// </summary>
        public double[] AbsPoint { get; set; }
        /// <summary>
        /// X, Y and Z read the WCS array, not the absolute one, and need it to have at least three
        /// entries.
        /// </summary>
        public double X
        {
            get
            {
                return WcsPoint[0];
            }
        }
        public double Y
        {
            get
            {
                return WcsPoint[1];
            }
        }
        public double Z
        {
            get
            {
                return WcsPoint[2];
            }
        }


        public DimensionPoint(Point3d absPoint) 
        {
            AbsPoint = new double[] { absPoint.X ,absPoint.Y ,absPoint.Z };
            WcsPoint = ValvaNia.Utils.CalcTools.GetWCSPoint(absPoint);
        }
        /// <summary>
        /// Stores the caller's array itself, so later changes to it move X, Y and Z.
        /// </summary>
        public DimensionPoint(double[] wcsPoint)
        {
            AbsPoint = ValvaNia.Utils.CalcTools.GetAbsPoint(wcsPoint);
            WcsPoint = wcsPoint;
        }

        public override string ToString()
        {
            return string.Format("X:{0},Y:{1}", X, Y);
        }
    }
}
