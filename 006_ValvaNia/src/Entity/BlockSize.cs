/*
 * Holds a box's length, width and height as doubles in a mutable value type; the constructor sets
 * all three, and a default instance has all three at zero.
 */
namespace ValvaNia.Entity
{
    public struct BlockSize
    {
        public double Length { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        /// <summary>
        /// 初始化一个BlockSize实例
        /// </summary>
        /// <param name="length">长度</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        public BlockSize(double length, double width, double height)
        {
            this.Length = length;
            this.Width = width;
            this.Height = height;
        }
    }
}
