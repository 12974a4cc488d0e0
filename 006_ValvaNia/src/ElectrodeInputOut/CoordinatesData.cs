using System.Windows.Forms;

using ValvaNia.ElectrodeInputOut;

namespace ValvaNia.ElectrodeInputOut
{
    /// <summary>
    /// Prironor coordinates
    /// </summary>
    public class CoordinatesData
    {
        private NXOpen.Matrix3x3 partM3x3;
        private NXOpen.Point3d originPoint;

        /// <summary>
        /// The 3D transformation matrix of the part coordinate system relative to the WCS coordinate system
        /// </summary>
        public NXOpen.Matrix3x3 PartM3x3
        {
            get { return partM3x3; }
            set { partM3x3 = value; }
        }
        /// <summary>
        /// Origin of part coordinate system
        /// </summary>
        public NXOpen.Point3d OriginPoint
        {
            get { return originPoint; }
            set { originPoint = value; }
        }

        /// <summary>
        /// Method 1    constructor
        /// </summary>
        /// <param name="csys_matrix">Part coordinate matrix</param>
        /// <param name="origin">The origin of the part coordinate system</param>
        public CoordinatesData(double[] csys_matrix, double[] origin)
        {
            // Goes through the property setters, so any logic later added to the setters also runs
            // here.
            this.PartM3x3 = new NXOpen.Matrix3x3()
            {
                Xx = csys_matrix[0],
                Xy = csys_matrix[1],
                Xz = csys_matrix[2],
                Yx = csys_matrix[3],
                Yy = csys_matrix[4],
                Yz = csys_matrix[5],
                Zx = csys_matrix[6],
                Zy = csys_matrix[7],
                Zz = csys_matrix[8]
            };
            this.OriginPoint = new NXOpen.Point3d(origin[0], origin[1], origin[2]);
        }
        /// <summary>
        /// Method 2    constructor
        /// </summary>
        /// <param name="originPoint">The origin of the part coordinate system</param>
        /// <param name="partM3x3">Part coordinate matrix</param>
        public CoordinatesData(NXOpen.Point3d originPoint, NXOpen.Matrix3x3 partM3x3)
        {
            this.PartM3x3 = partM3x3;
            this.OriginPoint = originPoint;
        }
    }
}
