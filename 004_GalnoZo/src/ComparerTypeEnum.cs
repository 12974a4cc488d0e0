namespace GalnoZo
{
    /// <summary>
    /// Values are implicit from 0, so inserting or reordering members shifts later numbers.
    /// </summary>
    public enum ComparerTypeEnum
    {
        MaxX,
        MaxY,
        MaxZ,
        MinX,
        MinY,
        MinZ,
        Length, //长度
        Width,//宽度
        Height,//高度
        WcsMaxX,//Wcs MaxX
        WcsMaxY,//Wcs MaxY
        WcsMaxZ,//Wcs MaxZ
        WcsMinX,//Wcs MinX
        WcsMinY,//Wcs MinY
        WcsMinZ,//Wcs MinZ
    }
}
