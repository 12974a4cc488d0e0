namespace ValvaNia.Entity
{
    /// <summary>
    /// 对象的尺寸
    /// </summary>
    /// <remarks>长度Langth,宽度Width,高度Height</remarks>
    public struct Size3D
    {
        /// <summary>
        /// float gives about 7 significant digits. Use BlockSize when double precision is needed.
        /// </summary>
        public float Length { get; set; }
        public float Height { get; set; }
        public float Width { get; set; }

        /// <summary>
        /// 初始化一个Size3D实例
        /// </summary>
        /// <param name="langth">长度</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        public Size3D(float langth, float width, float height)
        {
            this.Length = langth;
            this.Height = height;
            this.Width = width;
        }
    }
}
