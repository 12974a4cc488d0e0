namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// Pairs a point tag with the tag of the coordinate system it is measured in.
    /// </summary>
    public class CoordinateObject
    {
        /// <summary>
        /// 点Tag
        /// </summary>
        public NXOpen.Tag PointTag { get; set; }
        /// <summary>
        /// 坐标系Tag
        /// </summary>
        public NXOpen.Tag CoordinateTag { get; set; }
    }
}
