/*
 * Sort axis limited to the plane: X is 0 and Y is 1.
 */
namespace GalnoZo
{
    public enum SortXYTypeEnum
    {
        X,
        Y
    }
}
