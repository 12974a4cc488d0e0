namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// Node selection states passed to TreeManager.CreateNode by the export dialog; NONE is
    /// 0x0, an unselected node.
    /// </summary>
    internal static class enumExpState
    {
        public const int NONE = 0;
    }
}
