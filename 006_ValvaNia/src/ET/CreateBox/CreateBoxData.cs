/*
 * Holds the block corner point and three sizes, which the dialog fills and CreateBoxa reads.
 */
using ValvaNia.Base;
using NXOpen;

namespace ValvaNia.ET.CreateBox
{
    public class CreateBoxData
    {
        public Point3d p3 { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }
}
