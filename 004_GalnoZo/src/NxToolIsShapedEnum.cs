namespace GalnoZo
{
    /// <summary>
    /// Value 2 has no member, so casting 2 to this type gives an unnamed value. Keep the explicit
    /// numbers when adding members.
    /// </summary>
    public enum NxToolIsShapedEnum
    {
        /// <summary>
        /// 没到上面
        /// </summary>
        None =0 , 
         
        /// <summary>
        /// 原始坐标系
        /// </summary>
        PoinetCoords = 1,
 
        /// <summary>
        /// 单边切半(此坐标系以原始坐标系单边切半,原始坐标系的正负面)
        /// </summary>
        Unilateral = 3,


        /// <summary>
        /// 3个面被切(+)
        /// </summary>
        Surrounded = 4,
  
        /// <summary>
        /// 2个面被切(L)
        /// </summary>
        Two = 5,

        /// <summary>
        /// 3轴方向全部切
        /// </summary>
        XThree = 6,

        /// <summary>
        /// y轴 3个方向全被切. 
        /// </summary>
        YThree = 7

    }
}
