namespace ValvaNia.MouldDesign
{
    /// <summary>
    /// Kind of mould part a drawing is made for; the dialog's part-type list is cast to it. An
    /// ejector pin gets only the top and right views, every other part also front and isometric.
    /// </summary>
    public enum PartDrawingGeometryType
    {
        Core = 0,
        EjectorPin = 1
    }
}
