/*
 * Declares an empty CAM data class with no members.
 */
namespace ValvaNia.CAM.Data
{
    public class EdgeObject
    {
    }
}
