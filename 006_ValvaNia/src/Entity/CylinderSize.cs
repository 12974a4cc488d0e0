/*
 * Plain holder for a cylinder's diameter and height; the constructor stores both values without
 * any checks.
 */
namespace ValvaNia.Entity
{
    public class CylinderSize
    {
        //圆柱的直径
        public double Diameter { get; set; }

        //圆柱的高度
        public double Height { get; set; }

        //构造方法
        public CylinderSize(double diameter, double height)
        {
            this.Diameter = diameter;
            this.Height = height;
        }
    }
}
