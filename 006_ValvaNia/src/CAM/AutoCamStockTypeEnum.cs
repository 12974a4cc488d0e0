namespace ValvaNia.CAM
{
    /// <summary>
    /// How the spark gap of an electrode is left in its programs: not at all, as a negative stock
    /// allowance, as an offset of the tool path, or as an offset of the tool path along Z only.
    /// </summary>
    public enum AutoCamStockTypeEnum
    {
        None,
        NegativeStock,
        NegativeTool,
        NegativeToolZ
    }
}
