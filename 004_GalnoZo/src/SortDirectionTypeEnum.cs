/*
 * Six sort directions, numbered 0 to 5 in the order declared.
 */
namespace GalnoZo
{
    public enum SortDirectionTypeEnum
    {
        Left,
        Right,
        Front,
        Back,
        Top,
        Bottom
    }
}
