namespace GalnoZo
{
    /// <summary>
    /// Contact is the only member and also the default value 0.
    /// </summary>
    public enum ElectrodeFaceIDEnum
    {
        /// <summary>
        /// 电极接触面ID.
        /// </summary>
        Contact=0
    }
}
