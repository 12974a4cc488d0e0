namespace ValvaNia.Export
{
    /// <summary>
    /// Coordinate system the OBJ vertices are written in; the values are the indices of the
    /// dialog's coordinate-system list.
    /// </summary>
    public enum ObjCoordinateSystem
    {
        Absolute = 0,
        Work = 1
    }
}
