namespace ValvaNia.Export
{
    /// <summary>
    /// Length unit of an exported OBJ file; the values are the indices of the dialog's unit list
    /// (mm, in, m, cm, ft, μm).
    /// </summary>
    public enum ObjLengthUnit
    {
        Millimeters = 0,
        Inches = 1,
        Meters = 2,
        Centimeters = 3,
        Feet = 4,
        Micrometers = 5
    }
}
