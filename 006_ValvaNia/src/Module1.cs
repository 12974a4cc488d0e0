/*
 * Module1 exposes a static Initialize method whose body is empty.
 */
using ValvaNia.Public.GenerateBodyWindow;

internal class Module1
{
    internal static void Initialize()
    {
    }
}
