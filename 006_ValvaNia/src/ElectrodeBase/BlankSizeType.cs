namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// Which side of the electrode blank a size rule applies to.
    /// </summary>
    public enum BlankSizeType
    {
        Length,
        Width,
        Height
    }
}
