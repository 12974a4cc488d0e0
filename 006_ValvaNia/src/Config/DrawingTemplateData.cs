/*
 * Declares DrawingTemplateData in the ValvaNia.Config namespace, a class with no members.
 */
namespace ValvaNia.Config
{
    public class DrawingTemplateData
    {
    }
}
