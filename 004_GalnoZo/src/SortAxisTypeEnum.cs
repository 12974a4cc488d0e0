/*
 * Sort axis choice; X, Y and Z take 0, 1 and 2 in order.
 */
namespace GalnoZo
{
    public enum SortAxisTypeEnum
    {
        X,
        Y,
        Z
    }
}
