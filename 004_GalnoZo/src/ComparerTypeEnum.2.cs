/*
 * Names the coordinate extremes, the three sizes and the Wcs coordinate extremes that a comparison
 * can select.
 */
namespace GalnoZo
{
    public enum ComparerTypeEnum
    {
        MaxX,
        MaxY,
        MaxZ,
        MinX,
        MinY,
        MinZ,
        Length,
        Width,
        Height,
        WcsMaxX,
        WcsMaxY,
        WcsMaxZ,
        WcsMinX,
        WcsMinY,
        WcsMinZ
    }
}
