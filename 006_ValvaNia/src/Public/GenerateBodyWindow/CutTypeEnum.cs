namespace ValvaNia.Public.GenerateBodyWindow
{
    /// <summary>
    /// How the generated block is cut by the selected bodies: CutAll (0) subtracts every body that
    /// interferes with it.
    /// </summary>
    public enum CutTypeEnum
    {
        CutAll = 0
    }
}
