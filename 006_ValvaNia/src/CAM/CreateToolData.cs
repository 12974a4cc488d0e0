/*
 * Declares an empty CAM tool data class with no members.
 */
using NXOpen;

namespace ValvaNia.CAM
{
    public class CreateToolData
    {
    }
}
