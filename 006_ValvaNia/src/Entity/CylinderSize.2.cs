/*
 * Holds a cylinder's diameter and height, both set by the constructor and changeable afterwards.
 */
namespace ValvaNia.Entity
{
    public class CylinderSize   //圆柱体
    {
        public double Diameter { get; set; }
        public double Height { get; set; }
        public CylinderSize(double diameter, double height)
        {
            this.Diameter = diameter;
            this.Height = height;
        }
    }
}
