/*
 * Direction pairs with None at 0; the other members take 1 to 8 in the order declared.
 */
namespace GalnoZo
{
    public enum EDMListDirectionEnum
    {
        None = 0,

        FrontLeft,

        FrontRight,

        BackLeft,

        BackRight,

        LeftFront,

        LeftBack,

        RightFront,

        RightBack,
    }
}
