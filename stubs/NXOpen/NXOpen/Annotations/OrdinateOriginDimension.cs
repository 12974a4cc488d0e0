// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>The origin of a set of ordinate dimensions.</summary>
    public partial class OrdinateOriginDimension : Dimension
    {
    }
}
