namespace ValvaNia.CAM
{
    /// <summary>
    /// What a trim boundary is made from: nothing yet, a face, a chain of curves or a list of points.
    /// </summary>
    public enum TrimBoundaryGeometryMethod
    {
        None,
        Face,
        Curve,
        Point
    }
}
