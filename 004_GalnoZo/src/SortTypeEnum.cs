/*
 * Sort order: Asc is 0 and Desc is 1.
 */
namespace GalnoZo
{
    public enum SortTypeEnum
    {
        Asc,
        Desc
    }
}
