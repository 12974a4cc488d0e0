namespace GalnoZo
{
    /// <summary>
    /// Part is 0, so a field of this type that is never set reads as Part.
    /// </summary>
    public enum ResultDataEnum
    {
        /// <summary>
        /// 零件
        /// </summary>
        Part=0,
        /// <summary>
        /// 电极
        /// </summary>
        Electrode =1
    }
}
