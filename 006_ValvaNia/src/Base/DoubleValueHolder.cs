/*
 * A class holding one settable double, shared by reference wherever the instance goes.
 */
namespace ValvaNia.Base
{
    internal class DoubleValueHolder
    {
        public double Value { get; set; }
    }
}
